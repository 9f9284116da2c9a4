using System;
using System.Data.Common;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// 事务处理: runs a delegate's work as one transaction, kept when the delegate returns and
    /// rolled back when it throws. Every DbUtils call made meanwhile on this thread on the same
    /// connection joins the transaction, and so does a Run inside the delegate.
    /// </summary>
    public class RunInTransaction : IDisposable
    {
        #region Fields
        [ThreadStatic]
        private static DbConnection _connection;
        [ThreadStatic]
        private static DbTransaction _transaction;
        [ThreadStatic]
        private static string _connectionString;
        #endregion

        #region Public method
        /// <summary>
        /// 在默认连接上以事务方式执行
        /// </summary>
        public void Run(RunInTransactionDelegate method)
        {
            Run(delegate(BIConnectionInfo connectionInfo) { method(); }, null);
        }

        /// <summary>
        /// 在指定连接上以事务方式执行; a null connection info means the default connection.
        /// </summary>
        public void Run(RunInTransactionWithConnInfoDelegate method, BIConnectionInfo connectionInfo)
        {
            if (_transaction != null)
            {
                method(connectionInfo);
                return;
            }
            _connectionString = DbUtils.GetConnectionString(connectionInfo);
            _connection = DbUtils.OpenConnection(_connectionString);
            try
            {
                _transaction = _connection.BeginTransaction();
                method(connectionInfo);
                _transaction.Commit();
            }
            catch
            {
                if (_transaction != null)
                {
                    _transaction.Rollback();
                }
                throw;
            }
            finally
            {
                _connection.Close();
                _connection = null;
                _transaction = null;
                _connectionString = null;
            }
        }

        /// <summary>
        /// The connection is closed when Run ends, so nothing is left to release.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region Internal method
        /// <summary>
        /// A command in the transaction running on this thread on that connection, or null.
        /// </summary>
        internal static DbCommand CreateCommand(string connectionString)
        {
            if (_transaction == null || _connectionString != connectionString)
            {
                return null;
            }
            DbCommand command = _connection.CreateCommand();
            command.Transaction = _transaction;
            return command;
        }
        #endregion
    }
}

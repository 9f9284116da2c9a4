// Stand-in for a SQL Server connection: an SQLite connection whose commands take the few T-SQL
// forms that the project sends and SQLite lacks.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace SqlServer
{
    /// <summary>
    /// A connection to an SQLite database file.
    /// </summary>
    public class SqlServerConnection : DbConnection
    {
        private SQLiteConnection _inner = new SQLiteConnection();

        public override string ConnectionString
        {
            get { return _inner.ConnectionString; }
            set { _inner.ConnectionString = value; }
        }

        public override string Database
        {
            get { return _inner.Database; }
        }

        public override string DataSource
        {
            get { return _inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return _inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return _inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            _inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            _inner.Open();
        }

        public override void Close()
        {
            _inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return _inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            // Each command wraps an SQLite command and translates only SET ROWCOUNT, int identity
            // and sys.databases, so other T-SQL that SQLite lacks is rejected here, where SQL
            // Server would run it.
            return new SqlServerCommand(this, _inner.CreateCommand());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// 数据库工具: reads values out of rows, and runs SQL on a connection string. Every connection
    /// comes from ProviderFactory; values are handed to the SQL as the parameters @p0, @p1, ...
    /// </summary>
    public class DbUtils
    {
        #region Settings
        private static DbProviderFactory _providerFactory = SqlClientFactory.Instance;
        private static BIConnectionInfo _defaultConnectionInfo;

        /// <summary>
        /// 数据库提供程序, SQL Server's unless set otherwise
        /// </summary>
        public static DbProviderFactory ProviderFactory
        {
            get { return _providerFactory; }
            set { _providerFactory = value; }
        }

        /// <summary>
        /// 默认连接: the connection used wherever a null BIConnectionInfo is handed in
        /// </summary>
        public static BIConnectionInfo DefaultConnectionInfo
        {
            get { return _defaultConnectionInfo; }
            set { _defaultConnectionInfo = value; }
        }

        /// <summary>
        /// The connection string of that connection info, or of the default one for null.
        /// </summary>
        public static string GetConnectionString(BIConnectionInfo connectionInfo)
        {
            return (connectionInfo != null ? connectionInfo : _defaultConnectionInfo).ConnectionString;
        }
        #endregion

        #region Values
        public static string GetStringValue(object value)
        {
            return (value == null || value == DBNull.Value) ? "" : value.ToString();
        }

        public static int GetInt32Value(object value)
        {
            return (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
        }

        public static short GetInt16Value(object value)
        {
            return (value == null || value == DBNull.Value) ? (short)0 : Convert.ToInt16(value);
        }

        public static bool GetBooleanValue(object value)
        {
            return (value == null || value == DBNull.Value) ? false : Convert.ToBoolean(value);
        }

        public static object GetNullValue(object value)
        {
            return value == null ? DBNull.Value : value;
        }
        #endregion

        #region Commands
        /// <summary>
        /// 执行查询, the result replacing dataTable
        /// </summary>
        public static void RunSelectCommand(string conn, string sql, ref DataTable dataTable, params object[] values)
        {
            dataTable = GetDataTable(conn, sql, -1, values);
        }

        /// <summary>
        /// 执行查询, keeping at most maxRows rows (all of them for a negative maxRows)
        /// </summary>
        public static DataTable GetDataTable(string conn, string sql, int maxRows, params object[] values)
        {
            DbCommand command = CreateCommand(conn, sql, values);
            try
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    DataTable dataTable = new DataTable();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    }
                    object[] row = new object[reader.FieldCount];
                    while ((maxRows < 0 || dataTable.Rows.Count < maxRows) && reader.Read())
                    {
                        reader.GetValues(row);
                        dataTable.Rows.Add(row);
                    }
                    dataTable.AcceptChanges();
                    return dataTable;
                }
            }
            finally
            {
                Release(command);
            }
        }

        /// <summary>
        /// 执行命令, returning the count of rows it changed
        /// </summary>
        public static int RunCommand(string conn, string sql, params object[] values)
        {
            DbCommand command = CreateCommand(conn, sql, values);
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                Release(command);
            }
        }

        internal static DbConnection OpenConnection(string conn)
        {
            DbConnection connection = _providerFactory.CreateConnection();
            connection.ConnectionString = conn;
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(string conn, string sql, object[] values)
        {
            DbCommand command = RunInTransaction.CreateCommand(conn);
            if (command == null)
            {
                command = OpenConnection(conn).CreateCommand();
            }
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = GetNullValue(values[i]);
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// Closes the command's connection unless a transaction holds it.
        /// </summary>
        private static void Release(DbCommand command)
        {
            if (command.Transaction == null)
            {
                command.Connection.Close();
            }
            command.Dispose();
        }
        #endregion
    }
}

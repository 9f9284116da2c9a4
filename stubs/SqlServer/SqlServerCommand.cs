// Stand-in for a SQL Server command: runs on SQLite, after turning the T-SQL forms that SQLite
// lacks into SQLite's: "SET ROWCOUNT n ... SET ROWCOUNT 0" (the inner query may end in ";") into
// a row limit, an "int identity(s,i)" column into SQLite's own row key, and sys.databases into the
// server's databases: on the stand-in a server is the folder that holds the connection's file, and
// its databases are the files there with that file's extension, each named without the extension.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace SqlServer
{
    /// <summary>
    /// A command on a SqlServerConnection.
    /// </summary>
    public class SqlServerCommand : DbCommand
    {
        private static readonly Regex RowCount = new Regex(@"^\s*set\s+rowcount\s+(\d+)\s+(.*?)\s*;?\s*set\s+rowcount\s+0\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Identity = new Regex(@"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex Databases = new Regex(@"\bsys\.databases\b", RegexOptions.IgnoreCase);

        private SqlServerConnection _connection;
        private SQLiteCommand _inner;

        internal SqlServerCommand(SqlServerConnection connection, SQLiteCommand inner)
        {
            _connection = connection;
            _inner = inner;
        }

        /// <summary>
        /// The T-SQL text; SQLite is handed its translation.
        /// </summary>
        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = Translate(value); }
        }

        private string Translate(string sql)
        {
            sql = RowCount.Replace(sql, "select * from ($2) limit $1");
            sql = Identity.Replace(sql, "integer");
            if (Databases.IsMatch(sql))
            {
                _inner.Parameters.AddWithValue("@sys_databases", JsonSerializer.Serialize(DatabaseNames()));
                sql = Databases.Replace(sql, "(select [value] as [name] from json_each(@sys_databases))");
            }
            return sql;
        }

        /// <summary>
        /// The names of the database files beside the connection's file.
        /// </summary>
        private string[] DatabaseNames()
        {
            string file = Path.GetFullPath(new SQLiteConnectionStringBuilder(_connection.ConnectionString).DataSource);
            string[] files = Directory.GetFiles(Path.GetDirectoryName(file), "*" + Path.GetExtension(file));
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.GetFileNameWithoutExtension(files[i]);
            }
            return files;
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return _inner.DesignTimeVisible; }
            set { _inner.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { throw new System.NotSupportedException(); }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _inner.Transaction; }
            set { _inner.Transaction = (SQLiteTransaction)value; }
        }

        public override void Cancel()
        {
            _inner.Cancel();
        }

        public override void Prepare()
        {
            _inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _inner.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return _inner.ExecuteScalar();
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

// Stand-in for SQL Server's provider factory: its connections are SQLite databases in files,
// named by SQLite connection strings ("Data Source=<file>").
using System.Data.Common;

namespace SqlServer
{
    /// <summary>
    /// Hands out connections to the SQL Server stand-in; set it as DbUtils.ProviderFactory.
    /// </summary>
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        private SqlServerFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }
    }
}

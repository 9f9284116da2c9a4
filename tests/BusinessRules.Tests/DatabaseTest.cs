using System;
using System.Data;
using System.IO;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using SqlServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusinessRules.Tests
{
    /// <summary>
    /// Gives each test a fresh database file on the SQL Server stand-in, made from Schema.sql and
    /// set as the default connection.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        protected const string BadConnection = "Data Source=/no/such/folder/x.db";
        private readonly string _file;
        protected readonly BIConnectionInfo Info;

        protected DatabaseTest()
        {
            _file = Path.Combine(Path.GetTempPath(), "business-rules-" + Guid.NewGuid().ToString("N") + ".db");
            string conn = "Data Source=" + _file;
            DbUtils.ProviderFactory = SqlServerFactory.Instance;
            DbUtils.RunCommand(conn, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DataAccess", "Schema.sql")));
            Info = new BIConnectionInfo(conn);
            DbUtils.DefaultConnectionInfo = Info;
        }

        protected string ConnectionString
        {
            get { return Info.ConnectionString; }
        }

        /// <summary>
        /// The rows of a table.
        /// </summary>
        protected int Rows(string table)
        {
            return CommonClass.GetDataTable(Info, "select * from " + table).Rows.Count;
        }

        /// <summary>
        /// Gives the user a right on the menu.
        /// </summary>
        protected void Grant(int userID, int menuID)
        {
            UserRight right = new UserRight();
            right.UserID = userID;
            right.MainMenuMCID = menuID;
            right.Save(Info);
        }

        /// <summary>
        /// The one row of a table.
        /// </summary>
        protected static DataRow Single(DataTable table)
        {
            return (DataRow)Assert.Single(table.Rows);
        }

        public void Dispose()
        {
            File.Delete(_file);
        }
    }
}

/*
 * Checks business-rule helpers on a fresh database made by DatabaseTest: cube classes, their
 * answers when the connection cannot open, ModelSet's capped ad-hoc queries and SQL files, and
 * CommonClass lookups of child items, server databases and the reporting currency. Where a test
 * needs data that these classes don't write, rows are added straight through DbUtils.RunCommand.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class CommonTests : DatabaseTest
    {
        [Fact]
        public void CubeClassesAreAddedFoundReadAndUpdated()
        {
            CubeClassSet cubes = new CubeClassSet();
            // The name holds a quote, so the insert and the later CheckExistClass pass only if the
            // name reaches the database intact.
            Assert.True(cubes.InsertCubeClass(ConnectionString, "Sales' cube", "first"));
            Assert.True(cubes.CheckExistClass(ConnectionString, "Sales' cube"));
            Assert.False(cubes.CheckExistClass(ConnectionString, "Costs"));

            // Reads back the new row's key; Single also asserts that the table holds just this one
            // row.
            int id = DbUtils.GetInt32Value(Single(CommonClass.GetDataTable(Info, "select FCubeClassID from t_CubeClass"))[0]);
            Assert.True(id > 0);
            Assert.True(cubes.UpdateCubeClass(id, ConnectionString, "Costs", "second"));
            DataRow cube = Single(cubes.GetCubeClass(ConnectionString, id));
            // Expects FType 1, a value that neither InsertCubeClass nor UpdateCubeClass was given.
            Assert.Equal(new object[] { "Costs", "second", 1 }, new object[] { cube["FName"], cube["FNote"], cube["FType"] });
        }

        [Fact]
        public void CubeClassesOnAConnectionThatCannotOpenGiveTheCatchBlocksAnswers()
        {
            CubeClassSet cubes = new CubeClassSet();
            // BadConnection names a file in a folder that does not exist, so opening fails;
            // CheckExistClass then answers true, so a failed lookup reads as a name already taken.
            Assert.Null(cubes.GetCubeClass(BadConnection, 1));
            Assert.True(cubes.CheckExistClass(BadConnection, "Sales"));
            Assert.False(cubes.InsertCubeClass(BadConnection, "Sales", ""));
            Assert.False(cubes.UpdateCubeClass(1, BadConnection, "Sales", ""));
        }

        [Fact]
        public void AdHocSqlIsCappedAndSqlFilesRoundTrip()
        {
            string insert = "insert into T_ReportItemDescription (FRptName_id, ItemName) values (@p0, 'x')";
            // Eleven rows make the three-way cross join below 11*11*11 = 1331 rows, more than the
            // 1000 that GetRecordList is expected to return.
            for (int i = 0; i < 11; i++)
            {
                DbUtils.RunCommand(ConnectionString, insert, i);
            }
            ModelSet model = new ModelSet();
            string sql = "select a.FRptName_id from T_ReportItemDescription a, T_ReportItemDescription b, T_ReportItemDescription c";
            Assert.Equal(1000, model.GetRecordList(ConnectionString, sql).Rows.Count);
            Assert.Single(model.GetOneRecordList(ConnectionString, sql).Rows);
            // A trailing semicolon is accepted, and a table of 11 rows stays under the cap.
            Assert.Equal(11, model.GetRecordList(ConnectionString, "select * from T_ReportItemDescription;").Rows.Count);

            string file = Path.GetTempFileName();
            string text;
            // The text spans two lines, so the round trip must keep the line break.
            sql = "select FRptName_id, count(*) n" + Environment.NewLine + "from T_ReportItemDescription group by FRptName_id";
            Assert.Equal("OK", model.SaveSqlFile(file, sql));
            Assert.Equal("OK", model.OpenSqlFile(file, out text));
            Assert.Equal(sql, text);
            // Grouping by the 11 distinct FRptName_id values 0 to 10 gives 11 rows.
            Assert.Equal(11, model.GetRecordList(ConnectionString, text).Rows.Count);
            File.Delete(file);
            // For a file in a missing folder, OpenSqlFile returns a message naming the file
            // instead of "OK".
            Assert.Contains("x.sql", model.OpenSqlFile(Path.Combine(Path.GetTempPath(), "missing", "x.sql"), out text));
        }

        [Fact]
        public void LookUpsReadTheCallersTablesDatabasesAndCurrency()
        {
            CommonClass common = new CommonClass();
            // Empty SQL gives null rather than an empty table.
            Assert.Null(CommonClass.GetDataTable(Info, ""));
            DbUtils.RunCommand(ConnectionString, "create table t_Item (FItem_id int, FNumber nvarchar(20), FName nvarchar(20), FLevel int, FIsDetail int, FParent_id int)");
            DbUtils.RunCommand(ConnectionString, "insert into t_Item values (1, '01', 'Cash', 1, 0, 0), (2, '0101', 'Bank', 2, 1, 1), (3, '0102', 'Safe', 2, 1, 1)");
            // Children of item 1 come back as id, number, name, level and detail joined by commas,
            // with rows joined by semicolons.
            Assert.Equal("2,0101,Bank,2,1;3,0102,Safe,2,1", common.GetF7DataSource(Info, 1, "t_Item"));
            // Item 2 has no children, so the answer is an empty string.
            Assert.Equal("", common.GetF7DataSource(Info, 2, "t_Item"));

            string beside = Path.Combine(Path.GetTempPath(), "business-rules-beside.db");
            // A second database file in the temp folder beside the test's own should be listed by
            // its name without extension.
            DbUtils.RunCommand("Data Source=" + beside, "create table t (a int)");
            DataTable databases = common.GetDataBaseList(Info);
            File.Delete(beside);
            Assert.Contains(databases.Rows.Cast<DataRow>(), row => (string)row["name"] == "business-rules-beside");
            // The "Data Source=" prefix falls in the directory part of the string, so this yields
            // the test file's bare name.
            Assert.Contains(databases.Rows.Cast<DataRow>(), row => (string)row["name"] == Path.GetFileNameWithoutExtension(ConnectionString));

            // With no ReportingCurrency entry the name is empty; once an entry is saved, it shows
            // at once.
            Assert.Equal("", common.GetReportingCurrencyName(Info));
            ConfigureInfo currency = new ConfigureInfo();
            currency.Key = "ReportingCurrency";
            currency.Value = "RMB";
            currency.Save(Info);
            Assert.Equal("RMB", common.GetReportingCurrencyName(Info));
        }
    }
}

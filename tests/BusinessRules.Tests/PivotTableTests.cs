/*
 * Exercises the pivot-table business objects against the test database that DatabaseTest supplies,
 * passing its Info connection to every call. The helpers create classes, pivot tables and detail
 * rows, which are saved, reloaded by ID, edited and saved again. The static collection methods
 * then query and delete them, and row counts are checked afterwards. The collection also runs raw
 * SQL and returns capped DataTables and ADODB recordsets, which are checked for counts, field
 * names and row order.
 */
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class PivotTableTests : DatabaseTest
    {
        private PivotTableClass NewClass(string name)
        {
            PivotTableClass pivotClass = new PivotTableClass();
            pivotClass.Name = name;
            pivotClass.Type = 2;
            // Saving a new object inserts a row and fills in ID, which callers then use for
            // reloads and as the key of child rows.
            pivotClass.Save(Info);
            return pivotClass;
        }

        private PivotTable NewPivotTable(string name, int classID)
        {
            PivotTable pivot = new PivotTable();
            pivot.Name = name;
            pivot.ClassID = classID;
            pivot.Save(Info);
            return pivot;
        }

        [Fact]
        public void ClassesAreSavedUpdatedFilteredAndDeleted()
        {
            PivotTableClass sales = NewClass("Sales");
            PivotTableClass costs = NewClass("Costs");
            // A second Save of an already saved class updates it rather than inserting, since the
            // empty filter below counts exactly two rows, one per NewClass call.
            sales.Save(Info);
            PivotTableClass loaded = new PivotTableClass(Info, sales.ID);
            Assert.Equal(2, loaded.Type);
            loaded.Note = "by region";
            loaded.Save(Info);
            Assert.Equal("by region", new PivotTableClass(Info, sales.ID).Note);

            // An empty filter returns every class, while a string such as FName = 'Costs' narrows
            // the rows like a SQL condition.
            Assert.Equal(2, PivotTableClassCollection.GetMCPivotClass(Info, "").Rows.Count);
            Assert.Equal(costs.ID, Single(PivotTableClassCollection.GetMCPivotClass(Info, "FName = 'Costs'"))["FID"]);
            // ExistForUpdate is true when a row other than the given ID already has the name:
            // renaming Sales to Costs would clash, but Costs keeping its own name would not.
            Assert.True(PivotTableClassCollection.ExistForUpdate(Info, "Costs", sales.ID));
            Assert.False(PivotTableClassCollection.ExistForUpdate(Info, "Costs", costs.ID));

            loaded.Delete(Info);
            Assert.False(PivotTableClass.Exist(Info, "FName", "Sales"));
        }

        [Fact]
        public void PivotTablesAreListedByClassAndDeletedWithTheirDetails()
        {
            PivotTableClass sales = NewClass("Sales");
            PivotTable north = NewPivotTable("North", sales.ID);
            // Class ID 0 points at no saved class, yet the full list below still counts this
            // pivot.
            PivotTable other = NewPivotTable("Other", 0);
            north.Save(Info);
            PivotTable loaded = new PivotTable(Info, north.ID);
            loaded.Note = "quarterly";
            loaded.Save(Info);
            Assert.Equal("quarterly", new PivotTable(Info, north.ID).Note);

            DataTable all = PivotTableCollection.GetMCPivotList(Info);
            Assert.Equal(2, all.Rows.Count);
            // Row 0 is North, the only pivot with a class, and it carries that class's name.
            Assert.Equal("Sales", all.Rows[0]["FClassName"]);
            // Passing a class ID narrows the list to the pivots of that class.
            Assert.Equal(north.ID, Single(PivotTableCollection.GetMCPivotList(Info, sales.ID))["FID"]);
            Assert.Equal(other.ID, Single(PivotTableCollection.GetMCPivotTable(Info, "FName = 'Other'"))["FID"]);
            Assert.True(PivotTableCollection.ExistForUpdate(Info, "Other", north.ID));
            Assert.False(PivotTableCollection.ExistForUpdate(Info, "Other", other.ID));

            PivotTableDetail detail = new PivotTableDetail();
            detail.PivotID = north.ID;
            detail.Save(Info);
            // DeletePivotTable removes the pivot together with its detail rows, as the zero detail
            // count shows. On a connection that fails it returns false instead of throwing.
            Assert.True(PivotTableCollection.DeletePivotTable(Info, north.ID));
            Assert.False(PivotTableCollection.DeletePivotTable(new BIConnectionInfo(BadConnection), other.ID));
            Assert.Equal(0, Rows("t_PivotTableDetail"));
            Assert.Equal(other.ID, Single(PivotTableCollection.GetEntryDatas(Info))["FID"]);

            PivotTableCollection pivots = new PivotTableCollection();
            // SavePivotTable executes any SQL text and returns true when it runs and false when it
            // fails, here because the table does not exist. The update has no WHERE, but only
            // Other is left to change.
            Assert.True(pivots.SavePivotTable(Info, "update t_PivotTable set FFileName = 'other.xml'"));
            Assert.Equal("other.xml", new PivotTable(Info, other.ID).FileName);
            Assert.False(pivots.SavePivotTable(Info, "update t_Missing set FName = ''"));
            new PivotTable(Info, other.ID).Delete(Info);
            Assert.Equal(0, Rows("t_PivotTable"));
        }

        [Fact]
        public void DetailsAreSavedFilteredAndChangedBySql()
        {
            PivotTableDetail detail = new PivotTableDetail();
            detail.Name = "FAmount";
            detail.Level = 3;
            detail.Type = "Data";
            detail.PivotID = 5;
            detail.Save(Info);
            detail.Save(Info);
            PivotTableDetail loaded = new PivotTableDetail(Info, detail.ID);
            Assert.Equal(3, loaded.Level);
            loaded.DataType = "float";
            loaded.Save(Info);
            Assert.Equal("float", new PivotTableDetail(Info, detail.ID).DataType);

            Assert.Equal(detail.ID, Single(PivotTableDetailCollection.GetMCPivotDetail(Info, "FPivotID = 5"))["FID"]);
            Assert.True(PivotTableDetailCollection.PivotTableDetailExecSql(Info, "update t_PivotTableDetail set FValue = 'sum'"));
            Assert.Equal("sum", new PivotTableDetail(Info, detail.ID).Value);
            Assert.False(PivotTableDetailCollection.PivotTableDetailExecSql(Info, "update t_PivotTableDetail set FMissing = 1"));

            loaded.Delete(Info);
            Assert.Equal(0, Rows("t_PivotTableDetail"));
        }

        [Fact]
        public void RecordListIsCappedAndRecordSetHoldsFieldsAndRows()
        {
            // Three pivots with class IDs 1, 2 and 3, saved in this order, give the row order
            // traced through the recordset below.
            NewPivotTable("North", 1);
            NewPivotTable("South", 2);
            NewPivotTable("East", 3);
            PivotTableCollection pivots = new PivotTableCollection();
            // The last argument caps the rows returned, so three are stored but two come back.
            Assert.Equal(2, pivots.GetRecordList(Info, "select * from t_PivotTable", 2).Rows.Count);

            ADODB.Recordset recordset = pivots.GetRecordSet(Info, "select FName, FClassID from t_PivotTable order by FID");
            // Fields keep the order of the select list and can be read by index or by name.
            Assert.Equal(new object[] { "FName", "FClassID" }, new object[] { recordset.Fields[0].Name, recordset.Fields[1].Name });
            Assert.Equal(3, recordset.RecordCount);
            string rows = "";
            // EOF and MoveNext walk the recordset, and ordering by FID gives insertion order, so
            // the trace reads North=1;South=2;East=3;.
            for (; !recordset.EOF; recordset.MoveNext())
            {
                rows += recordset.Fields["FName"].Value + "=" + recordset.Fields[1].Value + ";";
            }
            Assert.Equal("North=1;South=2;East=3;", rows);
        }
    }
}

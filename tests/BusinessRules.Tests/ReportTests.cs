/*
 * Tests the report-layout objects: pages hold report areas, and areas hold reports and, through a
 * link table, filters. Each object is saved, reloaded by ID, changed and read back through its
 * collection, which wraps the DataTable from GetEntryDatas. Filters and SQL fragments work
 * together: a fragment's text replaces a {name} placeholder when a filter is loaded by ID.
 * Fragments can also be built in bulk from item-description rows by Refresh.
 */
using System.Data;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class ReportTests : DatabaseTest
    {
        private Page NewPage(string name)
        {
            Page page = new Page();
            page.Name = name;
            page.Save(Info);
            return page;
        }

        private ReportArea NewArea(int pageID)
        {
            ReportArea area = new ReportArea();
            area.Name = "Area";
            area.PageID = pageID;
            area.Save(Info);
            return area;
        }

        private Report NewReport(int areaID, int type, string dataSource)
        {
            Report report = new Report();
            report.Name = "Report " + dataSource;
            report.Type = type;
            report.DataSource = dataSource;
            report.ReportAreaID = areaID;
            report.Save(Info);
            return report;
        }

        /// <summary>
        /// Filters are keyed by Filter_id rather than ID, and Save fills it in.
        /// </summary>
        private ReportFilter NewFilter(string name, string dataSource)
        {
            ReportFilter filter = new ReportFilter();
            filter.Filter_Name = name;
            filter.DataSource = dataSource;
            filter.Save(Info);
            return filter;
        }

        /// <summary>
        /// A fragment pairs a name, used in braces inside filter SQL, with the text stored in
        /// FactName.
        /// </summary>
        private SQLDescription NewFragment(string name, string text)
        {
            SQLDescription fragment = new SQLDescription();
            fragment.SQLName = name;
            fragment.FactName = text;
            fragment.Save(Info);
            return fragment;
        }

        [Fact]
        public void PagesAreasAndReportsAreSavedUpdatedListedAndDeleted()
        {
            Page page = NewPage("Sales");
            ReportArea area = NewArea(page.ID);
            Report report = NewReport(area.ID, 2, "select 1");
            // Saving each object again updates it, so the collection reads at index 0 below still
            // find one row per table.
            page.Save(Info);
            area.Save(Info);
            report.Save(Info);

            Page loadedPage = new Page(Info, page.ID);
            loadedPage.Description = "monthly";
            loadedPage.Save(Info);
            ReportArea loadedArea = new ReportArea(Info, area.ID);
            loadedArea.Style = "WIDTH: 100%";
            loadedArea.Save(Info);
            Report loadedReport = new Report(Info, report.ID);
            loadedReport.Format = "#,##0";
            loadedReport.Save(Info);
            // Each collection is built from the DataTable returned by GetEntryDatas and hands out
            // typed objects by index.
            Assert.Equal("monthly", new PageCollection(PageCollection.GetEntryDatas(Info))[0].Description);
            Assert.Equal("WIDTH: 100%", new ReportAreaCollection(ReportAreaCollection.GetEntryDatas(Info))[0].Style);
            Assert.Equal("#,##0", new ReportCollection(ReportCollection.GetEntryDatas(Info))[0].Format);
            Assert.True(Page.Exist(Info, "FName", "Sales"));
            // Exist takes either one column and one value, or parallel arrays pairing columns with
            // values. Values are passed as strings even for a numeric column such as FPageID.
            Assert.True(ReportArea.Exist(Info, new string[] { "FPageID", "FName" }, new string[] { page.ID.ToString(), "Area" }));
            Assert.True(Report.Exist(Info, "FType", "2"));

            // Rows are removed children first, report, then area, then page, after which all three
            // tables are empty.
            loadedReport.Delete(Info);
            loadedArea.Delete(Info);
            loadedPage.Delete(Info);
            Assert.Equal(0, Rows("t_Report") + Rows("t_ReportArea") + Rows("t_Page"));
        }

        [Fact]
        public void PageInfoAndPivotReportsComeFromThePagesAreas()
        {
            Page page = NewPage("Sales");
            ReportArea area = NewArea(page.ID);
            NewReport(area.ID, 2, "chart");
            NewReport(area.ID, 1, "7");
            // A type 1 report on a second page, Costs, checks that the lookups stay within the
            // requested page.
            NewReport(NewArea(NewPage("Costs").ID).ID, 1, "8");

            // GetPageInfo returns the reports found in the page's areas, here two in insertion
            // order. For page ID 0 it returns null rather than an empty table.
            DataTable reports = PageCollection.GetPageInfo(Info, page.ID);
            Assert.Equal(new object[] { "chart", "7" }, new object[] { reports.Rows[0]["FDataSource"], reports.Rows[1]["FDataSource"] });
            Assert.Equal(2, reports.Rows.Count);
            Assert.Null(PageCollection.GetPageInfo(Info, 0));
            // GetPivotTablesReports keeps only the type 1 reports of the page: 7 passes, while
            // chart has type 2 and 8 belongs to the Costs page.
            Assert.Equal("7", Single(Page.GetPivotTablesReports(Info, page.ID))["FDataSource"]);
        }

        [Fact]
        public void FiltersOfAReportAreaComeFromTheLinkTable()
        {
            ReportArea area = NewArea(1);
            ReportArea otherArea = NewArea(1);
            ReportFilter year = NewFilter("Year", "");
            ReportFilter region = NewFilter("Region", "");
            // Area-filter links live only in t_ReportAreaFilter and are written here directly.
            // Year goes to area and Region to otherArea, so only Year comes back for area.
            DbUtils.RunCommand(ConnectionString, "insert into t_ReportAreaFilter (FReportAreaID, FFilter_id) values (@p0, @p1)", area.ID, year.Filter_id);
            DbUtils.RunCommand(ConnectionString, "insert into t_ReportAreaFilter (FReportAreaID, FFilter_id) values (@p0, @p1)", otherArea.ID, region.Filter_id);

            Assert.Equal("Year", Single(ReportAreaCollection.GetFiltersOfReportArea(Info, area.ID))["FFilter_Name"]);
        }

        [Fact]
        public void FilterDataSourceTakesTheSavedFragments()
        {
            // The fragment text [Amount] replaces {Caption} in a filter's data source, with the
            // brackets dropped.
            NewFragment("Caption", "[Amount]");
            ReportFilter filter = NewFilter("Region", "select {Caption}, {Unknown} from t");
            filter.Save(Info);
            // GetEntryDatas returns the stored text unchanged, and the substitution happens when
            // the filter is loaded by ID. A placeholder with no fragment, such as {Unknown}, stays
            // as written.
            Assert.Equal("select {Caption}, {Unknown} from t", Single(ReportFilterCollection.GetEntryDatas(Info))["FDataSource"]);
            Assert.Equal("select Amount, {Unknown} from t", new ReportFilter(Info, filter.Filter_id).DataSource);

            NewFragment("Names", "[FName]");
            ReportFilter plain = NewFilter("Page", "select {Names} from t_Page");
            NewPage("Sales");
            ReportFilter loaded = new ReportFilter(Info, plain.Filter_id);
            // GetDataSourceTable runs the substituted query, select FName from t_Page, so the
            // Sales page saved after the filter shows up.
            Assert.Equal("Sales", Single(loaded.GetDataSourceTable(Info))["FName"]);
            loaded.Title = "Page";
            loaded.Save(Info);
            // Index 1 is the second filter saved in this test, the Page filter, while Region is at
            // index 0.
            Assert.Equal("Page", new ReportFilterCollection(ReportFilterCollection.GetEntryDatas(Info))[1].Title);
            loaded.Delete(Info);
            Assert.False(ReportFilter.Exist(Info, "FFilter_Name", "Page"));
        }

        [Fact]
        public void FragmentsAreSavedUpdatedAndDeleted()
        {
            // Saving the same fragment twice leaves a single row, which index 0 reads.
            NewFragment("Caption", "[Amount]").Save(Info);
            SQLDescription loaded = new SQLDescriptionCollection(SQLDescriptionCollection.GetEntryDatas(Info))[0];
            Assert.Equal("[Amount]", loaded.FactName);
            loaded = new SQLDescription(Info, loaded.ID);
            loaded.FactName = "[Sum]";
            loaded.Save(Info);
            Assert.True(SQLDescription.Exist(Info, new string[] { "FSQLName", "FFactName" }, new string[] { "Caption", "[Sum]" }));
            loaded.Delete(Info);
            Assert.Equal(0, Rows("t_SQLDescription"));
        }

        [Fact]
        public void RefreshBuildsFragmentsFromItemDescriptionsOnlyOnce()
        {
            // Item descriptions are keyed by report ID. In the expected result, 1001 rows yield
            // BalanceSheet fragments and 1002 rows yield Profit fragments.
            string insert = "insert into T_ReportItemDescription (FRptName_id, ItemName, ItemDescription) values (@p0, @p1, @p2)";
            DbUtils.RunCommand(ConnectionString, insert, 1001, "FValue1", "Opening");
            DbUtils.RunCommand(ConnectionString, insert, 1002, "FValue2", "Year");
            DbUtils.RunCommand(ConnectionString, insert, 1002, "FValue1", "Month");

            // Refresh makes one fragment per item, named from the prefix and the item name without
            // its leading F, holding the description in brackets. It then adds one AllValue
            // fragment per prefix that sums each item cast to float, aliased by its description
            // and joined by a comma in item-name order. FValue1 (Month) therefore comes before
            // FValue2 (Year), although it was inserted later.
            SQLDescriptionCollection.Refresh(Info);
            DataTable fragments = SQLDescriptionCollection.GetEntryDatas(Info);
            string all = "";
            foreach (DataRow row in fragments.Rows)
            {
                all += row["FSQLName"] + "=" + row["FFactName"] + ";";
            }
            Assert.Equal("BalanceSheetValue1=[Opening];ProfitValue1=[Month];ProfitValue2=[Year];"
                + "BalanceSheetAllValue= cast(sum([FValue1]) as float) [Opening];"
                + "ProfitAllValue= cast(sum([FValue1]) as float) [Month], cast(sum([FValue2]) as float) [Year];", all);

            // A second Refresh adds nothing, leaving the same five fragments.
            SQLDescriptionCollection.Refresh(Info);
            Assert.Equal(5, Rows("t_SQLDescription"));
        }
    }
}

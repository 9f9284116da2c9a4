/*
 * Checks MainMenuMC menus on a fresh database: saving a tree under the rules on sibling text and
 * text length, spreading Enable through SaveAll, deleting a subtree with its rights, and pivot
 * menus that make a page and a report. It also checks the collection's XML and tree queries.
 * NewMenu builds and saves each menu, and Grant from the base class adds user rights.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class MenuTests : DatabaseTest
    {
        /// <summary>
        /// Gives level 1 to a top menu (parent 0) and 2 otherwise, so a third level built with it
        /// still gets level 2; every menu starts as detail.
        /// </summary>
        private MainMenuMC NewMenu(string text, string number, int parentID, bool enable)
        {
            MainMenuMC menu = new MainMenuMC();
            menu.Text = text;
            menu.Number = number;
            menu.ParentID = parentID;
            menu.Level = parentID == 0 ? 1 : 2;
            menu.Enable = enable;
            menu.IsDetail = true;
            menu.Save(Info);
            return menu;
        }

        [Fact]
        public void TreeIsSavedAndSiblingTextsMustDiffer()
        {
            MainMenuMC top = NewMenu("Finance", "01", 0, true);
            // Saving the same menu again must neither add a row nor trip the duplicate-text check,
            // since the count at the end is five.
            top.Save(Info);
            MainMenuMC child = NewMenu("Balance", "0101", top.ID, true);
            NewMenu("Profit", "0102", top.ID, true);
            MainMenuMC cash = new MainMenuMC();
            cash.Text = "Cash";
            cash.ParentID = child.ID;
            // cash is saved with no connection argument and still counts among the five rows, so
            // that overload reaches the test database.
            cash.Save();
            // Adding a child clears IsDetail on its parent, though NewMenu saved both as detail.
            Assert.False(new MainMenuMC(Info, top.ID).IsDetail);
            Assert.False(new MainMenuMC(Info, child.ID).IsDetail);
            Assert.Equal(top.ID, new MainMenuMC(Info, child.ID).ParentID);

            // The same text under the same parent is refused, while under another parent (02 at
            // top level) it is allowed.
            Exception duplicate = Assert.Throws<Exception>(() => NewMenu("Balance", "0103", top.ID, true));
            Assert.Equal("菜单名不能重复！", duplicate.Message);
            NewMenu("Balance", "02", 0, true);
            // 201 characters is over the text limit, and the refused menu is not stored.
            Assert.Throws<Exception>(() => NewMenu(new string('m', 201), "03", 0, true));
            Assert.Equal(5, Rows("t_MainMenuMC"));
        }

        [Fact]
        public void SaveAllSpreadsEnableDownAndUpAndDisablingDropsRights()
        {
            MainMenuMC top = NewMenu("Finance", "01", 0, true);
            MainMenuMC middle = NewMenu("Statements", "0101", top.ID, true);
            MainMenuMC leaf = NewMenu("Balance", "010101", middle.ID, true);
            Grant(1, top.ID);
            Grant(1, leaf.ID);

            MainMenuMC loaded = new MainMenuMC(Info, top.ID);
            loaded.Enable = false;
            // Disabling top through SaveAll disables every menu below it and removes the rights on
            // top and leaf alike.
            loaded.SaveAll(Info);
            Assert.False(new MainMenuMC(Info, middle.ID).Enable);
            Assert.False(new MainMenuMC(Info, leaf.ID).Enable);
            Assert.Equal(0, Rows("t_UserRight"));

            loaded = new MainMenuMC(Info, leaf.ID);
            loaded.Enable = true;
            // Enabling the leaf enables its ancestors up to the top.
            loaded.SaveAll(Info);
            Assert.True(new MainMenuMC(Info, middle.ID).Enable);
            Assert.True(new MainMenuMC(Info, top.ID).Enable);
        }

        [Fact]
        public void DeleteTakesTheMenusBelowAndTheirRightsButNotAPredefinedMenu()
        {
            MainMenuMC top = NewMenu("Finance", "01", 0, true);
            MainMenuMC middle = NewMenu("Statements", "0101", top.ID, true);
            MainMenuMC leaf = NewMenu("Balance", "010101", middle.ID, true);
            MainMenuMC other = NewMenu("Budget", "02", 0, true);
            Grant(1, leaf.ID);
            Grant(1, other.ID);

            MainMenuMC predefined = new MainMenuMC(Info, other.ID);
            predefined.IsDefined = true;
            predefined.Save(Info);
            // A predefined menu cannot be deleted; the refusal is a plain Exception with this
            // message.
            Exception refused = Assert.Throws<Exception>(() => new MainMenuMC(Info, other.ID).Delete(Info));
            Assert.Equal("系统预设菜单不允许删除！", refused.Message);

            // Deleting middle also takes leaf and their rights, and top, left without children,
            // becomes detail again; only the right on other remains.
            new MainMenuMC(Info, middle.ID).Delete(Info);
            Assert.False(MainMenuMC.Exist(Info, "FID", middle.ID.ToString()));
            Assert.False(MainMenuMC.Exist(Info, "FID", leaf.ID.ToString()));
            Assert.True(new MainMenuMC(Info, top.ID).IsDetail);
            DataTable rights = UserRightCollection.GetEntryDatas(Info);
            Assert.Equal(other.ID, Single(rights)["FMainMenuMCID"]);
        }

        [Fact]
        public void PivotMenuMakesAPageWithAPivotReportThatFollowsItsPivotTable()
        {
            PivotTable sales = new PivotTable();
            sales.Name = "Sales";
            sales.Save(Info);
            PivotTable costs = new PivotTable();
            costs.Name = "Costs";
            costs.Save(Info);

            MainMenuMC menu = new MainMenuMC();
            menu.Text = "Sales pivot";
            menu.Enable = true;
            // Saving a pivot menu creates a Page named after the menu text, a URL pointing at that
            // page, and a pivot report whose FDataSource is the pivot table's ID as text.
            menu.IsPivotTable = true;
            menu.PivotTable = sales;
            menu.Save(Info);
            Assert.Equal("Sales pivot", new Page(Info, menu.PageID).Name);
            Assert.Equal("WebUI/ChartCommonRpt.aspx?PageID=" + menu.PageID, menu.URL);
            DataRow report = Single(Page.GetPivotTablesReports(Info, menu.PageID));
            Assert.Equal(sales.ID.ToString(), report["FDataSource"]);

            MainMenuMC loaded = new MainMenuMC(Info, menu.ID);
            Assert.Equal(sales.ID, loaded.PivotTable.ID);
            // Switching the pivot table on a loaded menu must persist, as a fresh load shows.
            loaded.PivotTable = costs;
            loaded.Save(Info);
            Assert.Equal(costs.ID, new MainMenuMC(Info, menu.ID).PivotTable.ID);
        }

        [Fact]
        public void MenuXmlHoldsTheUsersEnabledMenusNestedAndEscaped()
        {
            // The &, <, > and ' in these texts check escaping in the XML attributes.
            MainMenuMC top = NewMenu("Profit & <Loss>", "01", 0, true);
            MainMenuMC child = NewMenu("Year's end", "0101", top.ID, true);
            MainMenuMC unseen = NewMenu("Budget", "0102", top.ID, true);
            MainMenuMC disabled = NewMenu("Archive", "0103", top.ID, false);
            // User 7 holds rights on top, child and the disabled menu; the disabled menu and the
            // one held only by user 8 are both left out of user 7's XML.
            Grant(7, top.ID);
            Grant(7, child.ID);
            Grant(7, disabled.ID);
            Grant(8, unseen.ID);

            // Level picks the element name (MenuItem1, MenuItem2), children nest inside their
            // parent, and Tag and URL are empty for these menus.
            Assert.Equal("<?xml version='1.0' encoding='utf-8'?><MainMenu>"
                + "<MenuItem1 Text='Profit &amp; &lt;Loss&gt;' ID='" + top.ID + "' Tag='' URL=''>"
                + "<MenuItem2 Text='Year&apos;s end' ID='" + child.ID + "' Tag='' URL=''></MenuItem2>"
                + "</MenuItem1></MainMenu>", MainMenuMCCollection.GetMenuXml(Info, "7"));
        }

        [Fact]
        public void MenuTreeIsFilteredAndOrderedAndChildrenAreFound()
        {
            MainMenuMC top = NewMenu("Finance", "02", 0, true);
            MainMenuMC child = NewMenu("Balance", "0201", top.ID, true);
            NewMenu("Budget", "01", 0, true);

            // An empty filter gives every menu, ordered by FNumber: 01, 02, 0201.
            DataTable tree = MainMenuMCCollection.GetMenuTree(Info, "");
            Assert.Equal(new object[] { "01", "02", "0201" }, new object[] { tree.Rows[0]["FNumber"], tree.Rows[1]["FNumber"], tree.Rows[2]["FNumber"] });
            Assert.Equal("Finance", Single(MainMenuMCCollection.GetMenuTree(Info, "FNumber = '02'"))["FText"]);
            // GetChildByID gives only the direct children.
            Assert.Equal(child.ID, Single(MainMenuMCCollection.GetChildByID(Info, top.ID))["FID"]);
        }
    }
}

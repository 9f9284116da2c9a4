/*
 * Checks that saving a pivot-table menu with SaveWithTrans leaves no rows behind when the save
 * throws. The pivot is saved first, then a menu that points at it and at parent ID 99, which no
 * saved menu has.
 */
using System;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class TransactionTests : DatabaseTest
    {
        [Fact]
        public void PivotMenuUnderAMissingParentLeavesNoRows()
        {
            PivotTable pivot = new PivotTable();
            pivot.Name = "Sales";
            pivot.Save(Info);
            MainMenuMC menu = new MainMenuMC();
            menu.Text = "Sales pivot";
            menu.IsPivotTable = true;
            menu.PivotTable = pivot;
            menu.ParentID = 99;

            // The page, area, report and menu rows are written before the parent lookup fails.
            Assert.Throws<ArgumentNullException>(() => menu.SaveWithTrans(Info));
            // All four tables are empty, so the writes made before the exception were rolled back.
            Assert.Equal(0, Rows("t_Page"));
            Assert.Equal(0, Rows("t_ReportArea"));
            Assert.Equal(0, Rows("t_Report"));
            Assert.Equal(0, Rows("t_MainMenuMC"));
        }
    }
}

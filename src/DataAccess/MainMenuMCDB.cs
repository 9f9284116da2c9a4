/*
 * Adds menu queries on t_MainMenuMC to the EntityDB reads and writes, through one shared instance.
 * DeleteWithTrans collects a menu and all its descendants breadth-first. It then deletes each one
 * together with its rights, and fixes the parent's detail flag. All of this runs inside one
 * RunInTransaction.Run, so every DbUtils call in the delegate uses one transaction on that
 * connection, and all of it is rolled back if any call throws.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 菜单 (t_MainMenuMC)
    /// </summary>
    public class MainMenuMCDB : EntityDB
    {
        private static MainMenuMCDB _instance = new MainMenuMCDB();

        private MainMenuMCDB() : base("t_MainMenuMC", "FID")
        {
        }

        public static MainMenuMCDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 同级菜单中是否已有另一菜单用此名称
        /// </summary>
        public bool IsDuplicate(BIConnectionInfo connectionInfo, string text, int id, int parentID)
        {
            // The menu's own id is left out, so a menu that keeps its own name is not counted; a
            // new menu passes an id that no row has.
            return SelectInt32(connectionInfo, "select count(*) from [t_MainMenuMC] where [FText] = @p0 and [FParentID] = @p1 and [FID] <> @p2", text, parentID, id) > 0;
        }

        /// <summary>
        /// 删除菜单: the menu of that number under that parent, every menu below it and the rights
        /// on them, in one transaction; a parent left with no child becomes a detail menu again.
        /// </summary>
        public void DeleteWithTrans(BIConnectionInfo connectionInfo, string number, int parentID)
        {
            RunInTransaction transaction = new RunInTransaction();
            transaction.Run(delegate(BIConnectionInfo connInfo)
            {
                ArrayList ids = new ArrayList();
                AddIDs(ids, Select(connInfo, "select [FID] from [t_MainMenuMC] where [FNumber] = @p0 and [FParentID] = @p1", number, parentID));
                // ids grows while this loop runs, and Count is read on each pass, so children
                // found later are visited too: menu 1 with child 2, and 2 with child 5, gives ids
                // 1, 2, 5.
                for (int i = 0; i < ids.Count; i++)
                {
                    AddIDs(ids, GetChildByID(connInfo, (int)ids[i]));
                }
                foreach (int id in ids)
                {
                    // Each menu's rights are deleted before the menu itself.
                    UserRightDB.DeleteByMainMenuMCID(connInfo, id);
                    Delete(connInfo, id.ToString());
                }
                // @p0 appears twice: the parent is set back to detail only when no row still has
                // it as parent. If a sibling remains, not exists is false and nothing changes.
                Execute(connInfo, "update [t_MainMenuMC] set [FIsDetail] = @p1 where [FID] = @p0 and not exists (select 1 from [t_MainMenuMC] where [FParentID] = @p0)", parentID, true);
            }, connectionInfo);
            // Dispose does nothing here, because Run has already closed the connection; when Run
            // throws, this line is skipped and nothing is lost.
            transaction.Dispose();
        }

        private static void AddIDs(ArrayList ids, DataTable menus)
        {
            foreach (DataRow row in menus.Rows)
            {
                ids.Add(DbUtils.GetInt32Value(row["FID"]));
            }
        }

        /// <summary>
        /// 页面的透视表报表改指此透视表
        /// </summary>
        public void SavePivotTable(BIConnectionInfo connectionInfo, int pageID, int pivotTableID)
        {
            // This changes the type 1 reports in every report area of the page; the pivot table id
            // is passed as a string.
            Execute(connectionInfo, "update [t_Report] set [FDataSource] = @p0 where [FType] = 1 and [FReportAreaID] in (select [FID] from [t_ReportArea] where [FPageID] = @p1)", pivotTableID.ToString(), pageID);
        }

        /// <summary>
        /// 菜单树: all menus for an empty filter, else those the where-clause selects, by FNumber
        /// </summary>
        public static DataTable GetMenuTree(BIConnectionInfo connectionInfo, string filter)
        {
            // With an empty filter, every menu comes back, ordered by FNumber, so parents such as
            // 01 sort ahead of their children such as 0101.
            return Select(connectionInfo, "select * from [t_MainMenuMC]" + Where(filter) + " order by [FNumber]");
        }

        /// <summary>
        /// 下级菜单
        /// </summary>
        public static DataTable GetChildByID(BIConnectionInfo connectionInfo, int mainMenuMCID)
        {
            return Select(connectionInfo, "select * from [t_MainMenuMC] where [FParentID] = @p0 order by [FNumber]", mainMenuMCID);
        }
    }
}

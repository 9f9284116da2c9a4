/*
 * Gives one shared data-access object for t_UserRight, keyed by FID, with static queries that read
 * one user's rights or remove every right tied to a menu.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 用户权限 (t_UserRight)
    /// </summary>
    public class UserRightDB : EntityDB
    {
        private static UserRightDB _instance = new UserRightDB();

        private UserRightDB() : base("t_UserRight", "FID")
        {
        }

        public static UserRightDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 用户的权限
        /// </summary>
        public static DataTable GetUserRightByUserID(BIConnectionInfo connectionInfo, string userID)
        {
            // userID goes in as a parameter, not spliced into the text, and the rows come back
            // ordered by FID.
            return Select(connectionInfo, "select * from [t_UserRight] where [FUserID] = @p0 order by [FID]", userID);
        }

        /// <summary>
        /// 删除菜单的全部权限
        /// </summary>
        public static void DeleteByMainMenuMCID(BIConnectionInfo connectionInfo, int mainMenuMCID)
        {
            // Removes the rights of all users on that menu; the menu row itself is untouched by
            // this statement.
            Execute(connectionInfo, "delete from [t_UserRight] where [FMainMenuMCID] = @p0", mainMenuMCID);
        }
    }
}

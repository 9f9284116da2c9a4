/*
 * Gives one shared data-access object for t_SQLDescription, keyed by FID, and counts that table's
 * rows.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// SQL语句 (t_SQLDescription)
    /// </summary>
    public class SQLDescriptionDB : EntityDB
    {
        private static SQLDescriptionDB _instance = new SQLDescriptionDB();

        private SQLDescriptionDB() : base("t_SQLDescription", "FID")
        {
        }

        public static SQLDescriptionDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// SQL语句的条数
        /// </summary>
        public int GetCountSQLDescription(BIConnectionInfo connectionInfo)
        {
            // count(*) runs over the whole table with no filter, so an empty table gives 0.
            return SelectInt32(connectionInfo, "select count(*) from [t_SQLDescription]");
        }
    }
}

/*
 * Ties EntityDB to t_PivotTableDetail, keyed on FID, through one shared instance. It adds a
 * statement runner that reports failure as false, and a filtered read ordered by key.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 交易透视表细目 (t_PivotTableDetail)
    /// </summary>
    public class PivotTableDetailDB : EntityDB
    {
        private static PivotTableDetailDB _instance = new PivotTableDetailDB();

        private PivotTableDetailDB() : base("t_PivotTableDetail", "FID")
        {
        }

        public static PivotTableDetailDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 执行SQL语句: true when it ran, false when it failed
        /// </summary>
        public static bool PivotTableDetailExecSql(BIConnectionInfo connectionInfo, string sql)
        {
            // Any SQL text handed in runs as written, on whatever tables it names; errors go to
            // trace output and come back as false.
            return TryExecute(connectionInfo, sql);
        }

        /// <summary>
        /// 按条件获取细目
        /// </summary>
        public static DataTable GetMCPivotDetail(BIConnectionInfo connectionInfo, string filter)
        {
            // A null or blank filter returns every detail row; otherwise the filter goes in after
            // where, exactly as written.
            return Select(connectionInfo, "select * from [t_PivotTableDetail]" + Where(filter) + " order by [FID]");
        }
    }
}

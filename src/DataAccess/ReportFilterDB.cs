/*
 * Gives one shared data-access object for t_ReportFilter, keyed by FFilter_id rather than FID, and
 * runs a data source's query through it.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 报表筛选 (t_ReportFilter)
    /// </summary>
    public class ReportFilterDB : EntityDB
    {
        private static ReportFilterDB _instance = new ReportFilterDB();

        private ReportFilterDB() : base("t_ReportFilter", "FFilter_id")
        {
        }

        public static ReportFilterDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 执行数据源的查询
        /// </summary>
        public DataTable GetDataTable(BIConnectionInfo connectionInfo, string sql)
        {
            // Hands the caller's SQL text straight to the base Select on the given connection, so
            // the query is not limited to t_ReportFilter.
            return Select(connectionInfo, sql);
        }
    }
}

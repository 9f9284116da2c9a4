/*
 * Reads the reports on a page by joining t_Report to t_ReportArea on the area's page id. Both
 * methods extend one shared query text. Row reads and writes for t_Page come from EntityDB through
 * one shared instance.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 页面 (t_Page)
    /// </summary>
    public class PageDB : EntityDB
    {
        private static PageDB _instance = new PageDB();

        private PageDB() : base("t_Page", "FID")
        {
        }

        public static PageDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 页面上的报表: the reports in the report areas of that page
        /// </summary>
        public static DataTable GetPageInfo(BIConnectionInfo connectionInfo, int pageID)
        {
            return Select(connectionInfo, PageReportsSql + " order by r.[FID]", pageID);
        }

        /// <summary>
        /// 页面上的透视表报表 (type 1)
        /// </summary>
        public static DataTable GetPivotTablesReports(BIConnectionInfo connectionInfo, int pageID)
        {
            return Select(connectionInfo, PageReportsSql + " and r.[FType] = 1 order by r.[FID]", pageID);
        }

        private const string PageReportsSql = "select r.* from [t_Report] r inner join [t_ReportArea] a on r.[FReportAreaID] = a.[FID] where a.[FPageID] = @p0";
    }
}

/*
 * Provides one shared data-access object for t_ReportArea rows keyed by FID, plus a query for the
 * filter rows linked to a report area.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 报表区域 (t_ReportArea)
    /// </summary>
    public class ReportAreaDB : EntityDB
    {
        private static ReportAreaDB _instance = new ReportAreaDB();

        /// <summary>
        /// Private, so the static field holds the only instance; passes the table name and key
        /// column to EntityDB.
        /// </summary>
        private ReportAreaDB() : base("t_ReportArea", "FID")
        {
        }

        public static ReportAreaDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 报表区域的筛选: the filters linked to that area in t_ReportAreaFilter
        /// </summary>
        public DataTable GetFiltersOfRptArea(BIConnectionInfo connectionInfo, int reportAreaID)
        {
            // Inner join through t_ReportAreaFilter returns each filter once per link row, so a
            // duplicated link repeats that filter.
            return Select(connectionInfo, "select f.* from [t_ReportFilter] f inner join [t_ReportAreaFilter] l on f.[FFilter_id] = l.[FFilter_id] where l.[FReportAreaID] = @p0 order by f.[FFilter_id]", reportAreaID);
        }
    }
}

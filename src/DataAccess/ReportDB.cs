/*
 * Gives one shared data-access object for the t_Report table, keyed by FID and built once by the
 * private constructor on the EntityDB base.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 报表 (t_Report)
    /// </summary>
    public class ReportDB : EntityDB
    {
        private static ReportDB _instance = new ReportDB();

        private ReportDB() : base("t_Report", "FID")
        {
        }

        public static ReportDB Instance
        {
            get { return _instance; }
        }
    }
}

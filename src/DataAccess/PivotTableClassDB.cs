using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 交易透视表分类 (t_PivotTableClass)
    /// </summary>
    public class PivotTableClassDB : EntityDB
    {
        private static PivotTableClassDB _instance = new PivotTableClassDB();

        private PivotTableClassDB() : base("t_PivotTableClass", "FID")
        {
        }

        public static PivotTableClassDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 按条件获取分类: all of them for an empty filter, else those the where-clause selects
        /// </summary>
        public static DataTable GetMCPivotClass(BIConnectionInfo connectionInfo, string filter)
        {
            return Select(connectionInfo, "select * from [t_PivotTableClass]" + Where(filter) + " order by [FID]");
        }

        /// <summary>
        /// 另一分类是否已有此名称
        /// </summary>
        public static bool ExistForUpdate(BIConnectionInfo connectionInfo, string name, int id)
        {
            return SelectInt32(connectionInfo, "select count(*) from [t_PivotTableClass] where [FName] = @p0 and [FID] <> @p1", name, id) > 0;
        }
    }
}

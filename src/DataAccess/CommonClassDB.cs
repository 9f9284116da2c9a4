using System;
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 公用查询
    /// </summary>
    public class CommonClassDB
    {
        public CommonClassDB()
        {
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        public static DataTable GetDataTable(BIConnectionInfo connectionInfo, string sql)
        {
            return EntityDB.Select(connectionInfo, sql);
        }

        /// <summary>
        /// 服务器上的数据库名称列表
        /// </summary>
        public DataTable GetDataBaseList(BIConnectionInfo connectionInfo)
        {
            return EntityDB.Select(connectionInfo, "select [name] from sys.databases order by [name]");
        }

        /// <summary>
        /// 报表币别名称: the value of the configuration entry ReportingCurrency, "" when there is none
        /// </summary>
        public string GetReportingCurrencyName(BIConnectionInfo connectionInfo)
        {
            DataTable dataTable = EntityDB.Select(connectionInfo, "select [FValue] from [t_ConfigureInfo] where [FKey] = @p0", "ReportingCurrency");
            return dataTable.Rows.Count > 0 ? DbUtils.GetStringValue(dataTable.Rows[0][0]) : "";
        }
    }
}

/*
 * Wraps database reads for the business layer: a static helper runs a SQL string through
 * CommonClassDB, and instance methods build queries or pass straight through to CommonClassDB.
 * GetF7DataSource builds a child-node query from a table name and parent id, quotes the column and
 * table names as identifiers, runs it through GetDataTable, and flattens the result into one
 * delimited string with ConvertDataTableToString.
 */
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;


namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
    /// 公用方法
    /// </summary>
    public class CommonClass
    {
        public CommonClass()
        { }

        /// <summary>
        /// 返回数据集
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable GetDataTable(BIConnectionInfo connectionInfo, string sql)
        {
            // An empty string skips the database and returns null, and a null sql throws when
            // Length is read.
            if (sql.Length > 0)
            {
                return CommonClassDB.GetDataTable(connectionInfo, sql);
            }
            return null;
        }
        /// <summary>
        /// 根据业务对象的Id获取数据集
        /// </summary>
        /// <param name="nodeID"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetF7DataSource(BIConnectionInfo connectionInfo, int nodeID, string tableName)
        {
            DataTable dt = null;
            string colName = "";
            string sql = "";

            //连接表表头的id
            colName = "F" + tableName.Substring(2) + "_id";

            // Only the two identifiers pass through QuoteIdentifier. nodeID is an int, so it is
            // appended as plain digits.
            sql = "select " + QuoteIdentifier(colName) + " FID,FNumber,FName,FLevel,FIsDetail from " + QuoteIdentifier(tableName) + " where FParent_id=" + nodeID;

            dt = CommonClass.GetDataTable(connectionInfo, sql);

            // A null or empty table comes back as an empty string.
            return ConvertDataTableToString(dt);
        }
        /// <summary>
        /// 将名称作为SQL标识符引用
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string QuoteIdentifier(string name)
        {
            // The builder is used only for its quoting rules, which wrap the name in brackets and
            // double any closing bracket inside it.
            using (SqlCommandBuilder builder = new SqlCommandBuilder())
            {
                return builder.QuoteIdentifier(name);
            }
        }
        /// <summary>
        /// 取数据库名称列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataBaseList(BIConnectionInfo connectionInfo)
        {
            CommonClassDB db = new CommonClassDB();
            return db.GetDataBaseList(connectionInfo);
        }

        /// <summary>
        /// 获取报表币别名称
        /// </summary>
        /// <returns></returns>
        public string GetReportingCurrencyName(BIConnectionInfo connectionInfo)
        {
            CommonClassDB db = new CommonClassDB();
            return db.GetReportingCurrencyName(connectionInfo);
        }
        /// <summary>
        /// 将DataTable转换成string
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        private string ConvertDataTableToString(DataTable dataTable)
        {
            StringBuilder sb = new StringBuilder();
            DataRow dr = null;
            // Fields are joined with commas and rows with semicolons, with no trailing separator.
            // For example, rows (1,A) and (2,B) give "1,A;2,B".
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dr = dataTable.Rows[i];
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        sb.Append(dr[j]);
                        if (j != dataTable.Columns.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    if (i != dataTable.Rows.Count - 1)
                    {
                        sb.Append(";");
                    }
                }
            }
            return sb.ToString();
        }

    }
}

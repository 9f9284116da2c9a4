/*
 * Ties EntityDB to t_PivotTable, keyed on FID, through one shared instance. It lists pivot tables
 * with their class names, runs arbitrary queries into a DataTable or an ADODB recordset, and runs
 * statements that report failure as false. Deletion removes a pivot table and its detail rows
 * inside one RunInTransaction, so both are deleted or neither is.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 交易透视表 (t_PivotTable)
    /// </summary>
    public class PivotTableDB : EntityDB
    {
        private static PivotTableDB _instance = new PivotTableDB();

        private PivotTableDB() : base("t_PivotTable", "FID")
        {
        }

        public static PivotTableDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 全部透视表, each with its class's name (FClassName)
        /// </summary>
        public static DataTable GetMCPivotList(BIConnectionInfo connectionInfo)
        {
            return Select(connectionInfo, PivotListSql + " order by p.[FID]");
        }

        /// <summary>
        /// 该分类的透视表, each with its class's name (FClassName)
        /// </summary>
        public static DataTable GetMCPivotList(BIConnectionInfo connectionInfo, int classID)
        {
            return Select(connectionInfo, PivotListSql + " where p.[FClassID] = @p0 order by p.[FID]", classID);
        }

        /// <summary>
        /// The left join keeps pivot tables whose class row is missing, with FClassName null. The
        /// text has no where clause, so the overload for one class adds its own.
        /// </summary>
        private const string PivotListSql = "select p.*, c.[FName] as [FClassName] from [t_PivotTable] p left join [t_PivotTableClass] c on p.[FClassID] = c.[FID]";

        /// <summary>
        /// 按条件获取透视表
        /// </summary>
        public static DataTable GetPivotTable(BIConnectionInfo connectionInfo, string filter)
        {
            return Select(connectionInfo, "select * from [t_PivotTable]" + Where(filter) + " order by [FID]");
        }

        /// <summary>
        /// 查询数据, at most rowCount rows
        /// </summary>
        public static DataTable GetRecordList(BIConnectionInfo connectionInfo, string sql, int rowCount)
        {
            // rowCount becomes GetDataTable's maxRows: reading stops after that many rows, a
            // negative value reads them all, and 0 returns only the columns.
            return DbUtils.GetDataTable(DbUtils.GetConnectionString(connectionInfo), sql, rowCount);
        }

        /// <summary>
        /// 查询数据到记录集: the query's field names and every row's values
        /// </summary>
        public static ADODB.Recordset GetRecordSet(BIConnectionInfo connectionInfo, string sql)
        {
            DataTable dataTable = Select(connectionInfo, sql);
            ADODB.Recordset recordset = new ADODB.Recordset();
            object[] names = new object[dataTable.Columns.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = dataTable.Columns[i].ColumnName;
                // Every field is a variant, so any column type fits, and the names array is reused
                // in AddNew so each row's values line up with the fields by index.
                recordset.Fields.Append(dataTable.Columns[i].ColumnName, ADODB.DataTypeEnum.adVariant);
            }
            // The fields must all be appended before the recordset is opened, and rows can be
            // added only after it is open.
            recordset.Open();
            foreach (DataRow row in dataTable.Rows)
            {
                recordset.AddNew(names, row.ItemArray);
            }
            // On an empty recordset there is no record to move to, so MoveFirst is skipped;
            // otherwise the cursor is left on the first row.
            if (dataTable.Rows.Count > 0)
            {
                recordset.MoveFirst();
            }
            return recordset;
        }

        /// <summary>
        /// 执行SQL语句: true when it ran, false when it failed
        /// </summary>
        public static bool SavePivotTable(BIConnectionInfo connectionInfo, string sql)
        {
            // The SQL text is run as it is, with no parameters, on whatever tables it names.
            return TryExecute(connectionInfo, sql);
        }

        /// <summary>
        /// 另一透视表是否已有此名称
        /// </summary>
        public static bool ExistForUpdate(BIConnectionInfo connectionInfo, string name, int id)
        {
            return SelectInt32(connectionInfo, "select count(*) from [t_PivotTable] where [FName] = @p0 and [FID] <> @p1", name, id) > 0;
        }

        /// <summary>
        /// 删除透视表及其细目 in one transaction: true when it ran, false when it failed
        /// </summary>
        public static bool DeletePivotTable(BIConnectionInfo connectionInfo, int id)
        {
            // Any exception, including one from opening the connection, is turned into false; by
            // then Run has already rolled the transaction back.
            try
            {
                RunInTransaction transaction = new RunInTransaction();
                transaction.Run(delegate(BIConnectionInfo connInfo)
                {
                    // Detail rows are deleted before their pivot table; both statements join Run's
                    // transaction.
                    Execute(connInfo, "delete from [t_PivotTableDetail] where [FPivotID] = @p0", id);
                    Execute(connInfo, "delete from [t_PivotTable] where [FID] = @p0", id);
                }, connectionInfo);
                transaction.Dispose();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.Message);
                return false;
            }
            return true;
        }
    }
}

/*
 * Each derived class gets row reads and writes for its own table. The SQL is built from the table
 * and key names passed to the constructor, and values go in as @p0, @p1 and so on through DbUtils,
 * which puts a command in any transaction running on this thread on the same connection. Save
 * sends each changed row of a DataTable to Insert, Update or Delete by its row state. Insert keeps
 * its key in CurrentKeyValue, which is per-instance state. The static helpers are what derived
 * classes use for their own SQL.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 实体数据访问基类: reads and writes the rows of one table by its int key column. A null
    /// connection info means the default connection (DbUtils.DefaultConnectionInfo).
    /// </summary>
    public abstract class EntityDB
    {
        #region Fields
        private string _tableName;
        private string _keyName;
        /// <summary>
        /// Only EmptyTable reads this; every other method takes its connection info as an argument.
        /// </summary>
        private BIConnectionInfo _connectionInfo;
        /// <summary>
        /// Only Insert sets this, so a Save with several added rows leaves the key of the last one.
        /// </summary>
        private int _currentKeyValue;
        #endregion

        #region Construct
        protected EntityDB(string tableName, string keyName)
        {
            _tableName = tableName;
            _keyName = keyName;
        }
        #endregion

        #region Attribute
        /// <summary>
        /// 数据库链接信息, the one EmptyTable reads from
        /// </summary>
        public BIConnectionInfo ConnectionInfo
        {
            get { return _connectionInfo; }
            set { _connectionInfo = value; }
        }

        /// <summary>
        /// 最近插入的键值: the key of the last row that Save inserted
        /// </summary>
        public int CurrentKeyValue
        {
            get { return _currentKeyValue; }
        }

        /// <summary>
        /// 空表: the table's columns, no rows
        /// </summary>
        public DataTable EmptyTable
        {
            // where 1 = 0 returns no rows, but the reader still reports each column and its type,
            // so the table gets the full schema.
            get { return Select(_connectionInfo, "select * from [" + _tableName + "] where 1 = 0"); }
        }
        #endregion

        #region Public method
        public DataTable GetEntityData(BIConnectionInfo connectionInfo, string id)
        {
            // The id is passed as a string parameter and compared with the key column.
            return Select(connectionInfo, "select * from [" + _tableName + "] where [" + _keyName + "] = @p0", id);
        }

        public DataTable GetEntityDatas(BIConnectionInfo connectionInfo)
        {
            return Select(connectionInfo, "select * from [" + _tableName + "] order by [" + _keyName + "]");
        }

        public bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return Exist(connectionInfo, new string[] { fieldName }, new string[] { fieldValue });
        }

        /// <summary>
        /// 是否存在各字段都取对应值的记录
        /// </summary>
        public bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            string where = "";
            // The names and values pair up by index: fields {FName, FNumber} give "[FName] = @p0
            // and [FNumber] = @p1", and the values must come in the same order.
            for (int i = 0; i < fieldNames.Length; i++)
            {
                where += (i > 0 ? " and [" : "[") + fieldNames[i] + "] = @p" + i;
            }
            return SelectInt32(connectionInfo, "select count(*) from [" + _tableName + "] where " + where, fieldValues) > 0;
        }

        /// <summary>
        /// 保存: inserts the added rows, updates the modified ones by their key and deletes the
        /// deleted ones. An added row whose key is 0 gets the next key.
        /// </summary>
        public void Save(BIConnectionInfo connectionInfo, DataTable table)
        {
            // DataTable.Rows still holds the deleted rows until AcceptChanges, which is how
            // deletes reach this loop; rows are sent in table order, each as its own statement.
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    Insert(connectionInfo, row);
                }
                else if (row.RowState == DataRowState.Modified)
                {
                    Update(connectionInfo, row);
                }
                else if (row.RowState == DataRowState.Deleted)
                {
                    // A deleted row's current values can't be read, so the key comes from the
                    // Original version.
                    Delete(connectionInfo, row[_keyName, DataRowVersion.Original].ToString());
                }
            }
            // After this, every row is Unchanged and the deleted rows are gone, so a second Save
            // sends nothing again; if a statement throws, this line is skipped and the row states
            // stay as they were.
            table.AcceptChanges();
        }

        public void Delete(BIConnectionInfo connectionInfo, string id)
        {
            Execute(connectionInfo, "delete from [" + _tableName + "] where [" + _keyName + "] = @p0", id);
        }
        #endregion

        #region Private method
        private void Insert(BIConnectionInfo connectionInfo, DataRow row)
        {
            if (DbUtils.GetInt32Value(row[_keyName]) == 0)
            {
                // The next key is the highest plus one: keys 3 and 7 give 8, and an empty table
                // gives 0 + 1 = 1. It is written back into the row, so the caller's table holds
                // the new key.
                row[_keyName] = SelectInt32(connectionInfo, "select coalesce(max([" + _keyName + "]), 0) + 1 from [" + _tableName + "]");
            }
            _currentKeyValue = DbUtils.GetInt32Value(row[_keyName]);
            string names = "";
            string marks = "";
            // Columns are listed in table order, with @p0, @p1 and so on matching them, so
            // row.ItemArray lines up by index; columns FID and FName give "[FID], [FName]" and
            // "@p0, @p1".
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                names += (i > 0 ? ", [" : "[") + row.Table.Columns[i].ColumnName + "]";
                marks += (i > 0 ? ", @p" : "@p") + i;
            }
            Execute(connectionInfo, "insert into [" + _tableName + "] (" + names + ") values (" + marks + ")", row.ItemArray);
        }

        private void Update(BIConnectionInfo connectionInfo, DataRow row)
        {
            int count = row.Table.Columns.Count;
            // One slot past the columns holds the key for the where clause; with three columns the
            // sets use @p0 to @p2 and the key is @p3.
            object[] values = new object[count + 1];
            string sets = "";
            for (int i = 0; i < count; i++)
            {
                sets += (i > 0 ? ", [" : "[") + row.Table.Columns[i].ColumnName + "] = @p" + i;
                values[i] = row[i];
            }
            // The where clause matches the original key, while the set list writes every column
            // including the key, so an edited key moves the row to its new value.
            values[count] = row[_keyName, DataRowVersion.Original];
            Execute(connectionInfo, "update [" + _tableName + "] set " + sets + " where [" + _keyName + "] = @p" + count, values);
        }
        #endregion

        #region Shared by the data layer
        internal static DataTable Select(BIConnectionInfo connectionInfo, string sql, params object[] values)
        {
            DataTable dataTable = null;
            // RunSelectCommand replaces the null table with the query's result.
            DbUtils.RunSelectCommand(DbUtils.GetConnectionString(connectionInfo), sql, ref dataTable, values);
            return dataTable;
        }

        internal static int SelectInt32(BIConnectionInfo connectionInfo, string sql, params object[] values)
        {
            // This reads the first cell of the first row, so the query must return at least one
            // row; the count(*) and coalesce(max(...)) queries used with it in this layer each
            // return one. A null cell reads as 0.
            return DbUtils.GetInt32Value(Select(connectionInfo, sql, values).Rows[0][0]);
        }

        /// <summary>
        /// Runs the statement: true when it ran, false when it failed.
        /// </summary>
        internal static bool TryExecute(BIConnectionInfo connectionInfo, string sql)
        {
            try
            {
                Execute(connectionInfo, sql);
            }
            catch (Exception ex)
            {
                // The error message goes to trace output and the exception is not rethrown, so
                // callers see only false.
                System.Diagnostics.Trace.Write(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// " where " and the filter, or nothing for an empty filter.
        /// </summary>
        internal static string Where(string filter)
        {
            // A whitespace-only filter counts as empty; any other filter goes into the SQL as
            // written, so it must be valid SQL for the table it is used with.
            return (filter == null || filter.Trim().Length == 0) ? "" : " where " + filter;
        }

        internal static int Execute(BIConnectionInfo connectionInfo, string sql, params object[] values)
        {
            return DbUtils.RunCommand(DbUtils.GetConnectionString(connectionInfo), sql, values);
        }
        #endregion
    }
}

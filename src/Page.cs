/*
 * Wraps one page record as an object with a name, a description and an integer ID, and loads and
 * saves it through the PageDB singleton. The _isNullInstance flag is set only by the parameterless
 * constructor, and it makes every save path choose DoInsert over DoUpdate. An insert then caches
 * its row and clears the flag. Both paths write the fields into FName, FDescription and FID
 * through CopyTo.
 */
using System;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
	/// Page provides the business logical entity of Page
    /// </summary>
    [Serializable]
    public class Page : MarshalByRefObject
    {
        /// <summary>
        /// Holds the row last read or written; DoUpdate writes back into it and saves its owning
        /// table, so it must belong to a DataTable.
        /// </summary>
        private DataRow _valueCache;
        private bool _isNullInstance = false;
        /// <summary>
        /// Used only when loading by ID; saves and deletes take their own connection argument.
        /// </summary>
        private BIConnectionInfo _connectionInfo;

        private string _name;
        private string _description;
        private int _id;

        #region Constructors

        public Page()
        {
            _isNullInstance = true;
        }

        public Page(int FID)
            : this(null, FID)
        {
        }

        public Page(BIConnectionInfo connectionInfo, int FID)
        {
            _isNullInstance = false;
            _connectionInfo = connectionInfo;
            Initialize(FID);
        }

        /// <summary>
        /// No query is made here: the row is cached as it is and must hold FName, FDescription and
        /// FID columns.
        /// </summary>
        public Page(DataRow row)
        {
            _isNullInstance = false;
            _valueCache = row;
            Initialize(_valueCache);
        }

        private void Initialize(int FID)
        {
            // The ID goes as its decimal string, e.g. 42 as "42", and only the first returned row
            // is used.
            DataTable dataTable = PageDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
            if (dataTable.Rows.Count == 0)
            {
                // An ID with no matching row fails construction with ArgumentNullException.
                throw new System.ArgumentNullException();
            }
            _valueCache = dataTable.Rows[0];
            Initialize(_valueCache);
        }

        private void Initialize(DataRow row)
        {
            _name = DbUtils.GetStringValue(row["FName"]);
            _description = DbUtils.GetStringValue(row["FDescription"]);
            _id = DbUtils.GetInt32Value(row["FID"]);
        }

        #endregion


        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion

        #region Own Methods

        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// Save() passes null here, and that null reaches DoInsert or DoUpdate and then PageDB
        /// unchanged.
        /// </summary>
        public void Save(BIConnectionInfo connectionInfo)
        {
            if (_isNullInstance)
            {
                DoInsert(connectionInfo);
            }
            else
            {
                DoUpdate(connectionInfo);
            }
        }

        /// <summary>
        /// The parameterless DoInsert or DoUpdate is handed to RunInTransaction.Run, so this path
        /// always saves with null connection info.
        /// </summary>
        public void SaveWithTrans()
        {
            RunInTransaction run = new RunInTransaction();
            RunInTransactionDelegate runDelegate;
            if (_isNullInstance)
            {
                runDelegate = new RunInTransactionDelegate(DoInsert);
            }
            else
            {
                runDelegate = new RunInTransactionDelegate(DoUpdate);
            }
            run.Run(runDelegate);
            run.Dispose();
        }

        public void SaveWithTrans(BIConnectionInfo connectionInfo)
        {
            RunInTransaction run = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate runDelegate;
            if (_isNullInstance)
            {
                runDelegate = new RunInTransactionWithConnInfoDelegate(DoInsert);
            }
            else
            {
                runDelegate = new RunInTransactionWithConnInfoDelegate(DoUpdate);
            }
            run.Run(runDelegate, connectionInfo);
            run.Dispose();
        }

        /// <summary>
        /// Deletion keys on the current ID property, so changing ID first changes the target
        /// record.
        /// </summary>
        public void Delete()
        {
            RunInTransaction run = new RunInTransaction();
            RunInTransactionDelegate runDelegate = new RunInTransactionDelegate(DoDelete);
            run.Run(runDelegate);
            run.Dispose();
        }

        public void Delete(BIConnectionInfo connectionInfo)
        {
            RunInTransaction run = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate runDelegate = new RunInTransactionWithConnInfoDelegate(DoDelete);
            run.Run(runDelegate, connectionInfo);
            run.Dispose();
        }

        #endregion

        #region Own Static Methods

        public static bool Exist(string fieldName, string fieldValue)
        {
            return Exist(null, fieldName, fieldValue);
        }

        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return PageDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
        }

        public static bool Exist(string[] fieldNames, string[] fieldValues)
        {
            return Exist(null, fieldNames, fieldValues);
        }

        /// <summary>
        /// Names and values are passed as parallel arrays, and their pairing is left to PageDB.
        /// </summary>
        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            return PageDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
        }

        #endregion

        #region Private Methods

        private void DoInsert()
        {
            DoInsert(null);
        }

        private void DoInsert(BIConnectionInfo connectionInfo)
        {
            // The connection is also stored on the shared PageDB singleton, where it stays after
            // this call returns.
            PageDB.Instance.ConnectionInfo = connectionInfo;
            // A new row from the empty table is filled and added, so the saved table holds just
            // this one row.
            DataTable dataTable = PageDB.Instance.EmptyTable;
            DataRow row = dataTable.NewRow();
            CopyTo(row);
            dataTable.Rows.Add(row);
            PageDB.Instance.Save(connectionInfo, dataTable);
            // ID takes the key PageDB reports after saving, e.g. a new instance's default 0
            // becomes the generated key.
            this.ID = PageDB.Instance.CurrentKeyValue;
            _valueCache = row;
            // Without this step, a second Save would insert again instead of updating the same
            // row.
            _isNullInstance = false;
        }

        private void DoUpdate()
        {
            DoUpdate(null);
        }

        /// <summary>
        /// The whole DataTable that owns the cached row is saved, and a row from Page(DataRow) may
        /// share that table with other rows.
        /// </summary>
        private void DoUpdate(BIConnectionInfo connectionInfo)
        {
            CopyTo(_valueCache);
            PageDB.Instance.Save(connectionInfo, _valueCache.Table);
        }

        private void DoDelete()
        {
            DoDelete(null);
        }

        private void DoDelete(BIConnectionInfo connectionInfo)
        {
            PageDB.Instance.Delete(connectionInfo, this.ID.ToString());
        }
        #endregion

        #region CopyTo And ToDataTable

        private void CopyTo(DataRow row)
        {
            if (row == null)
            {
                throw new System.ArgumentNullException();
            }
            row["FName"] = DbUtils.GetNullValue(this.Name);
            row["FDescription"] = DbUtils.GetNullValue(this.Description);
            row["FID"] = DbUtils.GetNullValue(this.ID);
        }

        #endregion


        #region 报表

        /// <summary>
        /// Static passthrough to PageDB for one page's reports; it uses no instance state.
        /// </summary>
        public static DataTable GetPivotTablesReports(BIConnectionInfo connectionInfo, int page_id)
        {
            return PageDB.GetPivotTablesReports(connectionInfo, page_id);
        }

        #endregion
    }
}

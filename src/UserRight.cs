/*
 * Represents one user-right record holding ID, FUserID and FMainMenuMCID values, cached in a
 * DataRow and saved through the shared UserRightDB.Instance. It is loaded either by ID, which
 * queries UserRightDB and keeps the first returned row, or around a row the caller supplies. Both
 * paths copy the three integer columns into fields. The _isNullInstance flag makes Save and
 * SaveWithTrans insert or update. An insert builds a new row from UserRightDB's empty table and
 * reads the generated key afterwards, while an update rewrites the cached row and saves its table.
 */
using System;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// Summary description for UserRight.
	/// </summary>
	public class UserRight : MarshalByRefObject
    {
        /// <summary>
        /// Row loaded or last inserted; DoUpdate writes into it and saves the table that owns it.
        /// </summary>
        private DataRow _valueCache;
        /// <summary>
        /// Set by the parameterless constructor and cleared by DoInsert; selects insert versus
        /// update in Save and SaveWithTrans.
        /// </summary>
        private bool _isNullInstance;
        /// <summary>
        /// Read only by Initialize(int); the save and delete methods take connection info as an
        /// argument.
        /// </summary>
        private BIConnectionInfo _connectionInfo;
        private int _id;
        private int _userid;
        private int _mainmenumcid;

		public UserRight()
		{
            _isNullInstance = true;
		}

        /// <summary>
        /// Loads by ID with null connection info passed to UserRightDB.
        /// </summary>
        public UserRight(int FID)
            : this(null, FID)
		{
		}

        public UserRight(BIConnectionInfo connectionInfo, int FID)
		{
            _isNullInstance = false;
            _connectionInfo = connectionInfo;
			Initialize(FID);
        }

        /// <summary>
        /// Uses the given row without a query, and _connectionInfo stays null.
        /// </summary>
        public UserRight(DataRow row)
        {
            _isNullInstance = false;
            _valueCache = row;
            Initialize(_valueCache);
        }

        /// <summary>
        /// An ID with no record raises ArgumentNullException; when several rows come back, only the
        /// first is kept.
        /// </summary>
        private void Initialize(int FID)
		{
            DataTable dataTable = UserRightDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
            if (dataTable.Rows.Count == 0)
            {
                throw new ArgumentNullException();
            }
            _valueCache = dataTable.Rows[0];
            Initialize(_valueCache);
        }

        /// <summary>
        /// 初始化实体实例数据
        /// </summary>
        /// <param name="row"></param>
        private void Initialize(DataRow row)
        {
            // All three columns are read as Int32 through DbUtils; a row missing one of them makes
            // the column indexer throw.
            _id = DbUtils.GetInt32Value(row["FID"]);
            _userid = DbUtils.GetInt32Value(row["FUserID"]);
            _mainmenumcid = DbUtils.GetInt32Value(row["FMainMenuMCID"]);
        }
        #region 业务方法

        /// <summary>
        /// 内部标识
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID
        {
            get { return _userid; }
            set { _userid = value; }
        }

        /// <summary>
        /// 发布报表权限
        /// </summary>
        public int MainMenuMCID
        {
            get { return _mainmenumcid; }
            set { _mainmenumcid = value; }
        }


        /// <summary>
        /// 保存用户权限信息，对于整型的在插入的时候将会自动生成内码
        /// </summary>
        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// 保存用户权限信息，对于整型的在插入的时候将会自动生成内码
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void Save(BIConnectionInfo connectionInfo)
        {
            // Example: new UserRight() followed by two Save calls inserts once and then updates
            // the inserted row, because DoInsert clears the flag and caches the row.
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
        /// 保存用户权限信息，对于整型的在插入的时候将会自动生成内码,并且以事务的方式提交
        /// </summary>
        public void SaveWithTrans()
        {
            // The parameterless DoInsert or DoUpdate overload is chosen, so null connection info
            // reaches UserRightDB; RunInTransaction is disposed after Run returns.
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionDelegate doRun;
            if (_isNullInstance)
            {
                doRun = new RunInTransactionDelegate(DoInsert);
            }
            else
            {
                doRun = new RunInTransactionDelegate(DoUpdate);
            }
            runInTransaction.Run(doRun);
            runInTransaction.Dispose();
        }

        /// <summary>
        /// 保存用户权限信息，对于整型的在插入的时候将会自动生成内码,并且以事务的方式提交
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void SaveWithTrans(BIConnectionInfo connectionInfo)
        {
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate doRun;
            if (_isNullInstance)
            {
                doRun = new RunInTransactionWithConnInfoDelegate(DoInsert);
            }
            else
            {
                doRun = new RunInTransactionWithConnInfoDelegate(DoUpdate);
            }
            // Run receives the connection info and passes it to the selected method.
            runInTransaction.Run(doRun, connectionInfo);
            runInTransaction.Dispose();
        }

        /// <summary>
        /// 从数据库中删除ID指定的记录
        /// </summary>
        public void Delete()
        {
            // DoDelete removes the record keyed by the current ID property.
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionDelegate doRun = new RunInTransactionDelegate(DoDelete);
            runInTransaction.Run(doRun);
            runInTransaction.Dispose();
        }

        /// <summary>
        /// 从数据库中删除ID指定的记录
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void Delete(BIConnectionInfo connectionInfo)
        {
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate doRun = new RunInTransactionWithConnInfoDelegate(DoDelete);
            runInTransaction.Run(doRun, connectionInfo);
            runInTransaction.Dispose();
        }

        /// <summary>
        ///<remarks>是否存在用户权限的fieldName字段为fieldValue值的记录。如exist("UserID","admin")</remarks>
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public static bool Exist(string fieldName, string fieldValue)
        {
            return Exist(null, fieldName, fieldValue);
        }

        /// <summary>
        ///<remarks>是否存在用户权限的fieldName字段为fieldValue值的记录。如exist("UserID","admin")</remarks>
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            // Both strings go to UserRightDB unchanged, and its answer is returned.
            return UserRightDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
        }

        /// <summary>
        ///<remarks>是否存在用户权限的多个字段名为fieldNames值为fieldValues的记录</remarks>
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public static bool Exist(string[] fieldNames, string[] fieldValues)
        {
            return Exist(null, fieldNames, fieldValues);
        }

        /// <summary>
        ///<remarks>是否存在用户权限的多个字段名为fieldNames值为fieldValues的记录</remarks>
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="fieldNames"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            // The arrays are forwarded unchanged.
            return UserRightDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
        }

        #endregion

        #region 业务逻辑(私有方法)

        private void DoInsert()
        {
            DoInsert(null);
        }

        /// <summary>
        /// 插入当前数据到数据库
        /// </summary>
        /// <param name="connectionInfo"></param>
        private void DoInsert(BIConnectionInfo connectionInfo)
        {
            // Assigning ConnectionInfo changes state on the shared UserRightDB.Instance before
            // EmptyTable is read.
            UserRightDB.Instance.ConnectionInfo = connectionInfo;
            DataTable dataTable = UserRightDB.Instance.EmptyTable;
            DataRow dataRow = dataTable.NewRow();
            // CopyTo writes FID from the ID property before the key exists; the generated value is
            // read back after Save.
            CopyTo(dataRow);
            dataTable.Rows.Add(dataRow);
            UserRightDB.Instance.Save(connectionInfo, dataTable);
            // CurrentKeyValue is read only after Save has run for this table.
            ID = UserRightDB.Instance.CurrentKeyValue;
            // Caching the row turns later saves into updates of this same row.
            _valueCache = dataRow;
            _isNullInstance = false;
        }

        private void DoUpdate()
        {
            DoUpdate(null);
        }

        private void DoUpdate(BIConnectionInfo connectionInfo)
        {
            // The cached row is overwritten with the current property values, then the table that
            // owns it goes to UserRightDB.Save.
            CopyTo(_valueCache);
            UserRightDB.Instance.Save(connectionInfo, _valueCache.Table);
        }

        private void DoDelete()
        {
            DoDelete(null);
        }

        private void DoDelete(BIConnectionInfo connectionInfo)
        {
            // The key is sent as the string form of ID.
            UserRightDB.Instance.Delete(connectionInfo, ID.ToString());
        }

        /// <summary>
        /// 复制到DataRow对象中
        /// </summary>
        /// <param name="row"></param>
        private void CopyTo(DataRow row)
        {
            // A null row throws before any column is written.
            if (row == null)
            {
                throw new ArgumentNullException();
            }

            // Each integer passes through DbUtils.GetNullValue before it is stored in its column.
            row["FID"] = DbUtils.GetNullValue(ID);
            row["FUserID"] = DbUtils.GetNullValue(UserID);
            row["FMainMenuMCID"] = DbUtils.GetNullValue(MainMenuMCID);
        }

        #region 业务方法
        /// <summary>
        /// 删除主菜单权限表
        /// </summary>
        /// <param name="mainMenuMCID"></param>
        public void DeleteByMainMenuMCID(BIConnectionInfo connectionInfo, int mainMenuMCID)
        {
            // Uses none of this instance's fields; the result depends only on the arguments passed
            // to UserRightDB.
            UserRightDB.DeleteByMainMenuMCID(connectionInfo, mainMenuMCID);
        }
        #endregion

        #endregion
    }
}

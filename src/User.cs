/*
 * Represents one user record and moves it between a cached DataRow and the database through the
 * shared UserDB.Instance. A user is loaded in one of two ways: by ID, which queries UserDB and
 * caches the first returned row, or from a row the caller supplies. Both paths copy FName,
 * FPassword, FDescription and FID into fields. The _isNullInstance flag is set only by the
 * parameterless constructor and cleared after an insert, and it decides whether Save and
 * SaveWithTrans insert or update. CopyTo writes the fields back into a row, hashing the password
 * only when it differs from the cached row's value.
 */
using System;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// Summary description for User.
	/// </summary>
	public class User : MarshalByRefObject
    {
        /// <summary>
        /// Row the user was read from or last inserted into; updates write into this same row and
        /// save its owning table, and CopyTo compares the password against it.
        /// </summary>
        private DataRow _valueCache;
        /// <summary>
        /// True only for an instance built by the parameterless constructor and not yet inserted;
        /// Save and SaveWithTrans use it to choose insert or update.
        /// </summary>
        private bool _isNullInstance;
        /// <summary>
        /// Read only when loading by ID; saves and deletes take their connection info as an
        /// argument instead.
        /// </summary>
        private BIConnectionInfo _connectionInfo;
        private string _name;
        private string _password;
        private string _description;
        private int _id;

		/// <summary>
		/// Starts an unsaved user with no cached row; the first Save inserts it and learns its ID
		/// from UserDB.
		/// </summary>
		public User()
		{
            _isNullInstance = true;
		}

        /// <summary>
        /// Loads by ID with null connection info passed to UserDB.
        /// </summary>
        public User(int FID)
            : this(null, FID)
		{
		}

        /// <summary>
        /// Throws ArgumentNullException from Initialize when no record with this ID comes back.
        /// </summary>
        public User(BIConnectionInfo connectionInfo, int FID)
		{
            _isNullInstance = false;
            _connectionInfo = connectionInfo;
			Initialize(FID);
        }

        /// <summary>
        /// Wraps an existing row without a query; _connectionInfo stays null, and later updates
        /// write into this row and save the table that owns it.
        /// </summary>
        public User(DataRow row)
        {
            _isNullInstance = false;
            _valueCache = row;
            Initialize(_valueCache);
        }

        /// <summary>
        /// The ID goes to UserDB as its string form and only the first returned row is kept; an
        /// empty result raises ArgumentNullException instead of leaving a blank user.
        /// </summary>
        private void Initialize(int FID)
		{
            DataTable dataTable = UserDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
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
            // Values are read by column name, so a row lacking any of these four columns makes the
            // DataRow indexer throw.
            _name = DbUtils.GetStringValue(row["FName"]);
            _password = DbUtils.GetStringValue(row["FPassword"]);
            _description = DbUtils.GetStringValue(row["FDescription"]);
            _id = DbUtils.GetInt32Value(row["FID"]);
        }
        #region 业务方法

        /// <summary>
        /// 用户名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// 用户描述
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// 内部标识
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 保存用户信息，对于整型的在插入的时候将会自动生成内码
        /// </summary>
        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// 保存用户信息，对于整型的在插入的时候将会自动生成内码
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void Save(BIConnectionInfo connectionInfo)
        {
            // Example: a user made with new User() inserts on the first call; DoInsert then clears
            // _isNullInstance and caches the row, so a second call updates that row.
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
        /// 保存用户信息，对于整型的在插入的时候将会自动生成内码,并且以事务的方式提交
        /// </summary>
        public void SaveWithTrans()
        {
            // The parameterless DoInsert or DoUpdate overload is chosen, so null connection info
            // reaches UserDB; RunInTransaction is disposed after Run returns.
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
        /// 保存用户信息，对于整型的在插入的时候将会自动生成内码,并且以事务的方式提交
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void SaveWithTrans(BIConnectionInfo connectionInfo)
        {
            RunInTransaction runInTransaction = new RunInTransaction();
            // Same choice as above, but Run receives the connection info and hands it to the
            // selected method.
            RunInTransactionWithConnInfoDelegate doRun;
            if (_isNullInstance)
            {
                doRun = new RunInTransactionWithConnInfoDelegate(DoInsert);
            }
            else
            {
                doRun = new RunInTransactionWithConnInfoDelegate(DoUpdate);
            }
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
        ///<remarks>是否存在用户的fieldName字段为fieldValue值的记录。如exist("name","admin")</remarks>
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public static bool Exist(string fieldName, string fieldValue)
        {
            // Forwards with null connection info; the answer is whatever UserDB.Instance.Exist
            // returns.
            return Exist(null, fieldName, fieldValue);
        }

        /// <summary>
        ///<remarks>是否存在用户的fieldName字段为fieldValue值的记录。如exist("name","admin")</remarks>
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return UserDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
        }

        /// <summary>
        ///<remarks>是否存在用户的多个字段名为fieldNames值为fieldValues的记录</remarks>
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public static bool Exist(string[] fieldNames, string[] fieldValues)
        {
            // The arrays are forwarded unchanged with null connection info.
            return Exist(null, fieldNames, fieldValues);
        }

        /// <summary>
        ///<remarks>是否存在用户的多个字段名为fieldNames值为fieldValues的记录</remarks>
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="fieldNames"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            return UserDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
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
            // UserDB.Instance is shared by every caller, and this assignment changes its
            // ConnectionInfo before EmptyTable is read.
            UserDB.Instance.ConnectionInfo = connectionInfo;
            DataTable dataTable = UserDB.Instance.EmptyTable;
            DataRow dataRow = dataTable.NewRow();
            // CopyTo runs while _valueCache is still null, so on insert the password is always
            // replaced by its MD5Encrypt form.
            CopyTo(dataRow);
            dataTable.Rows.Add(dataRow);
            UserDB.Instance.Save(connectionInfo, dataTable);
            // The generated key is taken from UserDB.Instance.CurrentKeyValue only after Save has
            // run for this table.
            ID = UserDB.Instance.CurrentKeyValue;
            // Caching the new row turns later saves into updates of this row, and its FPassword
            // now holds the hash, so a second Save does not hash it again.
            _valueCache = dataRow;
            _isNullInstance = false;
        }

        private void DoUpdate()
        {
            DoUpdate(null);
        }

        private void DoUpdate(BIConnectionInfo connectionInfo)
        {
            // CopyTo compares Password with the cached row before overwriting it; then the table
            // that owns the row is passed to UserDB.Save.
            CopyTo(_valueCache);
            UserDB.Instance.Save(connectionInfo, _valueCache.Table);
        }

        private void DoDelete()
        {
            DoDelete(null);
        }

        private void DoDelete(BIConnectionInfo connectionInfo)
        {
            // The key is sent as the string form of ID.
            UserDB.Instance.Delete(connectionInfo, ID.ToString());
        }

        /// <summary>
        /// 复制到DataRow对象中
        /// </summary>
        /// <param name="row"></param>
        private void CopyTo(DataRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException();
            }

            //新密码加密; the stored hash is kept as it is
            if (_valueCache == null || Password != DbUtils.GetStringValue(_valueCache["FPassword"]))
            {
                // Example: a user loaded with stored hash H and an unchanged Password writes H
                // back untouched; after setting Password to "abc" it differs from H, so
                // MD5Encrypt("abc") replaces it. The property itself is overwritten, so after a
                // save Password holds the hashed form.
                Password = UserDB.MD5Encrypt(Password);
            }
            // Each value passes through DbUtils.GetNullValue before it is stored; FID is written
            // from ID too, so on insert it carries whatever ID held before the key was generated.
            row["FName"] = DbUtils.GetNullValue(Name);
            row["FPassword"] = DbUtils.GetNullValue(Password);
            row["FDescription"] = DbUtils.GetNullValue(Description);
            row["FID"] = DbUtils.GetNullValue(ID);
        }

        /// <summary>
        /// 检查用户名和密码，若存在则返回user对象(以登陆检测)
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool Check(BIConnectionInfo connectionInfo, string userName, string password)
        {
            // An empty name returns false without a database call; otherwise name and password go
            // to UserDB.Check as given, with no hashing done here.
            if (userName.Length == 0)
            {
                return false;
            }
            return UserDB.Check(connectionInfo, userName, password);
        }

        public static int GetIDByName(BIConnectionInfo connectionInfo, string userName)
        {
            // An empty name yields 0 without a database call; otherwise UserDB.GetIDByName
            // supplies the result.
            if (userName.Length == 0)
            {
                return 0;
            }
            return UserDB.GetIDByName(connectionInfo, userName);
        }

        #endregion
    }
}

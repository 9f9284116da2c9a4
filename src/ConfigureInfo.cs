/*
 * Represents one configuration record with Key, Value and ID fields, backed by a DataRow from
 * ConfigureInfoDB. An instance is loaded by id or built from a row, or it starts empty and is
 * inserted on its first save. Save and SaveWithTrans check field lengths, then insert or update
 * depending on _isNullInstance; the transactional forms run the same private Do* methods through
 * RunInTransaction. Inserting leaves the new row cached and clears the flag, so later saves update
 * that row. Separately, the class stores one string in a file under the KD system path and reads
 * it back.
 */
using System;
using System.Runtime.Remoting;
using System.Data;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;
using System.IO;
using Kingdee.ERP.BI.MC.SystemFramework;


namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
    /// 配置信息
    /// </summary>
    public class ConfigureInfo : MarshalByRefObject
    {
        #region Construct
        /// <summary>
        /// Holds the loaded or inserted row, so an update writes back into the same DataTable it came from.
        /// </summary>
        private DataRow _valueCache;
        /// <summary>
        /// True for an instance built by the parameterless constructor until it is inserted; Save
        /// uses it to choose insert over update.
        /// </summary>
        private bool _isNullInstance;
        /// <summary>
        /// 数据库链接信息
        /// </summary>
        private BIConnectionInfo _connectionInfo;

        public ConfigureInfo()
        {
            // Only this constructor marks the object as unsaved. It leaves _valueCache null, so
            // the first save must take the insert path.
            _isNullInstance = true;
        }

        public ConfigureInfo(int FID)
            : this(null, FID)
        {
        }

        /// <summary>
        /// 带有数据库链接信息的对象实例的加载
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="FID"></param>
        public ConfigureInfo(BIConnectionInfo connectionInfo, int FID)
        {
            _isNullInstance = false;
            _connectionInfo = connectionInfo;
            // Passes on the connection first, because Initialize(int) reads _connectionInfo when
            // it queries.
            Initialize(FID);
        }

        /// <summary>
        /// 依据DataRow实例化
        /// </summary>
        /// <param name="row"></param>
        public ConfigureInfo(System.Data.DataRow row)
        {
            _isNullInstance = false;
            _valueCache = row;
            Initialize(_valueCache);
        }

        private void Initialize(int FID)
        {
            DataTable table = ConfigureInfoDB.Instance.GetEntityData(_connectionInfo, FID.ToString());

            // A missing record is reported as ArgumentNullException, not as an empty object.
            if (table.Rows.Count == 0)
            {
                throw new ArgumentNullException();
            }
            _valueCache = table.Rows[0];
            Initialize(_valueCache);
        }


        private void Initialize(DataRow row)
        {
            // Copies the row's values into fields. Later changes to the properties reach the row
            // only through CopyTo.
            this._key = DbUtils.GetStringValue(row["FKey"]);
            this._value = DbUtils.GetStringValue(row["FValue"]);
            this._id = DbUtils.GetInt32Value(row["FID"]);
        }
        #endregion

        #region Attribute

        private string _key;

        public string Key
        {
            set { _key = value; }
            get { return _key; }
        }
        private string _value;

        public string Value
        {
            set { _value = value; }
            get { return _value; }
        }
        private int _id;

        public int ID
        {
            set { _id = value; }
            get { return _id; }
        }

        #endregion

        #region Public method
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// 带数据库链接信息的保存
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void Save(BIConnectionInfo connectionInfo)
        {
            Check();
            // Only an instance from the parameterless constructor that has never been inserted
            // takes the insert branch. Instances loaded by id or from a row always update.
            if (_isNullInstance)
            {
                DoInsert(connectionInfo);
            }
            else
            {
                DoUpdate(connectionInfo);
            }
        }

        private void Check()
        {
            // Null Key and Value pass the check. Otherwise Key must be at most 255 characters and
            // Value at most 1000; for example, a 256-character Key throws.
            if ((Key != null) && (Key.Length > 255))
            {
                throw new Exception("输入值超过了默认的长度！");
            }
            if ((Value != null) && (Value.Length > 1000))
            {
                throw new Exception("输入值超过了默认的长度！");
            }
        }

        /// <summary>
        /// 事务处理
        /// </summary>
        public void SaveWithTrans()
        {
            Check();
            RunInTransaction op = new RunInTransaction();
            RunInTransactionDelegate run;
            // Picks the same insert-or-update target as Save, but as a delegate, so
            // RunInTransaction can run it inside a transaction.
            if (_isNullInstance)
            {
                run = new RunInTransactionDelegate(this.DoInsert);
            }
            else
            {
                run = new RunInTransactionDelegate(this.DoUpdate);
            }
            // Dispose is reached only when Run returns normally.
            op.Run(run);
            op.Dispose();
        }
        /// <summary>
        /// 带有数据库链接信息的事务处理
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void SaveWithTrans(BIConnectionInfo connectionInfo)
        {
            Check();
            RunInTransaction op = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate run;
            if (_isNullInstance)
            {
                run = new RunInTransactionWithConnInfoDelegate(this.DoInsert);
            }
            else
            {
                run = new RunInTransactionWithConnInfoDelegate(this.DoUpdate);
            }
            op.Run(run, connectionInfo);
            op.Dispose();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            // Deleting uses the current ID, so it works whether the object was loaded or has just
            // been inserted.
            RunInTransaction op = new RunInTransaction();
            RunInTransactionDelegate run = new RunInTransactionDelegate(this.DoDelete);
            op.Run(run);
            op.Dispose();
        }

        /// <summary>
        /// 带有数据库链接信息的的删除
        /// </summary>
        /// <param name="connectionInfo"></param>
        public void Delete(BIConnectionInfo connectionInfo)
        {
            RunInTransaction op = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate run = new RunInTransactionWithConnInfoDelegate(this.DoDelete);
            op.Run(run, connectionInfo);
            op.Dispose();
        }

        public static bool Exist(string fieldName, string fieldValue)
        {
            return Exist(null, fieldName, fieldValue);
        }

        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return ConfigureInfoDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
        }

        public static bool Exist(string[] fieldNames, string[] fieldValues)
        {
            return Exist(null, fieldNames, fieldValues);
        }

        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            return ConfigureInfoDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
        }
        #endregion

        #region Method For Transaction
        private void DoInsert()
        {
            DoInsert(null);
        }

        private void DoInsert(BIConnectionInfo connectionInfo)
        {
            // Sets the shared instance's ConnectionInfo before reading EmptyTable, so the empty
            // table comes from the same connection as the save.
            ConfigureInfoDB.Instance.ConnectionInfo = connectionInfo;
            DataTable table = ConfigureInfoDB.Instance.EmptyTable;
            DataRow row = table.NewRow();
            CopyTo(row);
            table.Rows.Add(row);
            ConfigureInfoDB.Instance.Save(connectionInfo, table);
            // The key generated by the save is read back from ConfigureInfoDB.CurrentKeyValue into
            // ID.
            this.ID = ConfigureInfoDB.Instance.CurrentKeyValue;
            _valueCache = row;
            // Caching the row and clearing the flag makes any later Save an update of this same
            // row.
            _isNullInstance = false;
        }

        private void DoUpdate()
        {
            DoUpdate(null);
        }

        private void DoUpdate(BIConnectionInfo connectionInfo)
        {
            // Writes the current properties into the cached row, then saves that row's whole
            // table. A loaded object saves the table it was read from, and an inserted one saves
            // its insert table.
            CopyTo(_valueCache);
            ConfigureInfoDB.Instance.Save(connectionInfo, _valueCache.Table);
        }

        private void DoDelete()
        {
            DoDelete(null);
        }

        private void DoDelete(BIConnectionInfo connectionInfo)
        {
            // Removes the record by the string form of ID, with no check that it exists.
            ConfigureInfoDB.Instance.Delete(connectionInfo, ID.ToString());

        }
        private void CopyTo(DataRow row)
        {
            // A null row throws here before any field is written, for example an update on an
            // object that has no cached row.
            if (row == null)
            {
                throw new ArgumentNullException();
            }
            row["FKey"] = DbUtils.GetNullValue(this.Key);
            row["FValue"] = DbUtils.GetNullValue(this.Value);
            row["FID"] = DbUtils.GetNullValue(this.ID);
        }

        #endregion

        #region Simulate as a static method
        /// <summary>
        /// 根据Key取ID
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int GetIDByKey(BIConnectionInfo connectionInfo, string key)
        {
            // An empty key returns 0 without running a query, and a null key throws when Length is
            // read.
            if (key.Length == 0)			//没有Key，没意义
            {
                return 0;
            }

            return ConfigureInfoDB.GetIDByKey(connectionInfo, key);

        }
        #endregion

        /// <summary>
        /// 保存数据仓库数据库连接信息
        /// </summary>
        /// <param name="dwDataBaseInfo"></param>
        public void SaveDWDataBaseInfo(string dwDataBaseInfo)
        {
            WriteBinary(dwDataBaseInfo);
        }
        /// <summary>
        /// 读取数据仓库数据库连接信息
        /// </summary>
        public string ReadDWDataBaseInfo()
        {
            return ReadBinary();
        }

        private void WriteBinary(string strInfo)
        {
            // Writes under KDCommon.GetKDSystemPath(), where ReadBinary reads.
            string kdPath = KDCommon.GetKDSystemPath();
            string path = kdPath + "\\ConfigureInfo.data";

            FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate);

            BinaryWriter m_BinaryWriter = new BinaryWriter(fileStream);
            m_BinaryWriter.Write(strInfo);

            m_BinaryWriter.Close();
            fileStream.Close();
        }

        /// <summary>
        /// 从系统路径读取
        /// </summary>
        /// <returns></returns>
        private string ReadBinary()
        {
            string kdPath = KDCommon.GetKDSystemPath();
            string path = kdPath + "\\ConfigureInfo.data";

            string strInfo = "";
            // A missing file is not an error and yields an empty string.
            if (!File.Exists(path))
            {
                return strInfo;
            }

            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader m_BinaryReader = new BinaryReader(fileStream);
            try
            {
                // Reads one length-prefixed string, the form BinaryWriter.Write(string) produces
                // in WriteBinary.
                strInfo = m_BinaryReader.ReadString();
            }
            finally
            {
                // The reader and stream close even if ReadString throws, so the file is not left
                // open.
                m_BinaryReader.Close();
                fileStream.Close();
            }

            return strInfo;
        }
    }
}

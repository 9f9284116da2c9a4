using System;

namespace Kingdee.ERP.BI.Common
{
    /// <summary>
    /// 数据库链接信息: the connection that the data layer is to use. Wherever a BIConnectionInfo is
    /// taken, null stands for the data layer's default connection (DbUtils.DefaultConnectionInfo).
    /// </summary>
    [Serializable]
    public class BIConnectionInfo
    {
        #region Construct
        private string _connectionString;

        public BIConnectionInfo(string connectionString)
        {
            _connectionString = connectionString;
        }
        #endregion

        #region Attribute
        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        #endregion
    }
}

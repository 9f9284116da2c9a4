/*
 * Ties the EntityDB reads and writes to t_ConfigureInfo, keyed on FID, through one shared
 * instance, and adds a lookup of an entry's ID by its key.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 配置信息 (t_ConfigureInfo)
    /// </summary>
    public class ConfigureInfoDB : EntityDB
    {
        private static ConfigureInfoDB _instance = new ConfigureInfoDB();

        private ConfigureInfoDB() : base("t_ConfigureInfo", "FID")
        {
        }

        public static ConfigureInfoDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 根据Key取ID, 0 when no entry has that key
        /// </summary>
        public static int GetIDByKey(BIConnectionInfo connectionInfo, string key)
        {
            // coalesce(max(...), 0) returns one row even when no key matches, so SelectInt32 has a
            // cell to read; with duplicate keys the largest FID wins.
            return SelectInt32(connectionInfo, "select coalesce(max([FID]), 0) from [t_ConfigureInfo] where [FKey] = @p0", key);
        }
    }
}

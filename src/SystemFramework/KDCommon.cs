using System;
using System.Collections;
using System.Text.RegularExpressions;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.SystemFramework
{
    /// <summary>
    /// 系统公用方法
    /// </summary>
    public class KDCommon
    {
        /// <summary>
        /// 系统路径: the system folder, where ConfigureInfo.WriteBinary writes as well
        /// </summary>
        public static string GetKDSystemPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        /// <summary>
        /// 解析SQL: each {Name} in the text becomes the fragment of that name; a name that is not
        /// among the fragments stays as it is.
        /// </summary>
        public static string ParseSQL(string sql, Hashtable fragments, BIConnectionInfo connectionInfo)
        {
            return Regex.Replace(sql, @"\{([^{}]*)\}", delegate(Match match)
            {
                string name = match.Groups[1].Value;
                return fragments.ContainsKey(name) ? fragments[name].ToString() : match.Value;
            });
        }
    }
}

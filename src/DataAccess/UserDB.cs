using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.DataAccess
{
    /// <summary>
    /// 用户 (t_User)
    /// </summary>
    public class UserDB : EntityDB
    {
        private static UserDB _instance = new UserDB();

        private UserDB() : base("t_User", "FID")
        {
        }

        public static UserDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// MD5加密: hex of the MD5 of the text's UTF-8 bytes; null is taken as empty
        /// </summary>
        public static string MD5Encrypt(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text == null ? "" : text));
            return Convert.ToHexString(hash);
        }

        /// <summary>
        /// 检查用户名和密码
        /// </summary>
        public static bool Check(BIConnectionInfo connectionInfo, string userName, string password)
        {
            return SelectInt32(connectionInfo, "select count(*) from [t_User] where [FName] = @p0 and [FPassword] = @p1", userName, MD5Encrypt(password)) > 0;
        }

        /// <summary>
        /// 根据用户名取ID, 0 for an unknown name
        /// </summary>
        public static int GetIDByName(BIConnectionInfo connectionInfo, string userName)
        {
            return SelectInt32(connectionInfo, "select coalesce(max([FID]), 0) from [t_User] where [FName] = @p0", userName);
        }

        /// <summary>
        /// 同步用户: afterwards the users are exactly the Name attributes of the list's elements.
        /// A new name is added, a user no longer named goes with its rights, and a user that stays
        /// is kept as it is. False, changing nothing, when the list is not XML.
        /// </summary>
        public bool SynchronizeUsers(BIConnectionInfo connectionInfo, string usersList)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(usersList);
            }
            catch (XmlException)
            {
                return false;
            }
            ArrayList names = new ArrayList();
            foreach (XmlAttribute name in document.SelectNodes("//@Name"))
            {
                names.Add(name.Value);
            }
            RunInTransaction transaction = new RunInTransaction();
            transaction.Run(delegate(BIConnectionInfo connInfo)
            {
                foreach (DataRow user in GetEntityDatas(connInfo).Rows)
                {
                    string name = DbUtils.GetStringValue(user["FName"]);
                    if (names.Contains(name))
                    {
                        names.Remove(name);
                    }
                    else
                    {
                        Execute(connInfo, "delete from [t_UserRight] where [FUserID] = @p0", user["FID"]);
                        Delete(connInfo, user["FID"].ToString());
                    }
                }
                ConnectionInfo = connInfo;
                DataTable users = EmptyTable;
                foreach (string name in names)
                {
                    DataRow user = users.NewRow();
                    user["FID"] = 0;
                    user["FName"] = name;
                    user["FPassword"] = MD5Encrypt(null);
                    users.Rows.Add(user);
                }
                Save(connInfo, users);
            }, connectionInfo);
            transaction.Dispose();
            return true;
        }
    }
}

/*
 * Holds User objects in an ArrayList and exposes them through ICollection together with a typed
 * indexer, Add and Remove. The reader and table constructors read the first column of each row as
 * a user ID and build each User from that ID. Each row therefore costs its own UserDB query, made
 * with null connection info. The static helpers pass connection info straight to UserDB to
 * synchronize users or fetch all user rows.
 */
using System;
using System.Collections;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
    /// Summary description for UserCollection.
    /// </summary>
    public class UserCollection : MarshalByRefObject, ICollection
    {
        private ArrayList _arrayList;
        /// <summary>
        /// The reader is closed in the finally block whether reading finishes or a User constructor
        /// throws, for example for an ID with no record.
        /// </summary>
        public UserCollection(IDataReader datareader)
        {
            if (datareader == null)
            {
                throw new ArgumentNullException("datareader");
            }
            _arrayList = new ArrayList();

            int FID;
            try
            {
                while (datareader.Read())
                {
                    // Column 0 must be readable as Int32; each ID then triggers a separate query
                    // inside the User constructor.
                    FID = datareader.GetInt32(0);
                    Add(new User(FID));
                }
            }
            finally
            {
                datareader.Close();
            }
        }

        public UserCollection()
        {
            _arrayList = new ArrayList();
        }

        public UserCollection(DataTable dataTable)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }
            // Capacity is preset to the row count; an empty table yields an empty collection.
            _arrayList = new ArrayList(dataTable.Rows.Count);

            int FID;
            for (int i = 0; i < dataTable.Rows.Count; ++i)
            {
                // The cast unboxes column 0 and succeeds only for an Int32 value; any other type
                // or DBNull throws InvalidCastException.
                FID = (int)dataTable.Rows[i][0];
                Add(new User(FID));
            }
        }

        #region 辅助方法

        /// <summary>
        /// 同步用户信息
        /// </summary>
        /// <param name="usersList">Tree，含有Name属性</param>
        public static bool SynchronizeUsers(BIConnectionInfo connectionInfo, string usersList)
        {
            // The usersList string is passed unchanged, and UserDB's boolean result is returned as
            // is.
            return UserDB.Instance.SynchronizeUsers(connectionInfo ,usersList);
        }

        #endregion

        #region ICollection 成员

        public int Count
        {
            get { return _arrayList.Count; }
        }

        public bool IsSynchronized
        {
            get { return _arrayList.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return _arrayList.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            _arrayList.CopyTo(array, index);
        }
        #endregion

        #region IEnumerable 成员

        public IEnumerator GetEnumerator()
        {
            // Adding or removing items while this enumerator is in use makes the ArrayList
            // enumerator throw on its next step.
            return _arrayList.GetEnumerator();
        }

        public User this[int index]
        {
            // The cast succeeds because Add accepts only User items; an index outside 0..Count-1
            // throws ArgumentOutOfRangeException.
            get { return (User)_arrayList[index]; }
        }

        public int Add(User item)
        {
            return _arrayList.Add(item);
        }

        public void RemoveAt(int index)
        {
            _arrayList.RemoveAt(index);
        }

        public void Remove(User item)
        {
            // Removes only the first matching element; an item that is not present leaves the list
            // unchanged.
            _arrayList.Remove(item);
        }
        #endregion

        #region 静态工具方法

        /// <summary>
        /// 得到User条目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetEntryDatas()
        {
            // Passes null connection info to the overload below, which returns UserDB's table of
            // all user rows.
            return GetEntryDatas(null);
        }

        /// <summary>
        /// 得到User条目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            return UserDB.Instance.GetEntityDatas(connectionInfo);
        }

        #endregion
    }
}

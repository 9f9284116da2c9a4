/*
 * Holds UserRight objects in an ArrayList and exposes them through ICollection together with a
 * typed indexer, Add and Remove. The reader and table constructors read the first column of each
 * row as an ID and build each UserRight from it. Each row therefore costs a separate UserRightDB
 * query with null connection info. The static helpers hand connection info straight to UserRightDB
 * to fetch rights for one user ID or all user-right rows.
 */
using System;
using System.Collections;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
    /// Summary description for UserRightCollection.
    /// </summary>
    public class UserRightCollection : MarshalByRefObject, ICollection
    {
        private ArrayList _arrayList;
        /// <summary>
        /// The reader is closed in the finally block whether reading finishes or a UserRight
        /// constructor throws, for example for an ID with no record.
        /// </summary>
        public UserRightCollection(IDataReader datareader)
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
                    // Column 0 must be readable as Int32; each ID then triggers its own query
                    // inside the UserRight constructor.
                    FID = datareader.GetInt32(0);
                    Add(new UserRight(FID));
                }
            }
            finally
            {
                datareader.Close();
            }
        }

        public UserRightCollection()
        {
            _arrayList = new ArrayList();
        }

        public UserRightCollection(DataTable dataTable)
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
                Add(new UserRight(FID));
            }
        }

        #region 业务方法
        
        /// <summary>
        /// 通过UserID获取用户权限数据到dataTble中
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static DataTable GetUserRightByUserID(BIConnectionInfo connectionInfo, string userID)
        {
            // The userID string is passed unchanged, and UserRightDB's table is returned as is.
            return UserRightDB.GetUserRightByUserID(connectionInfo, userID);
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

        public UserRight this[int index]
        {
            // The cast succeeds because Add accepts only UserRight items; an index outside
            // 0..Count-1 throws ArgumentOutOfRangeException.
            get { return (UserRight)_arrayList[index]; }
        }

        public int Add(UserRight item)
        {
            return _arrayList.Add(item);
        }

        public void RemoveAt(int index)
        {
            _arrayList.RemoveAt(index);
        }

        public void Remove(UserRight item)
        {
            // Removes only the first matching element; an item that is not present leaves the list
            // unchanged.
            _arrayList.Remove(item);
        }
        #endregion

        #region 静态工具方法

        /// <summary>
        /// 得到UserRight条目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetEntryDatas()
        {
            return GetEntryDatas(null);
        }

        /// <summary>
        /// 得到UserRight条目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            // Returns UserRightDB's table of all user-right rows; the parameterless overload
            // passes null connection info here.
            return UserRightDB.Instance.GetEntityDatas(connectionInfo);
        }

        #endregion
    }
}

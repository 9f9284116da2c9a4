using System;
using System.Data;
using System.Collections;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary> Strongly-typed collection for ConfigureInfo. </summary>
    public class ConfigureInfoCollection : System.MarshalByRefObject, ICollection
    {
        private ArrayList _arrayList;
        #region Construct

        public ConfigureInfoCollection(IDataReader datareader)
        {
            if (datareader == null)
            {
                throw new ArgumentNullException("datareader");
            }
            _arrayList = new ArrayList();
            try
            {
                while (datareader.Read())
                {
                    // The first column must be an int ID; each ID costs one more database query in the
                    // ConfigureInfo constructor.
                    int curKeyID = datareader.GetInt32(0);

                    this.Add(new ConfigureInfo(curKeyID));
                }
            }
            finally
            {
                datareader.Close();
            }
        }

        public ConfigureInfoCollection()
        {
            _arrayList = new ArrayList();
        }


        public ConfigureInfoCollection(DataTable dataTable)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }

            // The list is presized to the row count, since each row adds exactly one item.
            _arrayList = new ArrayList(dataTable.Rows.Count);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // The direct cast throws if the first column is not a boxed Int32, for example
                // a long or DBNull.
                int currentKeyID = (int)dataTable.Rows[i][0];
                this.Add(new ConfigureInfo(currentKeyID));
            }
        }
        #endregion

        #region ICollection  methods

        /// <summary> Return the number of Configure in this collection.</summary>
        public int Count { get { return _arrayList.Count; } }

        /// <summary> Returns true if collection access can be synchronized, otherwise false. </summary>
        public bool IsSynchronized { get { return _arrayList.IsSynchronized; } }

        /// <summary> Returns an object that can be used to synchronize collection access. </summary>
        public object SyncRoot { get { return _arrayList.SyncRoot; } }

        /// <summary> Copy collection to an array, starting at a particular index. </summary>
        public void CopyTo(Array array, int index)
        {
            _arrayList.CopyTo(array, index);
        }

        /// <summary> Returns an enumerator that can iterate through the collection. </summary>
        public IEnumerator GetEnumerator()
        {
            return _arrayList.GetEnumerator();
        }
        #endregion

        #region Indexer

        /// <summary> Gets the ConfigureInfo with the specified index.</summary>
        public ConfigureInfo this[int index] { get { return (ConfigureInfo)_arrayList[index]; } }

        #endregion

        #region Methods

        /// <summary> Add a ConfigureInfo to the collection.</summary>
        public int Add(ConfigureInfo item)
        {
            return _arrayList.Add(item);
        }

        /// <summary> Remove a ConfigureInfo from the collection.</summary>
        public void RemoveAt(int index)
        {
            _arrayList.RemoveAt(index);
        }

        /// <summary> Remove a ConfigureInfo from the collection.</summary>
        public void Remove(ConfigureInfo item)
        {
            _arrayList.Remove(item);
        }
        #endregion
        #region public static  methods

        /// <summary> Load all Configure data to a DataTable</summary>
        public static DataTable GetEntryDatas()
        {
            return GetEntryDatas(null);
        }

        /// <summary>
        /// A null connection info falls back to the data layer's default connection.
        /// </summary>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            return ConfigureInfoDB.Instance.GetEntityDatas(connectionInfo);
        }
        #endregion
    }

}

/*
 * Collects Report objects from the key column of a data reader or a DataTable, each loaded by FID
 * through its own ReportDB query with null connection info. It offers the ICollection members, a
 * typed indexer, Add and Remove over a private ArrayList. GetEntryDatas returns ReportDB's table
 * without wrapping it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.Common;


namespace Kingdee.ERP.BI.MC.BusinessRules
{
	public class ReportCollection: System.MarshalByRefObject, ICollection
	{
		private ArrayList _arrayList;
		        /// <summary>
		        /// A load failure propagates once the finally has closed the reader, and the partly
		        /// filled collection is never returned.
		        /// </summary>
		        public ReportCollection(IDataReader datareader)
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
                    int fid = datareader.GetInt32(0);
                    this.Add(new Report(fid));
                }
            }
            finally
            {
                datareader.Close();
            }
        }
        
        public ReportCollection()
        {
            _arrayList = new ArrayList();
        }
        
        public ReportCollection(DataTable dataTable)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }
            
            // Pre-sized to the row count; an empty table gives an empty collection.
            _arrayList = new ArrayList(dataTable.Rows.Count);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Column 0 must be a boxed Int32 or the cast throws InvalidCastException; each FID
                // costs one query.
                int fid = (int)dataTable.Rows[i][0];
                this.Add(new Report(fid));  
            }            
        }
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
        
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _arrayList.GetEnumerator();
        }
        #endregion
        
        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0 to Count-1.
        /// </summary>
        public Report this[int index]
        {
            get
            {
				return (Report)_arrayList[index];
            }
        }
        /// <summary>
        /// Returns the index at which the report was added; duplicates are accepted.
        /// </summary>
        public int Add(Report item)
        {
            return _arrayList.Add(item);
        }
        
        public void RemoveAt (int index)
        {
            _arrayList.RemoveAt(index);                        
        }
         
        public void Remove (Report item)
        {
            _arrayList.Remove(item);
        }
        
        public static DataTable GetEntryDatas()
        {
            return GetEntryDatas(null);
        }
        
        /// <summary>
        /// Forwards to ReportDB.GetEntityDatas, with null connection info passed on unchanged.
        /// </summary>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            return MC.DataAccess.ReportDB.Instance.GetEntityDatas(connectionInfo); 
        }
		
		
	}
}

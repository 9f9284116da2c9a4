/*
 * Builds a typed list of ReportArea objects from the key column of a data reader or a DataTable,
 * loading each area with its own query. The list is exposed through ICollection plus a typed
 * indexer, Add and Remove. Static helpers pass their queries to ReportAreaDB and return its
 * DataTable without wrapping it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.Common;


namespace Kingdee.ERP.BI.MC.BusinessRules
{
	public class ReportAreaCollection: System.MarshalByRefObject, ICollection
	{
		/// <summary>
		/// Add is the only way in, so the list holds ReportArea items only, and the indexer casts
		/// them on the way out.
		/// </summary>
		private ArrayList _arrayList;
		        /// <summary>
		        /// Reads column 0 of each record as an Int32 FID and loads that area; the finally
		        /// closes the reader even when a load throws.
		        /// </summary>
		        public ReportAreaCollection(IDataReader datareader)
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
                    this.Add(new ReportArea(fid));
                }
            }
            finally
            {
                datareader.Close();
            }
        }
        
        public ReportAreaCollection()
        {
            _arrayList = new ArrayList();
        }
        
        public ReportAreaCollection(DataTable dataTable)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }
            
            _arrayList = new ArrayList(dataTable.Rows.Count);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // This is an unboxing cast: column 0 must hold a boxed Int32, so a long, short or
                // DBNull value throws InvalidCastException.
                int fid = (int)dataTable.Rows[i][0];
                // The ReportArea(int) constructor uses null connection info whatever the table
                // came from.
                this.Add(new ReportArea(fid));  
            }            
        }
  
  
        /// <summary>
        /// Returns ReportAreaDB's filter table for the area as it is.
        /// </summary>
        public static DataTable GetFiltersOfReportArea(BIConnectionInfo connectionInfo, int RptAreaID)
        {
            return MC.DataAccess.ReportAreaDB.Instance.GetFiltersOfRptArea(connectionInfo,RptAreaID);
        }
  
  
		#region ICollection 成员
        
            
        public int Count        
        {               
            get { return _arrayList.Count; }                    
        }
            
        /// <summary>
        /// A plain ArrayList is not synchronized, so this reports false.
        /// </summary>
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
        
        public ReportArea this[int index]
        {
            get
            {
				return (ReportArea)_arrayList[index];
            }
        }
        public int Add(ReportArea item)
        {
            return _arrayList.Add(item);
        }
        
        public void RemoveAt (int index)
        {
            _arrayList.RemoveAt(index);                        
        }
         
        /// <summary>
        /// Removes the first item equal to the argument and does nothing when there is none;
        /// ReportArea does not override Equals, so matching is by reference.
        /// </summary>
        public void Remove (ReportArea item)
        {
            _arrayList.Remove(item);
        }
        
        public static DataTable GetEntryDatas()
        {
            return GetEntryDatas(null);
        }
        
        /// <summary>
        /// Returns ReportAreaDB's entity table directly, without building ReportArea objects.
        /// </summary>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            return MC.DataAccess.ReportAreaDB.Instance.GetEntityDatas(connectionInfo); 
        }
		
	}
}

/*
 * Holds PivotTable objects in an ArrayList behind an ICollection with typed indexing, adding and
 * removal, filled from the first column of a data reader or DataTable. Alongside the collection,
 * it forwards pivot list, record and save queries to static members of PivotTableDB and returns
 * their DataTable, Recordset or bool unchanged. Some of these are instance methods, but none reads
 * the list. Only GetEntryDatas goes through PivotTableDB.Instance.
 */
using System;
using System.Data;
using System.Collections;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.MC.BusinessRules;


namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// PivotTableCollection
	/// </summary>
	[Serializable]
	public class PivotTableCollection : MarshalByRefObject, ICollection
	{
		private ArrayList _arrayList;

		#region Constructors

		public PivotTableCollection(IDataReader datareader)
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
					int FID = datareader.GetInt32(0);
					this.Add(new PivotTable(FID));
				}
			}
			finally
			{
				// The reader is closed in finally, so an exception from a PivotTable constructor
				// still releases it.
				datareader.Close();
			}
		}
		
		public PivotTableCollection()
		{
			_arrayList = new ArrayList();
		}

		public PivotTableCollection(DataTable dataTable)
		{
			if (dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}
			_arrayList = new ArrayList(dataTable.Rows.Count);
			for(int i=0 ; i<dataTable.Rows.Count ; i++)
			{
				// The first column must unbox as Int32; any other type, including DBNull, throws
				// InvalidCastException.
				int FID = (Int32)dataTable.Rows[i][0];
				this.Add(new PivotTable(FID));
			}
		}

		#endregion

		#region 自定义方法

        /// <summary>
        /// The two GetMCPivotList overloads differ only in whether a ClassID is passed through.
        /// </summary>
        public static DataTable GetMCPivotList(BIConnectionInfo connectionInfo)
        {
            return PivotTableDB.GetMCPivotList(connectionInfo);
        }
        public static DataTable GetMCPivotList(BIConnectionInfo connectionInfo, int ClassID)
        {
            return PivotTableDB.GetMCPivotList(connectionInfo, ClassID);
        }

        /// <summary>
        /// strFilter goes to PivotTableDB.GetPivotTable as given, and no checks happen here.
        /// </summary>
        public static DataTable GetMCPivotTable(BIConnectionInfo connectionInfo, string strFilter)
        {
            return PivotTableDB.GetPivotTable(connectionInfo, strFilter);
        }
		/// <summary>
		/// strSql and RowCount are forwarded unchanged; these instance methods ignore the
		/// collection's items.
		/// </summary>
		public DataTable GetRecordList(BIConnectionInfo connectionInfo, string strSql, int RowCount)
		{
			return PivotTableDB.GetRecordList(connectionInfo, strSql, RowCount);
		}
		public ADODB.Recordset GetRecordSet(BIConnectionInfo connectionInfo, string strSql)
		{
			return PivotTableDB.GetRecordSet(connectionInfo, strSql);
		}
		public bool SavePivotTable(BIConnectionInfo connectionInfo, string strSql)
		{
			return PivotTableDB.SavePivotTable(connectionInfo, strSql);
		}
        /// <summary>
        /// Both m_name and m_id are passed to PivotTableDB, which decides what counts as existing.
        /// </summary>
        public static bool ExistForUpdate(BIConnectionInfo connectionInfo, string m_name, int m_id)
        {
            return PivotTableDB.ExistForUpdate(connectionInfo, m_name, m_id);
        }
        public static bool DeletePivotTable(BIConnectionInfo connectionInfo, int m_id)
        {
            return PivotTableDB.DeletePivotTable(connectionInfo, m_id);
        }

       
		#endregion 自定义方法结束

		#region Own Propertys

		public int Count
		{
			get	{ return _arrayList.Count;	}
		}

		public bool IsSynchronized
		{
			get	{ return _arrayList.IsSynchronized;	}
		}

		public object SyncRoot
		{
			get	{ return _arrayList.SyncRoot;	}
		}

		public void CopyTo(Array array, int index)
		{
			_arrayList.CopyTo(array, index);
		}
		#endregion

		#region IEnumerable Methods

		public IEnumerator GetEnumerator()
		{
			return _arrayList.GetEnumerator();
		}

		public PivotTable this[int index]
		{
			get { return (PivotTable)_arrayList[index];	}
		}

		public int Add(PivotTable item)
		{
			return _arrayList.Add(item);
		}

		public void RemoveAt(int index)
		{
			_arrayList.RemoveAt(index);
		}

		public void Remove(PivotTable item)
		{
			_arrayList.Remove(item);
		}

		#endregion

		#region Own Static Methods

		public static DataTable GetEntryDatas()
		{
			return GetEntryDatas(null);
		}

        /// <summary>
        /// Unlike the helpers above, this goes through the PivotTableDB.Instance singleton.
        /// </summary>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
			return PivotTableDB.Instance.GetEntityDatas(connectionInfo);
		}

		#endregion
	}
}

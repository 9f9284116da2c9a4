/*
 * Holds ReportFilter objects in an ArrayList, filled from a reader or a table whose first column
 * is the filter id; each filter is then loaded with its own query.
 */
using System;
using System.Collections;

using System.Data;
using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	///<summary>
	/// ReportFilterCollection	
	///	报表筛选
	///
	///</summary>
	public class ReportFilterCollection : MarshalByRefObject , ICollection
	{
		private ArrayList _arrayList;

		/// <summary>
		/// Reads column 0 of each record as an Int32 and loads that filter with a null connection;
		/// the reader is closed even when a load throws, and a missing id stops construction.
		/// </summary>
		public ReportFilterCollection(IDataReader datareader)
		{
			if (datareader == null)
			{
				throw new ArgumentNullException("datareader");
			}
			_arrayList = new System.Collections.ArrayList();
			try
			{
				while (datareader.Read())
				{
					int FFilter_id = datareader.GetInt32(0); 
					this.Add(new ReportFilter(FFilter_id));
				}
			}
			finally
			{
				datareader.Close();
			}

		}
		public ReportFilterCollection()
		{
			this._arrayList = new System.Collections.ArrayList();
		}

		public ReportFilterCollection(DataTable dataTable)
		{
			if (dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}
			_arrayList = new System.Collections.ArrayList(dataTable.Rows.Count);
			foreach (DataRow row in dataTable.Rows)
			{
				// Unboxing cast: the first column must hold an Int32, otherwise
				// InvalidCastException is thrown, DBNull included.
				int FFilter_id = (int)row[0];
				this.Add(new ReportFilter(FFilter_id));
			}
		}

		#region the ICollection members
		public int Count
		{
			get
			{
				return _arrayList.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return _arrayList.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return _arrayList.SyncRoot;
			}
		}

		public void CopyTo(Array array, int index)
		{
			_arrayList.CopyTo(array,index);
		}
		#endregion

		#region the IEnumerable members
		public IEnumerator GetEnumerator()
		{
			return _arrayList.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Casts the item back to ReportFilter; an index out of range throws
		/// ArgumentOutOfRangeException from the ArrayList.
		/// </summary>
		public ReportFilter this[int index]
		{
			get
			{
				return (ReportFilter)this._arrayList[index];
			}
		}

		public int Add(ReportFilter item)
		{
			return this._arrayList.Add(item);
		}

		public void RemoveAt(int index)
		{
			this._arrayList.RemoveAt(index);
		}

		public void Remove(ReportFilter item)
		{
			this._arrayList.Remove(item);
		}

		public static DataTable GetEntryDatas()
		{
			return GetEntryDatas(null);
		}

		/// <summary>
		/// Returns the raw rows from ReportFilterDB, not loaded ReportFilter objects.
		/// </summary>
		public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
            return ReportFilterDB.Instance.GetEntityDatas(connectionInfo);
		}
	}
}

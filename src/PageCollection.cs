/*
 * Holds Page objects in an ArrayList and exposes them as an ICollection with typed indexing,
 * adding and removal. The reader and table constructors take each row's first column as an ID and
 * build a Page from it, so every row triggers its own PageDB load. Static helpers return raw
 * DataTables from PageDB.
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
	/// PageCollection
	/// </summary>
	[Serializable]
	public class PageCollection: MarshalByRefObject,ICollection
	{
		private ArrayList _arrayList;

		#region Constructors

		public PageCollection(IDataReader datareader)
		{
			if (datareader == null)
			{
				throw new ArgumentNullException("datareader");
			}
			_arrayList = new ArrayList();
			// The reader is closed in finally, so it is released even when a Page constructor
			// throws for an ID with no row.
			try
			{
				while (datareader.Read())
				{
					int FID = datareader.GetInt32(0);
					this.Add(new Page(FID));
				}
			}
			finally
			{
				datareader.Close();
			}
		}

		public PageCollection()
		{
			_arrayList = new ArrayList();
		}

		public PageCollection(DataTable dataTable)
		{
			if (dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}
			_arrayList = new ArrayList(dataTable.Rows.Count);
			for(int i=0 ; i<dataTable.Rows.Count ; i++)
			{
				// Unboxing to Int32 requires the first column to hold an int; any other type, or
				// DBNull, throws InvalidCastException.
				int FID = (Int32)dataTable.Rows[i][0];
				this.Add(new Page(FID));
			}
		}

		#endregion

		#region 自定义方法

        /// <summary>
        /// 得出pageid为某一个的所有报表数据
        /// </summary>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static DataTable GetPageInfo(BIConnectionInfo connectionInfo, int pageid)
        {
            // Non-positive ids return null without a query, e.g. 0 or -1 gives null, so callers
            // must check the result.
            if (pageid > 0)
            {
                return PageDB.GetPageInfo(connectionInfo, pageid);
            }
            return null;
        }

		#endregion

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

		public Page this[int index]
		{
			get { return (Page)_arrayList[index];	}
		}

		public int Add(Page item)
		{
			return _arrayList.Add(item);
		}

		public void RemoveAt(int index)
		{
			_arrayList.RemoveAt(index);
		}

		public void Remove(Page item)
		{
			// ArrayList.Remove drops the first reference-equal Page, since Page does not override
			// Equals; items not in the list are ignored.
			_arrayList.Remove(item);
		}

		#endregion

		#region Own Static Methods

		public static DataTable GetEntryDatas()
		{
			return GetEntryDatas(null);
		}

        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
			return PageDB.Instance.GetEntityDatas(connectionInfo);
		}

		#endregion
	}
}

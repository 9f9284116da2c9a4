/***************************************************************//* 本代码由程序生成,请勿修改.

*//************************************************************/
using System;
using System.Data;
using System.Collections;
using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	///		基本实体的集合类
	/// </summary>
	public class PivotTableClassCollection : MarshalByRefObject, ICollection
	{
		/// <summary>
		/// Backing store for the items. Count, SyncRoot, CopyTo, the indexer and enumeration all
		/// read this list directly, so its order is the order in which Add was called.
		/// </summary>
		private ArrayList _arrayList;

		/// <summary>
		///		构造一个PivotTableClassCollection的新实例.
		/// </summary>		
		public PivotTableClassCollection(IDataReader datareader)
		{
			if(datareader == null)
			{
				throw new ArgumentNullException("datareader");
			}

			this._arrayList = new ArrayList();

			try
			{
				// Each row costs one more database query: the first column is read as the Int32
				// key, and PivotTableClass(int) reloads the full entity by that key with a null
				// connection info. That constructor throws ArgumentNullException if the key has no
				// row.
				while(datareader.Read())
				{
					int id = datareader.GetInt32(0);
					Add(new PivotTableClass(id));
				}
			}
			finally
			{
				// The collection owns the reader. It is closed whether the loop finishes or an
				// entity load throws.
				datareader.Close();
			}
		}

		/// <summary>
		///		构造一个PivotTableClassCollection的新实例.
		/// </summary>		
		public PivotTableClassCollection()
		{
			this._arrayList = new ArrayList();
		}

		/// <summary>
		///		构造一个PivotTableClassCollection的新实例.
		/// </summary>
		public PivotTableClassCollection(DataTable dataTable)
		{
			if(dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}

			// Capacity is preset to the row count, so filling a table of, say, 50 rows does not
			// regrow the list.
			this._arrayList = new ArrayList(dataTable.Rows.Count);

			for(int i = 0; i < dataTable.Rows.Count; i++)
			{
				// This is an unboxing cast. A first column holding anything other than a boxed
				// Int32, including DBNull, throws InvalidCastException.
				int id = (int)dataTable.Rows[i][0];
				this.Add(new PivotTableClass(id));
			}
		}

		/// <summary>
		///		按条件获取交易透视表分类数据.
		/// </summary>
		public static DataTable GetMCPivotClass(BIConnectionInfo connectionInfo, string filter)
		{
			return Kingdee.ERP.BI.MC.DataAccess.PivotTableClassDB.GetMCPivotClass(connectionInfo, filter);
		}

		/// <summary>
		///		检查交易透视分类名称是否重复
		/// </summary>
		public static bool ExistForUpdate(BIConnectionInfo connectionInfo, string m_name, int m_id)
		{
			return Kingdee.ERP.BI.MC.DataAccess.PivotTableClassDB.ExistForUpdate(connectionInfo, m_name, m_id);
		}

		#region ICollection 成员

		public int Count
		{
			get { return this._arrayList.Count;	}
		}

		public bool IsSynchronized
		{
			get { return this._arrayList.IsSynchronized;}
		}

		public object SyncRoot
		{
			get { return this._arrayList.SyncRoot;}
		}

		public void CopyTo(Array array, int index)
		{
			this._arrayList.CopyTo(array, index);
		}

		#endregion

		/// <summary>
		///		返回循环访问集合的枚举数。
		/// </summary>		
		public IEnumerator GetEnumerator()
		{
			return this._arrayList.GetEnumerator();
		}


		/// <summary>
		///		取出对象
		/// </summary>			
		public PivotTableClass this[int index]
		{
			get
			{
				// The stored object is cast back. An index outside 0..Count-1 throws
				// ArgumentOutOfRangeException from ArrayList.
				return (PivotTableClass)this._arrayList[index];
			}
		}

		/// <summary>
		///		加入对象
		/// </summary>					
		public int Add(PivotTableClass item)
		{
			// Returns the new item's zero-based index. Duplicates and null are accepted.
			return this._arrayList.Add(item);
		}

		/// <summary>
		///		移出对象
		/// </summary>				
		public void RemoveAt(int index)
		{
			this._arrayList.RemoveAt(index);
		}

		/// <summary>
		///		删除对象
		/// </summary>
		public void Remove(PivotTableClass item)
		{
			// Removes only the first match. Since PivotTableClass does not override Equals,
			// matching is by reference. Nothing happens if the item is absent.
			this._arrayList.Remove(item);
		}

		/// <summary>
		///		获取全部实体数据
		/// </summary>
		public static DataTable GetEntryDatas()
		{
			// A null connection info is passed on to the data layer.
			return GetEntryDatas(null);
		}

		/// <summary>
		///		获取全部实体数据
		/// </summary>
		public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
			return PivotTableClassDB.Instance.GetEntityDatas(connectionInfo);
		}
	}
}

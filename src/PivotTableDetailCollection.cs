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
	public class PivotTableDetailCollection : MarshalByRefObject, ICollection
	{
		private ArrayList _arrayList;

		/// <summary>
		///		构造一个PivotTableDetailCollection的新实例.
		/// </summary>		
		public PivotTableDetailCollection(IDataReader datareader)
		{
			// The reader is checked before the list is created, so a null argument leaves no
			// partially built collection.
			if(datareader == null)
			{
				throw new ArgumentNullException("datareader");
			}

			this._arrayList = new ArrayList();

			try
			{
				// For each row, the Int32 in column 0 is used as a key. PivotTableDetail(int) then
				// runs its own query with a null connection info, so N rows mean N extra loads. A
				// key with no matching row throws ArgumentNullException.
				while(datareader.Read())
				{
					int id = datareader.GetInt32(0);
					Add(new PivotTableDetail(id));
				}
			}
			finally
			{
				// The reader is always closed here, even when a load fails partway through.
				datareader.Close();
			}
		}

		/// <summary>
		///		构造一个PivotTableDetailCollection的新实例.
		/// </summary>		
		public PivotTableDetailCollection()
		{
			this._arrayList = new ArrayList();
		}

		/// <summary>
		///		构造一个PivotTableDetailCollection的新实例.
		/// </summary>
		public PivotTableDetailCollection(DataTable dataTable)
		{
			if(dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}

			this._arrayList = new ArrayList(dataTable.Rows.Count);

			for(int i = 0; i < dataTable.Rows.Count; i++)
			{
				// Column 0 must hold a boxed Int32. Any other type or DBNull makes this unboxing
				// cast throw InvalidCastException.
				int id = (int)dataTable.Rows[i][0];
				this.Add(new PivotTableDetail(id));
			}
		}

		/// <summary>
		///		执行传入的SQL语句
		/// </summary>
		public static bool PivotTableDetailExecSql(BIConnectionInfo connectionInfo, string strSql)
		{
			// The statement string goes unchanged to the data layer, and its boolean result is
			// returned as is.
			return Kingdee.ERP.BI.MC.DataAccess.PivotTableDetailDB.PivotTableDetailExecSql(connectionInfo,strSql);
		}

		/// <summary>
		/// A static pass-through to the data layer. The filter string and connection info are
		/// forwarded without checks.
		/// </summary>
		public static DataTable GetMCPivotDetail(BIConnectionInfo connectionInfo, string filter)
		{
			return Kingdee.ERP.BI.MC.DataAccess.PivotTableDetailDB.GetMCPivotDetail(connectionInfo, filter);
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
		public PivotTableDetail this[int index]
		{
			get
			{
				// ArrayList throws ArgumentOutOfRangeException for an index outside 0..Count-1.
				return (PivotTableDetail)this._arrayList[index];
			}
		}

		/// <summary>
		///		加入对象
		/// </summary>					
		public int Add(PivotTableDetail item)
		{
			// Appends and returns the zero-based position. The same instance may be added more
			// than once.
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
		public void Remove(PivotTableDetail item)
		{
			// Reference equality decides the match, because PivotTableDetail does not override
			// Equals. Only the first occurrence is removed, and an absent item is ignored.
			this._arrayList.Remove(item);
		}

		/// <summary>
		///		获取全部实体数据
		/// </summary>
		public static DataTable GetEntryDatas()
		{
			// Delegates with a null connection info.
			return GetEntryDatas(null);
		}

		/// <summary>
		///		获取全部实体数据
		/// </summary>
		public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
			return PivotTableDetailDB.Instance.GetEntityDatas(connectionInfo);
		}
	}
}

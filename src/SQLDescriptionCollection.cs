/*
 * Wraps SQLDescription objects in an ArrayList built from a reader or table of ids, and offers
 * static reads of all fragment rows plus a seeding step. Refresh runs only when
 * GetCountSQLDescription returns 0. It reads the whole T_ReportItemDescription table, then for
 * FRptName_id 1001, 1002 and 1003 it saves one fragment for each FValue1 and FValue2 description
 * and one fragment listing every item of that report as a summed float column. Each fragment is
 * saved on its own without a transaction, so a failure partway through leaves the earlier ones
 * stored.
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
	/// SQLDescriptionCollection	
	///	SQL语句
	///
	///</summary>
	public class SQLDescriptionCollection : MarshalByRefObject , ICollection
	{
		private ArrayList _arrayList;

		/// <summary>
		/// Reads column 0 of each record as an Int32 id and loads it separately with a null
		/// connection; the reader is closed in finally even when a load throws.
		/// </summary>
		public SQLDescriptionCollection(IDataReader datareader)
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
					int FID = datareader.GetInt32(0); 
					this.Add(new SQLDescription(FID));
				}
			}
			finally
			{
				datareader.Close();
			}

		}
		public SQLDescriptionCollection()
		{
			this._arrayList = new System.Collections.ArrayList();
		}

		public SQLDescriptionCollection(DataTable dataTable)
		{
			if (dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}
			_arrayList = new System.Collections.ArrayList(dataTable.Rows.Count);
			foreach (DataRow row in dataTable.Rows)
			{
				// Unboxing cast: column 0 must hold an Int32, or InvalidCastException is thrown.
				int FID = (int)row[0];
				this.Add(new SQLDescription(FID));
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

		public SQLDescription this[int index]
		{
			get
			{
				return (SQLDescription)this._arrayList[index];
			}
		}

		public int Add(SQLDescription item)
		{
			return this._arrayList.Add(item);
		}

		public void RemoveAt(int index)
		{
			this._arrayList.RemoveAt(index);
		}

		public void Remove(SQLDescription item)
		{
			this._arrayList.Remove(item);
		}

		public static DataTable GetEntryDatas()
		{
			return GetEntryDatas(null);
		}

		public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
		{
            // ReportFilter.DataSource reads FSQLName and FFactName from this table.
            return SQLDescriptionDB.Instance.GetEntityDatas(connectionInfo);
		}

        public static void Refresh(BIConnectionInfo connectionInfo)
        {
            DataView dv = null;
            string textName = "";
            const string sql = "SELECT * FROM T_ReportItemDescription";
            if (SQLDescriptionDB.Instance.GetCountSQLDescription(connectionInfo) == 0)
            {
                // One query loads the whole table; each later step only changes RowFilter and Sort
                // on this view, and those expressions use DataView syntax, not SQL.
                dv = CommonClass.GetDataTable(connectionInfo,sql).DefaultView;
                dv.RowFilter = "FRptName_id = 1001 and ItemName='FValue1'";
                // A fragment is saved only when a matching row exists and its description is not
                // empty, and only the first match is used; the text is wrapped in brackets, so a
                // description Total becomes [Total].
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "BalanceSheetValue1";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1001 and ItemName='FValue2'";
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "BalanceSheetValue2";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }


                // Same rule as above, now for FRptName_id 1002 and then 1003.
                dv.RowFilter = "FRptName_id = 1002 and ItemName='FValue1'";
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitValue1";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1002 and ItemName='FValue2'";
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitValue2";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1003 and ItemName='FValue1'";
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitandLossValue1";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1003 and ItemName='FValue2'";
                if (dv.Count > 0 && dv[0]["ItemDescription"].ToString().Length > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitandLossValue2";
                    data.FactName = "[" + dv[0]["ItemDescription"].ToString() + "]";
                    data.Save(connectionInfo);
                }


                dv.RowFilter = "FRptName_id = 1001";
                // Sorting by ItemName sets the column order in the joined list.
                dv.Sort = "ItemName";
                if (dv.Count > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "BalanceSheetAllValue";
                    // This loop stops at the first row whose trimmed description is empty, so
                    // later rows are left out and a blank first row gives an empty FactName; the
                    // 1002 and 1003 loops below take every row.
                    for (int i = 0; i < dv.Count && dv[i]["ItemDescription"].ToString().Trim().Length > 0; i++)
                    {
                        if (i > 0)
                        {
                            textName += ",";
                        }

                        // Example: FValue1 described as A and FValue2 as B give "
                        // cast(sum([FValue1]) as float) [A], cast(sum([FValue2]) as float) [B]".
                        textName += " cast(sum([" + dv[i]["ItemName"].ToString() +
                                    "]) as float) [" + dv[i]["ItemDescription"].ToString() + "]";
                    }
                    data.FactName = textName;
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1002";
                dv.Sort = "ItemName";
                if (dv.Count > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitAllValue";
                    // Reset because textName still holds the 1001 list.
                    textName = "";
                    // Every filtered row is included here, even one with a blank description.
                    for (int i = 0; i < dv.Count; i++)
                    {
                        if (i > 0)
                        {
                            textName += ",";
                        }
                        textName += " cast(sum([" + dv[i]["ItemName"].ToString() + "]) as float) [" +
                                    dv[i]["ItemDescription"].ToString() + "]";
                    }
                    data.FactName = textName;
                    data.Save(connectionInfo);
                }

                dv.RowFilter = "FRptName_id = 1003";
                dv.Sort = "ItemName";
                if (dv.Count > 0)
                {
                    SQLDescription data = new SQLDescription();
                    data.SQLName = "ProfitandLossAllValue";
                    // Reset because textName still holds the 1002 list.
                    textName = "";
                    for (int i = 0; i < dv.Count; i++)
                    {
                        if (i > 0)
                        {
                            textName += ",";
                        }
                        textName += " cast(sum([" + dv[i]["ItemName"].ToString() + "]) as float) [" +
                                    dv[i]["ItemDescription"].ToString() + "]";
                    }
                    data.FactName = textName;
                    data.Save(connectionInfo);
                }
            }
        }
	}
}

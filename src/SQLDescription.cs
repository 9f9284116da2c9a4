/*
 * Loads, edits and saves one named SQL fragment, a name paired with a text, through
 * SQLDescriptionDB. It has the same lifecycle as ReportFilter: a new instance inserts on its first
 * Save and then keeps the inserted row, while a loaded instance updates its backing row and saves
 * that row's table. ReportFilter.DataSource reads the fragments as a name-to-text table for
 * expansion, and SQLDescriptionCollection.Refresh creates them in bulk.
 */
using System;

using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using System.Data;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	///<summary>
	/// 
	///	SQL语句
	///
	///</summary>
	public class SQLDescription : MarshalByRefObject
	{
		/// <summary>
		/// Backing row for a loaded or inserted fragment; DoUpdate saves its whole table. It is null
		/// for a new instance until its first Save.
		/// </summary>
		private DataRow _valueCache;
		/// <summary>
		/// True for the parameterless constructor until the first Save inserts the fragment; Save
		/// inserts while it is true.
		/// </summary>
		private bool _isNullInstance;
		/// <summary>
		/// Set only by the constructor that takes a connection and used for the id lookup; saves
		/// and deletes take their connection as an argument instead.
		/// </summary>
		private BIConnectionInfo _connectionInfo;
		
		#region Model Properties
		
		//变量名
		private string _sqlname;
		
		//对应语句
		private string _factname;
		
		//编号        
		private int _id;
		
		#endregion 
		#region "construction & destruction"
		public SQLDescription()
		{
			this._isNullInstance = true;
		}
		
		/// <summary>
		/// Passes a null connection to the lookup.
		/// </summary>
		public SQLDescription(int FID) : this(null, FID)
		{
		}
		
		public SQLDescription(BIConnectionInfo connectionInfo, int FID)
		{
			this._isNullInstance = false;
			this._connectionInfo = connectionInfo;
			this.Initialize(FID);
		}
		
		public SQLDescription(DataRow row)
		{
			this._isNullInstance = false;
			this._valueCache = row;
			this.Initialize(this._valueCache);
		}
		
		/// <summary>
		/// Looks the row up by the id as text and keeps the first row; when no row is found it
		/// throws ArgumentNullException.
		/// </summary>
		private void Initialize(int FID)
		{
			DataTable dt = 
				SQLDescriptionDB.Instance.GetEntityData(_connectionInfo,FID.ToString());
			if (dt.Rows.Count == 0)
			{
				throw new ArgumentNullException();
			}
			this._valueCache = dt.Rows[0];
			this.Initialize(this._valueCache);
		}
		
		/// <summary>
		/// Reads FSQLName, FFactName and FID through DbUtils; edits stay in the fields until CopyTo
		/// writes them.
		/// </summary>
		private void Initialize(DataRow row)
		{
			//变量名
			this._sqlname  = DbUtils.GetStringValue(row["FSQLName"]);
			
			//对应语句
			this._factname  = DbUtils.GetStringValue(row["FFactName"]);
			
			//编号
			this._id  = DbUtils.GetInt32Value(row["FID"]);
		}
		#endregion
		#region "constructed properties"
		public string SQLName
		{
			get
			{
				return this._sqlname;
			}
			set
			{
				this._sqlname = value;
			}
		}
		public string FactName
		{
			get
			{
				return this._factname;
			}
			set
			{
				this._factname = value;
			}
		}
		public int ID
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		
		#endregion
		#region Method
		public void Save()
		{
			this.Save(null);
		}
		/// <summary>
		/// Inserts while the instance is new and updates afterwards, because DoInsert clears the
		/// flag.
		/// </summary>
		public void Save(BIConnectionInfo connectionInfo)
		{
			if (this._isNullInstance)
			{
				this.DoInsert(connectionInfo);
				return;
			}
			else
			{
				this.DoUpdate(connectionInfo);
			}
		}
		
		/// <summary>
		/// Runs the chosen insert or update inside a RunInTransaction with a null connection, then
		/// disposes the helper after Run returns.
		/// </summary>
		public void SaveWithTrans()
		{
			RunInTransaction runInTransaction = new RunInTransaction();
			RunInTransactionDelegate runInTransactionDelegate =null;
			if (this._isNullInstance)
				runInTransactionDelegate = new RunInTransactionDelegate(this.DoInsert);
			else
				runInTransactionDelegate = new RunInTransactionDelegate(this.DoUpdate);
			runInTransaction.Run(runInTransactionDelegate);
			runInTransaction.Dispose();
		}
		
		public void SaveWithTrans(BIConnectionInfo connectionInfo)
		{
			RunInTransaction runInTransaction = new RunInTransaction();
			RunInTransactionWithConnInfoDelegate runInTransactionDelegate =null;
			if (this._isNullInstance)
				runInTransactionDelegate = new RunInTransactionWithConnInfoDelegate(this.DoInsert);
			else
				runInTransactionDelegate = new RunInTransactionWithConnInfoDelegate(this.DoUpdate);
			runInTransaction.Run(runInTransactionDelegate, connectionInfo);
			runInTransaction.Dispose();
		}
		/// <summary>
		/// Deletes by the current ID inside a transaction.
		/// </summary>
		public void Delete()
		{
			RunInTransaction runInTransaction = new RunInTransaction();
			RunInTransactionDelegate runInTransactionDelegate = new RunInTransactionDelegate(this.DoDelete);
			runInTransaction.Run(runInTransactionDelegate);
			runInTransaction.Dispose();
		}
		public void Delete(BIConnectionInfo connectionInfo)
		{
			RunInTransaction runInTransaction = new RunInTransaction();
			RunInTransactionWithConnInfoDelegate  runInTransactionDelegate = new RunInTransactionWithConnInfoDelegate(this.DoDelete);
			runInTransaction.Run(runInTransactionDelegate, connectionInfo);
			runInTransaction.Dispose();
		}
		
		/// <summary>
		/// Forwards to SQLDescriptionDB.Exist with a null connection.
		/// </summary>
		public static bool Exist(string fieldName,string fieldValue)
		{
			return Exist(null, fieldName, fieldValue);
		}
		
		public static bool Exist(BIConnectionInfo connectionInfo, string fieldName,string fieldValue)
		{
			return SQLDescriptionDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
		}
		
		public static bool Exist(string[] fieldNames,string[] fieldValues)
		{
			return Exist(null, fieldNames, fieldValues);
		}
		
		public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames,string[] fieldValues)
		{
			return SQLDescriptionDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
		}
		
		private void DoInsert()
		{
			this.DoInsert(null);
		}
		
		
		/// <summary>
		/// Sets ConnectionInfo on the shared SQLDescriptionDB.Instance, appends a filled row to its
		/// empty table, saves it, and reads the new key from CurrentKeyValue.
		/// </summary>
		private void DoInsert(BIConnectionInfo connectionInfo)
		{
			//对操作进行临时设置
			SQLDescriptionDB.Instance.ConnectionInfo = connectionInfo;
			DataTable dt = SQLDescriptionDB.Instance.EmptyTable;
			DataRow row = dt.NewRow();
			this.CopyTo(row);
			dt.Rows.Add(row);
			SQLDescriptionDB.Instance.Save(connectionInfo, dt);

			this.ID = SQLDescriptionDB.Instance.CurrentKeyValue;
			// The inserted row becomes the backing row, so a later Save updates it instead of
			// inserting another row.
			this._valueCache = row;
			this._isNullInstance = false;
		}
		private void DoUpdate()
		{
			this.DoUpdate(null);
		}
		
		
		/// <summary>
		/// Only for loaded or inserted instances; with no backing row CopyTo throws.
		/// </summary>
		private void DoUpdate(BIConnectionInfo connectionInfo)
		{
			this.CopyTo(this._valueCache);
			// Passes the row's whole table, not only this row.
			SQLDescriptionDB.Instance.Save(connectionInfo, this._valueCache.Table);
		}
		private void DoDelete()
		{
			this.DoDelete(null);
		}
		
		
		private void DoDelete(BIConnectionInfo connectionInfo)
		{
			SQLDescriptionDB.Instance.Delete(connectionInfo, this.ID.ToString());
		}
		private void CopyTo(DataRow row)
		{
			if (row == null)
			{
				throw new ArgumentNullException();
			}
			row["FSQLName"]=DbUtils.GetNullValue(this.SQLName);
			row["FFactName"]=DbUtils.GetNullValue(this.FactName);
			// The id is written as well; for a new fragment it is 0 unless set, and DoInsert then
			// replaces the field with CurrentKeyValue.
			row["FID"]=DbUtils.GetNullValue(this.ID);
		}
		
		#endregion
	}
}

/*
 * Loads, edits and saves one report filter row through ReportFilterDB, keeping the loaded DataRow
 * so that later updates write back into the same table. An instance is either new (parameterless
 * constructor) or backed by a row fetched by id or passed in. Save and SaveWithTrans choose insert
 * or update from that state, and the first insert turns a new instance into a backed one. The
 * DataSource getter expands text containing a brace using the name-to-text pairs that
 * SQLDescriptionCollection returns, while CopyTo always stores the unexpanded field.
 * GetDataSourceTable passes the expanded text to ReportFilterDB to fetch a table.
 */
using System;
using System.Collections;
using System.Data;

using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using Kingdee.ERP.BI.MC.SystemFramework;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	///<summary>
	/// 报表筛选
	/// 
	///</summary>
	public class ReportFilter : MarshalByRefObject
	{
		/// <summary>
		/// Backing row for an instance loaded from or inserted into the database; DoUpdate writes
		/// fields back into it and saves its whole table, so it is null for instances built with
		/// the parameterless constructor until their first save.
		/// </summary>
		private DataRow _valueCache;
		/// <summary>
		/// True for the parameterless constructor until the first save inserts the filter; Save and
		/// SaveWithTrans use it to pick insert over update.
		/// </summary>
		private bool _isNullInstance;
		/// <summary>
		/// Set only by the constructor that takes a connection; the other constructors leave it
		/// null, and it is used both for the id lookup and for the fragment lookup in DataSource.
		/// </summary>
		private BIConnectionInfo _connectionInfo;
		
		#region Model Properties
		
		//默认值
		private string _defaultvalue;
		
		//数据来源
		private string _datasource;
		
		//显示值
		private string _textfield;
		
		//选择值
		private string _valuefield;
		
		//名称
		private string _filter_name;
		
		//标题
		private string _title;
		
		//输入类型
		private string _inputtype;
		
		//编号
		private int _filter_id;
		
		#endregion 
		#region "construction & destruction"
		/// <summary>
		/// Creates an unsaved filter with no backing row and no connection; its first Save inserts
		/// it.
		/// </summary>
		public ReportFilter()
		{
			this._isNullInstance = true;
		}
		
		/// <summary>
		/// Passes a null connection, which Initialize and every later DataSource expansion then
		/// use.
		/// </summary>
		public ReportFilter(int FFilter_id) : this(null, FFilter_id)
		{
		}
		
		public ReportFilter(BIConnectionInfo connectionInfo, int FFilter_id)
		{
			this._isNullInstance = false;
			this._connectionInfo = connectionInfo;
			this.Initialize(FFilter_id);
		}
		
		public ReportFilter(DataRow row)
		{
			this._isNullInstance = false;
			this._valueCache = row;
			this.Initialize(this._valueCache);
		}
		
		/// <summary>
		/// Looks the row up by the id as text and keeps the first row returned; an id with no row
		/// throws ArgumentNullException before any field is set.
		/// </summary>
		private void Initialize(int FFilter_id)
		{
			DataTable dt = 
				ReportFilterDB.Instance.GetEntityData(_connectionInfo,FFilter_id.ToString());
			if (dt.Rows.Count == 0)
			{
				throw new ArgumentNullException();
			}
			this._valueCache = dt.Rows[0];
			this.Initialize(this._valueCache);
		}
		
		/// <summary>
		/// Copies each column into its field through DbUtils; later edits stay in the fields until
		/// CopyTo writes them back to a row.
		/// </summary>
		private void Initialize(DataRow row)
		{
			//默认值
			this._defaultvalue  = DbUtils.GetStringValue(row["FDefaultValue"]);
			
			//数据来源
			this._datasource  = DbUtils.GetStringValue(row["FDataSource"]);
			
			//显示值
			this._textfield  = DbUtils.GetStringValue(row["FTextField"]);
			
			//选择值
			this._valuefield  = DbUtils.GetStringValue(row["FValueField"]);
			
			//名称
			this._filter_name  = DbUtils.GetStringValue(row["FFilter_Name"]);
			
			//标题
			this._title  = DbUtils.GetStringValue(row["FTitle"]);
			
			//输入类型
			this._inputtype  = DbUtils.GetStringValue(row["FInputType"]);
			
			//编号
			this._filter_id  = DbUtils.GetInt32Value(row["FFilter_id"]);
		}
		#endregion
		#region "constructed properties"
		public string DefaultValue
		{
			get
			{
				return this._defaultvalue;
			}
			set
			{
				this._defaultvalue = value;
			}
		}
		
		public string DataSource
		{
			get
			{
				// Only text containing a brace is expanded; null or brace-free text is returned
				// exactly as stored.
				if (_datasource != null && _datasource.IndexOf("{") >= 0)
				{
					// Reloads every SQL fragment on each read, so each access to DataSource costs
					// a query.
					DataTable dt = SQLDescriptionCollection.GetEntryDatas(this._connectionInfo);
					Hashtable ht = new Hashtable();
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						// Hashtable.Add throws ArgumentException when two fragments share the same
						// FSQLName.
						ht.Add(dt.Rows[i]["FSQLName"].ToString(), dt.Rows[i]["FFactName"].ToString());
					}
					
					// The expanded text is only returned; the field keeps the placeholder form that
					// Save stores.
					string datasource = KDCommon.ParseSQL(_datasource,ht,this._connectionInfo);
					// Removes every square bracket from the expanded text, including any brought
					// in by fragments, so a fragment stored as [Total] by Refresh ends up as
					// Total.
					return datasource.Replace("[","").Replace("]","");
                }
				return this._datasource;
			}
			set
			{
				this._datasource = value;
			}
		}
		
		public string TextField
		{
			get
			{
				return this._textfield;
			}
			set
			{
				this._textfield = value;
			}
		}
		
		public string ValueField
		{
			get
			{
				return this._valuefield;
			}
			set
			{
				this._valuefield = value;
			}
		}
		
		public string Filter_Name
		{
			get
			{
				return this._filter_name;
			}
			set
			{
				this._filter_name = value;
			}
		}
		
		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}
		
		public string InputType
		{
			get
			{
				return this._inputtype;
			}
			set
			{
				this._inputtype = value;
			}
		}
		
		public int Filter_id
		{
			get
			{
				return this._filter_id;
			}
			set
			{
				this._filter_id = value;
			}
		}
		
		#endregion
		#region Method
		/// <summary>
		/// Uses a null connection and runs without a transaction.
		/// </summary>
		public void Save()
		{
			this.Save(null);
		}
		/// <summary>
		/// Inserts while the instance is new and updates afterwards, because DoInsert clears the
		/// new-instance flag.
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
		/// Makes the same insert-or-update choice as Save, but runs the chosen step inside a
		/// RunInTransaction with a null connection; the helper is disposed after Run returns.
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
		/// Deletes by the current Filter_id inside a transaction; for a new instance that is
		/// whatever Filter_id holds, 0 unless it was set.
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
		/// Forwards to ReportFilterDB.Exist with a null connection.
		/// </summary>
		public static bool Exist(string fieldName,string fieldValue)
		{
			return Exist(null, fieldName, fieldValue);
		}
		
		public static bool Exist(BIConnectionInfo connectionInfo, string fieldName,string fieldValue)
		{
			return ReportFilterDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
		}
		
		/// <summary>
		/// Array form: each name goes with the value at the same index, and ReportFilterDB does the
		/// matching.
		/// </summary>
		public static bool Exist(string[] fieldNames,string[] fieldValues)
		{
			return Exist(null, fieldNames, fieldValues);
		}
		
		public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames,string[] fieldValues)
		{
			return ReportFilterDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
		}
		
		private void DoInsert()
		{
			this.DoInsert(null);
		}
		
		
		/// <summary>
		/// Appends a filled row to ReportFilterDB's empty table and saves it; the ConnectionInfo
		/// assignment changes the shared ReportFilterDB.Instance, not just this call.
		/// </summary>
		private void DoInsert(BIConnectionInfo connectionInfo)
		{
			//对操作进行临时设置
			ReportFilterDB.Instance.ConnectionInfo = connectionInfo;
			DataTable dt = ReportFilterDB.Instance.EmptyTable;
			DataRow row = dt.NewRow();
			this.CopyTo(row);
			dt.Rows.Add(row);
			ReportFilterDB.Instance.Save(connectionInfo, dt);

			// Read after Save so the instance holds the stored key; the new row then becomes the
			// backing row and the flag flips, so the next Save updates instead of inserting again.
			this.Filter_id = ReportFilterDB.Instance.CurrentKeyValue;
			this._valueCache = row;
			this._isNullInstance = false;
		}
		private void DoUpdate()
		{
			this.DoUpdate(null);
		}
		
		
		/// <summary>
		/// Only valid for loaded or inserted instances; with no backing row this throws from CopyTo.
		/// </summary>
		private void DoUpdate(BIConnectionInfo connectionInfo)
		{
			this.CopyTo(this._valueCache);
			// Passes the row's whole table to Save, not just this row.
			ReportFilterDB.Instance.Save(connectionInfo, this._valueCache.Table);
		}
		private void DoDelete()
		{
			this.DoDelete(null);
		}
		
		
		/// <summary>
		/// The key is the id as text, the same form Initialize uses to look rows up.
		/// </summary>
		private void DoDelete(BIConnectionInfo connectionInfo)
		{
			ReportFilterDB.Instance.Delete(connectionInfo, this.Filter_id.ToString());
		}
		/// <summary>
		/// Stores the data source in its placeholder form.
		/// </summary>
		private void CopyTo(DataRow row)
		{
			if (row == null)
			{
				throw new ArgumentNullException();
			}
			row["FDefaultValue"]=DbUtils.GetNullValue(this.DefaultValue);
			row["FDataSource"]=DbUtils.GetNullValue(this._datasource);
			row["FTextField"]=DbUtils.GetNullValue(this.TextField);
			row["FValueField"]=DbUtils.GetNullValue(this.ValueField);
			row["FFilter_Name"]=DbUtils.GetNullValue(this.Filter_Name);
			row["FTitle"]=DbUtils.GetNullValue(this.Title);
			row["FInputType"]=DbUtils.GetNullValue(this.InputType);
			// Writes the id too, so an update keeps the row's key and an insert sends whatever
			// Filter_id holds at that point.
			row["FFilter_id"]=DbUtils.GetNullValue(this.Filter_id);
		}
		
		#endregion
		
		/// <summary>
		/// 根据SQL名获得数据源
		/// </summary>
		/// <param name="connectionInfo"></param>
		/// <returns></returns>
		public DataTable GetDataSourceTable(BIConnectionInfo connectionInfo)
		{
			// Uses the expanded DataSource, so braces are resolved and brackets stripped before
			// the text reaches GetDataTable.
			return ReportFilterDB.Instance.GetDataTable(connectionInfo,this.DataSource);
		}
	}
}

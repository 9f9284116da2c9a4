/*
 * Holds one report-area record as typed fields and moves it between those fields and a DataRow
 * managed by ReportAreaDB. Constructors fill the fields through Initialize, either by querying
 * ReportAreaDB for an FID or by reading a row the caller passes in. Save, SaveWithTrans and Delete
 * run the private DoInsert, DoUpdate or DoDelete, either directly or through RunInTransaction.
 * Every write goes through CopyTo, and an insert reads ReportAreaDB.Instance.CurrentKeyValue back
 * as the new ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// Business object for one report-area row. A parameterless instance inserts on its first save,
	/// and a loaded or inserted one updates its cached row.
	/// </summary>
	public class ReportArea: System.MarshalByRefObject
	{
		/// <summary>
		/// Null for a parameterless instance until its first insert succeeds; after that, updates
		/// write into this row.
		/// </summary>
		private DataRow _valueCache;
		/// <summary>
		/// Cleared only at the end of a successful insert, so a failed insert leaves the next save
		/// still inserting.
		/// </summary>
		private bool _isNullInstance;
		/// <summary>
		/// Read only by the FID load; the save and delete methods take their own connection info.
		/// </summary>
		private BIConnectionInfo _connectionInfo;
		private string _name;
		private string _parentcontrol;
		private string _style;
		private int _id;
		private int _pageid;

		public ReportArea()
			{
				_isNullInstance = true;
			}
			public ReportArea(int FID)
				: this(null, FID)
			{
			}
		
			/// <summary>
			/// Loads the row for FID through ReportAreaDB and throws ArgumentNullException if none
			/// is found.
			/// </summary>
			public ReportArea(BIConnectionInfo connectionInfo, int FID)
			{
				_isNullInstance = false;
				this._connectionInfo = connectionInfo;
				Initialize(FID);
			}
		
			/// <summary>
			/// The caller's row is cached as it is, so later updates modify it and save the table
			/// it belongs to.
			/// </summary>
			public ReportArea(DataRow row)
			{
				_isNullInstance = false;
				_valueCache = row;
				Initialize(_valueCache);
			}
		
			// 初始化
			private void Initialize(int FID)
			{
				DataTable dataTable = MC.DataAccess.ReportAreaDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
				if (dataTable.Rows.Count == 0)
				{
					throw new ArgumentNullException();
				}
				_valueCache = dataTable.Rows[0];
				Initialize(_valueCache);
			}
		
			/// <summary>
			/// Reads five columns by name; a row missing any of them makes the DataRow indexer
			/// throw.
			/// </summary>
			private void Initialize(DataRow row)
			{
				_name = DbUtils.GetStringValue(row["FName"]);
				_parentcontrol = DbUtils.GetStringValue(row["FParentControl"]);
				_style = DbUtils.GetStringValue(row["FStyle"]);
				_id = DbUtils.GetInt32Value(row["FID"]);
				_pageid = DbUtils.GetInt32Value(row["FPageID"]);
			}
			#region public properties
		public string Name
				{
					get	{ return _name; }
					set	{ _name = value; }
				}
		public string ParentControl
				{
					get	{ return _parentcontrol; }
					set	{ _parentcontrol = value; }
				}
		public string Style
				{
					get	{ return _style; }
					set	{ _style = value; }
				}
		public int ID
				{
					get	{ return _id; }
					set	{ _id = value; }
				}
		public int PageID
				{
					get	{ return _pageid; }
					set	{ _pageid = value; }
				}
			#endregion
			#region public methods
			public void Save()
			{
				Save(null);
			}
			
			/// <summary>
			/// A null argument is forwarded unchanged; the constructor's connection info plays no
			/// part here.
			/// </summary>
			public void Save(BIConnectionInfo connectionInfo)
			{
				if (_isNullInstance)
				{
					DoInsert(connectionInfo);
				}
				else
				{
					DoUpdate(connectionInfo);
				}
			}
			
			/// <summary>
			/// Wraps the parameterless DoInsert or DoUpdate in a delegate for RunInTransaction,
			/// then disposes the runner.
			/// </summary>
			public void SaveWithTrans()
			{
				RunInTransaction rt = new RunInTransaction();
				RunInTransactionDelegate rtd;
				if (_isNullInstance)
				{
					rtd = new RunInTransactionDelegate(DoInsert);
				}
				else
				{
					rtd = new RunInTransactionDelegate(DoUpdate);
				}
				rt.Run(rtd);
				rt.Dispose();
			}
			
			/// <summary>
			/// Passes the connection info to Run together with the delegate overload that accepts
			/// it.
			/// </summary>
			public void SaveWithTrans(BIConnectionInfo connectionInfo)
			{
				RunInTransaction rt = new RunInTransaction();
				RunInTransactionWithConnInfoDelegate rtd;
				if (_isNullInstance)
				{
					rtd = new RunInTransactionWithConnInfoDelegate(DoInsert);
				}
				else
				{
					rtd = new RunInTransactionWithConnInfoDelegate(DoUpdate);
				}
				rt.Run(rtd, connectionInfo);
				rt.Dispose();
			}
			
			public void Delete()
			{
				RunInTransaction rt = new RunInTransaction();
				RunInTransactionDelegate rtd = new RunInTransactionDelegate(DoDelete);
				rt.Run(rtd);
				rt.Dispose();
			}
			
			/// <summary>
			/// Deletes the row keyed by the current ID as a string; an unsaved instance uses 0
			/// unless ID was set.
			/// </summary>
			public void Delete(BIConnectionInfo connectionInfo)
			{
				RunInTransaction rt = new RunInTransaction();
				RunInTransactionWithConnInfoDelegate rtd = new RunInTransactionWithConnInfoDelegate(DoDelete);
				rt.Run(rtd, connectionInfo);
				rt.Dispose();
			}
			
			public static bool Exist(string fieldName, string fieldValue)
			{
				return Exist(null, fieldName, fieldValue);
			}
			
			public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
			{
				return MC.DataAccess.ReportAreaDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
			}
			
			public static bool Exist(string[] fieldNames, string[] fieldValues)
			{
				return Exist(null, fieldNames, fieldValues);
			}
			
			/// <summary>
			/// Matches several fields at once; how the two arrays are paired is decided by
			/// ReportAreaDB.
			/// </summary>
			public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
			{
				return MC.DataAccess.ReportAreaDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
			}
			#endregion
			
			#region private methods
			private void DoInsert()
			{
				DoInsert(null);
			}
			
			/// <summary>
			/// Copy, add, save, then read CurrentKeyValue: the key is read only after Save, and the
			/// row is cached only once the insert has gone through.
			/// </summary>
			private void DoInsert(BIConnectionInfo connectionInfo)
			{
				// This connection info stays set on the shared singleton for later callers.
				MC.DataAccess.ReportAreaDB.Instance.ConnectionInfo = connectionInfo;
				DataTable dataTable = MC.DataAccess.ReportAreaDB.Instance.EmptyTable;
				DataRow row = dataTable.NewRow();
				CopyTo(row);
				dataTable.Rows.Add(row);
				MC.DataAccess.ReportAreaDB.Instance.Save(connectionInfo, dataTable);
				ID = MC.DataAccess.ReportAreaDB.Instance.CurrentKeyValue;
				_valueCache = row;
				_isNullInstance = false;
			}
			
			private void DoUpdate()
			{
				DoUpdate(null);
			}
			
			/// <summary>
			/// A parameterless instance never reaches here before its first insert, because Save
			/// picks DoInsert while _isNullInstance is true.
			/// </summary>
			private void DoUpdate(BIConnectionInfo connectionInfo)
			{
				CopyTo(_valueCache);
				MC.DataAccess.ReportAreaDB.Instance.Save(connectionInfo, _valueCache.Table);
			}
			
			private void DoDelete()
			{
				DoDelete(null);
			}
			
			private void DoDelete(BIConnectionInfo connectionInfo)
			{
				MC.DataAccess.ReportAreaDB.Instance.Delete(connectionInfo, ID.ToString());
			}
			
			/// <summary>
			/// FID is written too, so changing ID before an update changes the key column of the
			/// cached row.
			/// </summary>
			private void CopyTo(DataRow row)
			{
				if (row == null)
				{
					throw new ArgumentNullException();
				}
				row["FName"] = DbUtils.GetNullValue(Name);
				row["FParentControl"] = DbUtils.GetNullValue(ParentControl);
				row["FStyle"] = DbUtils.GetNullValue(Style);
				row["FID"] = DbUtils.GetNullValue(ID);
				row["FPageID"] = DbUtils.GetNullValue(PageID);
			}
			#endregion
	}
}

/*
 * Holds one report record as typed fields. The fields are loaded from a row that ReportDB returns
 * for a key, or from a row the caller supplies, and are written back through the same data-access
 * singleton. Property setters change the fields in memory only, and nothing reaches the database
 * until Save, SaveWithTrans or Delete runs. Every save path chooses insert or update from
 * _isNullInstance and goes through CopyTo, which writes each field into a DataRow. An insert sets
 * ConnectionInfo on the shared ReportDB.Instance and reads its CurrentKeyValue back, so that state
 * is shared with every other user of the singleton.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// Business object for one report row. An instance built with no arguments inserts on its first
	/// save and updates the inserted row after it; any other constructor makes save update the loaded row.
	/// </summary>
	public class Report: System.MarshalByRefObject
	{
		/// <summary>
		/// Row the fields came from or were last inserted into; updates write into it and save its
		/// table. It is null for a parameterless instance until its first insert.
		/// </summary>
		private DataRow _valueCache;
		/// <summary>
		/// Chooses between insert and update in every save method; only a completed DoInsert clears
		/// it.
		/// </summary>
		private bool _isNullInstance;
		/// <summary>
		/// Set only by the (connectionInfo, FID) constructor and read only by the initial load;
		/// Save and Delete use the connection info passed to them instead.
		/// </summary>
		private BIConnectionInfo _connectionInfo;
		/// <summary>
		/// Filled through GetInt16Value, so FType is read as a 16-bit value although the field is
		/// an int.
		/// </summary>
		private int _type;
		private string _chartseriescolumns;
		private string _name;
		private string _format;
		private string _style;
		private string _datasource;
		private int _id;
		private int _reportareaid;
		private int _filterareaid;

		public Report()
			{
				_isNullInstance = true;
			}
			public Report(int FID)
				: this(null, FID)
			{
			}
		
			/// <summary>
			/// Queries ReportDB for the row with this FID and caches it; throws
			/// ArgumentNullException when no row matches.
			/// </summary>
			public Report(BIConnectionInfo connectionInfo, int FID)
			{
				_isNullInstance = false;
				this._connectionInfo = connectionInfo;
				Initialize(FID);
			}
		
			/// <summary>
			/// No query is made: the caller's own row is cached, so later updates write into it and
			/// save the caller's DataTable.
			/// </summary>
			public Report(DataRow row)
			{
				_isNullInstance = false;
				_valueCache = row;
				Initialize(_valueCache);
			}
		
			// 初始化
			private void Initialize(int FID)
			{
				DataTable dataTable = MC.DataAccess.ReportDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
				// If the key matches several rows, only the first is used.
				if (dataTable.Rows.Count == 0)
				{
					throw new ArgumentNullException();
				}
				_valueCache = dataTable.Rows[0];
				Initialize(_valueCache);
			}
		
			/// <summary>
			/// Each named column must exist in the row or the DataRow indexer throws; how DBNull
			/// values map to fields is left to DbUtils.
			/// </summary>
			private void Initialize(DataRow row)
			{
				_type = DbUtils.GetInt16Value(row["FType"]);
				_chartseriescolumns = DbUtils.GetStringValue(row["FChartSeriesColumns"]);
				_name = DbUtils.GetStringValue(row["FName"]);
				_format = DbUtils.GetStringValue(row["FFormat"]);
				_style = DbUtils.GetStringValue(row["FStyle"]);
				_datasource = DbUtils.GetStringValue(row["FDataSource"]);
				_id = DbUtils.GetInt32Value(row["FID"]);
				_reportareaid = DbUtils.GetInt32Value(row["FReportAreaID"]);
				_filterareaid = DbUtils.GetInt32Value(row["FFilterAreaID"]);
			}
			#region public properties
		public int Type
				{
					get	{ return _type; }
					set	{ _type = value; }
				}
		public string ChartSeriesColumns
				{
					get	{ return _chartseriescolumns; }
					set	{ _chartseriescolumns = value; }
				}
		public string Name
				{
					get	{ return _name; }
					set	{ _name = value; }
				}
		public string Format
				{
					get	{ return _format; }
					set	{ _format = value; }
				}
		public string Style
				{
					get	{ return _style; }
					set	{ _style = value; }
				}
		public string DataSource
				{
					get	{ return _datasource; }
					set	{ _datasource = value; }
				}
		public int ID
				{
					get	{ return _id; }
					set	{ _id = value; }
				}
		public int ReportAreaID
				{
					get	{ return _reportareaid; }
					set	{ _reportareaid = value; }
				}
		public int FilterAreaID
				{
					get	{ return _filterareaid; }
					set	{ _filterareaid = value; }
				}
			#endregion
			#region public methods
			public void Save()
			{
				Save(null);
			}
			
			/// <summary>
			/// A null argument is forwarded unchanged; the connection info given to the constructor
			/// is not reused here.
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
			/// Wraps the parameterless DoInsert or DoUpdate in a delegate, lets RunInTransaction
			/// run it, then disposes the runner after Run returns.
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
			/// Same choice as above, but the connection info goes to Run together with a delegate
			/// that accepts it.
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
			
			/// <summary>
			/// Deletes by the current ID, which for a never-saved instance is 0 unless ID was set.
			/// </summary>
			public void Delete()
			{
				RunInTransaction rt = new RunInTransaction();
				RunInTransactionDelegate rtd = new RunInTransactionDelegate(DoDelete);
				rt.Run(rtd);
				rt.Dispose();
			}
			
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
			
			/// <summary>
			/// The whole lookup is done by ReportDB; this only forwards the field name and value.
			/// </summary>
			public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
			{
				return MC.DataAccess.ReportDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
			}
			
			public static bool Exist(string[] fieldNames, string[] fieldValues)
			{
				return Exist(null, fieldNames, fieldValues);
			}
			
			public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
			{
				return MC.DataAccess.ReportDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
			}
			#endregion
			
			#region private methods
			private void DoInsert()
			{
				DoInsert(null);
			}
			
			/// <summary>
			/// Order matters: fields go into a fresh row from ReportDB's empty table, the table is
			/// saved, and only then is CurrentKeyValue read into ID. The row is cached and
			/// _isNullInstance cleared last, so if Save throws, the instance stays in insert mode.
			/// </summary>
			private void DoInsert(BIConnectionInfo connectionInfo)
			{
				MC.DataAccess.ReportDB.Instance.ConnectionInfo = connectionInfo;
				DataTable dataTable = MC.DataAccess.ReportDB.Instance.EmptyTable;
				DataRow row = dataTable.NewRow();
				CopyTo(row);
				dataTable.Rows.Add(row);
				MC.DataAccess.ReportDB.Instance.Save(connectionInfo, dataTable);
				// CopyTo wrote the old ID (0 unless set) into FID; the key produced by the save
				// replaces it in the field here.
				ID = MC.DataAccess.ReportDB.Instance.CurrentKeyValue;
				_valueCache = row;
				_isNullInstance = false;
			}
			
			private void DoUpdate()
			{
				DoUpdate(null);
			}
			
			/// <summary>
			/// Needs a cached row, which exists only after a load or an insert; the whole table
			/// holding that row is handed to Save.
			/// </summary>
			private void DoUpdate(BIConnectionInfo connectionInfo)
			{
				CopyTo(_valueCache);
				MC.DataAccess.ReportDB.Instance.Save(connectionInfo, _valueCache.Table);
			}
			
			private void DoDelete()
			{
				DoDelete(null);
			}
			
			private void DoDelete(BIConnectionInfo connectionInfo)
			{
				MC.DataAccess.ReportDB.Instance.Delete(connectionInfo, ID.ToString());
			}
			
			/// <summary>
			/// Writes all nine fields, FID included, through GetNullValue; a null row throws
			/// ArgumentNullException.
			/// </summary>
			private void CopyTo(DataRow row)
			{
				if (row == null)
				{
					throw new ArgumentNullException();
				}
				row["FType"] = DbUtils.GetNullValue(Type);
				row["FChartSeriesColumns"] = DbUtils.GetNullValue(ChartSeriesColumns);
				row["FName"] = DbUtils.GetNullValue(Name);
				row["FFormat"] = DbUtils.GetNullValue(Format);
				row["FStyle"] = DbUtils.GetNullValue(Style);
				row["FDataSource"] = DbUtils.GetNullValue(DataSource);
				row["FID"] = DbUtils.GetNullValue(ID);
				row["FReportAreaID"] = DbUtils.GetNullValue(ReportAreaID);
				row["FFilterAreaID"] = DbUtils.GetNullValue(FilterAreaID);
			}
			#endregion
	}
}

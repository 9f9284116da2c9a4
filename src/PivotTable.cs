/*
 * Wraps one pivot table record (name, note, id, class id and file name) as an entity that loads
 * from, inserts into, updates and deletes through the PivotTableDB singleton. An entity built with
 * the parameterless constructor counts as new, so its first save inserts. Entities built from an
 * id or a DataRow keep their source row in _valueCache and update it in place. Save, SaveWithTrans
 * and Delete all route into the private DoInsert, DoUpdate and DoDelete, the transactional ones
 * through RunInTransaction delegates. After an insert the entity takes the key reported by
 * PivotTableDB and switches to update mode, so a second save updates rather than inserts.
 */
using System;
using System.Data;

using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.DataAccess;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	/// PivotTable provides the business logical entity of PivotTable
	/// </summary>
	[Serializable]
	public class PivotTable : MarshalByRefObject
	{
		/// <summary>
		/// The row this entity was loaded from or last inserted into; DoUpdate writes the
		/// properties back into it and saves its whole table.
		/// </summary>
		private DataRow _valueCache;
		/// <summary>
		/// Chooses insert or update on every save; it is cleared once an insert has run.
		/// </summary>
		private bool _isNullInstance = false;
		private BIConnectionInfo _connectionInfo;

		private string _name;
		private string _note;
		private int _id;
		private int _classid;
		private string _fileName;

		#region Constructors

		public PivotTable()
		{
			// A new entity has no cached row, so the first Save inserts.
			_isNullInstance = true;
		}

		/// <summary>
		/// Uses a null connection info, which is passed on to PivotTableDB as it stands.
		/// </summary>
		public PivotTable(int FID)
			: this(null, FID)
		{
		}

        public PivotTable(BIConnectionInfo connectionInfo, int FID)
		{
			_isNullInstance = false;
            _connectionInfo = connectionInfo;
			Initialize(FID);
		}

		/// <summary>
		/// Wraps an existing row without querying; later updates save row.Table, so the row should
		/// belong to a table.
		/// </summary>
		public PivotTable(DataRow row)
		{
			_isNullInstance = false;
			_valueCache = row;
			Initialize(_valueCache);
		}

		private void Initialize(int FID)
		{
            DataTable dataTable = PivotTableDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
			// An id with no matching record throws rather than leaving an empty entity.
			if (dataTable.Rows.Count == 0)
			{
				throw new System.ArgumentNullException();
			}
			// Only the first returned row is used.
			_valueCache = dataTable.Rows[0];
			Initialize(_valueCache);
		}

		private void Initialize(DataRow row)
		{
			_name = DbUtils.GetStringValue(row["FName"]);
			_note = DbUtils.GetStringValue(row["FNote"]);
			_id = DbUtils.GetInt32Value(row["FID"]);
			_classid = DbUtils.GetInt32Value(row["FClassID"]);
			_fileName = DbUtils.GetStringValue(row["FFileName"]);
		}

		#endregion


		#region Properties

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Note
		{
			get { return _note; }
			set { _note = value; }
		}

		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public int ClassID
		{
			get { return _classid; }
			set { _classid = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		#endregion

		#region Own Methods

		public void Save()
		{
			Save(null);
		}

        public void Save(BIConnectionInfo connectionInfo)
		{
			if(_isNullInstance)
			{
				DoInsert(connectionInfo);
			}
			else
			{
				DoUpdate(connectionInfo);
			}
		}

		/// <summary>
		/// The parameterless delegates route to the DoInsert and DoUpdate overloads that pass a
		/// null connection info.
		/// </summary>
		public void SaveWithTrans()
		{
			RunInTransaction run = new RunInTransaction();
			RunInTransactionDelegate runDelegate;
			if(_isNullInstance)
			{
				runDelegate = new RunInTransactionDelegate(DoInsert);
			}
			else
			{
				runDelegate = new RunInTransactionDelegate(DoUpdate);
			}
			run.Run(runDelegate);
			run.Dispose();
		}

        public void SaveWithTrans(BIConnectionInfo connectionInfo)
		{
			RunInTransaction run = new RunInTransaction();
			RunInTransactionWithConnInfoDelegate runDelegate;
			if(_isNullInstance)
			{
				runDelegate = new RunInTransactionWithConnInfoDelegate(DoInsert);
			}
			else
			{
				runDelegate = new RunInTransactionWithConnInfoDelegate(DoUpdate);
			}
			run.Run(runDelegate,connectionInfo);
			run.Dispose();
		}

		public void Delete()
		{
			RunInTransaction run = new RunInTransaction();
			RunInTransactionDelegate runDelegate = new RunInTransactionDelegate(DoDelete);
			run.Run(runDelegate);
			run.Dispose();
		}

		public void Delete(BIConnectionInfo connectionInfo)
		{
			RunInTransaction run = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate runDelegate = new RunInTransactionWithConnInfoDelegate(DoDelete);
			run.Run(runDelegate,connectionInfo);
			run.Dispose();
		}

		#endregion

		#region Own Static Methods

		public static bool Exist(string fieldName, string fieldValue)
		{
			return Exist(null,fieldName,fieldValue);
		}

        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
		{
			return PivotTableDB.Instance.Exist(connectionInfo,fieldName,fieldValue);
		}

		public static bool Exist(string[] fieldNames, string[] fieldValues)
		{
			return Exist(null,fieldNames,fieldValues);
		}

        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
		{
			return PivotTableDB.Instance.Exist(connectionInfo,fieldNames,fieldValues);
		}

		#endregion

		#region Private Methods

		private void DoInsert()
		{
			DoInsert(null);
		}

        private void DoInsert(BIConnectionInfo connectionInfo)
		{
			// The singleton's connection info is set before EmptyTable is read.
			PivotTableDB.Instance.ConnectionInfo = connectionInfo;
			DataTable dataTable = PivotTableDB.Instance.EmptyTable;
			DataRow row = dataTable.NewRow();
			CopyTo(row);
			dataTable.Rows.Add(row);
			PivotTableDB.Instance.Save(connectionInfo,dataTable);
			// Reads the key that PivotTableDB assigned during Save, so it must come after Save.
			this.ID = PivotTableDB.Instance.CurrentKeyValue;
			_valueCache = row;
			// From here on Save and SaveWithTrans update the cached row instead of inserting
			// again.
			_isNullInstance = false;
		}

		private void DoUpdate()
		{
			DoUpdate(null);
		}

		private void DoUpdate(BIConnectionInfo connectionInfo)
		{
			// The current property values are pushed into the cached row, and then the row's whole
			// table is saved.
			CopyTo(_valueCache);
			PivotTableDB.Instance.Save(connectionInfo,_valueCache.Table);
		}

		private void DoDelete()
		{
			DoDelete(null);
		}

        private void DoDelete(BIConnectionInfo connectionInfo)
		{
			// Deletes by the current ID as a string; the entity keeps its state and cached row
			// afterwards.
			PivotTableDB.Instance.Delete(connectionInfo,this.ID.ToString());
		}
		#endregion

		#region CopyTo And ToDataTable

		private void CopyTo(DataRow row)
		{
			if (row == null)
			{
                throw new System.ArgumentNullException();
			}
			// Maps property values to the row's columns by the same names that Initialize(DataRow)
			// reads.
			row["FName"] = DbUtils.GetNullValue(this.Name);
			row["FNote"] = DbUtils.GetNullValue(this.Note);
			row["FID"] = DbUtils.GetNullValue(this.ID);
			row["FClassID"] = DbUtils.GetNullValue(this.ClassID);
			row["FFileName"] = DbUtils.GetStringValue(this.FileName);
		}

		#endregion
	}
}

/*本代码由ClassGenerator自动生成*/
using System;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

//交易透视表细目
namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	///		Business entity class for <see cref="PivotTableDetail"/>.
	/// </summary>
	public class PivotTableDetail : MarshalByRefObject
	{
		private DataRow _valueCache;
		private bool _isNullInstance = false;
		private BIConnectionInfo _connectionInfo;

		private int _level;
		private string _value;
		private string _type;
		private string _name;
		private string _datatype;
		private int _id;
		private int _pivotid;				
		
		/// <summary>
		///		Constructs new instance of business entity.
		/// </summary>
		public PivotTableDetail()
		{
			this._isNullInstance = true;
		}
		
		/// <summary>
		///		Constructs new instance of business entity using
		///		primary key value.
		/// </summary>
		/// <param name="FID">
		///		Primary key value to initialize from.
		/// </param>
		public PivotTableDetail(int FID):this(null, FID)
		{}
		
		/// <summary>
		///		Constructs new instance of business entity using
		///		primary key of business entity.
		/// </summary>
		/// <param name="FID">
		///		Primary key value to initialize from.
		/// </param>
		public PivotTableDetail(BIConnectionInfo connectionInfo, int FID)
		{
			this._isNullInstance = false;
			this._connectionInfo = connectionInfo;
			this.Initialize(FID);
		}

		/// <summary>
		///		Constructs new instance of business entity using
		///		<see cref="System.Data.DataRow"/> from which to 
		///		initialize.
		/// </summary>
		/// <param name="row">
		///		<see cref="System.Data.DataRow"/> to initialize from.
		/// </param>
		public PivotTableDetail(DataRow row)
		{
			this._isNullInstance = false;
			this._valueCache = row;
			this.Initialize(this._valueCache);
		}

		/// <summary>
		///		Initializes business entity from database.
		/// </summary>
		/// <param name="FID">
		///		Primary key value to initialize from.
		/// </param>
		private void Initialize(int FID)
		{
			DataTable dt = PivotTableDetailDB.Instance.GetEntityData(_connectionInfo, FID.ToString());

			if(dt.Rows.Count == 0)
			{
				throw new ArgumentNullException();
			}

			this._valueCache = dt.Rows[0];
			this.Initialize(this._valueCache);
		}

		/// <summary>
		///		Initializes business entity from <see cref="System.Data.DataRow"/>.
		/// </summary>
		/// <param name="row">
		///		<see cref="System.Data.DataRow"/> to initialize from.
		/// </param>
		private void Initialize(DataRow row)
		{
			this._level=DbUtils.GetInt16Value(row["FLevel"]);
			this._value=DbUtils.GetStringValue(row["FValue"]);
			this._type=DbUtils.GetStringValue(row["FType"]);
			this._name=DbUtils.GetStringValue(row["FName"]);
			this._datatype=DbUtils.GetStringValue(row["FDataType"]);
			this._id=DbUtils.GetInt32Value(row["FID"]);
			this._pivotid=DbUtils.GetInt32Value(row["FPivotID"]);
		}

		/// <summary>
		///		Entity 
		/// </summary>
		public int Level
		{
			get
			{
				return this._level;
			}
			set
			{
				this._level = value;						
			}
		}
		
		/// <summary>
		///		Entity 
		/// </summary>
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;						
			}
		}
		
		/// <summary>
		///		Entity 
		/// </summary>
		public string Type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;						
			}
		}
		
		/// <summary>
		///		Entity 
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;						
			}
		}
		
		/// <summary>
		///		Entity 
		/// </summary>
		public string DataType
		{
			get
			{
				return this._datatype;
			}
			set
			{
				this._datatype = value;						
			}
		}
		
		/// <summary>
		///		Internal ID 
		/// </summary>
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
		
		/// <summary>
		///		PivotID 
		/// </summary>
		public int PivotID
		{
			get
			{
				return this._pivotid;
			}
			set
			{
				this._pivotid = value;						
			}
		}
		
		/// <summary>
		///		Saves this entity 
		/// </summary>
		public void Save()
		{
			this.Save(null);
		}
		
		/// <summary>
		///		Saves this entity 
		/// </summary>
		public void Save(BIConnectionInfo connectionInfo)
		{
			if(this._isNullInstance)
			{
				this.DoInsert(connectionInfo);
			}
			else
			{
				this.DoUpdate(connectionInfo);
			}
		}

		/// <summary>
		///		Saves changes to this entity and run in transaction.
		/// </summary>
		public void SaveWithTrans()
		{
			RunInTransaction trans = new RunInTransaction();
			RunInTransactionDelegate runTrans;

			if(this._isNullInstance)
			{
				runTrans = new RunInTransactionDelegate(this.DoInsert);
			}
			else
			{
				runTrans = new RunInTransactionDelegate(this.DoUpdate);
			}

			trans.Run(runTrans);
			trans.Dispose();
		}

		/// <summary>
		///		Saves changes to this entity and run in transaction.
		/// </summary>
		public void SaveWithTrans(BIConnectionInfo connectionInfo)
		{
			RunInTransaction trans = new RunInTransaction();
			RunInTransactionWithConnInfoDelegate runTrans;

			if(this._isNullInstance)
			{
				runTrans = new RunInTransactionWithConnInfoDelegate(this.DoInsert);
			}
			else
			{
				runTrans = new RunInTransactionWithConnInfoDelegate(this.DoUpdate);
			}

			trans.Run(runTrans, connectionInfo);
			trans.Dispose();
		}

		/// <summary>
		///		Deletes this entity.
		/// </summary>
		public void Delete()
		{
			RunInTransaction trans = new RunInTransaction();
			RunInTransactionDelegate runTrans;			

			runTrans = new RunInTransactionDelegate(this.DoDelete);

			trans.Run(runTrans);
			trans.Dispose();
		}

		/// <summary>
		///		Deletes this entity and run in transaction.
		/// </summary>
		public void Delete(BIConnectionInfo connectionInfo)
		{
			RunInTransaction trans = new RunInTransaction();
			RunInTransactionWithConnInfoDelegate runTrans;			

			runTrans = new RunInTransactionWithConnInfoDelegate(this.DoDelete);

			trans.Run(runTrans, connectionInfo);
			trans.Dispose();
		}

		/// <summary>
		///		Return true if exists in database.
		/// </summary>
		public static bool Exist(string fieldName, string fieldValue)
		{
			return Exist(null, fieldName, fieldValue);
		}

		/// <summary>
		///		Return true if exists in database.
		/// </summary>
		public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
		{
			return PivotTableDetailDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
		}

		/// <summary>
		///		Return true if exists in database.
		/// </summary>
		public static bool Exist(string[] fieldNames, string[] fieldValues)
		{
			return Exist(null, fieldNames, fieldValues);
		}

		/// <summary>
		///		Return true if exists in database.
		/// </summary>
		public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
		{
			return PivotTableDetailDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
		}

		/// <summary>
		///		Insertes current business entity into database
		///		and saves generated keys.
		/// </summary>
		private void DoInsert()
		{
			this.DoInsert(null);
		}

		/// <summary>
		///		Insertes current business entity into database
		///		and saves generated keys.
		/// </summary>
		private void DoInsert(BIConnectionInfo connectionInfo)
		{
			PivotTableDetailDB.Instance.ConnectionInfo = connectionInfo;
			DataTable t = PivotTableDetailDB.Instance.EmptyTable;
			DataRow row = t.NewRow();

			this.CopyTo(row);

			t.Rows.Add(row);
			PivotTableDetailDB.Instance.Save(connectionInfo, t);
			this.ID = PivotTableDetailDB.Instance.CurrentKeyValue;
			this._valueCache = row;
			this._isNullInstance = false;
		}

		/// <summary>
		///		Updates current business entity.
		/// </summary>
		private void DoUpdate()
		{
			this.DoUpdate(null);
		}

		/// <summary>
		///		Updates current business entity.
		/// </summary>
		private void DoUpdate(BIConnectionInfo connectionInfo)
		{
			this.CopyTo(this._valueCache);

			PivotTableDetailDB.Instance.Save(connectionInfo, this._valueCache.Table);
		}

		/// <summary>
		///		Delets current business entity.
		/// </summary>
		private void DoDelete()
		{
			this.DoDelete(null);
		}

		/// <summary>
		///		Delets current business entity.
		/// </summary>
		private void DoDelete(BIConnectionInfo connectionInfo)
		{
			PivotTableDetailDB.Instance.Delete(connectionInfo, this.ID.ToString());
		}

		/// <summary>
		///		Copies current business entity to new specified 
		///		<see cref="System.Data.DataRow"/>.
		/// </summary>
		/// <param name="row">
		///		<see cref="System.Data.DataRow"/> to copy to.
		/// </param>
		private void CopyTo(DataRow row)
		{
			if(row == null)
			{
				throw new ArgumentNullException();
			}

			row["FLevel"] = DbUtils.GetNullValue(this.Level);
			row["FValue"] = DbUtils.GetNullValue(this.Value);
			row["FType"] = DbUtils.GetNullValue(this.Type);
			row["FName"] = DbUtils.GetNullValue(this.Name);
			row["FDataType"] = DbUtils.GetNullValue(this.DataType);
			row["FID"] = DbUtils.GetNullValue(this.ID);
			row["FPivotID"] = DbUtils.GetNullValue(this.PivotID);
		}
				
	}
}

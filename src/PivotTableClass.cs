/*本代码由ClassGenerator自动生成*/
using System;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.MC.DataAccess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;

//交易透视表分类
namespace Kingdee.ERP.BI.MC.BusinessRules
{
	/// <summary>
	///		Business entity class for <see cref="PivotTableClass"/>.
	/// </summary>
	public class PivotTableClass : MarshalByRefObject
	{
		private DataRow _valueCache;
		private bool _isNullInstance = false;
		private BIConnectionInfo _connectionInfo;

		private int _type;
		private string _name;
		private string _note;
		private int _id;				
		
		/// <summary>
		///		Constructs new instance of business entity.
		/// </summary>
		public PivotTableClass()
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
		public PivotTableClass(int FID):this(null, FID)
		{}
		
		/// <summary>
		///		Constructs new instance of business entity using
		///		primary key of business entity.
		/// </summary>
		/// <param name="FID">
		///		Primary key value to initialize from.
		/// </param>
		public PivotTableClass(BIConnectionInfo connectionInfo, int FID)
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
		public PivotTableClass(DataRow row)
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
			DataTable dt = PivotTableClassDB.Instance.GetEntityData(_connectionInfo, FID.ToString());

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
			this._type=DbUtils.GetInt16Value(row["FType"]);
			this._name=DbUtils.GetStringValue(row["FName"]);
			this._note=DbUtils.GetStringValue(row["FNote"]);
			this._id=DbUtils.GetInt32Value(row["FID"]);
		}

		/// <summary>
		///		Entity type
		/// </summary>
		public int Type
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
		///		Name 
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
		///		Note 
		/// </summary>
		public string Note
		{
			get
			{
				return this._note;
			}
			set
			{
				this._note = value;						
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
			return PivotTableClassDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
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
			return PivotTableClassDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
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
			PivotTableClassDB.Instance.ConnectionInfo = connectionInfo;
			DataTable t = PivotTableClassDB.Instance.EmptyTable;
			DataRow row = t.NewRow();

			this.CopyTo(row);

			t.Rows.Add(row);
			PivotTableClassDB.Instance.Save(connectionInfo, t);
			this.ID = PivotTableClassDB.Instance.CurrentKeyValue;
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

			PivotTableClassDB.Instance.Save(connectionInfo, this._valueCache.Table);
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
			PivotTableClassDB.Instance.Delete(connectionInfo, this.ID.ToString());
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

			row["FType"] = DbUtils.GetNullValue(this.Type);
			row["FName"] = DbUtils.GetNullValue(this.Name);
			row["FNote"] = DbUtils.GetNullValue(this.Note);
			row["FID"] = DbUtils.GetNullValue(this.ID);
		}
				
	}
}

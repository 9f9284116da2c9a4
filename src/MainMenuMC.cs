/*
 * Represents one main-menu entry as an object: it loads a database row by FID or takes a given
 * DataRow, copies its columns into fields, and exposes them as properties. Save picks insert or
 * update from whether the object was built empty, checks text length and sibling-name uniqueness
 * first, and removes user rights when the entry is disabled. SaveAll carries the save up the
 * parent chain and down through every descendant. The transactional variants run the same insert,
 * update or delete inside RunInTransaction. Inserting a pivot-table entry also creates a page, a
 * report area and a report, then points the menu's URL at that page.
 */
namespace Kingdee.ERP.BI.MC.BusinessRules
{
    #region 命名空间

    using System;
    using System.Data;
    using Kingdee.ERP.BI.Common;
    using Kingdee.ERP.BI.Data;
    using Kingdee.ERP.BI.MC.DataAccess;

    #endregion

    /// <summary>
    /// Derives from MarshalByRefObject, so instances can be used by reference across
    /// application-domain boundaries. State lives twice, in the cached row and in the field copies,
    /// and the two are synced only by Initialize (row to fields) and CopyTo (fields to row).
    /// </summary>
    public class MainMenuMC : MarshalByRefObject
    {
         
        #region 字段

        /// <summary>
        /// Row last loaded or inserted; DoUpdate writes the fields back into it and saves its whole
        /// owning table, so it must be set before any update.
        /// </summary>
        private DataRow _valueCache = null;

        /// <summary>
        /// True only for an object built with the parameterless constructor and not yet inserted;
        /// Save and SaveWithTrans use it to choose DoInsert over DoUpdate, and DoInsert clears it.
        /// </summary>
        private bool _isNullInstance = false;

        /// <summary>
        /// Stays null unless passed to the constructor, set through ConnectionInfo, or assigned by
        /// DoInsert; Parent reuses it, and PivotTable loads nothing while it is null.
        /// </summary>
        private Kingdee.ERP.BI.Common.BIConnectionInfo _connectionInfo;

        //数据库中表中列
        private string _number;
        private string _text;
        private string _tag;
        private string _url;
        private bool _IsPivotTable;
        private int _id;
        private int _parentid;
        private int _level;
        private bool _enable;
        private bool _isdetail;
        private bool _isdefined;

        //引用对象
        private MainMenuMC _parent = null;
        /// <summary>
        /// Page that hosts the pivot table; DoInsert sets it to the new page's ID, and DoUpdate
        /// touches the pivot table only when it is above zero.
        /// </summary>
        private int _pageid = 0;
        /// <summary>
        /// Filled lazily by the PivotTable getter; once non-null it is not reloaded, not even by
        /// Refresh.
        /// </summary>
        private PivotTable _pivotTable = null;

        #endregion

        #region 构造函数

        /// <summary>
        /// Creates an empty entry with every field at its default; saving it inserts a new row, so
        /// the caller must fill Text, ParentID and the other properties first.
        /// </summary>
        public MainMenuMC()
        {
            _isNullInstance = true;
        }

        /// <summary>
        /// Loads with a null connection, which leaves _connectionInfo unset and so disables the
        /// lazy PivotTable load.
        /// </summary>
        public MainMenuMC(int FID) : this(null, FID)
        {

        }

        /// <summary>
        /// A null connectionInfo leaves the field at its default null, and Initialize then passes
        /// that null on to the data layer.
        /// </summary>
        public MainMenuMC(BIConnectionInfo connectionInfo, int FID)
        {
            _isNullInstance = false;
            if (connectionInfo != null)
            {
                _connectionInfo = connectionInfo;
            }
            this.Initialize(FID);
        }

        #endregion

        #region 属性

        
        public BIConnectionInfo ConnectionInfo
        {
            get { return _connectionInfo; }
            set { _connectionInfo = value; }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Reloads every column field from the database for FID and replaces the cached row; the
        /// cached parent and pivot table are kept.
        /// </summary>
        public void Refresh(int FID)
        {
            Initialize(FID);
        }

        /// <summary>
        /// Wraps an existing row without a query; that row's table becomes the one DoUpdate saves,
        /// and the connection stays null until it is set.
        /// </summary>
        public MainMenuMC(DataRow row)
        {
            _isNullInstance = false;
            _valueCache = row;
            this.Initialize(_valueCache);
        }

        private void Initialize(int FID)
        {
            // GetEntityData takes the key as a string, so FID is converted here.
            DataTable dt = MainMenuMCDB.Instance.GetEntityData(_connectionInfo, FID.ToString());
            if (dt.Rows.Count == 0)
            {
                // When no row matches FID, construction ends with an ArgumentNullException that
                // carries no message, so callers handling a failed lookup must catch that type.
                throw new ArgumentNullException();
            }
            // Only the first row is used if the query returns several.
            _valueCache = dt.Rows[0];
            this.Initialize(_valueCache);
        }
        /// <summary>
        /// 由DataRow数据进行对象的初始化处理
        /// </summary>
        /// <param name="row">将一行数据</param>
        /// <returns>无</returns>
        private void Initialize(DataRow row)
        {
            // Each column goes through a DbUtils converter into a plain field value; these column
            // names must match the ones CopyTo writes back.
            _text = DbUtils.GetStringValue(row["FText"]);
            _pageid = DbUtils.GetInt32Value(row["FPageID"]);
            _number = DbUtils.GetStringValue(row["FNumber"]);
            _tag = DbUtils.GetStringValue(row["FTag"]);
            _url = DbUtils.GetStringValue(row["FURL"]);
            _IsPivotTable = DbUtils.GetBooleanValue(row["FIsPivotTable"]);
            _id = DbUtils.GetInt32Value(row["FID"]);
            _parentid = DbUtils.GetInt32Value(row["FParentID"]);
            _level = DbUtils.GetInt32Value(row["FLevel"]);
            _enable = DbUtils.GetBooleanValue(row["FEnable"]);
            _isdetail = DbUtils.GetBooleanValue(row["FIsDetail"]);
            _isdefined = DbUtils.GetBooleanValue(row["FIsDefined"]);
        }

        #region 获取属性值

        /// <summary>
        /// Text
        /// </summary>
        /// <value></value>
        /// <returns>_text</returns>
        /// <remarks>string</remarks>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int PageID
        {
            get { return _pageid; }
            set { _pageid = value; }
        }
        /// <summary>
        /// Number
        /// </summary>
        /// <value></value>
        /// <returns>_number</returns>
        /// <remarks>string</remarks>
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }

        /// <summary>
        /// Tag
        /// </summary>
        /// <value></value>
        /// <returns>_tag</returns>
        /// <remarks>string</remarks>
        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// URL
        /// </summary>
        /// <value></value>
        /// <returns>_url</returns>
        /// <remarks>string</remarks>
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// IsPivotTable
        /// </summary>
        /// <value></value>
        /// <returns>_IsPivotTable</returns>
        /// <remarks>bool</remarks>
        public bool IsPivotTable
        {
            get { return _IsPivotTable; }
            set { _IsPivotTable = value; }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        /// <value></value>
        /// <returns>_id</returns>
        /// <remarks>int</remarks>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 上级菜单ID
        /// </summary>
        /// <value></value>
        /// <returns>_parentid</returns>
        /// <remarks>int</remarks>
        public int ParentID
        {
            get { return _parentid; }
            set { _parentid = value; }
        }

        /// <summary>
        /// 菜单级次
        /// </summary>
        /// <value></value>
        /// <returns>_level</returns>
        /// <remarks>int</remarks>
        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        /// <value></value>
        /// <returns>_enable</returns>
        /// <remarks>bool</remarks>
        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        /// <summary>
        /// 是否明细层
        /// </summary>
        /// <value></value>
        /// <returns>_isdetail</returns>
        /// <remarks>bool</remarks>
        public bool IsDetail
        {
            get { return _isdetail; }
            set { _isdetail = value; }
        }

        /// <summary>
        /// 是否预置菜单
        /// </summary>
        /// <value></value>
        /// <returns>_isdefined</returns>
        /// <remarks>bool</remarks>
        public bool IsDefined
        {
            get { return _isdefined; }
            set { _isdefined = value; }
        }

        #endregion

        #region 获取对象

        /// <summary>
        /// 父层对象
        /// </summary>
        /// <value></value>
        /// <returns>MainMenuMC</returns>
        /// <remarks>MainMenuMC</remarks>
        public MainMenuMC Parent
        {
            get
            {
                // A ParentID of zero or below marks a top-level entry, so no lookup is made and
                // null is returned.
                if (ParentID > 0)
                {
                    if (_parent == null)
                    {
                        // Loaded once with this entry's connection and then cached, so a later
                        // change to ParentID does not replace it; a missing parent row makes the
                        // constructor throw here.
                        _parent = new MainMenuMC(_connectionInfo, ParentID);
                    }
                    return _parent;
                }
                return null;
            }
        }

        /// <summary>
        ///数据透视表
        /// </summary>
        /// <value></value>
        /// <returns>_PivotTable</returns>
        /// <remarks>PivotTable</remarks>
        public PivotTable PivotTable
        {
            get
            {
                // Loads only for a pivot-table entry that has a connection and nothing cached; in
                // every other case the cached value is returned, which may be null.
                if (IsPivotTable && _connectionInfo != null && _pivotTable == null)
                {
                    // The page row for PageID holds the data-source ID in FDataSource; if there is
                    // no such row, the property stays null.
                    DataTable dt = PageDB.GetPageInfo(_connectionInfo, PageID);
                    if (dt.Rows.Count > 0)
                    {
                        // int.Parse throws when FDataSource does not hold a whole number.
                        _pivotTable = new PivotTable(_connectionInfo, int.Parse(dt.Rows[0]["FDataSource"].ToString()));
                    }
                }

                return _pivotTable;
            }
            set
            {
                _pivotTable = value;
            }
        }

        #endregion



        /// <summary>
        /// Runs before any write; the connection is used only for the duplicate-name query.
        /// </summary>
        private void Check(BIConnectionInfo connectionInfo)
        {
            //菜单名称必须在200字符内
            if (Text != null && Text.Length > 200)
            {
                // The limits are inclusive: a 200-character name passes and a 201-character one
                // throws, while a null Text skips the length test.
                throw new Exception("菜单名称不能超过200个字符！");
            }
            //页面路径必须在500字符内
            if (URL != null && URL.Length > 500)
            {
                // Same rule for URL with 500 characters; the page URL that DoInsert builds is set
                // after Check has run, so it is not measured here.
                throw new Exception("网页地址不能超过500个字符！");
            }
            //同级菜单名不能相同
            if (MainMenuMCDB.Instance.IsDuplicate(connectionInfo, Text, ID, ParentID))
            {
                // The duplicate test gets Text together with this entry's ID and ParentID, so
                // names are compared among entries under the same parent.
                throw new Exception("菜单名不能重复！");
            }
        }


        /// <summary>
        /// Saves with a null connection, which the data layer receives unchanged.
        /// </summary>
        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// Re-enables each ancestor: it loads the parent by ID, sets Enable, saves it (which runs
        /// Check and an update), then recurses until it reaches an entry whose ParentID is 0. For a
        /// chain 7 -&gt; 3 -&gt; 1 -&gt; 0 started from entry 7, entries 3 and then 1 are saved.
        /// </summary>
        private void SaveParent(BIConnectionInfo connectionInfo, int parentMainMenuMCID)
        {
            MainMenuMC parentMainMenu = new MainMenuMC(connectionInfo, parentMainMenuMCID);
            parentMainMenu.Enable = true;
            parentMainMenu.Save(connectionInfo);
            if (parentMainMenu.ParentID != 0)
            {
                SaveParent(connectionInfo, parentMainMenu.ParentID);
            }
        }

        /// <summary>
        /// Walks the subtree depth first: each direct child is loaded, given this entry's Enable
        /// value, saved, and then its own children are handled, still with the starting entry's
        /// value because this never changes.
        /// </summary>
        private void SaveChild(BIConnectionInfo connectionInfo, int mainMenuMCID)
        {
            DataTable dataTable = MainMenuMCCollection.GetChildByID(connectionInfo, mainMenuMCID);
            foreach (DataRow row in dataTable.Rows)
            {
                int childID = Convert.ToInt32(row["FID"]);
                MainMenuMC childMainMenu = new MainMenuMC(connectionInfo, childID);
                childMainMenu.Enable = this.Enable;
                childMainMenu.Save(connectionInfo);
                SaveChild(connectionInfo, childID);
            }
        }

        /// <summary>
        /// 保存对象
        /// </summary>
        public void Save(BIConnectionInfo connectionInfo)
        {
            // Check runs first, so an invalid name or URL stops the save before anything is
            // written.
            Check(connectionInfo);
            if (_isNullInstance)
            {
                this.DoInsert(connectionInfo);
            }
            else
            {
                this.DoUpdate(connectionInfo);
            }
            // A disabled entry loses its user-right assignments right after the save; nothing here
            // restores them when the entry is enabled again.
            if (!Enable)
            {
                UserRight userRight = new UserRight();
                userRight.DeleteByMainMenuMCID(connectionInfo, this.ID);
            }
        }

        /// <summary>
        /// Saves this entry, re-enables its ancestors only when this entry is enabled, then copies
        /// Enable to every descendant; disabling therefore cascades downward but never upward.
        /// </summary>
        public void SaveAll(BIConnectionInfo connectionInfo)
        {
            Save(connectionInfo);
            if (Enable && ParentID != 0)
            {
                SaveParent(connectionInfo, ParentID);
            }
            // Runs after Save, so a newly inserted entry already has its generated ID here.
            SaveChild(connectionInfo, ID);
        }

        /// <summary>
        /// 保存对象,当产生并发修改时通过事务回滚
        /// </summary>
        public void SaveWithTrans()
        {
            // Check always gets a null connection here, and the transactional variants skip the
            // user-right cleanup that Save performs.
            Check(null);
            RunInTransaction transaction = new RunInTransaction();
            RunInTransactionDelegate dele;
            if (_isNullInstance)
            {
                dele = new RunInTransactionDelegate(this.DoInsert);
            }
            else
            {
                dele = new RunInTransactionDelegate(this.DoUpdate);
            }
            transaction.Run(dele);
            transaction.Dispose();
        }

        /// <summary>
        /// 保存对象,当产生并发修改时通过事务回滚
        /// </summary>
        public void SaveWithTrans(BIConnectionInfo connectionInfo)
        {
            // Same as the parameterless version, but connectionInfo is passed through to Check and
            // to the chosen insert or update.
            Check(connectionInfo);
            RunInTransaction transaction = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate dele;
            if (_isNullInstance)
            {
                dele = new RunInTransactionWithConnInfoDelegate(this.DoInsert);
            }
            else
            {
                dele = new RunInTransactionWithConnInfoDelegate(this.DoUpdate);
            }
            transaction.Run(dele, connectionInfo);
            transaction.Dispose();
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        public void Delete()
        {
            // Preset entries are rejected before any transaction is created.
            if (this.IsDefined)
            {
                throw new Exception("系统预设菜单不允许删除！");
            }
            RunInTransaction transaction = new RunInTransaction();
            RunInTransactionDelegate dele = new RunInTransactionDelegate(
                                                        this.DoDelete);
            transaction.Run(dele);
            transaction.Dispose();
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        public void Delete(BIConnectionInfo connectionInfo)
        {
            if (this.IsDefined)
            {
                throw new Exception("系统预设菜单不允许删除！");
            }
            RunInTransaction transaction = new RunInTransaction();
            RunInTransactionWithConnInfoDelegate dele = new RunInTransactionWithConnInfoDelegate(
                                                        this.DoDelete);
            transaction.Run(dele, connectionInfo);
            transaction.Dispose();
        }

        /// <summary>
        /// 判断当前行定义数据是否存在于数据库中
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        public static bool Exist(string fieldName, string fieldValue)
        {
            // Passes a null connection to the data layer.
            return Exist(null, fieldName, fieldValue);
        }

        /// <summary>
        /// 判断当前行定义数据是否存在于数据库中
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        public static bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return MainMenuMCDB.Instance.Exist(connectionInfo, fieldName, fieldValue);
        }

        /// <summary>
        /// 判断当前行定义数据是否存在于数据库中
        /// </summary>
        /// <param name="fieldNames">字段名数组</param>
        /// <param name="fieldValues">字段值数组</param>
        public static bool Exist(string[] fieldNames, string[] fieldValues)
        {
            return MainMenuMC.Exist(null, fieldNames, fieldValues);
        }

        /// <summary>
        /// 判断当前行定义数据是否存在于数据库中
        /// </summary>
        /// <param name="fieldNames">字段名数组</param>
        /// <param name="fieldValues">字段值数组</param>
        public static bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            // Both arrays are passed on as they are; pairing each name with its value is left to
            // the data layer.
            return MainMenuMCDB.Instance.Exist(connectionInfo, fieldNames, fieldValues);
        }

        private void DoInsert()
        {
            DoInsert(null);
        }

        private void DoInsert(BIConnectionInfo connectionInfo)
        {
            // The given connection replaces any earlier one on both MainMenuMCDB.Instance and this
            // object, even when it is null.
            MainMenuMCDB.Instance.ConnectionInfo = connectionInfo;
            _connectionInfo = connectionInfo;
            //处理透视表，需要产生一个页面和一个透视表组件
            Page page = null;
            ReportArea reportArea = null;
            Report report = null;
            // The PivotTable getter runs after _connectionInfo is set above, so with a null
            // connection only a pivot table assigned beforehand is seen; a pivot table whose ID is
            // 0 or less creates nothing.
            if (this.PivotTable != null && PivotTable.ID > 0)
            {
                page = new Page();
                page.Name = this.Text;
                page.Save(connectionInfo);

                reportArea = new ReportArea();
                reportArea.Name = "透视表";
                reportArea.ParentControl = "containControl1";
                reportArea.Style = "WIDTH: 100%; HEIGHT:100%;PADDING-RIGHT: 0px; PADDING-LEFT: 0px; PADDING-BOTTOM: 0px; MARGIN: 0px;";
                reportArea.PageID = page.ID;
                reportArea.Save(connectionInfo);

                report = new Report();
                report.Type = 1;
                report.Name = "透视表";
                report.DataSource = this.PivotTable.ID.ToString();
                report.ReportAreaID = reportArea.ID;
                report.FilterAreaID = 0;
                report.Style = "WIDTH: 100%; HEIGHT:400px;PADDING-RIGHT: 0px; PADDING-LEFT: 0px; PADDING-BOTTOM: 0px; MARGIN: 0px;";
                report.Save(connectionInfo);
                // The new page becomes the entry's PageID and its URL; for example, page 42 gives
                // WebUI/ChartCommonRpt.aspx?PageID=42.
                PageID = page.ID;
                URL = "WebUI/ChartCommonRpt.aspx?PageID=" + page.ID;
            }

            // A new row from the data layer's empty table is filled from the fields and saved, and
            // the generated key comes back through CurrentKeyValue.
            DataTable dt = MainMenuMCDB.Instance.EmptyTable;
            DataRow row = dt.NewRow();
            CopyTo(row);
            dt.Rows.Add(row);
            MainMenuMCDB.Instance.Save(connectionInfo,dt);
            // The ID read back after the save replaces the value that CopyTo wrote from the field.
            this.ID = MainMenuMCDB.Instance.CurrentKeyValue;
            _valueCache = row;
            // From here on the object counts as loaded, so a later Save updates the cached row
            // instead of inserting again.
            _isNullInstance = false;
            // A new child turns its parent into a non-detail level; the parent is loaded through
            // Parent and saved with the same connection.
            if (ParentID > 0)
            {
                Parent.IsDetail = false;
                Parent.Save(connectionInfo);
            }
        }

        private void DoUpdate()
        {
            DoUpdate(null);
        }

        private void DoUpdate(BIConnectionInfo connectionInfo)
        {
            // Fields are copied into the cached row, then the row's whole table is saved; an
            // object whose row was never loaded or inserted fails in CopyTo.
            CopyTo(_valueCache);
            MainMenuMCDB.Instance.Save(connectionInfo, _valueCache.Table);

            ////------------处理透视表，需要更新透视表中的页面
            if (this.PivotTable != null && PivotTable.ID > 0 && PageID > 0)
            {
                // Runs only for entries that have a pivot table and an existing page, and links
                // that page to the current pivot table ID.
                Kingdee.ERP.BI.MC.DataAccess.MainMenuMCDB.Instance.SavePivotTable(connectionInfo, PageID, PivotTable.ID);
            }
        }

        private void DoDelete()
        {
            DoDelete(null);
        }

        private void DoDelete(BIConnectionInfo connectionInfo)
        {
            // Deletes by Number and ParentID, not by ID.
            MainMenuMCDB.Instance.DeleteWithTrans(connectionInfo, Number, ParentID);
        }


        private void CopyTo(DataRow row)
        {
            // A null row ends the copy with ArgumentNullException before any column is written.
            if (row == null)
            {
                throw new ArgumentNullException();
            }
            // Each value goes through DbUtils.GetNullValue before it is assigned; the column names
            // mirror Initialize(DataRow).
            row["FText"] = DbUtils.GetNullValue(this.Text);
            row["FPageID"] = DbUtils.GetNullValue(this.PageID);
            row["FNumber"] = DbUtils.GetNullValue(this.Number);
            row["FTag"] = DbUtils.GetNullValue(this.Tag);
            row["FURL"] = DbUtils.GetNullValue(this.URL);
            row["FIsPivotTable"] = DbUtils.GetNullValue(this.IsPivotTable);
            row["FID"] = DbUtils.GetNullValue(this.ID);
            row["FParentID"] = DbUtils.GetNullValue(this.ParentID);
            row["FLevel"] = DbUtils.GetNullValue(this.Level);
            row["FEnable"] = DbUtils.GetNullValue(this.Enable);
            row["FIsDetail"] = DbUtils.GetNullValue(this.IsDetail);
            row["FIsDefined"] = DbUtils.GetNullValue(this.IsDefined);

        }
        #endregion
    }

}

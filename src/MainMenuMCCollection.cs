/*
 * Holds a list of MainMenuMC objects and offers static helpers that fetch menu data through
 * MainMenuMCDB. The main logic builds a user's menu XML. CreateXml gathers the menu IDs the user
 * holds rights to and drops disabled or unauthorized rows from the full menu table. GetNodes then
 * walks the parent links recursively from parent 0, writing nested elements whose attribute values
 * pass through EscapeXml. The collection members only delegate to one ArrayList.
 */
namespace Kingdee.ERP.BI.MC.BusinessRules
{
    #region 命名空间

    using System;
    using System.Data;
    using System.Text;
    using System.Collections;
    using Kingdee.ERP.BI.Data;
    using Kingdee.ERP.BI.Common;
    using Kingdee.ERP.BI.MC.DataAccess;
    #endregion
    
    /// <summary>
    /// 集合类
    /// </summary>
    /// <remarks>继承自MarshalByRefObject,实现ICollection,IEnumerable的强类型集合</remarks>
    public class MainMenuMCCollection : MarshalByRefObject, ICollection, IEnumerable
    {
        
        #region 字段

        /// <summary>
        /// Backing list, created by every constructor so members never see null; it holds
        /// MainMenuMC items when filled through Add or the constructors.
        /// </summary>
        private ArrayList _arrayList;

        #endregion
        
        #region 构造函数

        /// <summary>
        /// Each row's column 0 is read as an int ID and wrapped in a new MainMenuMC.
        /// </summary>
        public MainMenuMCCollection(IDataReader datareader)
        {
            if (datareader == null)
            {
                throw new ArgumentNullException("datareader");
            }
            _arrayList = new ArrayList();
            try
            {
                while (datareader.Read())
                {
                    int pId = datareader.GetInt32(0);
                    Add(new MainMenuMC(pId));
                }
            }
            finally
            {
                // The reader is closed even when reading or construction throws, so the caller
                // should not use it after this call.
                datareader.Close();
            }
        }

        public MainMenuMCCollection()
        {
            _arrayList = new ArrayList();
        }

        public MainMenuMCCollection(DataTable dataTable)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }
            // Capacity is preset to the row count, and column 0 is unboxed straight to int, so a
            // DBNull or non-int cell throws InvalidCastException.
            _arrayList = new ArrayList(dataTable.Rows.Count);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                int pId = (int)dataTable.Rows[i][0];
                Add(new MainMenuMC(pId));
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 生成用户的菜单xml
        /// </summary>
        /// <returns></returns>
        private static string CreateXml(BIConnectionInfo connInfo, string userId)
        {
            StringBuilder _builder = new StringBuilder("");

            // IDs stay boxed objects, and Contains below compares them with Equals, so
            // FMainMenuMCID and FID must share a CLR type to match.
            ArrayList arrIds = new ArrayList(); //记录属于用户ID的菜单集
            using (DataTable dtUserRight = UserRightCollection.GetUserRightByUserID(connInfo, userId))
            {
                foreach (DataRow _row in dtUserRight.Rows)
                {
                    arrIds.Add(_row["FMainMenuMCID"]);
                }
            }
            DataTable dt;
            using (dt = GetEntryDatas(connInfo))
            {
                // Walks backwards so RemoveAt never shifts a row not yet visited; removing row 3
                // of 5 leaves rows 0 to 2 in place.
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    // FEnable is cast to bool, so a DBNull value throws; a row is kept only if it
                    // is enabled and its FID is among the user's IDs.
                    if (!(bool)dt.Rows[i]["FEnable"])
                    {
                        dt.Rows.RemoveAt(i);
                    }
                    else if (!arrIds.Contains(dt.Rows[i]["FID"]))
                    {
                        dt.Rows.RemoveAt(i);
                    }
                }
                _builder.Append("<?xml version='1.0' encoding='utf-8'?>");
                _builder.Append("<MainMenu>");
                // Top-level items are the filtered rows whose FParentID is 0.
                _builder.Append(GetNodes(0, ref dt));
                _builder.Append("</MainMenu>");
                return _builder.ToString();
            }
        }

        //递归拼菜单XML
        private static string GetNodes(int parentID, ref DataTable dataTable)
        {
            StringBuilder _builder = new StringBuilder("");

            // The element name is MenuItem plus the FLevel of the first matching row, so every
            // sibling under one parent shares it, e.g. level 2 gives MenuItem2; with no matching
            // rows the result is an empty string.
            string _node = "MenuItem";
            // Filtering a copy leaves the shared table untouched, but a full copy is made on every
            // recursive call.
            DataView _dataView = dataTable.Copy().DefaultView;
            _dataView.RowFilter = " FParentID = " + parentID;
            for (int i = 0; i < _dataView.Count; i++)
            {
                if (i == 0)
                {
                    _node += _dataView[i]["FLevel"].ToString();
                }
                int _id = (int)_dataView[i]["FID"];
                string _text = "";
                // Tag is always written as an empty attribute.
                string _tag = "";
                string _url = "";
                // Any exception while reading text or URL is swallowed, and the element is still
                // written with whatever values were set by then.
                try
                {
                    _text = _dataView[i]["FText"].ToString();
                    // Whitespace-only values skip escaping; they hold no characters that need it.
                    if (_text.Trim().Length > 0)
                    {
                        _text = EscapeXml(_text);
                    }

                    _url = _dataView[i]["FUrl"].ToString();
                    if (_url.Trim().Length > 0)
                    {
                        _url = EscapeXml(_url);
                    }
                }
                catch
                { }

                // Attributes are single-quoted; EscapeXml turns apostrophes into entities so a
                // value cannot end its attribute early.
                _builder.Append("<" + _node + " Text='" + _text + "' ID='" + _id + "' Tag='" + _tag + "' URL='" + _url + "'>");

                // FIsDetail goes through ToString and bool.Parse, so it must read True or False;
                // rows not marked detail recurse with their FID as the next parent, while detail
                // rows become leaf elements.
                if (!bool.Parse(_dataView[i]["FIsDetail"].ToString()))
                {
                    _builder.Append(GetNodes(_id, ref dataTable));
                }

                _builder.Append("</" + _node + ">");
            }
            return _builder.ToString();
        }

        private static string EscapeXml(string sText)
        {
            System.Text.StringBuilder builder = new StringBuilder(sText);
            // Ampersands are replaced first so entities made by later steps are not escaped again;
            // a<b becomes a&lt;b, not a&amp;lt;b.
            builder = builder.Replace("&", "&amp;");
            builder = builder.Replace("<", "&lt;");
            builder = builder.Replace(">", "&gt;");
            builder = builder.Replace("\"", "&quot;");
            builder = builder.Replace("'", "&apos;");
            return builder.ToString();
        }

        /// <summary>
        /// 获取菜单树结构数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static DataTable GetMenuTree(BIConnectionInfo connectionInfo, string filter)
        {
            // Passes the filter through to the data layer unchanged.
            return MainMenuMCDB.GetMenuTree(connectionInfo, filter);
        }

        /// <summary>
        /// 得到菜单的xml字符串
        /// </summary>
        /// <param name="connInfo">连接对象</param>
        /// <param name="userId">用户id</param>
        /// <returns>菜单的xml字符串</returns>
        public static string GetMenuXml(BIConnectionInfo connInfo, string userId)
        {
            // Public entry point for the per-user menu XML built by CreateXml.
            return CreateXml(connInfo, userId);
        }

        /// <summary>
        /// 获取下级菜单数据
        /// </summary>
        /// <param name="connInfo"></param>
        /// <param name="mainMenuMCID"></param>
        /// <returns></returns>
        public static DataTable GetChildByID(BIConnectionInfo connInfo, int mainMenuMCID)
        {
            // Fetches the child rows of the given menu ID through the data layer.
            return MainMenuMCDB.GetChildByID(connInfo, mainMenuMCID);
        }

        /// <summary>
        /// 返回集合中对象个数
        /// </summary>
        /// <value></value>
        ///<returns>集合中对象个数</returns>
        /// <remarks>int</remarks>
        public int Count
        {
            get { return _arrayList.Count; }
        }

        /// <summary>
        /// 返回一个表明集合是否为线程安全的布尔值
        /// </summary>
        /// <value></value>
        /// <returns>集合是否为线程安全</returns>
        /// <remarks>bool</remarks>
        public bool IsSynchronized
        {
            // Reports the backing list's flag, which is false for the plain ArrayList created
            // here.
            get { return _arrayList.IsSynchronized; }
        }

        /// <summary>
        /// 返回一个可用于同步集合访问的对象
        /// </summary>
        /// <value></value>
        /// <returns>可用于同步集合访问的对象</returns>
        /// <remarks>object</remarks>
        public object SyncRoot
        {
            get { return _arrayList.SyncRoot; }
        }


        /// <summary>
        /// 从目标数组的指定索引处开始，将整个集合复制到兼容的一维数组
        /// </summary>
        /// <param name="array">一维数组，作为从集合复制的元素的目标位置</param>
        /// <param name="index">array 中从零开始的索引，将在此处开始复制</param>
        /// <returns>无</returns>
        /// <remarks>复制集合</remarks>
        public void CopyTo(Array array, int index)
        {
            // Copies the stored items into the array starting at index.
            _arrayList.CopyTo(array, index);
        }

        /// <summary>
        /// 返回循环访问集合的枚举数
        /// </summary>
        /// <value></value>
        /// <returns>一个可用于循环访问集合的 IEnumerator</returns>
        /// <remarks>IEnumerator</remarks>
        public IEnumerator GetEnumerator()
        {
            return _arrayList.GetEnumerator();
        }

        /// <summary>
        /// MainMenuMC值
        /// </summary>
        /// <value>值</value>
        /// <returns>序号索引取值</returns>
        /// <remarks>MainMenuMC</remarks>
        public MainMenuMC this[int index]
        {
            // Casts the stored item back to MainMenuMC; an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            get { return (MainMenuMC)_arrayList[index]; }
        }

        /// <summary>
        /// 将某对象添加到集合中
        /// </summary>
        /// <param name="item">被添加到对象</param>
        /// <returns>新添加的对象的索引</returns>
        /// <remarks>int</remarks>
        public int Add(MainMenuMC item)
        {
            // Returns the position of the new item, e.g. 0 for the first one added.
            return _arrayList.Add(item);
        }

        /// <summary>
        /// 移除位于集合的指定索引处的元素
        /// </summary>
        /// <param name="index">要移除的元素从零开始的索引</param>
        /// <returns></returns>
        public void RemoveAt(int index)
        {
            _arrayList.RemoveAt(index);
        }

        /// <summary>
        /// 从集合中移除指定MainMenuMC的第一个匹配项
        /// </summary>
        /// <param name="item">要从 MainMenuMCCollection 中移除的 MainMenuMC</param>
        /// <returns>无</returns>
        public void Remove(MainMenuMC item)
        {
            // Removes the first item equal by Equals; if none matches, the list is left unchanged.
            _arrayList.Remove(item);
        }

        /// <summary>
        /// 获取全部菜单数据
        /// </summary>
        /// <returns>菜单数据</returns>
        public static DataTable GetEntryDatas()
        {
            // Passes a null connection info to the overload below.
            return GetEntryDatas(null);
        }

        /// <summary>
        /// 获取全部菜单数据
        /// </summary>
        /// <param name="connectionInfo">连接对象</param>
        /// <returns>菜单数据</returns>
        public static DataTable GetEntryDatas(BIConnectionInfo connectionInfo)
        {
            // Reads the full menu table through the data layer's shared Instance; CreateXml relies
            // on it having FID, FParentID, FLevel, FEnable, FIsDetail, FText and FUrl columns.
            return MainMenuMCDB.Instance.GetEntityDatas(connectionInfo);
        }
        #endregion
    }
}

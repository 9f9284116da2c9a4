/*
 * Reads and writes cube class rows in t_CubeClass by building SQL strings run through DbUtils on a
 * connection string. Text values pass through EscapeSqlText and ids are appended as integers.
 * Every database method catches exceptions, writes the message to Trace and returns a fallback:
 * null for reads, false for writes, and true for the existence check.
 */
using System;
using System.Data;
using System.Diagnostics;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>
    /// 立方体分类设置
    /// </summary>
    public class CubeClassSet
    {
       /// <summary>
        /// 取得立方体分类
       /// </summary>
       /// <param name="DBConn"></param>
        /// <param name="CubeClassID"></param>
       /// <returns></returns>
        public DataTable GetCubeClass(string DBConn,int CubeClassID)
        {
            DataTable dt=new DataTable();
            // The id is an int, so only digits enter the statement.
            string strSQL="select * from t_CubeClass where FCubeClassID="+CubeClassID.ToString();
            try
            {
                DbUtils.RunSelectCommand(DBConn, strSQL, ref dt);
            }
            catch(Exception ex)
            {
                Trace.Write(ex.Message);
                // On failure callers get null rather than an empty table.
                return null;
            }
            return dt;
        }

       /// <summary>
       /// 检查立方体分类名称是否存在
       /// </summary>
       /// <param name="DBConn"></param>
       /// <param name="m_sCubeClassName"></param>
       /// <returns></returns>
        public bool CheckExistClass(string DBConn, string m_sCubeClassName)
        {
            DataTable dt = new DataTable();
            string strSQL = "select  1 from t_CubeClass where FName='" + EscapeSqlText(m_sCubeClassName) + "'";
            try
            {
                DbUtils.RunSelectCommand(DBConn, strSQL, ref dt);
            }
            catch (Exception ex)
            {
                Trace.Write(ex.Message);
                // A failed query reports the name as existing, so a caller checking before an
                // insert will not insert.
                return true;
            }

            if (dt.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 增加立方体分类
        /// </summary>
        /// <param name="DBConn"></param>
        /// <param name="m_sCubeClassName"></param>
        /// <param name="m_sCubeClassNote"></param>
        /// <returns></returns>
        public bool InsertCubeClass(string DBConn,string m_sCubeClassName,string m_sCubeClassNote)
        {
            string strSQL = "INSERT INTO [t_CubeClass]([FName], [FType], [FNote]) VALUES('";
            // FType is always set to 1 for classes added here.
            strSQL += EscapeSqlText(m_sCubeClassName) + "',1,'";
            strSQL += EscapeSqlText(m_sCubeClassNote) + "')";
            try
            {
                DbUtils.RunCommand(DBConn, strSQL);
            }
            catch(Exception ex)
            {
                Trace.Write(ex.Message);
                return false;
            }
            return true;
        }

       /// <summary>
       /// 更新立方体分类
       /// </summary>
       /// <param name="CubeClassID"></param>
       /// <param name="DBConn"></param>
       /// <param name="m_sCubeClassName"></param>
       /// <param name="m_sCubeClassNote"></param>
       /// <returns></returns>
        public bool UpdateCubeClass(int CubeClassID,string DBConn,string m_sCubeClassName,string m_sCubeClassNote)
        {
            string strSQL = "UPDATE [t_CubeClass] SET";
            strSQL += " FName='" + EscapeSqlText(m_sCubeClassName) + "',";
            strSQL += " FNote='" + EscapeSqlText(m_sCubeClassNote) + "' ";
            // If no row has this id, nothing is updated and the method still returns true.
            strSQL += " WHERE FCubeClassID=" + CubeClassID.ToString();
            try
            {
                DbUtils.RunCommand(DBConn, strSQL);
            }
            catch (Exception ex)
            {
                Trace.Write(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value stays inside its SQL string literal; for
            // example, a'b becomes a''b. Null is returned unchanged and so is appended as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

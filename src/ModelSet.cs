/*
 * Runs ad hoc SQL text against a given connection string with a row cap, and saves or loads SQL
 * text to and from files. Failures are written to Trace; the query methods then return null, and
 * the file methods return the exception message instead of "OK".
 */
namespace Kingdee.ERP.BI.MC.BusinessRules
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using Kingdee.ERP.BI.Data;

    public class ModelSet
    {
        public ModelSet()
        {
        }

        public DataTable GetRecordList(string DBConn, string strSql)
        {
            string sql;
            DataTable dtResult = new DataTable();

            // SET ROWCOUNT 1000 caps the result at 1000 rows, and the trailing SET ROWCOUNT 0
            // lifts the cap again after the statement.
            sql = "SET ROWCOUNT 1000 ";
            sql += strSql;
            sql += " SET ROWCOUNT 0";
           
            try
            {
                DbUtils.RunSelectCommand(DBConn, sql, ref dtResult);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.Message);
                // A failed query gives null rather than an empty table, so callers must check for
                // null.
                return null;
            }
            return dtResult;
        }

        public DataTable GetOneRecordList(string DBConn, string strSql)
        {
            string sql;
            DataTable dtResult = new DataTable();
            // Same wrapper as GetRecordList, with a cap of one row.
            sql = "SET ROWCOUNT 1 ";
            sql += strSql;
            sql += " SET ROWCOUNT 0";
            
            try
            {
                DbUtils.RunSelectCommand(DBConn, sql, ref dtResult);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.Message);
                return null;
            }
            return dtResult;
        }

        public string SaveSqlFile(string strFileName, string strSql)
        {
            try
            {
                // File.CreateText replaces any existing file, and WriteLine adds a trailing line
                // break.
                using (StreamWriter writer = File.CreateText(strFileName))
                {
                    writer.WriteLine(strSql);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.Message);
                return ex.Message;
            }
            return "OK";
        }

        public string OpenSqlFile(string strFileName, out string strSql)
        {
            strSql = "";
            try
            {
                using (StreamReader reader = File.OpenText(strFileName))
                {
                    string str;
                    while ((str = reader.ReadLine()) != null)
                    {
                        // Lines are joined with Environment.NewLine and get no trailing break, so
                        // lines "a" and "b" give "a" + NewLine + "b"; text written by SaveSqlFile
                        // loses its final break when read back.
                        strSql = strSql + (strSql.Length > 0 ? Environment.NewLine : "") + str;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, strSql keeps whatever lines were read before the error.
                System.Diagnostics.Trace.Write(ex.Message);
                return ex.Message;
            }
            return "OK";
        }
    }
}

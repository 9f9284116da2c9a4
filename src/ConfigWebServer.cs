/*
 * Writes one string to ConfigureInfo.data under the KD system path. As a MarshalByRefObject, its
 * calls can run in the process that owns the file.
 */
using System;
using System.IO;
using Kingdee.ERP.BI.MC.SystemFramework;

namespace Kingdee.ERP.BI.MC.BusinessRules
{
    /// <summary>配置信息类</summary>
    public class ConfigWebServer : MarshalByRefObject
    {
    #region Construct
        public ConfigWebServer()
        {
        }
    #endregion

        /// <summary>
        /// 保存数据仓库数据库连接信息
        /// </summary>
        /// <param name="dwDataBaseInfo"></param>
        public void SaveDWDataBaseInfo(string dwDataBaseInfo)
        {
            WriteBinary(dwDataBaseInfo);
        }

        private void WriteBinary(string strInfo)
        {
            string kdPath = KDCommon.GetKDSystemPath();
            string path = kdPath + "\\ConfigureInfo.data";

            // Opens the file if it exists, otherwise creates it. BinaryWriter writes the string
            // with a length prefix, the form BinaryReader.ReadString expects.
            FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate);

            BinaryWriter m_BinaryWriter = new BinaryWriter(fileStream);
            m_BinaryWriter.Write(strInfo);

            m_BinaryWriter.Close();
            fileStream.Close();
        }
    }
}

/*
 * Checks ConfigureInfo entries through their life on a fresh database: save, load, update, lookup
 * by key and by field values, listing and delete. It also covers the key length limit and the
 * data-warehouse connection text kept in a file in the system folder.
 */
using System;
using System.IO;
using Kingdee.ERP.BI.MC.BusinessRules;
using Kingdee.ERP.BI.MC.SystemFramework;
using Xunit;

namespace BusinessRules.Tests
{
    public class ConfigurationTests : DatabaseTest
    {
        [Fact]
        public void EntryIsInsertedLoadedUpdatedFoundAndDeleted()
        {
            ConfigureInfo entry = new ConfigureInfo();
            entry.Key = "ReportingCurrency";
            entry.Value = "RMB";
            entry.Save(Info);
            // A second Save must not add a row; the collection below holds a single entry.
            entry.Save(Info);
            Assert.True(entry.ID > 0);

            ConfigureInfo loaded = new ConfigureInfo(Info, entry.ID);
            Assert.Equal("RMB", loaded.Value);
            loaded.Value = "USD";
            loaded.Save(Info);
            Assert.Equal("USD", new ConfigureInfo(Info, entry.ID).Value);

            Assert.Equal(entry.ID, ConfigureInfo.GetIDByKey(Info, "ReportingCurrency"));
            // An unknown key gives 0, not an error.
            Assert.Equal(0, ConfigureInfo.GetIDByKey(Info, ""));
            Assert.True(ConfigureInfo.Exist(Info, "FKey", "ReportingCurrency"));
            // The parallel arrays match only when every field holds its value, so the old RMB
            // value no longer matches.
            Assert.True(ConfigureInfo.Exist(Info, new string[] { "FKey", "FValue" }, new string[] { "ReportingCurrency", "USD" }));
            Assert.False(ConfigureInfo.Exist(Info, new string[] { "FKey", "FValue" }, new string[] { "ReportingCurrency", "RMB" }));

            ConfigureInfoCollection collection = new ConfigureInfoCollection(ConfigureInfoCollection.GetEntryDatas(Info));
            Assert.Equal("USD", ((ConfigureInfo)Assert.Single(collection)).Value);

            loaded.Delete(Info);
            Assert.False(ConfigureInfo.Exist(Info, "FKey", "ReportingCurrency"));
        }

        [Fact]
        public void KeyOver255CharactersIsRefused()
        {
            ConfigureInfo entry = new ConfigureInfo();
            entry.Key = new string('k', 256);
            // 256 characters is one over the 255 limit; Save throws a plain Exception and writes
            // no row.
            Exception refused = Assert.Throws<Exception>(() => entry.Save(Info));
            Assert.Equal("输入值超过了默认的长度！", refused.Message);
            Assert.Equal(0, Rows("t_ConfigureInfo"));
        }

        [Fact]
        public void DataWarehouseInfoIsReadBackFromTheSystemFolder()
        {
            string path = KDCommon.GetKDSystemPath() + "\\ConfigureInfo.data";
            // Deleting this file first makes ReadDWDataBaseInfo give an empty string, so the saved
            // text is expected to live in it.
            File.Delete(path);
            ConfigureInfo reader = new ConfigureInfo();
            Assert.Equal("", reader.ReadDWDataBaseInfo());

            new ConfigWebServer().SaveDWDataBaseInfo("Server=dw;Database=Sales");
            Assert.Equal("Server=dw;Database=Sales", reader.ReadDWDataBaseInfo());
            // ConfigWebServer and ConfigureInfo write to the same place: each reads back what the
            // other saved, and a later save replaces the earlier text.
            reader.SaveDWDataBaseInfo("Server=dw2");
            Assert.Equal("Server=dw2", reader.ReadDWDataBaseInfo());
            File.Delete(path);
        }
    }
}

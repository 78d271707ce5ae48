/*
 * Tests for the per-user SQLite database and the caches over it. The constructor gives each test a
 * fresh temporary program folder holding a copy of the template database, points the shared
 * CoreCache root at it and seeds JiHuaApp.Cache with a fixed user; Dispose restores the root and
 * deletes the folder. Nearly every test first calls LoadVersion, which repeats the sign-in data
 * path: it creates or upgrades the user database and points both the data-access factory and the
 * IM helper at it. The test then runs data-access classes and caches against that file, so tests
 * depend on LoadVersion having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.SqliteHelper;
using Norlanex.Suit.Utilities.Converts;
using Norlanex.Suit.Utilities.Helpers;
using Norlanex.Suit.Utilities.Mappings;
using Norlanex.Suit.Utilities.Security;
using Norlanex.Suit.Utilities.Unities;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>
    /// The per-user SQLite database and the caches over it. Every test gets its own program folder
    /// (CoreCache.RootPath) holding a copy of the shipped template Data/src.s3db.
    /// JiHuaApp.Cache is process-wide, so tests touching it share the "JiHuaApp.Cache" collection.
    /// </summary>
    [Collection("JiHuaApp.Cache")]
    public class LocalDataTests : IDisposable
    {
        /// <summary>
        /// A new Guid in "N" format (32 hex digits, no hyphens) makes each test instance's folder
        /// unique, so tests never see another test's database.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "jihua-d-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction, before the constructor changes it, so Dispose can put the
        /// process-wide singleton back.
        /// </summary>
        private readonly string oldRoot = CoreCache.Instance.RootPath;

        public LocalDataTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Data"));
            // The template comes from the test output directory; copying throws if it is missing.
            // The fresh folder has no user database yet, so the first LoadVersion always takes the
            // copy branch.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), Path.Combine(root, "Data", "src.s3db"));
            CoreCache.Instance.RootPath = root;
            JiHuaApp.Cache.UserName = "alice";
            JiHuaApp.Cache.UserID = 5;
            JiHuaApp.Cache.ProductCode = "ssc";
            JiHuaApp.Cache.LotteryCode = "SSC";
            // An empty history list is reset per test because the cache is shared; the
            // malformed-rows test asserts it is still empty.
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
        }

        public void Dispose()
        {
            // The root is restored before deletion. The recursive delete throws if any file in the
            // folder is still held open.
            CoreCache.Instance.RootPath = oldRoot;
            Directory.Delete(root, true);
        }

        /// <summary>The user database FormMain copies to (its Data\user&lt;name&gt;.s3db under MONO_IOMAP=all).</summary>
        private string UserDb
        {
            get { return Path.Combine(root, "Data", "user" + JiHuaApp.Cache.UserName + ".s3db"); }
        }

        /// <summary>
        /// FormMain.LoadVersion's data path, step by step through the classes it calls, with its own
        /// connection strings. Returns false where FormMain deletes the user database and returns to login.
        /// </summary>
        private bool LoadVersion()
        {
            string connstr = "Data Source={0}";
            try
            {
                // The lambda reads the static ConnectString on each call, not when it is created.
                // A null argument, as TableExists passes, therefore follows whichever database was
                // set last.
                DataAccessBase.FuncDbFactory = s => new SqliteDbFactory(s ?? SqliteDbFactory.ConnectString);
                if (File.Exists(UserDb))
                {
                    // The "server" version is read from the template first. That version is the
                    // target the user database must reach.
                    SqliteDbFactory.ConnectString = string.Format(connstr, @"Data\src.s3db");
                    JiHuaBusiness.Cache.LoadVersionsCache();
                    string lastVersion = JiHuaBusiness.Cache.GetLastSystemVersion("server");
                    // The factory is then switched to the user database to read its "client"
                    // version. connstr stays formatted for the final assignment below.
                    connstr = string.Format(connstr, @"Data\user" + JiHuaApp.Cache.UserName + ".s3db");
                    SqliteDbFactory.ConnectString = connstr;
                    JiHuaBusiness.Cache.LoadVersionsCache();
                    string localVersion = JiHuaBusiness.Cache.GetLastSystemVersion("client");
                    // An ordinal string comparison. Equal versions skip the upgrade entirely.
                    if (localVersion != lastVersion)
                    {
                        // project.xml is read from the program root and decrypted. A missing,
                        // unencrypted or unparsable file throws into the catch, which deletes the
                        // user database.
                        string filedata = DESProvider.Decrypt(File.ReadAllText(Path.Combine(root, "project.xml"), Encoding.UTF8));
                        ScriptRootMapping project = new XmlConverter(typeof(ScriptRootMapping)).ConvertFrom<ScriptRootMapping>(filedata);
                        // "PB-V-1" becomes 1. Any other shape of version string makes int.Parse
                        // throw.
                        int localNum = int.Parse(localVersion.Replace("PB-V-", ""));
                        foreach (ScriptGroupMapping group in project.Groups)
                        {
                            // Only groups numbered above the local version run. With local PB-V-1
                            // and groups V1, V2 and V3, V1 is skipped because 1 is not greater
                            // than 1, while V2 and V3 run in document order.
                            if (int.Parse(group.Name.Replace("V", "")) > localNum)
                            {
                                foreach (ScriptMapping script in group.Scripts)
                                {
                                    // Each script gets its own connection. A script that throws
                                    // ends the loop and lands in the catch.
                                    using (DbFactory oper = new SqliteDbFactory(SqliteDbFactory.ConnectString))
                                    {
                                        oper.ExecuteNonQuery(script.Script);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With overwrite set to true, the template is copied over any existing file of
                    // that name.
                    File.Copy(Path.Combine(root, "Data", "src.s3db"), UserDb, true);
                    connstr = string.Format(connstr, @"Data\user" + JiHuaApp.Cache.UserName + ".s3db");
                }
                SqliteDbFactory.ConnectString = connstr;
                // The IM helper's static connection string receives the same value, so its writes
                // land in the same user file (checked by the first test).
                NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.connectionString = connstr;
                // The version cache is reloaded from the user database after any upgrade scripts.
                // Version therefore shows the post-upgrade client value, for example PB-V-3 in the
                // upgrade test.
                JiHuaBusiness.Cache.LoadVersionsCache();
                JiHuaApp.Cache.Version = JiHuaBusiness.Cache.GetLastSystemVersion("client");
                return true;
            }
            catch (Exception)
            {
                // Any exception in the steps above removes the user database and reports false.
                // This is the case where FormMain returns to login.
                FileHelper.DeleteFile(UserDb);
                return false;
            }
        }

        private static void WriteProject(string path, string xml)
        {
            // Writes encrypted text as UTF-8, the encoding LoadVersion reads it back with.
            File.WriteAllText(path, DESProvider.Encrypt(xml), Encoding.UTF8);
        }

        private static bool TableExists(string name)
        {
            // A null argument resolves to the current ConnectString, which after LoadVersion is
            // the user database.
            using (DbFactory db = DataAccessBase.FuncDbFactory(null))
            {
                // The name is bound as @p0. A null scalar means no matching table row.
                return db.ExecuteScalar("SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = @p0", name) != null;
            }
        }

        [Fact]
        public void FirstSignInCopiesTheTemplateAndPointsBothFactoriesAtIt()
        {
            // The fresh folder has no user database, so this runs the copy branch. PB-V-1 is the
            // client version the template already carries.
            Assert.True(LoadVersion());

            Assert.True(File.Exists(UserDb));
            Assert.Equal("PB-V-1", JiHuaApp.Cache.Version);
            // Both the data-access factory and the IM store write into the copied file, not the template.
            new UserHallFavoriteDal().Insert("ssc", 5, 42);
            NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.ExecuteNonQuery("CREATE TABLE ImProbe (Id INTEGER)");
            using (DbFactory db = new SqliteDbFactory("Data Source=" + UserDb))
            {
                Assert.Equal(1L, db.ExecuteScalar("SELECT COUNT(*) FROM UserHallFavorite"));
                Assert.NotNull(db.ExecuteScalar("SELECT 1 FROM sqlite_master WHERE name = 'ImProbe'"));
            }
            // The template still counting zero rows shows the insert went to the copy only.
            using (DbFactory db = new SqliteDbFactory(@"Data Source=Data\src.s3db"))
            {
                Assert.Equal(0L, db.ExecuteScalar("SELECT COUNT(*) FROM UserHallFavorite"));
            }
        }

        [Fact]
        public void AUserDatabaseBehindTheTemplateRunsOnlyTheNewerScriptGroups()
        {
            // The first call creates the user database at PB-V-1. Raising only the template's
            // server row to PB-V-3 then makes the second call see a mismatch.
            Assert.True(LoadVersion());
            using (DbFactory db = new SqliteDbFactory(@"Data Source=Data\src.s3db"))
            {
                db.ExecuteNonQuery("UPDATE SystemVersion SET VersionValue = 'PB-V-3' WHERE UserID = 0 AND VersionKey = 'server'");
            }
            WriteProject(Path.Combine(root, "project.xml"),
                "<Project>" +
                "<Group Name=\"V1\"><Script>CREATE TABLE FromV1 (Id INTEGER)</Script></Group>" +
                "<Group Name=\"V2\"><Script>CREATE TABLE FromV2 (Id INTEGER)</Script></Group>" +
                "<Group Name=\"V3\"><Script>CREATE TABLE FromV3 (Id INTEGER)</Script>" +
                "<Script>UPDATE SystemVersion SET VersionValue = 'PB-V-3' WHERE UserID = 0 AND VersionKey = 'client'</Script></Group>" +
                "</Project>");

            // The user database now exists, so this call takes the upgrade branch.
            Assert.True(LoadVersion());

            // V1 must not run because its number equals the local version rather than exceeding
            // it.
            Assert.False(TableExists("FromV1"));
            Assert.True(TableExists("FromV2"));
            Assert.True(TableExists("FromV3"));
            // The V3 group's second script sets the client row to PB-V-3. Without that script the
            // reloaded Version would stay PB-V-1.
            Assert.Equal("PB-V-3", JiHuaApp.Cache.Version);
        }

        [Fact]
        public void ABrokenProjectFileDeletesTheUserDatabase()
        {
            // Creates the user database, then a server version of PB-V-2 forces the upgrade path
            // on the next call.
            Assert.True(LoadVersion());
            using (DbFactory db = new SqliteDbFactory(@"Data Source=Data\src.s3db"))
            {
                db.ExecuteNonQuery("UPDATE SystemVersion SET VersionValue = 'PB-V-2' WHERE UserID = 0 AND VersionKey = 'server'");
            }
            // Plain XML is not DES output, so the upgrade step throws and LoadVersion's catch
            // removes the user database.
            File.WriteAllText(Path.Combine(root, "project.xml"), "<Project>not encrypted</Project>");

            Assert.False(LoadVersion());
            Assert.False(File.Exists(UserDb));
        }

        [Fact]
        public void DrawHistoryFromJsonIsStoredNewestFirstAndSurvivesARestart()
        {
            Assert.True(LoadVersion());
            // The issues arrive out of order: 002, 003, then 001.
            JArray rows = JsonHelper.GetJArray(
                "[{\"issue\":\"261214002\",\"opencode\":\"1,2,3,4,5\",\"opentime\":\"2026-12-14 10:10:00\"}," +
                "{\"issue\":\"261214003\",\"opencode\":\"6,7,8,9,0\",\"opentime\":\"2026-12-14 10:20:00\"}," +
                "{\"issue\":\"261214001\",\"opencode\":\"0,0,1,1,2\",\"opentime\":\"2026-12-14 10:00:00\"}]");

            // The cache is expected to sort newest first by full stage number and report success.
            Assert.True(JiHuaApp.Cache.UpdateHistoryStages(rows));
            Assert.Equal(new[] { 261214003, 261214002, 261214001 }, JiHuaApp.Cache.HistoryStages.Select(s => s.FullStageNumber));

            // Replacing the in-memory list with a fresh load from the database shows the rows were
            // persisted, not only cached.
            JiHuaApp.Cache.HistoryStages = JiHuaBusiness.Cache.LoadHistoryStages();
            Assert.Equal(new[] { 261214003, 261214002, 261214001 }, JiHuaApp.Cache.HistoryStages.Select(s => s.FullStageNumber));
            PlanComputeStage latest = JiHuaApp.Cache.HistoryStages[0];
            // The comma-separated opencode "6,7,8,9,0" is expected as five integers in the same
            // order.
            Assert.Equal(new List<int> { 6, 7, 8, 9, 0 }, latest.StageOpenValueList);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 20, 0), latest.OpenTime);
        }

        [Fact]
        public void AMalformedDrawRowSetIsRejectedAndNothingIsStored()
        {
            Assert.True(LoadVersion());
            // The second row's "1,x,3" is not all numeric and has only three values.
            JArray rows = JsonHelper.GetJArray(
                "[{\"issue\":\"261214004\",\"opencode\":\"1,2,3,4,5\",\"opentime\":\"2026-12-14 10:30:00\"}," +
                "{\"issue\":\"261214005\",\"opencode\":\"1,x,3\",\"opentime\":\"2026-12-14 10:40:00\"}]");

            // The whole set is rejected: even the valid first row is absent from both the cache
            // and the database.
            Assert.False(JiHuaApp.Cache.UpdateHistoryStages(rows));
            Assert.Empty(JiHuaApp.Cache.HistoryStages);
            Assert.Empty(JiHuaBusiness.Cache.LoadHistoryStages());
        }

        [Fact]
        public void FavouritesAreAddedListedDeletedAndCleared()
        {
            Assert.True(LoadVersion());
            UserHallFavoriteDal dal = new UserHallFavoriteDal();
            dal.Insert("ssc", 5, 11);
            dal.Insert("ssc", 5, 12);
            dal.Insert("ssc", 5, 13);
            // A row for user 6 checks that listing, deleting and clearing stay scoped to one user.
            dal.Insert("ssc", 6, 14);

            // Ids are expected in insertion order.
            Assert.Equal(new List<int> { 11, 12, 13 }, dal.GetAllFavoriteIds("ssc", 5));
            dal.Delete("ssc", 5, 12);
            Assert.False(dal.IsExists("ssc", 5, 12));
            Assert.True(dal.IsExists("ssc", 5, 13));
            dal.Clear("ssc", 5);
            Assert.Empty(dal.GetAllFavoriteIds("ssc", 5));
            Assert.Equal(new List<int> { 14 }, dal.GetAllFavoriteIds("ssc", 6));
        }

        [Fact]
        public void QQGroupSettingsAreSavedAndLoadedWithTheirGroups()
        {
            Assert.True(LoadVersion());
            QQunGroupSettingDal dal = new QQunGroupSettingDal();
            // The same hashed name is used for saving and loading, so lookups only match on that
            // exact value.
            string name = StringEncry.MD5Encry("QQunGroupSetting");
            Assert.Null(dal.SingleOrDefaultByName(name, "ssc", 5));

            QQunGroupSetting setting = new QQunGroupSetting { QQGroupName = "群一", IsAutoSend = "YES" };
            setting.QQunInfoList.Add(new QQunInfo { QQGroupName = "群一", QunName = "计划群" });
            dal.Save(name, "ssc", 5, setting);

            QQunGroupSetting loaded = dal.SingleOrDefaultByName(name, "ssc", 5);
            Assert.Equal("YES", loaded.IsAutoSend);
            Assert.Equal("计划群", Assert.Single(loaded.QQunInfoList).QunName);
            // Lookups are keyed by user id as well, so user 6 sees nothing.
            Assert.Null(dal.SingleOrDefaultByName(name, "ssc", 6));
        }

        [Fact]
        public void AUserSettingIsInsertedThenUpdated()
        {
            Assert.True(LoadVersion());
            UserSettingDal dal = new UserSettingDal();
            Assert.Null(dal.SingleOrDefaultSetting(5, "ssc", "LOTTERY", "HELPER"));

            dal.InsertOrUpdate(5, "ssc", "LOTTERY", "7", "HELPER");
            // The second call updates the existing row instead of adding another, so the read
            // returns 9.
            dal.InsertOrUpdate(5, "ssc", "LOTTERY", "9", "HELPER");

            Assert.Equal("9", dal.SingleOrDefaultSetting(5, "ssc", "LOTTERY", "HELPER").SettingValue);
        }

        [Fact]
        public void PlanBeginStagesAreReplacedAndReadBack()
        {
            Assert.True(LoadVersion());
            PlanChannelHallDal_C dal = new PlanChannelHallDal_C();
            Assert.Empty(dal.getBeginStages(3, "ssc", "SSC"));

            dal.UpdateBeginStages("3", "ssc", "SSC", new Dictionary<int, int> { { 12, 3001 }, { 15, 3001 } });
            // Each call replaces the whole set for the hall, so key 15 from the first call is
            // gone. The hall id is passed as the string "3" here and read back with the int 3.
            dal.UpdateBeginStages("3", "ssc", "SSC", new Dictionary<int, int> { { 12, 3005 } });

            Assert.Equal(new Dictionary<int, int> { { 12, 3005 } }, dal.getBeginStages(3, "ssc", "SSC"));
            // Begin stages are also scoped by lottery code.
            Assert.Empty(dal.getBeginStages(3, "ssc", "PK10"));
        }

        [Fact]
        public void HallsAreStoredWithOneVersionThatEveryCallerKeyFinds()
        {
            Assert.True(LoadVersion());
            PlanChannelHall hall = new PlanChannelHall { PlanChannelHallID = 3, PlanChannelHallName = "一号厅", CreateUserID = 7, IsOpenAutoPublish = "Y" };
            hall.PlanRefs.Add(new PlanChannelHallRef { RefID = 12, IsCheck = "Y" });
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();

            // Stores the halls for room 7 with version 20261214 and refreshes
            // JiHuaApp.Cache.MyHalls.
            JiHuaBusiness.Cache.UpdateHalls(7, new List<PlanChannelHall> { hall }, "20261214");
            hall.LastBeginStageNumber = "3001";
            // Writes LastBeginStageNumber onto the stored hall; GetMyHalls below reads it back.
            new PlanChannelHallDal_C().UpdateHallLastbeginstagenumber(7, hall);

            Assert.Equal("一号厅", Assert.Single(JiHuaApp.Cache.MyHalls).PlanChannelHallName);
            // One stored version is expected to be found under each of these keys for room 7.
            foreach (string key in new[] { "MyHalls", "RoomHalls", "ChannelHalls", "PlanChannelHall" })
            {
                Assert.Equal("20261214", JiHuaBusiness.Cache.GetVersionInfoFromCache(7, key, true).VersionValue);
            }
            Assert.Equal("20261214", JiHuaBusiness.Cache.GetVersionInfoFromCache(7, "CpHallVersion").VersionValue);
            Assert.Null(JiHuaBusiness.Cache.GetVersionInfoFromCache(8, "MyHalls", true));
            // The template's server row, copied into the user database, is untouched by the hall
            // updates.
            Assert.Equal("PB-V-1", JiHuaBusiness.Cache.GetVersionInfoFromCache(5, "server", true).VersionValue);

            PlanChannelHall stored = Assert.Single(JiHuaBusiness.Cache.GetMyHalls(5, false));
            Assert.Equal("3001", stored.LastBeginStageNumber);
            Assert.Equal("Y", Assert.Single(stored.PlanRefs).IsCheck);

            // A newer list for another room replaces the halls and the version.
            JiHuaBusiness.Cache.UpdateHalls(8, new List<PlanChannelHall>(), "20261215");
            // The empty list for room 8 clears the cached halls, and room 7's version entry
            // disappears.
            Assert.Empty(JiHuaApp.Cache.MyHalls);
            Assert.Null(JiHuaBusiness.Cache.GetVersionInfoFromCache(7, "MyHalls", true));
        }

        [Fact]
        public void SendMessageReachesProcessMessageWithAllItsFields()
        {
            // No LoadVersion call is needed because this test touches only the message event, not
            // the database.
            AppEventArgs received = null;
            object receivedSender = null;
            EventHandler<AppEventArgs> handler = (s, e) => { receivedSender = s; received = e; };
            // ProcessMessage is process-wide, so the handler is removed in finally to keep it from
            // firing in other tests.
            JiHuaApp.Cache.ProcessMessage += handler;
            try
            {
                // A boxed KeyValuePair; Assert.Equal compares it by value, while the sender is
                // checked by reference.
                object data = new KeyValuePair<int, DateTime>(3, DateTime.MinValue);
                JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "PublishNewRecord", AppModuleEnum.CpInformation2, data);

                Assert.Same(this, receivedSender);
                Assert.Equal(AppModuleEnum.MainControl, received.Target);
                Assert.Equal(AppMessType.RefreshData, received.MessType);
                Assert.Equal("PublishNewRecord", received.MessString);
                Assert.Equal(AppModuleEnum.CpInformation2, received.Source);
                Assert.Equal(data, received.Data);
            }
            finally
            {
                JiHuaApp.Cache.ProcessMessage -= handler;
            }
        }
    }
}

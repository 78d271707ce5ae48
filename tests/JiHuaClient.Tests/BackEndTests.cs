/*
 * Runs the client's Proxy, JiHuaLogin and CommonHelper against a BackEndServer started in-process
 * on a fresh temp folder for each test. The constructor points the static Proxy at that server and
 * clears its session, and Dispose undoes every static change a test makes: cache fields, main
 * form, history and database connect string. Tests create accounts, draws and applies directly
 * through server.Store, then act through the client API. Call sends a request and waits for the
 * reply on the shared completion event. The UI tests keep the message loop running with
 * Application.DoEvents, so work that a worker thread posts to the test thread actually runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using JiHuaStubs.BackEnd;
using Newtonsoft.Json.Linq;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.Lottery.Entity;
using Norlanex.Lottery.Module;
using Norlanex.Suit.SqliteHelper;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>Tests that use the Proxy's shared address and session, JiHuaApp.Cache or the database setting run alone.</summary>
    [CollectionDefinition("BackEnd", DisableParallelization = true)]
    public class BackEndCollection
    {
    }

    /// <summary>The product's Proxy, sign-in and CommonHelper against the back-end stand-in, started in-process.</summary>
    [Collection("BackEnd")]
    public class BackEndTests : IDisposable
    {
        /// <summary>
        /// A Guid-named folder gives each test instance an empty store; Dispose removes it
        /// recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-backend-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;
        /// <summary>
        /// Read before any test swaps the static connect string, so Dispose can put the original
        /// back for the next test in the collection.
        /// </summary>
        private readonly string connectString = SqliteDbFactory.ConnectString;

        public BackEndTests()
        {
            server = new BackEndServer(folder);
            server.Start();
            // Proxy.BaseAddress and SessionID are static, so each test aims them at its own server
            // and drops any session an earlier test left behind.
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
        }

        public void Dispose()
        {
            // The server goes first and the folder holding its data is deleted last.
            server.Dispose();
            // Resets every cache field the tests write, so a later test never starts signed in as
            // this one's user or with its form or history.
            JiHuaApp.Cache.UserID = 0;
            JiHuaApp.Cache.UserInfo = null;
            JiHuaApp.Cache.MainForm = null;
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            SqliteDbFactory.ConnectString = connectString;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Creates the account with password "pw-" plus the name and the DL flag set, then signs in
        /// through the real login; on failure the assert shows the login's own message.
        /// </summary>
        private void SignIn(string name, string type = "User")
        {
            server.Store.CreateAccount(name, "pw-" + name, type, true);
            string message;
            Assert.True(JiHuaLogin.Login(name, "pw-" + name, out message), message);
        }

        /// <summary>Sends through the asynchronous path and waits for the shared event with this call's state.</summary>
        private static JiHuaHttpRequestResultEventArgs Call<T>(string action, T param, string extra = null)
        {
            // Every asynchronous request raises the same static completion event, so a fresh
            // object tags this call and the handler ignores replies carrying any other state.
            var state = new object();
            JiHuaHttpRequestResultEventArgs result = null;
            var done = new ManualResetEventSlim();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = (s, e) =>
            {
                if (e.State == state)
                {
                    result = e;
                    done.Set();
                }
            };
            // Subscribing before sending means a fast reply cannot be missed; the finally removes
            // the handler even when the wait fails, so handlers never pile up on the static event.
            Proxy.CustomServiceRequestCompleted += handler;
            try
            {
                Proxy.CustomServiceAsync(action, param, state, null, extra, false);
                // After 10 seconds without a reply the assert throws, so a null result is never
                // returned.
                Assert.True(done.Wait(10000), "no reply to " + action);
            }
            finally
            {
                Proxy.CustomServiceRequestCompleted -= handler;
            }
            return result;
        }

        [Fact]
        public void SignInFillsTheCacheAndTheTrialGateFollowsThePaidState()
        {
            // Created with product "ssc" and lottery "CQSSC"; the cache asserts below check that
            // login copies both.
            server.Store.CreateAccount("alice", "secret", "User", true, "ssc", "CQSSC");
            string message;
            Assert.False(JiHuaLogin.Login("alice", "wrong", out message));
            Assert.Equal("用户名或密码错误！", message);

            Assert.True(JiHuaLogin.Login("alice", "secret", out message), message);
            // The same cache reference is read again after the second login, so the asserts there
            // hold only if login refreshes JiHuaApp.Cache in place.
            var cache = JiHuaApp.Cache;
            Assert.True(cache.UserID > 0);
            Assert.Equal("alice", cache.UserName);
            Assert.Equal("User", cache.UserType);
            Assert.Equal("CQSSC", cache.LotteryCode);
            Assert.Equal("ssc", cache.ProductCode);
            Assert.True(cache.HasDlUser);
            Assert.Equal(cache.SessionID, Proxy.SessionID);
            // New accounts start unpaid, so IsExpire is true, the room plan gate refuses and the
            // IM permission check returns a non-empty message.
            Assert.True(cache.UserInfo.IsExpire, "a new stand-in account is unpaid");
            Assert.False(CommonHelper.CanShowRoomPlan());
            Assert.NotEqual("", CommonHelper.GetCheckIMPermissionMessage(false, true, true));

            // Paying does not change the signed-in cache; only a new login picks up the 30-day
            // service, after which ServiceState is "1" and the permission message is empty.
            server.Store.SetPaid("alice", DateTime.Now.AddDays(30));
            Assert.True(JiHuaLogin.Login("alice", "secret", out message), message);
            Assert.False(cache.UserInfo.IsExpire);
            Assert.Equal("1", cache.UserInfo.ServiceState);
            Assert.True(CommonHelper.CanShowRoomPlan());
            Assert.Equal("", CommonHelper.GetCheckIMPermissionMessage(false, true, true));
        }

        [Fact]
        public void ClockDrawsAfterTheClassIdAreStoredAndOutOnceLoggedOff()
        {
            // The template database from the test output folder is copied into the temp folder, so
            // LoadHistoryStages reads and writes a private copy.
            string db = Path.Combine(folder, "user.s3db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), db);
            SqliteDbFactory.ConnectString = "Data Source=" + db;
            SignIn("clock");
            // Cleared after sign-in, so only the draws added below can end up in the history.
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            server.Store.AddDraw("CQSSC", 261214001, "1,2,3,4,5", new DateTime(2026, 12, 14, 10, 0, 0));
            server.Store.AddDraw("CQSSC", 261214002, "6,7,8,9,10", new DateTime(2026, 12, 14, 10, 10, 0));

            // FormMain's request: classid = two year digits + the last stage held
            var e = Call<string>("eczimserjwqrgvdjrpse", null, "classid=20261214001&scope=CQSSC");
            string check;
            Assert.True(e.TryGetValue("our-data-check", out check));
            Assert.Equal("PER", check);
            // Only the draw after the stage named in classid comes back (002, not 001).
            // LoadHistoryStages then returns that single stage, which shows that
            // UpdateHistoryStages also stored it in the database.
            Assert.True(JiHuaApp.Cache.UpdateHistoryStages(JArray.Parse(e.KeyValues["eczimserjwqrgvdjrpse"])));
            Assert.Equal(new[] { 261214002 }, JiHuaApp.Cache.HistoryStages.Select(s => s.FullStageNumber));
            Assert.Equal(new[] { 6, 7, 8, 9, 10 }, JiHuaApp.Cache.HistoryStages[0].StageOpenValueList);
            Assert.Equal(261214002, JiHuaBusiness.Cache.LoadHistoryStages().Single().FullStageNumber);

            // the other-site service at the signed-in data address answers XML rows
            server.Store.AddDraw("CQSSC", 261214003, "1,2,3,4,11", new DateTime(2026, 12, 14, 10, 20, 0));
            // This service has its own completion event, so the same tag-and-wait pattern is
            // repeated inline instead of going through Call.
            var state = new object();
            JiHuaHttpRequestResultEventArgs xml = null;
            var done = new ManualResetEventSlim();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = (s, a) => { if (a.State == state) { xml = a; done.Set(); } };
            Proxy.GetDataByClockServiceCompleted += handler;
            // Asks for draws after stage 261214002, so only the newly added 003 qualifies; the XML
            // rows are keyed on their "issue" attribute.
            Proxy.GetDataByClockServiceAsync(JiHuaApp.Cache.LoginIp, JiHuaApp.Cache.SessionID, "CQSSC", "ATU", "261214002", state);
            Assert.True(done.Wait(10000));
            Proxy.GetDataByClockServiceCompleted -= handler;
            XmlElement root;
            Assert.True(Norlanex.Suit.Utilities.Helpers.XmlElementHelper.TryGetXmlElement(xml.Result.Data, out root));
            Assert.True(JiHuaApp.Cache.UpdateHistoryStages(new Norlanex.Suit.Utilities.Entities.DynamicItemList(root, "rows", new List<string> { "issue" }, true)));
            // The new stage lands at index 0 of HistoryStages.
            Assert.Equal(261214003, JiHuaApp.Cache.HistoryStages[0].FullStageNumber);

            // After this empty-parameter call, the same request with an empty classid answers
            // "OUT" together with a non-empty our-data-issue1 value.
            Call("xzjuhkaomtopqkqmdcoh", "");
            e = Call<string>("eczimserjwqrgvdjrpse", null, "classid=&scope=CQSSC");
            Assert.True(e.TryGetValue("our-data-check", out check));
            Assert.Equal("OUT", check);
            Assert.False(string.IsNullOrEmpty(e.KeyValues["our-data-issue1"]));
        }

        [Fact]
        public void HallsCreateListUpdateDelete()
        {
            SignIn("owner");
            var created = Call("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "一号厅", OnceDisplayNumber = 5 });
            Assert.True(CommonHelper.CheckHttpResult(created, null, false));
            // The reply carries the stored hall, so PlanChannelHallID is the one the server
            // assigned.
            var hall = created.GetResult<PlanChannelHall>();

            var state = new object();
            JiHuaHttpRequestResultEventArgs list = null;
            var done = new ManualResetEventSlim();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = (s, e) => { if (e.State == state) { list = e; done.Set(); } };
            Proxy.GetRoomPlanHallsRequestCompleted += handler;
            // The hall list has its own completion event, so it is awaited inline with the same
            // state filter as Call.
            Proxy.GetRoomPlanHallsAsync(state, "0", false);
            Assert.True(done.Wait(10000));
            Proxy.GetRoomPlanHallsRequestCompleted -= handler;
            Assert.Equal(hall.PlanChannelHallID, list.GetResult<List<PlanChannelHall>>().Single().PlanChannelHallID);
            // The version from the list is sent back in the periodic check so the server can tell
            // the client's list is out of date.
            string version = list.GetVersion();
            Assert.False(string.IsNullOrEmpty(version));

            hall.PlanChannelHallName = "二号厅";
            var updated = Call("UpdateCPPlanHall", hall);
            Assert.True(CommonHelper.ShowHttpResultMessage(updated, false));
            // FormMain's periodic check hands the changed list back in a "wsdr" row
            var check = Call("outjhlidksk", "jsdkghksk", "|" + version);
            // The check reply holds the refreshed list in the data attribute of the wsdr row whose
            // ckey is ckekljservice, and its LastUpdateTick equals the version returned by the
            // update.
            var row = (XmlElement)check.RootElement.SelectSingleNode("wsdr/row[@ckey='ckekljservice']");
            Assert.Equal("二号厅", check.GetResult<List<PlanChannelHall>>(row.GetAttribute("data")).Single().PlanChannelHallName);
            Assert.Equal(updated.GetVersion(), row.GetAttribute("LastUpdateTick"));

            Assert.True(Call(JiHuaBusiness.CGConfiguration.CustomIntface_DelPlanChannelHall, hall).Result.Success);
            // Once the first delete has succeeded, a further delete request for the same hall
            // fails under CheckHttpResult.
            Assert.False(CommonHelper.CheckHttpResult(Call("deleteplanchannelhall", hall), null, false));
        }

        [Fact]
        public void RecordsPublishAndNewestAndBeginStagesRoundTrip()
        {
            SignIn("publisher");
            var hall = Call("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "厅" }).GetResult<PlanChannelHall>();
            var planRef = new PlanChannelHallRef { PlanChannelHallID = hall.PlanChannelHallID, PlanChannelName = "计划A", IsCheck = "Y" };
            // The new ref's id comes back as the NewHallRefID key value, not as a typed result.
            planRef.RefID = int.Parse(Call("AddCPHallRef", planRef).KeyValues["NewHallRefID"]);

            var record = new PlanChannelHallRecord { PlanChannelHallID = hall.PlanChannelHallID, LotteryTypeID = "ssc", RecordContent = "第一条" };
            Assert.False(Call("PlanChannelHallRecordV5", record).Result.Success, "an unpaid account may not publish");
            server.Store.SetPaid("publisher", DateTime.Now.AddDays(30));
            Assert.True(Call("PlanChannelHallRecordV5", record).Result.Success);
            record.RecordContent = "第二条";
            Assert.True(Call("PlanChannelHallRecordV5", record).Result.Success);
            // The argument is "hallID,count"; with a count of 999 both records return, newest
            // first.
            var newest = Call("GetRoomPlanHallNewestRecords", hall.PlanChannelHallID + ",999").GetResult<List<PlanChannelHallRecord>>();
            Assert.Equal(new[] { "第二条", "第一条" }, newest.Select(r => r.RecordContent));
            Assert.Equal("第二条", Call("GetPlanHallLastRecords", hall.PlanChannelHallID.ToString()).GetResult<List<PlanChannelHallRecord>>().Single().RecordContent);

            // the first sync stores the client's stages; a later one gets the stored ones back; a clear resets them
            Func<string, string> sync = refs => (string)JObject.Parse(Proxy.CustomService("getCPRoomRefbeginstages",
                new JObject { ["procuctCode"] = "ssc", ["lotteryCode"] = "CQSSC", ["roomID"] = hall.PlanChannelHallID, ["refsstring"] = refs }.ToString(), null, null, false).KeyValues["reslutJo"])["valus"];
            Assert.Equal(planRef.RefID + "-261214001", sync(planRef.RefID + ",261214001"));
            // The stage stored by the first sync wins: sending 261214050 still returns
            // refID-261214001.
            Assert.Equal(planRef.RefID + "-261214001", sync(planRef.RefID + ",261214050"));
            string clear = new JObject { ["isclear"] = true, ["productcode"] = "ssc", ["lotterycode"] = "CQSSC", ["planchannelhallid"] = hall.PlanChannelHallID, ["beginstages"] = planRef.RefID + "-261214050" }.ToString();
            // With isclear set, the stored begin stage is replaced by the one sent, and the reply
            // echoes it under "values".
            Assert.Equal(planRef.RefID + "-261214050", (string)Proxy.CustomService("getplanbeginstages", clear, null, null, false).GetResult<JObject>()["values"]);
        }

        [Fact]
        public void MessagesMembersAndAppliesRoundTrip()
        {
            server.Store.CreateAccount("friend", "pw", "User", true);
            // The friend is created straight in the store and never signs in; only its id is
            // needed for the session and team calls.
            int friendId = server.Store.Read(s => s.FindAccount("friend").UserID);
            // Signs in as OfficeAdmin, the account type the hall and member calls below are made
            // under.
            SignIn("boss", "OfficeAdmin");

            var session = new MessageSession { SessionName = "你好", MessageSessionType = Norlanex.JiHua.Common.Model.MessageSessionTypeString.Normal };
            session.Messages.Add(new MessageDetail { Message = "第一句", SenderID = JiHuaApp.Cache.UserID });
            session.UserRefs.Add(new MessageSessionUserRef { SenderID = friendId });
            var created = Call("UpdateMessageSession", session);
            Assert.True(CommonHelper.CheckHttpResult(created, null, false), created.Result.Message);
            int sessionId = created.GetResult<MessageSession>().SessionID;
            Assert.True(Call("IM_SendMessage", new MessageDetail { SessionID = sessionId, SenderID = JiHuaApp.Cache.UserID, Message = "第二句" }).Result.Success);
            var all = Call("IM_GetCPMessages", "", "").GetResult<List<MessageSession>>();
            // Messages within a session come back newest first.
            Assert.Equal(new[] { "第二句", "第一句" }, all.Single().Messages.Select(m => m.Message));
            // When the request names the session and the id of its newest message, the reply is
            // one CheckIgnoreResult accepts; after the session is removed, an empty request gets
            // the same kind of reply.
            Assert.True(CommonHelper.CheckIgnoreResult(Call("IM_GetCPMessages", "", sessionId + "[JH]" + all[0].Messages[0].DetailID)));
            Assert.True(Call("IM_RemoveMessageSession", sessionId.ToString()).Result.Success);
            Assert.True(CommonHelper.CheckIgnoreResult(Call("IM_GetCPMessages", "", "")));

            var hall = Call("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "团队厅" }).GetResult<PlanChannelHall>();
            // The body is an anonymous object, so only its property names and values matter to the
            // server.
            Assert.True(Call("AssignHalls", new { UserID = friendId, HallIds = new[] { hall.PlanChannelHallID } }).Result.Success);
            Assert.Contains(friendId, Call("GetOfficeMemberAndHalls", "").GetResult<List<User>>().Select(m => m.UserID));
            Assert.True(Call("RemoveHallAssign", friendId).Result.Success);
            // The member list still holds the friend after RemoveHallAssign; it is the cooperation
            // removal that takes the friend out of it.
            Assert.True(Call("RemoveCooperationUser", new User { UserID = friendId }).Result.Success);
            Assert.DoesNotContain(friendId, Call("GetOfficeMemberAndHalls", "").GetResult<List<User>>().Select(m => m.UserID));

            var apply = server.Store.AddApply("friend", "boss", "邀请你加入");
            // The apply was made in the store from friend to boss, so the signed-in boss sees it
            // as waiting ("S"), and accepting it turns it to "A".
            Assert.Equal("S", Call<string>("GetMyHallApplies", null).GetResult<List<HallApply>>().Single().ApplyState);
            Assert.Equal("A", Call("AcceptHallApply", apply.ApplyID).GetResult<List<HallApply>>().Single().ApplyState);
            Assert.False(Call("DeleteHallApplies", apply.ApplyID.ToString()).Result.Success, "only waiting applies may be deleted");
        }

        [Fact]
        public void CheckLengthAndGetTextIntValueRules()
        {
            using (var label = new Label())
            using (var box = new TextBox())
            {
                // Whitespace-only input counts as empty when the field is required and sets the
                // label to the prompt; six characters against a maximum of 5 also fails.
                Assert.False(CommonHelper.CheckLength("标题", "  ", 5, label, true));
                Assert.Equal("请输入标题", label.Text);
                Assert.False(CommonHelper.CheckLength("标题", "123456", 5, label, true));
                // An empty value is accepted when the field is not required, and the label is
                // cleared.
                Assert.True(CommonHelper.CheckLength("标题", "", 5, label, false));
                Assert.Equal("", label.Text);

                // Non-digits are dropped as they are typed ("12a" becomes "12"), and
                // GetTextIntValue clamps into 30..500: 12 gives 30, 9999 gives 500 and empty gives
                // 30.
                CommonHelper.SetTextMinAndMaxValue(box, 30, 500);
                box.Text = "12a";
                Assert.Equal("12", box.Text);
                Assert.Equal(30, CommonHelper.GetTextIntValue(box));
                box.Text = "9999";
                Assert.Equal(500, CommonHelper.GetTextIntValue(box));
                box.Text = "";
                Assert.Equal(30, CommonHelper.GetTextIntValue(box));
            }
        }

        [Fact]
        public void BeginInvokeReachesTheUiThreadFromAWorker()
        {
            using (var form = new Form())
            {
                form.Show();
                // BeginInvoke marshals through JiHuaApp.Cache.MainForm, so a shown form must be
                // set there first.
                JiHuaApp.Cache.MainForm = form;
                int uiThread = Thread.CurrentThread.ManagedThreadId;
                int ranOn = -1;
                ThreadPool.QueueUserWorkItem(_ => CommonHelper.BeginInvoke(() => ranOn = Thread.CurrentThread.ManagedThreadId, true));
                var until = DateTime.Now.AddSeconds(30);
                // The posted delegate runs only while this thread pumps messages, so the loop
                // keeps DoEvents going for up to 30 seconds.
                while (ranOn == -1 && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(uiThread, ranOn);
            }
        }

        [Fact]
        public void ProgressDialogClosesFromAWorkerAndNeverShowsWhenClosedFirst()
        {
            using (var form = new Form())
            {
                form.Show();
                JiHuaApp.Cache.MainForm = form;
                // Forms open beforehand are recorded, so the progress dialog is the single open
                // form not in that list.
                var before = Application.OpenForms.Cast<Form>().ToList();
                var close = CommonHelper.ShowProcessDialog("正在加载...", true);
                var dialog = Application.OpenForms.Cast<Form>().Single(f => !before.Contains(f));
                // The main form stays disabled while the dialog is open and is enabled again once
                // it closes.
                Assert.False(form.Enabled);
                RunOnWorker(() => close());
                Assert.True(dialog.IsDisposed);
                Assert.True(form.Enabled);

                // closed before the UI thread built it: it never appears
                before = Application.OpenForms.Cast<Form>().ToList();
                // The close action is called straight after ShowProcessDialog on the worker, so
                // the close arrives before the UI thread builds the dialog.
                RunOnWorker(() => CommonHelper.ShowProcessDialog("x")());
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => !before.Contains(f));
            }
        }

        /// <summary>
        /// Pumps messages while the worker runs, so calls it marshals to this thread are served and
        /// never left waiting, then pumps 20 more rounds of about 5 ms so work posted just before
        /// it finished is also handled.
        /// </summary>
        private static void RunOnWorker(Action work)
        {
            var done = new ManualResetEventSlim();
            ThreadPool.QueueUserWorkItem(_ => { work(); done.Set(); });
            while (!done.IsSet)
            {
                Application.DoEvents();
            }
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }
}

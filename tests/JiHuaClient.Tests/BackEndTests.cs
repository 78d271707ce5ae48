using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using Newtonsoft.Json.Linq;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>Tests that use the Proxy's shared address and session run one at a time.</summary>
    [CollectionDefinition("BackEnd", DisableParallelization = true)]
    public class BackEndCollection
    {
    }

    /// <summary>The product's Proxy, sign-in and CommonHelper against the back-end stand-in, started in-process.</summary>
    [Collection("BackEnd")]
    public class BackEndTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-backend-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;

        public BackEndTests()
        {
            server = new BackEndServer(folder);
            server.Start();
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        private void SignIn(string name, string type = "User")
        {
            server.Store.CreateAccount(name, "pw-" + name, type, true);
            var reply = Proxy.CustomService("Login", new { UserName = name, Password = "pw-" + name }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            Proxy.SessionID = (string)JObject.Parse(reply.KeyValues["CustomResult"])["SessionID"];
        }

        /// <summary>Sends through the asynchronous path and waits for the shared event with this call's state.</summary>
        private static JiHuaHttpRequestResultEventArgs Call<T>(string action, T param, string extra = null)
        {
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
            Proxy.CustomServiceRequestCompleted += handler;
            try
            {
                Proxy.CustomServiceAsync(action, param, state, null, extra, false);
                Assert.True(done.Wait(10000), "no reply to " + action);
            }
            finally
            {
                Proxy.CustomServiceRequestCompleted -= handler;
            }
            return result;
        }

        [Fact]
        public void ClockAnswersDrawsAfterTheClassIdAndOutOnceLoggedOff()
        {
            SignIn("clock");
            server.Store.AddDraw("CQSSC", 261214001, "1,2,3,4,5", new DateTime(2026, 12, 14, 10, 0, 0));
            server.Store.AddDraw("CQSSC", 261214002, "6,7,8,9,0", new DateTime(2026, 12, 14, 10, 10, 0));

            var e = Call<string>("eczimserjwqrgvdjrpse", null, "classid=20261214001&scope=CQSSC");
            string check;
            Assert.True(e.TryGetValue("our-data-check", out check));
            Assert.Equal("PER", check);
            var rows = JArray.Parse(e.KeyValues["eczimserjwqrgvdjrpse"]);
            Assert.Single(rows);
            Assert.Equal(261214002, (int)rows[0]["issue"]);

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
            var created = Call("AddCPPlanHall", new { PlanChannelHallName = "一号厅", OnceDisplayNumber = 5 });
            Assert.True(CommonHelper.CheckHttpResult(created, null, false));
            int hallId = int.Parse(created.KeyValues["NewHallID"]);

            var state = new object();
            JiHuaHttpRequestResultEventArgs list = null;
            var done = new ManualResetEventSlim();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = (s, e) => { if (e.State == state) { list = e; done.Set(); } };
            Proxy.GetRoomPlanHallsRequestCompleted += handler;
            Proxy.GetRoomPlanHallsAsync(state, "0", false);
            Assert.True(done.Wait(10000));
            Proxy.GetRoomPlanHallsRequestCompleted -= handler;
            var halls = list.GetResult<JArray>();
            Assert.Equal(hallId, (int)halls.Single()["PlanChannelHallID"]);
            string version = list.GetVersion();
            Assert.False(string.IsNullOrEmpty(version));

            var updated = Call("UpdateCPPlanHall", new { PlanChannelHallID = hallId, PlanChannelHallName = "二号厅", OnceDisplayNumber = 8 });
            Assert.True(updated.Result.Success, updated.Result.Message);
            Assert.NotEqual(version, updated.GetVersion());
            var check = Call("outjhlidksk", "jsdkghksk", "|" + version);
            var row = check.RootElement.SelectSingleNode("wsdr/row[@ckey='ckekljservice']") as System.Xml.XmlElement;
            Assert.Equal("二号厅", (string)check.GetResult<JArray>(row.GetAttribute("data")).Single()["PlanChannelHallName"]);

            Assert.True(Call("deleteplanchannelhall", new { PlanChannelHallID = hallId }).Result.Success);
            Assert.Empty(Call("GetRoomPlanHallNewestRecords", hallId.ToString()).GetResult<JArray>());
            var again = Call("deleteplanchannelhall", new { PlanChannelHallID = hallId });
            Assert.False(CommonHelper.CheckHttpResult(again, null, false));
        }

        [Fact]
        public void RecordsPublishAndNewestAndBeginStagesRoundTrip()
        {
            SignIn("publisher");
            server.Store.SetPaid("publisher", DateTime.Now.AddDays(30));
            int hallId = int.Parse(Call("AddCPPlanHall", new { PlanChannelHallName = "厅" }).KeyValues["NewHallID"]);
            int refId = int.Parse(Call("AddCPHallRef", new { PlanChannelHallID = hallId, PlanChannelName = "计划A", IsCheck = "Y" }).KeyValues["NewHallRefID"]);

            Assert.True(Call("PlanChannelHallRecordV5", new { PlanChannelHallID = hallId, LotteryTypeID = "ssc", RecordContent = "第一条" }).Result.Success);
            Assert.True(Call("PlanChannelHallRecordV5", new { PlanChannelHallID = hallId, LotteryTypeID = "ssc", RecordContent = "第二条" }).Result.Success);
            var newest = Call("GetRoomPlanHallNewestRecords", hallId + ",999").GetResult<JArray>();
            Assert.Equal(new[] { "第二条", "第一条" }, newest.Select(r => (string)r["RecordContent"]));
            Assert.Equal("第二条", (string)Call("GetPlanHallLastRecords", hallId.ToString()).GetResult<JArray>().Single()["RecordContent"]);

            // the first sync stores the client's stages; a later one gets the stored ones back; isInit resets them
            string first = new JObject { ["procuctCode"] = "ssc", ["lotteryCode"] = "CQSSC", ["roomID"] = hallId, ["refsstring"] = refId + ",261214001" }.ToString();
            var reply = Proxy.CustomService("getCPRoomRefbeginstages", first, null, null, false);
            Assert.Equal(refId + "-261214001", (string)JObject.Parse(reply.KeyValues["reslutJo"])["valus"]);
            string later = new JObject { ["procuctCode"] = "ssc", ["lotteryCode"] = "CQSSC", ["roomID"] = hallId, ["refsstring"] = refId + ",261214050" }.ToString();
            Assert.Equal(refId + "-261214001", (string)JObject.Parse(Proxy.CustomService("getCPRoomRefbeginstages", later, null, null, false).KeyValues["reslutJo"])["valus"]);
            string reset = new JObject { ["isclear"] = true, ["productcode"] = "ssc", ["lotterycode"] = "CQSSC", ["planchannelhallid"] = hallId, ["beginstages"] = refId + "-261214050" }.ToString();
            Assert.Equal(refId + "-261214050", (string)Proxy.CustomService("getplanbeginstages", reset, null, null, false).GetResult<JObject>()["values"]);
        }

        [Fact]
        public void PublishingIsRefusedWhileTheAccountIsUnpaid()
        {
            SignIn("unpaid");
            int hallId = int.Parse(Call("AddCPPlanHall", new { PlanChannelHallName = "厅" }).KeyValues["NewHallID"]);
            var e = Call("PlanChannelHallRecordV5", new { PlanChannelHallID = hallId, RecordContent = "x" });
            Assert.False(e.Result.Success);
        }

        [Fact]
        public void MessagesMembersAndAppliesRoundTrip()
        {
            server.Store.CreateAccount("friend", "pw", "User", true);
            int friendId = server.Store.Read(s => s.FindAccount("friend").UserID);
            SignIn("boss", "OfficeAdmin");

            var session = Call("UpdateMessageSession", new { SessionName = "你好", Messages = new[] { new { Message = "第一句" } }, UserRefs = new[] { new { SenderID = friendId } } });
            Assert.True(session.Result.Success, session.Result.Message);
            int sessionId = (int)session.GetResult<JObject>()["SessionID"];
            Assert.True(Call("IM_SendMessage", new { SessionID = sessionId, Message = "第二句" }).Result.Success);
            var all = Call("IM_GetCPMessages", "", "");
            Assert.Equal(new[] { "第二句", "第一句" }, all.GetResult<JArray>().Single()["Messages"].Select(m => (string)m["Message"]));
            int newestId = (int)all.GetResult<JArray>()[0]["Messages"][0]["DetailID"];
            Assert.True(CommonHelper.CheckIgnoreResult(Call("IM_GetCPMessages", "", sessionId + "[JH]" + newestId)));
            Assert.True(Call("IM_RemoveMessageSession", sessionId.ToString()).Result.Success);
            Assert.True(CommonHelper.CheckIgnoreResult(Call("IM_GetCPMessages", "", "")));

            int hallId = int.Parse(Call("AddCPPlanHall", new { PlanChannelHallName = "团队厅" }).KeyValues["NewHallID"]);
            Assert.True(Call("AssignHalls", new { UserID = friendId, HallIds = new[] { hallId } }).Result.Success);
            var members = Call("GetOfficeMemberAndHalls", "").GetResult<JArray>();
            Assert.Contains(friendId, members.Select(m => (int)m["UserID"]));
            Assert.True(Call("RemoveHallAssign", friendId).Result.Success);
            Assert.True(Call("RemoveCooperationUser", new { UserID = friendId }).Result.Success);
            Assert.DoesNotContain(friendId, Call("GetOfficeMemberAndHalls", "").GetResult<JArray>().Select(m => (int)m["UserID"]));

            var apply = server.Store.AddApply("friend", "boss", "邀请你加入");
            Assert.Equal("S", (string)Call<string>("GetMyHallApplies", null).GetResult<JArray>().Single()["ApplyState"]);
            Assert.Equal("A", (string)Call("AcceptHallApply", apply.ApplyID).GetResult<JArray>().Single()["ApplyState"]);
            Assert.False(Call("DeleteHallApplies", apply.ApplyID.ToString()).Result.Success);
        }

        [Fact]
        public void CheckLengthAndGetTextIntValueRules()
        {
            using (var label = new Label())
            using (var box = new TextBox())
            {
                Assert.False(CommonHelper.CheckLength("标题", "  ", 5, label, true));
                Assert.Equal("请输入标题", label.Text);
                Assert.False(CommonHelper.CheckLength("标题", "123456", 5, label, true));
                Assert.True(CommonHelper.CheckLength("标题", "", 5, label, false));
                Assert.Equal("", label.Text);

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
    }
}

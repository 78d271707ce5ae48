using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using JiHuaStubs.QQ;
using Newtonsoft.Json.Linq;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.JiHua.Common.Controls;
using Norlanex.Lottery.Entity;
using NorlaNex.Suit.IM.CpCommon;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>The screens and dialogs of issue [G] against the back-end and QQ client stand-ins, started in-process.</summary>
    [Collection("BackEnd")]
    public class ScreensTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-screens-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;

        public ScreensTests()
        {
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
        }

        public void Dispose()
        {
            server.Dispose();
            Proxy.SessionID = null;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        private BackEndAccount SignIn(string name)
        {
            var account = server.Store.CreateAccount(name, "pw-" + name, "User", false);
            var reply = Proxy.CustomService("Login", new { UserName = name, Password = "pw-" + name }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            Proxy.SessionID = (string)JObject.Parse(reply.KeyValues["CustomResult"])["SessionID"];
            JiHuaApp.Cache.UserID = account.UserID;
            JiHuaApp.Cache.UserName = name;
            JiHuaApp.Cache.LotteryCode = account.LotteryCode;
            return account;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Pumps the UI thread until the condition holds (or fails after 10 s).</summary>
        private static void PumpUntil(Func<bool> condition, string what)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out: " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Clicks OK and waits for the dialog's answer from the back end.</summary>
        private static void ClickOkAndWait(Form form)
        {
            Find<Button>(form, "btnOk").PerformClick();
            PumpUntil(() => form.DialogResult == DialogResult.OK || (Find<Button>(form, "btnOk").Enabled && Find<Label>(form, "lbRemind").Text != "正在保存..."), "the dialog's reply");
        }

        private JObject StoredHall(int hallId)
        {
            return server.Store.Read(s => s.Halls.Single(h => (int)h["PlanChannelHallID"] == hallId));
        }

        [Fact]
        public void PlanSentAsTextAndAsImageReachesTheQQClientOfEachGroup()
        {
            using (var qq = new QQClientStandIn(Path.Combine(folder, "qq")))
            {
                qq.Start();
                DoublePlanHelper.Instance.ClientUrl = qq.Url;
                var setting = new QQunGroupSetting { RecordDirectory = Path.Combine(folder, "record") };
                setting.QQunInfoList.Add(new QQunInfo { QunName = "计划一群" });
                setting.QQunInfoList.Add(new QQunInfo { QunName = "计划二群" });

                Assert.Equal(2, DoublePlanHelper.Instance.SenPlanTextToQQun(setting, "重庆计划<br>第1期 大"));
                using (var image = new Bitmap(40, 20))
                {
                    Assert.Equal(2, DoublePlanHelper.Instance.SenPlanImageToQQun(setting, image));
                }

                foreach (var qun in setting.QQunInfoList)
                {
                    var files = qq.Received(qun.QunName);
                    Assert.Equal(new[] { ".txt", ".png" }, files.Select(Path.GetExtension));
                    Assert.Equal("重庆计划\r\n第1期 大", File.ReadAllText(files[0]));
                    using (var received = Image.FromFile(files[1]))
                    {
                        Assert.Equal(new Size(40, 20), received.Size);
                    }
                }
                Assert.Equal(4, File.ReadAllLines(Path.Combine(setting.RecordDirectory, DoublePlanHelper.RecordFileName)).Length);
            }
        }

        [Fact]
        public void QQClientNotRunningIsRecordedAsFailed()
        {
            DoublePlanHelper.Instance.ClientUrl = "http://127.0.0.1:" + BackEndServer.FreePort() + "/";
            var setting = new QQunGroupSetting { RecordDirectory = Path.Combine(folder, "record") };
            setting.QQunInfoList.Add(new QQunInfo { QunName = "计划一群" });

            Assert.Equal(0, DoublePlanHelper.Instance.SenPlanTextToQQun(setting, "计划"));
            Assert.Contains("失败", File.ReadAllText(Path.Combine(setting.RecordDirectory, DoublePlanHelper.RecordFileName)));
        }

        [Fact]
        public void HallIsCreatedAndRenamedThroughTheBackEnd()
        {
            var me = SignIn("owner");
            PlanChannelHall hall;
            using (var create = new FormHallRename(null))
            {
                create.Show();
                Find<TextBox>(create, "txtName").Text = "  ";
                Find<Button>(create, "btnOk").PerformClick();
                Assert.Equal("计划厅名称不能为空！", Find<Label>(create, "lbRemind").Text);

                Find<TextBox>(create, "txtName").Text = " 重庆一厅 ";
                ClickOkAndWait(create);
                Assert.Equal(DialogResult.OK, create.DialogResult);
                hall = create.Hall;
            }
            Assert.Equal("重庆一厅", (string)StoredHall(hall.PlanChannelHallID)["PlanChannelHallName"]);
            Assert.Equal(me.UserID, (int)StoredHall(hall.PlanChannelHallID)["CreateUserID"]);

            using (var rename = new FormHallRename(hall))
            {
                rename.Show();
                Assert.Equal("重庆一厅", Find<TextBox>(rename, "txtName").Text);
                Find<Button>(rename, "btnOk").PerformClick();
                Assert.Equal("计划厅名称没有改变！", Find<Label>(rename, "lbRemind").Text);

                Find<TextBox>(rename, "txtName").Text = "重庆二厅";
                ClickOkAndWait(rename);
                Assert.Equal(DialogResult.OK, rename.DialogResult);
            }
            Assert.Equal("重庆二厅", hall.PlanChannelHallName);
            Assert.Equal("重庆二厅", (string)StoredHall(hall.PlanChannelHallID)["PlanChannelHallName"]);
        }

        [Fact]
        public void HallRenameRefusedByTheBackEndKeepsTheDialogOpen()
        {
            SignIn("owner");
            var hall = new PlanChannelHall { PlanChannelHallID = 999, PlanChannelHallName = "别人的厅" };
            using (var rename = new FormHallRename(hall))
            {
                rename.Show();
                Find<TextBox>(rename, "txtName").Text = "改名";
                ClickOkAndWait(rename);
                Assert.NotEqual(DialogResult.OK, rename.DialogResult);
                Assert.Equal("大厅不存在或已被删除！", Find<Label>(rename, "lbRemind").Text);
            }
            Assert.Equal("别人的厅", hall.PlanChannelHallName);
        }

        [Fact]
        public void HallsAreAssignedToAMemberAndAMemberToAHall()
        {
            var me = SignIn("office");
            var member = server.Store.CreateAccount("member", "pw", "User", false);
            var first = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "一厅" }, null, null, false).GetResult<PlanChannelHall>();
            var second = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "二厅" }, null, null, false).GetResult<PlanChannelHall>();
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall> { first, second };

            // members to a hall: the hall editor passes its hall and no member
            using (var add = new FormAssignHalls(new List<int> { second.PlanChannelHallID }, (Norlanex.Lottery.Module.User)null))
            {
                add.Show();
                Find<TextBox>(add, "txtUserName").Text = "member";
                ClickOkAndWait(add);
                Assert.Equal(DialogResult.OK, add.DialogResult);
            }
            Func<JObject, bool> hasMember = h => h["UserRefs"].Any(r => (int)r["User"]["UserID"] == member.UserID);
            Assert.False(hasMember(StoredHall(first.PlanChannelHallID)));
            Assert.True(hasMember(StoredHall(second.PlanChannelHallID)));

            // halls to a member: the member manager passes the member's halls
            var user = new Norlanex.Lottery.Module.User { UserID = member.UserID, UserName = "member" };
            using (var assign = new FormAssignHalls(new List<int> { second.PlanChannelHallID }, user))
            {
                assign.Show();
                var halls = Find<CheckedListBox>(assign, "chkHalls");
                Assert.Equal(new[] { false, true }, Enumerable.Range(0, 2).Select(halls.GetItemChecked));
                halls.SetItemChecked(0, true);
                halls.SetItemChecked(1, false);
                ClickOkAndWait(assign);
                Assert.Equal(DialogResult.OK, assign.DialogResult);
            }
            Assert.True(hasMember(StoredHall(first.PlanChannelHallID)));
            Assert.False(hasMember(StoredHall(second.PlanChannelHallID)));
        }

        [Fact]
        public void PlanChannelIsSelectedFromTheBackEndsChannels()
        {
            SignIn("owner");
            var channels = new BackEndPlanChannels(server.Store.DataFolder);
            channels.Add("CQSSC", "万位定码", "定码", "万位", "5码", 2, 5, 3);
            var second = channels.Add("CQSSC", "个位大小", "大小", "个位", "定位", 1, 1, 2, "a+b");
            channels.Add("SSC", "冠军定码", "定码", "冠军", "5码");

            using (var selector = new FormPlanSelector(null, 70))
            {
                selector.Show();
                var list = Find<ListBox>(selector, "lstChannels");
                PumpUntil(() => list.Items.Count > 0, "the channels");
                Assert.Equal(2, list.Items.Count);
                list.SelectedIndex = 1;
                Assert.Equal("个位大小", Find<TextBox>(selector, "txtName").Text);
                Find<TextBox>(selector, "txtName").Text = "个位大小计划";
                Find<Button>(selector, "btnOk").PerformClick();

                Assert.Equal(DialogResult.OK, selector.DialogResult);
                Assert.Equal(second.PlanChannelID, selector.CurrentChannel.PlanChannelID);
                Assert.Equal("个位", selector.CurrentChannel.PlanComputePosition);
                Assert.Equal("个位大小计划", selector.NewName);
                Assert.Equal(new[] { 1, 1, 2 }, new[] { selector.NoteCount, selector.ResultNumberCount, selector.StageRangeCount });
                Assert.Equal("a+b", selector.expressions[selector.CurrentChannel.PlanChannelID]);
            }
        }
    }
}

/*
 * Drives real forms and controls against a back-end server and a QQ client receiver, both run
 * inside the test process, then checks what reached the server's store, the receiver's files or a
 * local SQLite database. Each test gets a fresh temporary folder and server from the constructor.
 * Dispose stops the server and clears the session and the shared cache lists. SignIn creates an
 * account, logs in through Proxy and copies the user into JiHuaApp.Cache, which the forms read;
 * ClickOkAndWait lets a dialog finish its round trip before the test reads it. Draw histories use
 * the newest-first order of HistoryStages.
 */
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
using Norlanex.Suit.Controls;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.SqliteHelper;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Unities;
using System.ComponentModel;
using System.Threading.Tasks;
using Xunit;
using static JiHuaClient.Tests.TestUi;

namespace JiHuaClient.Tests
{
    /// <summary>The screens and dialogs of issue [G] against the back-end and QQ client stand-ins, started in-process.</summary>
    [Collection("BackEnd")]
    public class ScreensTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps separate runs apart; everything a test writes lives
        /// under this folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-screens-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;

        public ScreensTests()
        {
            // xUnit builds a new instance for each test, so each test has its own server and data;
            // Proxy is pointed at that server and starts without a session.
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
        }

        public void Dispose()
        {
            // JiHuaApp.Cache is shared by every test in the collection, so the lists a test filled
            // are reset here.
            server.Dispose();
            Proxy.SessionID = null;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            try
            {
                // A failed recursive delete is swallowed so that cleanup cannot fail a test that
                // passed.
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        private BackEndAccount SignIn(string name)
        {
            // The password is built from the name so that the login below can repeat it.
            var account = server.Store.CreateAccount(name, "pw-" + name, "User", false);
            var reply = Proxy.CustomService("Login", new { UserName = name, Password = "pw-" + name }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            // The login reply carries a JSON CustomResult; its SessionID authenticates every later
            // Proxy call in the test.
            Proxy.SessionID = (string)JObject.Parse(reply.KeyValues["CustomResult"])["SessionID"];
            // Copies the account into the cache, where the forms read the user and lottery code.
            JiHuaApp.Cache.UserID = account.UserID;
            JiHuaApp.Cache.UserName = name;
            JiHuaApp.Cache.LotteryCode = account.LotteryCode;
            return account;
        }

        /// <summary>Clicks OK and waits for the dialog's answer from the back end.</summary>
        private static void ClickOkAndWait(Form form)
        {
            Find<Button>(form, "btnOk").PerformClick();
            // Either outcome ends the wait: OK on success, or, when the back end refuses, the
            // button enabled again with the label no longer showing the saving notice.
            PumpUntil(() => form.DialogResult == DialogResult.OK || (Find<Button>(form, "btnOk").Enabled && Find<Label>(form, "lbRemind").Text != "正在保存..."), "the dialog's reply");
        }

        private JObject StoredHall(int hallId)
        {
            // Reads the hall's stored JSON; Single fails the test if the hall is missing or stored
            // twice.
            return server.Store.Read(s => s.Halls.Single(h => (int)h["PlanChannelHallID"] == hallId));
        }

        [Fact]
        public void PlanSentAsTextAndAsImageReachesTheQQClientOfEachGroup()
        {
            using (var qq = new QQClientStandIn(Path.Combine(folder, "qq")))
            {
                qq.Start();
                // DoublePlanHelper is a single instance, so each test points its client address at
                // the receiver it uses.
                DoublePlanHelper.Instance.ClientUrl = qq.Url;
                var setting = new QQunGroupSetting { RecordDirectory = Path.Combine(folder, "record") };
                setting.QQunInfoList.Add(new QQunInfo { QunName = "计划一群" });
                setting.QQunInfoList.Add(new QQunInfo { QunName = "计划二群" });

                // Each send returns the number of groups that received it.
                Assert.Equal(2, DoublePlanHelper.Instance.SendPlanTextToQQun(setting, "重庆计划<br>第1期 大"));
                using (var image = new Bitmap(40, 20))
                {
                    Assert.Equal(2, DoublePlanHelper.Instance.SendPlanImageToQQun(setting, image));
                }

                foreach (var qun in setting.QQunInfoList)
                {
                    var files = qq.Received(qun.QunName);
                    // Each group got one text file and then one image file, in sending order.
                    Assert.Equal(new[] { ".txt", ".png" }, files.Select(Path.GetExtension));
                    // The <br> in the plan text is written as a line break.
                    Assert.Equal("重庆计划\r\n第1期 大", File.ReadAllText(files[0]));
                    using (var received = Image.FromFile(files[1]))
                    {
                        Assert.Equal(new Size(40, 20), received.Size);
                    }
                }
                // One record line per group for each of the two sends: 2 × 2 = 4.
                Assert.Equal(4, File.ReadAllLines(Path.Combine(setting.RecordDirectory, DoublePlanHelper.RecordFileName)).Length);
            }
        }

        [Fact]
        public void QQClientNotRunningIsRecordedAsFailed()
        {
            // A port with nothing listening on it makes the send fail.
            DoublePlanHelper.Instance.ClientUrl = "http://127.0.0.1:" + BackEndServer.FreePort() + "/";
            var setting = new QQunGroupSetting { RecordDirectory = Path.Combine(folder, "record") };
            setting.QQunInfoList.Add(new QQunInfo { QunName = "计划一群" });

            // No group was reached, and the failure is written to the record file.
            Assert.Equal(0, DoublePlanHelper.Instance.SendPlanTextToQQun(setting, "计划"));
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
                // A name of only spaces is refused before anything is sent, so the message can be
                // checked right after the click.
                Find<TextBox>(create, "txtName").Text = "  ";
                Find<Button>(create, "btnOk").PerformClick();
                Assert.Equal("计划厅名称不能为空！", Find<Label>(create, "lbRemind").Text);

                // Surrounding spaces are trimmed before the hall is created.
                Find<TextBox>(create, "txtName").Text = " 重庆一厅 ";
                ClickOkAndWait(create);
                Assert.Equal(DialogResult.OK, create.DialogResult);
                hall = create.Hall;
            }
            Assert.Equal("重庆一厅", (string)StoredHall(hall.PlanChannelHallID)["PlanChannelHallName"]);
            // The back end records the signed-in account as the hall's creator.
            Assert.Equal(me.UserID, (int)StoredHall(hall.PlanChannelHallID)["CreateUserID"]);

            using (var rename = new FormHallRename(hall))
            {
                rename.Show();
                // The rename dialog starts with the current name, and sending it unchanged is
                // refused without a round trip.
                Assert.Equal("重庆一厅", Find<TextBox>(rename, "txtName").Text);
                Find<Button>(rename, "btnOk").PerformClick();
                Assert.Equal("计划厅名称没有改变！", Find<Label>(rename, "lbRemind").Text);

                Find<TextBox>(rename, "txtName").Text = "重庆二厅";
                ClickOkAndWait(rename);
                Assert.Equal(DialogResult.OK, rename.DialogResult);
            }
            // A successful rename updates the PlanChannelHall passed in as well as the stored
            // hall.
            Assert.Equal("重庆二厅", hall.PlanChannelHallName);
            Assert.Equal("重庆二厅", (string)StoredHall(hall.PlanChannelHallID)["PlanChannelHallName"]);
        }

        [Fact]
        public void HallRenameRefusedByTheBackEndKeepsTheDialogOpen()
        {
            SignIn("owner");
            // Hall 999 was never created, so the back end refuses the rename.
            var hall = new PlanChannelHall { PlanChannelHallID = 999, PlanChannelHallName = "别人的厅" };
            using (var rename = new FormHallRename(hall))
            {
                rename.Show();
                Find<TextBox>(rename, "txtName").Text = "改名";
                ClickOkAndWait(rename);
                Assert.NotEqual(DialogResult.OK, rename.DialogResult);
                Assert.Equal("大厅不存在或已被删除！", Find<Label>(rename, "lbRemind").Text);
            }
            // A refused rename leaves the name of the hall passed in unchanged.
            Assert.Equal("别人的厅", hall.PlanChannelHallName);
        }

        [Fact]
        public void HallsAreAssignedToAMemberAndAMemberToAHall()
        {
            var me = SignIn("office");
            // The member is created but never signed in; the dialogs find it by name.
            var member = server.Store.CreateAccount("member", "pw", "User", false);
            var first = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "一厅" }, null, null, false).GetResult<PlanChannelHall>();
            var second = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "二厅" }, null, null, false).GetResult<PlanChannelHall>();
            // The dialogs list the halls from the cache, in this order.
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall> { first, second };

            // members to a hall: the hall editor passes its hall and no member
            using (var add = new FormAssignHalls(new List<int> { second.PlanChannelHallID }, (Norlanex.Lottery.Module.User)null))
            {
                add.Show();
                Find<TextBox>(add, "txtUserName").Text = "member";
                ClickOkAndWait(add);
                Assert.Equal(DialogResult.OK, add.DialogResult);
            }
            // A hall holds the member when one of its UserRefs points at the member's UserID.
            Func<JObject, bool> hasMember = h => h["UserRefs"].Any(r => (int)r["User"]["UserID"] == member.UserID);
            Assert.False(hasMember(StoredHall(first.PlanChannelHallID)));
            Assert.True(hasMember(StoredHall(second.PlanChannelHallID)));

            // halls to a member: the member manager passes the member's halls
            var user = new Norlanex.Lottery.Module.User { UserID = member.UserID, UserName = "member" };
            using (var assign = new FormAssignHalls(new List<int> { second.PlanChannelHallID }, user))
            {
                assign.Show();
                var halls = Find<CheckedListBox>(assign, "chkHalls");
                // With a member passed in, the boxes start as that member's halls: only the second
                // is checked.
                Assert.Equal(new[] { false, true }, Enumerable.Range(0, 2).Select(halls.GetItemChecked));
                // Swapping the checks moves the member from the second hall to the first.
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
            string code = SignIn("owner").LotteryCode;
            // Channels are written straight into the back end's data folder.
            var channels = new BackEndPlanChannels(server.Store.DataFolder);
            // The three numbers after the position become NoteCount, ResultNumberCount and
            // StageRangeCount, as the selector reports for the second channel; a final string
            // becomes the channel's expression.
            channels.Add(code, "万位定码", "定码", "万位", "5码", 2, 5, 3);
            var second = channels.Add(code, "个位大小", "大小", "个位", "定位", 1, 1, 2, "a+b");
            // This channel has another lottery code, and the list count of 2 shows the selector
            // leaves it out.
            channels.Add("SSC", "冠军定码", "定码", "冠军", "5码");

            using (var selector = new FormPlanSelector(null, 70))
            {
                selector.Show();
                var list = Find<ListBox>(selector, "lstChannels");
                // Channels load after the form shows, so the test waits for the list to fill.
                PumpUntil(() => list.Items.Count > 0, "the channels");
                Assert.Equal(2, list.Items.Count);
                list.SelectedIndex = 1;
                // Selecting a channel copies its name into the editable name box.
                Assert.Equal("个位大小", Find<TextBox>(selector, "txtName").Text);
                Find<TextBox>(selector, "txtName").Text = "个位大小计划";
                Find<Button>(selector, "btnOk").PerformClick();

                Assert.Equal(DialogResult.OK, selector.DialogResult);
                Assert.Equal(second.PlanChannelID, selector.CurrentChannel.PlanChannelID);
                Assert.Equal("个位", selector.CurrentChannel.PlanComputePosition);
                Assert.Equal("个位大小计划", selector.NewName);
                Assert.Equal(new[] { 1, 1, 2 }, new[] { selector.NoteCount, selector.ResultNumberCount, selector.StageRangeCount });
                // The selector keeps each channel's expression keyed by channel ID.
                Assert.Equal("a+b", selector.expressions[selector.CurrentChannel.PlanChannelID]);
            }
        }

        /// <summary>Made-up draws, oldest first in the arguments, newest first in the list (as HistoryStages).</summary>
        private static List<PlanComputeStage> History(int first, params string[] values)
        {
            // Draws are five minutes apart and numbered upward from first, then reversed so that
            // index 0 is the newest.
            return values.Select((v, i) => new PlanComputeStage { FullStageNumber = first + i, StageOpenFullValue = v, OpenTime = new DateTime(2026, 12, 14, 9, 0, 0).AddMinutes(5 * i) }).Reverse().ToList();
        }

        /// <summary>A user database copied from the shipped template, as the sign-in does.</summary>
        private void UseLocalDatabase()
        {
            string db = Path.Combine(folder, "user.s3db");
            // The template is copied from the test output's Data folder, so the shipped file is
            // never written to.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), db);
            // The factory reads ConnectString only when it is called, so setting the string on the
            // next line still takes effect; a connection string passed by the caller takes
            // precedence.
            DataAccessBase.FuncDbFactory = c => new SqliteDbFactory(c ?? SqliteDbFactory.ConnectString);
            SqliteDbFactory.ConnectString = "Data Source=" + db;
            JiHuaApp.Cache.ProductCode = "ssc";
            // The product code and user ID are the keys under which the QQ group settings are
            // later read back.
            JiHuaApp.Cache.UserID = 7;
        }

        [Fact]
        public void HistoryWindowShowsSumsAndDragonTigerForTenBallGamesAndShapeColumnsForOthers()
        {
            JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.BJPK10;
            JiHuaApp.Cache.LotteryName = "北京PK拾";
            // Two PK10 draws, with 733002 listed first.
            JiHuaApp.Cache.HistoryStages = History(733001, "07,05,01,02,03,04,06,08,09,10", "06,05,10,02,03,04,01,08,09,07");
            using (var form = new FormLotteryHistoryData())
            {
                form.Show();
                var grid = Find<DataGridView>(form, "dtGrid");
                var rows = (BindingList<RowLotteryHistoryData>)grid.DataSource;
                Assert.Equal(new[] { 733002, 733001 }, rows.Select(r => r.FullStageNumber));
                // Champion 07 plus runner-up 05 gives the leading 12.
                Assert.Equal("12 ${0}38大 ${0}40双", rows[1].GuanYaSum);
                // Each 龙/虎 compares place n with place 11 - n. In 733001, 07<10, 05<09, 01<08,
                // 02<06 and 03<04, so all five are 虎.
                Assert.Equal(new[] { "虎", "虎", "虎", "虎", "虎" }, new[] { rows[1].LongHu1, rows[1].LongHu2, rows[1].LongHu3, rows[1].LongHu4, rows[1].LongHu5 });
                // In 733002, third place 10 beats eighth place 08.
                Assert.Equal("龙", rows[0].LongHu3);
                Assert.True(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "GuanYaSum").Visible);
                // The ten-ball layout shows the sum column and hides the shape columns.
                Assert.False(grid.Columns["colQianErXingTai"].Visible);

                // a new draw pushed from another thread
                lock (JiHuaApp.historylock)
                {
                    // JiHuaApp.historylock is held while inserting, as it would be for a draw
                    // pushed from another thread.
                    JiHuaApp.Cache.HistoryStages.Insert(0, History(733003, "01,02,03,04,05,06,07,08,09,10")[0]);
                }
                // UpdateHistoryData runs off the UI thread while the UI thread is pumped, so any
                // work it hands back to the form can complete.
                var refresh = Task.Run(() => form.UpdateHistoryData());
                PumpUntil(() => refresh.IsCompleted, "the refresh");
                Assert.Equal(733003, ((BindingList<RowLotteryHistoryData>)grid.DataSource)[0].FullStageNumber);
            }

            JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.CQSSC;
            JiHuaApp.Cache.ProductCode = "KCZQ";
            // distinct balls 1-11, as the 11选5 plan computer the code goes to: no pair to label
            JiHuaApp.Cache.HistoryStages = History(261214001, "1,11,2,3,9", "4,5,10,6,7");
            using (var form = new FormLotteryHistoryData())
            {
                form.Show();
                var grid = Find<DataGridView>(form, "dtGrid");
                var rows = (BindingList<RowLotteryHistoryData>)grid.DataSource;
                // None of the four shape columns gets a value for these rows.
                Assert.All(rows, r => Assert.Equal(new string[4], new[] { r.QianErXingTai, r.QianSanXingTai, r.HouErXingTai, r.HouSanXingTai }));
                Assert.True(grid.Columns["colQianErXingTai"].Visible);
                Assert.Equal(7, grid.Columns.Count);
            }
        }

        [Fact]
        public void DoublePlanRowsFollowTheHistoryAndTheStrategyPanel()
        {
            JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.CQSSC;
            // Six draws whose first balls are 1, 7, 8, 6, 2 and 9.
            JiHuaApp.Cache.HistoryStages = History(261214001, "1,2,3,4,5", "7,2,3,4,5", "8,2,3,4,5", "6,2,3,4,5", "2,1,3,4,5", "9,2,3,4,5");
            var messages = new List<string>();
            // Records every cache message as target/type/text so that the refresh notice can be
            // looked for.
            EventHandler<AppEventArgs> listen = (s, e) => messages.Add(e.Target + "/" + e.MessType + "/" + e.MessString);
            JiHuaApp.Cache.ProcessMessage += listen;
            try
            {
                using (var form = new Form())
                {
                    var plan = new UcDoublePlan { Dock = DockStyle.Fill };
                    form.Controls.Add(plan);
                    form.Show();
                    Find<ComboBox>(plan, "cmbPlayType").SelectedItem = "大小";
                    Find<ComboBox>(plan, "cmbPosition").SelectedItem = "第一位";
                    Assert.Null(plan.OldPlan);
                    Assert.Equal("请选择投注号码", Find<Label>(plan, "lbCheckInfo").Text);
                    var numbers = Find<CheckedListBox>(plan, "chkNumbers");
                    numbers.SetItemChecked(numbers.Items.IndexOf("大"), true);
                    // Choosing 大 and a three-draw cycle completes the plan, which fills OldPlan.
                    Find<ComboBox>(plan, "cmbCycle").SelectedItem = DoublePlanCycle.Cycle3;

                    // bets 2 on 大 (CQSSC goes to the 11选5 computer: 7-11) every draw; a hit rolls the whole prize (x1.96) into the next draw, three draws a cycle
                    Assert.Equal("大", plan.OldPlan.FixedNumbers);
                    // One row per drawn stage, plus one for the next stage, 261214007, newest
                    // first.
                    Assert.Equal(new[] { 261214007, 261214006, 261214005, 261214004, 261214003, 261214002, 261214001 }, plan.dataList.Select(r => r.FullStageNumber));
                    Assert.Equal(new[] { "挂", "中", "中", "挂", "挂", "中" }, plan.dataList.Skip(1).Reverse().Select(r => r.Result));
                    // 001 bets 2 and loses (−2). 002 bets 2 and wins 3.92 (−0.08). 003 bets that
                    // 3.92 and wins (3.68). 004 bets 7.68 as step 3/3 and loses (−4). 005 restarts
                    // at 2 and loses (−6). 006 wins 1.92 net (−4.08).
                    Assert.Equal(new[] { 2, 2, 3.92, 7.68, 2, 2 }, plan.dataList.Skip(1).Reverse().Select(r => r.BetMoney));
                    Assert.Equal(new[] { "1/3", "1/3", "2/3", "3/3", "1/3", "1/3" }, plan.dataList.Skip(1).Reverse().Select(r => r.CycleStep));
                    Assert.Equal(new[] { -2, -0.08, 3.68, -4, -6, -4.08 }, plan.dataList.Skip(1).Reverse().Select(r => r.TotalProfit));
                    Assert.Equal("待开奖", plan.dataList[0].State);
                    // After 006's win, the next draw bets 3.92 again.
                    Assert.Equal(3.92, plan.dataList[0].BetMoney);
                    Assert.Contains("MainControl/RefreshData/RefreshDpGenDan", messages);

                    // the strategy panel: pause after a lost round, until a draw fails again (the 4th)
                    Find<CheckBox>(plan, "chkIsPauseAfterFail").Checked = true;
                    // 001 loses, so betting pauses through 002 to 004. At 004 the 6 fails, so
                    // betting resumes at 005, which loses, and 006 waits.
                    Assert.Equal(new[] { "投注", "等待", "等待", "等待", "投注", "等待" }, plan.dataList.Skip(1).Reverse().Select(r => r.State));
                    // Totals change only on the two draws that were bet: −2 at 001 and another −2
                    // at 005.
                    Assert.Equal(new[] { -2.0, -2, -2, -2, -4, -4 }, plan.dataList.Skip(1).Reverse().Select(r => r.TotalProfit));

                    // the home view's panel shows the same rows
                    var panel = new UCConsoleDoublePlan();
                    form.Controls.Add(panel);
                    panel.UpdatePlanInfo(plan.OldPlan, plan.dataList);
                    // One grid row per row of dataList: six drawn stages and the pending one.
                    Assert.Equal(7, Find<DataGridView>(panel, "dtGrid").Rows.Count);
                }
            }
            finally
            {
                // ProcessMessage lives on the shared cache, so the handler is always removed.
                JiHuaApp.Cache.ProcessMessage -= listen;
            }
        }

        [Fact]
        public void QQGroupNamesAreAddedAndRenamedWithoutEmptySameOrDuplicateNames()
        {
            var setting = new QQunGroupSetting { QQGroupName = "商家" };
            setting.QQunInfoList.Add(new QQunInfo { QunName = "一群" });
            // Shows the dialog, types the name and clicks OK. A result of None means the name was
            // refused and the dialog stayed open, so the same dialog is reused for the next try.
            Func<FormQQunNewAndEdit, string, DialogResult> ok = (f, name) =>
            {
                f.Show();
                Find<TextBoxEx>(f, "txtQunName").Text = name;
                Find<Button>(f, "btnOk").PerformClick();
                return f.DialogResult;
            };
            using (var add = new FormQQunNewAndEdit(setting, null))
            {
                Assert.Equal("添加群名称", add.Text);
                // A blank name and an existing name are refused; a new name is accepted after
                // trimming.
                Assert.Equal(DialogResult.None, ok(add, "  "));
                Assert.Equal(DialogResult.None, ok(add, "一群"));
                Assert.Equal(DialogResult.OK, ok(add, " 二群 "));
            }
            Assert.Equal(new[] { "一群", "二群" }, setting.QQunInfoList.Select(q => q.QunName));
            // A new group takes the QQGroupName of its setting.
            Assert.Equal("商家", setting.QQunInfoList[1].QQGroupName);
            using (var edit = new FormQQunNewAndEdit(setting, setting.QQunInfoList[0]))
            {
                Assert.Equal("修改群名称", edit.Text);
                // Editing refuses the unchanged name and any name another group already has.
                Assert.Equal(DialogResult.None, ok(edit, "一群"));
                Assert.Equal(DialogResult.None, ok(edit, "二群"));
                Assert.Equal(DialogResult.OK, ok(edit, "三群"));
            }
            // The edit renames the first entry in place.
            Assert.Equal(new[] { "三群", "二群" }, setting.QQunInfoList.Select(q => q.QunName));
        }

        [Fact]
        public void QQGroupSettingsAreSavedWithTheSendersCodesAndTheDoublePlanReachesEachGroup()
        {
            // The settings form saves to the local SQLite copy.
            UseLocalDatabase();
            JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.CQSSC;
            JiHuaApp.Cache.HistoryStages = History(261214001, "1,2,3,4,5", "6,2,3,4,5");
            var halls = new List<ItemModel> { new ItemModel { Title = "一厅" }, new ItemModel { Title = "二厅" } };
            int tests = 0;
            using (var form = new FormQQunSetting(halls, "F"))
            {
                form.TestSend += (s, e) => tests++;
                form.Show();
                // 添加 opens FormQQunNewAndEdit; it is answered as soon as it shows
                EventHandler answer = (s, e) =>
                {
                    // This runs whenever the message loop goes idle, which also happens inside the
                    // modal add dialog; only a visible dialog is answered.
                    var dialog = Application.OpenForms.OfType<FormQQunNewAndEdit>().FirstOrDefault(f => f.Visible);
                    if (dialog != null)
                    {
                        // The name counts up from the current list, giving 计划1群 and then 计划2群.
                        Find<TextBoxEx>(dialog, "txtQunName").Text = "计划" + (form.Setting.QQunInfoList.Count + 1) + "群";
                        Find<Button>(dialog, "btnOk").PerformClick();
                    }
                };
                Application.Idle += answer;
                try
                {
                    Find<Button>(form, "btnAdd").PerformClick();
                    Find<Button>(form, "btnAdd").PerformClick();
                }
                finally
                {
                    // The handler is removed before the later clicks so that no other dialog gets
                    // answered.
                    Application.Idle -= answer;
                }
                Assert.Equal(new object[] { "计划1群", "计划2群" }, Find<ListBox>(form, "lstQun").Items.Cast<object>());
                Find<CheckedListBox>(form, "chkHalls").SetItemChecked(1, true);
                Find<RadioButton>(form, "rdoText").Checked = true;
                Find<RadioButton>(form, "rdoOneToOne").Checked = true;
                Find<CheckBox>(form, "chkIsAutoSend").Checked = true;
                // One hall checked against two groups breaks the one-to-one rule, so TestSend is
                // not raised.
                Find<Button>(form, "btnTestSend").PerformClick();
                Assert.Equal(0, tests);
                Assert.Equal("一对一发送时，选择的计划厅个数必须与群的个数相同！", Find<Label>(form, "lbRemind").Text);
                Find<CheckedListBox>(form, "chkHalls").SetItemChecked(0, true);
                Find<Button>(form, "btnTestSend").PerformClick();
                // Two halls for two groups pass the check, and TestSend fires once.
                Assert.Equal(1, tests);
            }

            // Settings are stored under the MD5 of a fixed name, together with the product code
            // and user ID set by UseLocalDatabase.
            var saved = new QQunGroupSettingDal().SingleOrDefaultByName(StringEncry.MD5Encry("QQunGroupSetting"), "ssc", 7);
            Assert.Equal(new[] { "一厅,二厅", "T", "AB", "Y", "Y", "N", "B" },
                new[] { saved.SendPlanList, saved.SendFormat, saved.SendPlanMode, saved.IsAutoSend, saved.IsOnlySendOpenValue, saved.IsAttachContent, saved.AttachContentPosition });
            // A form made without arguments reads the saved settings back.
            using (var again = new FormQQunSetting())
            {
                Assert.True(Find<RadioButton>(again, "rdoOneToOne").Checked);
                Assert.True(Find<CheckBox>(again, "chkIsAutoSend").Checked);
                Assert.Equal(2, Find<ListBox>(again, "lstQun").Items.Count);
            }

            using (var qq = new QQClientStandIn(Path.Combine(folder, "qq")))
            using (var form = new Form())
            {
                qq.Start();
                DoublePlanHelper.Instance.ClientUrl = qq.Url;
                var plan = new UcDoublePlan();
                form.Controls.Add(plan);
                form.Show();
                Find<ComboBox>(plan, "cmbPlayType").SelectedItem = "单双";
                var numbers = Find<CheckedListBox>(plan, "chkNumbers");
                numbers.SetItemChecked(numbers.Items.IndexOf("单"), true);
                // The handler is called directly; it sends the plan to every saved group.
                plan.tsmSendQQ_Click(null, EventArgs.Empty);
                foreach (var qun in saved.QQunInfoList)
                {
                    string text = File.ReadAllText(qq.Received(qun.QunName).Single());
                    Assert.Contains("单双 第一位 单", text);
                    // There are two draws, 001 and 002, so the plan bets 2 on the next stage, 003.
                    Assert.Contains("261214003期 投注 2元", text);
                }
            }
        }

        [Fact]
        public void PlanChannelViewComputesTheBackEndsChannelsAgainAfterEachDraw()
        {
            SignIn("viewer");
            // The lottery code is set after SignIn, because SignIn copies the account's own code
            // into the cache.
            JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.FiveTen;
            JiHuaApp.Cache.HistoryStages = History(261214001, "01,02,03,04,05", "04,06,01,02,03", "11,03,01,02,04", "05,04,01,02,03");
            var channels = new BackEndPlanChannels(server.Store.DataFolder);
            // The first channel carries F0+F1, the same plan SyxwPlanComputer is tested with; the
            // second has no expression.
            channels.Add("FiveTen", "万位三码", "02", "万", "2", 1, 3, 1, "F0+F1");
            channels.Add("FiveTen", "千位新信道", "02", "千", "2");
            using (var form = new Form())
            {
                var view = new UCPlanChannel { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                var grid = Find<DataGridView>(view, "dtGrid");
                // The view loads and computes the channels after it shows, so the test waits for
                // both rows.
                PumpUntil(() => grid.Rows.Count == 2, "the channels");
                var rows = (BindingList<UCPlanChannel.PlanChannelResultRow>)grid.DataSource;
                // 05-05期 is the open one-stage window after draw 004, predicting 10,11,1.
                Assert.Equal("05-05期 10,11,1", rows[0].NewestPlan);
                Assert.Equal("没有公式", rows[1].NewestPlan);

                lock (JiHuaApp.historylock)
                {
                    // Draw 005 opens 10 and 01, and both are among 10,11,1.
                    JiHuaApp.Cache.HistoryStages.Insert(0, History(261214005, "10,01,02,03,04")[0]);
                }
                // Called as it would be after a draw: the channels are computed again from the
                // longer history.
                view.UpdatePlanResultsAfterOpen();
                Assert.Equal("05-05期 中", rows[0].LastResult);
                // The next prediction moves on to stage 006.
                Assert.StartsWith("06-06期", rows[0].NewestPlan);
            }
        }
    }
}

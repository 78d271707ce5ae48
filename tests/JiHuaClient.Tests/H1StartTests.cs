using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using JiHuaStubs.IM;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Core;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.CpCommon;
using Xunit;
using static JiHuaClient.Tests.TestUi;
using ImApp = NorlaNex.Suit.IM.App;

namespace JiHuaClient.Tests
{
    /// <summary>
    /// The program's start and its main window (FormMain) over the back-end and IM stand-ins, started in-process:
    /// sign-in, load, module buttons, draw history, the app message bus, exit and forced log-off.
    /// </summary>
    [Collection("JiHuaApp.Cache")]
    public class H1StartTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder per test instance holds the back-end's files and the program root;
        /// Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-h1-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor changes it, so Dispose can restore the cache root for
        /// other tests.
        /// </summary>
        private readonly string oldRoot = CoreCache.Instance.RootPath;
        private readonly BackEndServer server;
        private readonly ImServer im;
        private readonly List<FormMain> forms = new List<FormMain>();
        private readonly List<string> shownMessages = new List<string>();
        /// <summary>
        /// Only one answering timer exists at a time: AnswerMessageBoxes replaces it and Dispose
        /// stops it.
        /// </summary>
        private System.Windows.Forms.Timer answerer;
        /// <summary>
        /// Windows already open before the test, so Dispose closes only those the test left behind.
        /// </summary>
        private readonly List<Form> openBefore = Application.OpenForms.Cast<Form>().ToList();

        public H1StartTests()
        {
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            // The client's static proxy targets this server with no session, so every sign-in
            // starts fresh.
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
            // The IM server reads the back-end's store, so accounts and sessions created there are
            // known to it; its endpoint becomes the client's.
            im = ImBackEnd.CreateServer(server.Store);
            Global.ServerEP = im.Start();
            // the draw history is asked for again every 300 ms (the auto-refresh timer)
            server.Store.Write(s => s.Settings.DataUpdateTickTime = 300);
            string root = Path.Combine(folder, "app");
            Directory.CreateDirectory(Path.Combine(root, "Data"));
            // FormMain resolves its data paths under CoreCache's root, so the root gets its own
            // copy of src.s3db from the test output folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), Path.Combine(root, "Data", "src.s3db"));
            CoreCache.Instance.RootPath = root;
            // The shared cache lists are emptied so history and halls from an earlier test cannot
            // leak in.
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
        }

        public void Dispose()
        {
            // the IM first, without the views' handlers (they stay subscribed to the IM's static events)
            DropHandlers(typeof(ImApp), null, d => d.Target is Control);
            // IMHelper keeps its window in a private static field; it is disposed and cleared so
            // the next test's IM builds a new one.
            var imWindow = typeof(IMHelper).GetField("imMainForm", BindingFlags.NonPublic | BindingFlags.Static);
            (imWindow.GetValue(null) as Form)?.Dispose();
            imWindow.SetValue(null, null);
            foreach (var form in forms)
            {
                // no draw request left in flight: its reply would wait for this (then closed) window
                Call(form, "StopTimer");
                var end = DateTime.Now.AddSeconds(5);
                // Waits up to 5 seconds, pumping messages, while a clock or self-publish is still
                // running; after the deadline the window is disposed anyway.
                while ((Field<bool>(form, "isClocking") || Field<bool>(form, "isMySelfPublishing")) && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // Detaching before disposing stops static events from reaching the disposed
                // window.
                Detach(form);
                if (!form.IsDisposed)
                {
                    form.Dispose();
                }
            }
            answerer?.Dispose();
            // ToList takes a snapshot because disposing windows changes Application.OpenForms
            // during the loop.
            foreach (var window in Application.OpenForms.Cast<Form>().Except(openBefore).ToList())
            {
                window.Dispose();
            }
            im.Dispose();
            server.Dispose();
            Proxy.SessionID = null;
            Global.ServerEP = null;
            JiHuaApp.Cache.MainForm = null;
            ImApp.AppMainFrom = null;
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            // The root is restored before the folder is deleted; an IOException while deleting is
            // ignored and leaves the folder in the temp directory.
            CoreCache.Instance.RootPath = oldRoot;
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        #region helpers

        /// <summary>Removes a finished window's handlers from the static events it subscribed to (one FormMain per process in the program).</summary>
        private static void Detach(FormMain form)
        {
            // The owners are the cache instance, whose instance event fields are searched, and
            // three types, whose static event fields are searched.
            foreach (var owner in new[] { (object)JiHuaApp.Cache, typeof(Proxy), typeof(ImApp), typeof(UCConsolePlatform) })
            {
                // A Type owner is passed with a null instance to select static fields; an object
                // owner passes its own type and itself to select instance fields.
                DropHandlers(owner as Type ?? owner.GetType(), owner is Type ? null : owner, d => d.Target == form);
            }
        }

        private static void DropHandlers(Type type, object instance, Func<Delegate, bool> drop)
        {
            // Only delegate-typed fields are taken, and `IsStatic == (instance == null)` keeps
            // statics when no instance is given and instance fields otherwise.
            foreach (var field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && f.IsStatic == (instance == null)))
            {
                var value = field.GetValue(instance) as Delegate;
                if (value == null)
                {
                    continue;
                }
                // Each matching entry is removed from the combined delegate; once the last one
                // goes, Delegate.Remove yields null, and that null is written back.
                foreach (var d in value.GetInvocationList().Where(drop))
                {
                    value = Delegate.Remove(value, d);
                }
                field.SetValue(instance, value);
            }
        }

        /// <summary>Answers every message box (the program's warnings and questions) with the given button, keeping its text.</summary>
        private void AnswerMessageBoxes(DialogResult answer)
        {
            // Disposing the previous timer means only the latest requested answer is applied.
            answerer?.Dispose();
            answerer = new System.Windows.Forms.Timer { Interval = 50 };
            answerer.Tick += (s, e) =>
            {
                // Boxes are found by the type name MessageBoxForm and visibility; the snapshot
                // lets the loop close boxes while it iterates.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    // A box's text is recorded as all its string fields joined with "|", so tests
                    // match messages with Contains instead of exact text.
                    shownMessages.Add(string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box) as string)));
                    // Setting DialogResult on a modal box closes it and hands the answer back to
                    // the code that showed it.
                    box.DialogResult = answer;
                }
            };
            answerer.Start();
        }

        private BackEndAccount SignIn(string name, bool dlUser, bool paid = false)
        {
            // The password is always "pw-" plus the name, and the account type is "User"; dlUser
            // decides whether it is a DL user.
            var account = server.Store.CreateAccount(name, "pw-" + name, "User", dlUser);
            if (paid)
            {
                server.Store.SetPaid(name, DateTime.Now.AddDays(30));
            }
            // Draws are generated only when the account's lottery has none, so a fresh lottery
            // starts with 2 draws, which later tests expect as history counts.
            if (server.Store.Read(s => !s.Draws.ContainsKey(account.LotteryCode)))
            {
                server.Store.GenerateDraws(account.LotteryCode, 2);
            }
            string message;
            // A refused sign-in fails the test with the back-end's message as the assertion text.
            Assert.True(JiHuaLogin.Login(name, "pw-" + name, out message), message);
            return account;
        }

        /// <summary>Opens FormMain the way Program.Main does after the sign-in and waits for the home view.</summary>
        private FormMain Open()
        {
            // FormMain's local paths are written with '\' (Data\user<name>.s3db): under Mono they need MONO_IOMAP=all
            Assert.True(Path.DirectorySeparatorChar == '\\' || Environment.GetEnvironmentVariable("MONO_IOMAP") == "all", "run the tests with MONO_IOMAP=all");
            var form = new FormMain();
            forms.Add(form);
            form.Show();
            // The home view field is set only after the first draw history arrives, so this also
            // waits for that load.
            PumpUntil(() => Field<UCConsolePlatform>(form, "homeControl") != null, "the home view after the first draw history");
            // the delayed set-up (warehouses, the IM's start) runs a second later: within this test
            var end = DateTime.Now.AddSeconds(1.3);
            PumpUntil(() => DateTime.Now > end, "the delayed set-up");
            return form;
        }

        private static List<string> Buttons(FormMain form)
        {
            // Texts come in the order of the left button collection, which the button tests
            // compare exactly.
            return Field<ImageBoxItemController>(form, "moduleControlController").LeftImageBoxItemCollection.Select(b => b.Text).ToList();
        }

        private static void Click(FormMain form, string text)
        {
            var box = Field<ImageBoxItemController>(form, "moduleControlController").LeftImageBoxItemCollection.Single(b => b.Text == text);
            // PerformClick is invoked through TestUi.Call, and DoEvents lets the click's handlers
            // run before the caller checks visibility.
            Call(box, "PerformClick");
            Application.DoEvents();
        }

        #endregion

        [Fact]
        public void RefusedSignInShowsTheBackEndsMessageAndEndsTheProgram()
        {
            server.Store.CreateAccount("h1refused", "right", "User", false);
            AnswerMessageBoxes(DialogResult.OK);
            // A refused sign-in makes Program.Main return 1 after the OK answer dismisses the
            // back-end's message.
            Assert.Equal(1, NorlaNex.Suit.IM.CpCommon.Program.Main(new[] { "h1refused", "wrong" }));
            Assert.Contains(shownMessages, m => m.Contains("用户名或密码错误"));
            // Main with no arguments also ends with 1 after a single message, giving two recorded
            // messages in all.
            Assert.Equal(1, NorlaNex.Suit.IM.CpCommon.Program.Main(new string[0]));
            Assert.Equal(2, shownMessages.Count);
        }

        [Fact]
        public void SignInOpensFormMainWithTheUsersDatabaseVersionAndHistory()
        {
            var account = SignIn("h1load", false);
            // One more draw on top of the two generated at sign-in gives the 3 history stages
            // checked below.
            server.Store.GenerateDraws(account.LotteryCode, 1);
            var form = Open();

            Assert.Equal(account.ProductName + " IM登录成功 h1load", form.Text);
            Assert.True(File.Exists(Path.Combine(CoreCache.Instance.RootPath, "Data", "userh1load.s3db")));
            Assert.Equal("PB-V-1", JiHuaApp.Cache.Version);
            Assert.Equal(3, JiHuaApp.Cache.HistoryStages.Count);
            // HistoryStages[0] is the newest draw, which the cache also exposes as LastStage.
            Assert.Equal(JiHuaApp.Cache.HistoryStages[0], JiHuaApp.Cache.LastStage);
            // the unpaid account's hall is expired: the notice is shown and the account is downgraded
            Assert.Equal("Expire", JiHuaApp.Cache.UserType);
        }

        [Fact]
        public void ModuleButtonsFollowTheProductTheServiceStateAndTheDlUser()
        {
            SignIn("h1plain", false);
            var form = Open();
            // An unpaid account without a DL user gets only these five modules.
            Assert.Equal(new[] { "主控台", "双盘跟单", "QQ设置", "开奖数据", "程序管理" }, Buttons(form));

            Click(form, "双盘跟单");
            Assert.True(Field<Control>(form, "ucDoublePlan").Visible);
            Assert.False(Field<Control>(form, "homeControl").Visible);
            Click(form, "程序管理");
            Assert.True(Field<Control>(form, "ucAppManager").Visible);
            Assert.False(Field<Control>(form, "ucDoublePlan").Visible);
            Assert.Equal("程序管理", Field<ImageBoxItem>(form, "currentBoxItem").Text);

            // The first window's timer and static handlers are stopped so the second FormMain,
            // opened in the same process, does not share events with it.
            Call(form, "StopTimer");
            Detach(form);
            // paid ssc account (ServiceState "1") with a DL user: channel and shrink, message and apply buttons
            SignIn("h1paid", true, paid: true);
            var paid = Open();
            Assert.Equal(new[] { "主控台", "双盘跟单", "信道管理", "缩水管理", "QQ设置", "开奖数据", "消息中心", "申请消息", "程序管理" }, Buttons(paid));
            Assert.Equal("User", JiHuaApp.Cache.UserType);
            // the type label of the bottom line: a hall (大厅) with the DL user
            Assert.Equal("大厅", typeof(FormMain).GetMethod("GetClientTypeName", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            Click(paid, "信道管理");
            Assert.True(Field<Control>(paid, "planChannelControl").Visible);
            // the apply button opens the IM's window and leaves the selection where it was
            PumpUntil(() => ImApp.Session != null, "the IM started");
            Click(paid, "申请消息");
            // 申请消息 opens the IM window without changing the current box item.
            Assert.Equal("信道管理", Field<ImageBoxItem>(paid, "currentBoxItem").Text);
            // Single requires exactly one window titled 申请记录; it is closed so the test leaves no
            // extra window behind.
            var applies = Application.OpenForms.Cast<Form>().Single(f => f.Text == "申请记录");
            applies.Close();
        }

        [Fact]
        public void HistoryRefreshesOnItsTimerAndTheServersOutReturnsToSignIn()
        {
            var account = SignIn("h1clock", false);
            var form = Open();
            Assert.Equal(2, JiHuaApp.Cache.HistoryStages.Count);

            // The new draw numbers one past the newest stage; the 300 ms refresh timer set in the
            // constructor should fetch it.
            var next = server.Store.AddDraw(account.LotteryCode, JiHuaApp.Cache.HistoryStages[0].FullStageNumber + 1, "1,2,3,4,5", DateTime.Now);
            PumpUntil(() => JiHuaApp.Cache.LastStage.FullStageNumber == next.FullStageNumber, "the new draw by the auto-refresh timer");
            Assert.Equal(3, JiHuaApp.Cache.HistoryStages.Count);

            // a failed request ends its load too, so the next one runs
            PumpUntil(() => !Field<bool>(form, "isLoadingHistory"), "the timer's load ended");
            // Port 1 on the loopback address makes the request fail; the real address is restored
            // once both flags show the load has ended.
            Proxy.BaseAddress = "http://127.0.0.1:1/";
            Call(form, "LoadHistoryData");
            PumpUntil(() => !Field<bool>(form, "isClocking") && !Field<bool>(form, "isLoadingHistory"), "the failed load ended");
            Proxy.BaseAddress = server.Url;

            // the session ends on the server: the next clock reply says "OUT"
            AnswerMessageBoxes(DialogResult.OK);
            // Removing the account's sessions on the server makes the next clock reply report the
            // sign-in as lost.
            server.Store.Write(s => s.Sessions.RemoveAll(x => x.UserID == account.UserID));
            PumpUntil(() => JiHuaApp.Cache.IsUserLostSession, "the return to sign-in");
            PumpUntil(() => !form.Visible, "the window closed");
            Assert.Contains(shownMessages, m => m.Contains("您的登录已失效"));
        }

        [Fact]
        public void OtherSiteDrawsOfTheAccountsLotteryComeFromTheDomainWhenTheAddressFails()
        {
            SignIn("h1other", false);
            // The other-site path is set with an unreachable address and the server as the domain;
            // the finally block resets the static flag so later tests see the normal path.
            JiHuaBusiness.IsForOtherSite = true;
            JiHuaApp.Cache.LoginIp = "127.0.0.1:1";
            JiHuaApp.Cache.LoginDomainName = server.Url;
            try
            {
                Open();
                // Two stages mean the draws were fetched through the domain after the address
                // failed.
                Assert.Equal(2, JiHuaApp.Cache.HistoryStages.Count);
            }
            finally
            {
                JiHuaBusiness.IsForOtherSite = false;
            }
        }

        [Fact]
        public void AppMessagesReachTheViewsTheyName()
        {
            var account = SignIn("h1bus", false);
            var form = Open();
            // Stopping the timer keeps auto-refresh from changing the history while this test
            // edits and checks it.
            Call(form, "StopTimer");

            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.PlanHallManager, AppMessType.ChangeControl, "", AppModuleEnum.MainControl);
            PumpUntil(() => Field<Control>(form, "planHallManager") != null, "the hall manager created");
            Assert.True(Field<Control>(form, "planHallManager").Visible);
            Assert.False(Field<Control>(form, "homeControl").Visible);

            // MyMembers is nulled so the wait below proves the member manager loaded the members
            // itself.
            JiHuaApp.Cache.MyMembers = null;
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.ConsultUser, AppMessType.ChangeControl, "", AppModuleEnum.MainControl);
            PumpUntil(() => Field<Control>(form, "memberManager") != null && Field<Control>(form, "memberManager").Visible, "the member manager shown");
            PumpUntil(() => JiHuaApp.Cache.MyMembers != null, "the member manager's members");
            Assert.False(Field<Control>(form, "planHallManager").Visible);

            // the apply records view takes the list the "ApplyRecord" message carries
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.HallApply, AppMessType.ChangeControl, "", AppModuleEnum.MainControl);
            // The grid is found by the name dtGrid anywhere inside the apply record view.
            var applyGrid = (DataGridView)Field<Control>(form, "applyRecord").Controls.Find("dtGrid", true).Single();
            PumpUntil(() => applyGrid.DataSource != null, "the apply records loaded");
            var applies = new List<HallApply> { new HallApply { ApplyID = 1, Remark = "申请一" }, new HallApply { ApplyID = 2, Remark = "申请二" } };
            // The apply list travels as the message's extra argument, and the grid must show
            // exactly its two entries.
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.HallApply, AppMessType.RefreshData, "ApplyRecord", AppModuleEnum.MainControl, applies);
            PumpUntil(() => applyGrid.Rows.Count == 2, "the message's apply records");

            // a new draw fetched by the "ReloadJieXiao" message is pushed to the views
            var next = server.Store.AddDraw(account.LotteryCode, JiHuaApp.Cache.HistoryStages[0].FullStageNumber + 1, "5,4,3,2,1", DateTime.Now);
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "ReloadJieXiao", AppModuleEnum.PlanHallManager);
            PumpUntil(() => JiHuaApp.Cache.LastStage.FullStageNumber == next.FullStageNumber, "the draw of ReloadJieXiao");

            // the home view's history follows the "UpdateHistoryData" command
            var homeData = Field<System.ComponentModel.BindingList<PlanComputeStage>>(Field<UCConsolePlatform>(form, "homeControl"), "data");
            // The history is cut to one stage, so the home view's data can reach a count of 1 only
            // after UpdateHistoryData rebinds it.
            JiHuaApp.Cache.HistoryStages = JiHuaApp.Cache.HistoryStages.Take(1).ToList();
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.Command, "UpdateHistoryData", AppModuleEnum.MainControl);
            PumpUntil(() => homeData.Count == 1, "the home view's history");
        }

        [Fact]
        public void TheLoginCheckOfARoomOwnerBringsTheRoomsHallsIntoTheLocalList()
        {
            SignIn("h1owner", true);
            var form = Open();
            PumpUntil(() => ImApp.Session != null && ImApp.Session.Connected, "the IM signed in");
            // Registering a room makes this DL user its owner, which the login check needs to load
            // the room's halls.
            ImApp.ChangRoomInfoAysnc(new ChangeRoom { type = type.Registory, RoomName = "一号团队", ProductCode = JiHuaApp.Cache.ProductCode }, "");
            PumpUntil(() => ImApp.Room != null, "the team created");
            // 一号厅 is added twice, yet the count of 2 expected below holds only one entry for that
            // name.
            foreach (var name in new[] { "一号厅", "二号厅", "一号厅" })
            {
                Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = name, LotteryTypeID = JiHuaApp.Cache.UserInfo.LotteryTypeID }, null, null, false);
            }

            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "DoCheckLogin", AppModuleEnum.MainControl, "checkSystemUpdate");
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 2, "the room's halls saved");
            // The ordering key puts 二号厅 last, so the check does not depend on the order the halls
            // arrive in.
            Assert.Equal(new[] { "一号厅", "二号厅" }, JiHuaApp.Cache.MyHalls.Select(h => h.PlanChannelHallName).OrderBy(n => n == "二号厅"));

            // the hall manager (reached by ChangeControl only) reloads the room's halls on ReloadData
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.PlanHallManager, AppMessType.ChangeControl, "", AppModuleEnum.MainControl);
            Assert.True(Field<Control>(form, "planHallManager").Visible);
            // A third hall added while the manager is shown reaches the local list only through
            // the ReloadData message.
            Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "三号厅", LotteryTypeID = JiHuaApp.Cache.UserInfo.LotteryTypeID }, null, null, false);
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.PlanHallManager, AppMessType.ReloadData, "", AppModuleEnum.MainControl);
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 3, "the halls reloaded by the hall manager");
        }

        [Fact]
        public void TheSelfPublishResultReachesTheHomeViewsRecord()
        {
            SignIn("h1publish", true, paid: true);
            // Thirty extra draws give the plans more history than the halls' LastStageCount of 20.
            server.Store.GenerateDraws(JiHuaApp.Cache.LotteryCode, 30);
            var form = Open();
            Call(form, "StopTimer");
            PumpUntil(() => ImApp.Session != null && ImApp.Session.Connected, "the IM signed in");
            ImApp.ChangRoomInfoAysnc(new ChangeRoom { type = type.Registory, RoomName = "发布团队", ProductCode = JiHuaApp.Cache.ProductCode }, "");
            PumpUntil(() => ImApp.Room != null, "the team created");
            var halls = new List<int>();
            foreach (var name in new[] { "一号计划", "二号计划" })
            {
                var reply = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = name, LotteryTypeID = JiHuaApp.Cache.LotteryCode, LastStageCount = 20, OnceDisplayNumber = 5, PlanSeparator = "----", PlanRemindMessage = "仅供参考" }, null, null, false);
                // The new hall's id comes back in the reply's KeyValues under NewHallID and is
                // used to attach the plan reference.
                halls.Add(int.Parse(reply.KeyValues["NewHallID"]));
                Assert.True(Proxy.CustomService("AddCPHallRef", new PlanChannelHallRef
                {
                    PlanChannelHallID = halls.Last(), PlanChannelName = "万位定位", PlanComputeType = "定位", PlanComputePosition = "第1位",
                    ResultNumberCount = 2, StageRangeCount = 3, Expression = "F0+F1", IsCheck = "Y", LotteryTypeID = JiHuaApp.Cache.LotteryCode
                }, null, null, false).Result.Success);
            }
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "DoCheckLogin", AppModuleEnum.MainControl, "checkSystemUpdate");
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 2, "the team's halls");

            // the home view publishes its current hall; the partial result is kept by FormMain
            Func<PublishEventArgs> kept = () => Field<PublishEventArgs>(form, "lastPublishEventArgs");
            PumpUntil(() => kept() != null, "the home view's publish");
            // The home view's publish covers only its current hall, the first one created.
            Assert.Equal(halls[0], kept().Records.Single().PlanChannelHallID);

            // FormMain's own publish of every hall (as after the history load) replaces it
            Call(form, "MySelfPublishAsync", new object[] { null });
            PumpUntil(() => kept().IsAll && !Field<bool>(form, "isMySelfPublishing"), "the full publish result");
            // Records are sorted before comparing because their order is not fixed.
            Assert.Equal(halls, kept().Records.Select(r => r.PlanChannelHallID).OrderBy(i => i));
            var shown = (Control)Field<Control>(Field<UCConsolePlatform>(form, "homeControl"), "ucConsoleShowPlanPanel").Controls.Find("txtPlanResult", true).Single();
            // The shown text must carry the hall's PlanRemindMessage and PlanSeparator, proving
            // the record came from the full result.
            PumpUntil(() => shown.Text.Contains("仅供参考"), "the current hall's record shown");
            Assert.Contains("----", shown.Text);

            // each plan the hall manager publishes is counted by the manager this window holds (its "PublishPlanSuccess")
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.PlanHallManager, AppMessType.ChangeControl, "", AppModuleEnum.MainControl);
            PumpUntil(() => Field<Control>(form, "planHallManager") != null, "the hall manager created");
            var count = Field<LabelEx>(Field<Control>(form, "planHallManager"), "lbSumPublishCount");
            foreach (var expected in new[] { "1", "2" })
            {
                // The static Publish is called with the first hall and the shown text; the
                // manager's count label must rise by one on each call.
                Call(null, typeof(UCPlanHallManagerItem), "Publish", JiHuaApp.Cache.MyHalls[0], shown.Text, true, true);
                PumpUntil(() => count.Text == expected, "the publish counted");
            }
        }

        [Fact]
        public void ExitAsksAndLogsOffAndTheImServersForcedLogoffClosesTheWindow()
        {
            var account = SignIn("h1exit", true);
            var form = Open();
            Func<int> sessions = () => server.Store.Read(s => s.Sessions.Count(x => x.UserID == account.UserID));

            // Answering No to the exit question keeps the window open and the back-end session
            // alive.
            AnswerMessageBoxes(DialogResult.No);
            form.Close();
            Assert.True(form.Visible);
            Assert.Contains(shownMessages, m => m.Contains("是否要退出"));
            Assert.Equal(1, sessions());

            // the same account signs in to the IM server again: the window's IM session is logged off
            PumpUntil(() => ImApp.Session != null && ImApp.Session.Connected, "the IM signed in");
            // A second IM session with the same user and session id makes the IM server log off
            // the window's session, which closes the window and ends the back-end session.
            var again = new ImSession(null) { UserID = account.UserID, UserName = account.UserName, SessionID = JiHuaApp.Cache.SessionID, ServerEP = Global.ServerEP };
            again.Start();
            try
            {
                PumpUntil(() => !form.Visible, "the forced close");
                PumpUntil(() => sessions() == 0, "the log-off request");
            }
            finally
            {
                // Stopped in finally so the extra IM session cannot outlive the test.
                again.Stop();
            }
        }
    }
}

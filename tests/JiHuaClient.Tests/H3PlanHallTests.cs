/*
 * Drives the plan hall manager, hall editor, member manager, message box, hall viewer and apply
 * list against a back-end server and an IM server that both run in this process, with each view
 * shown in a host form and its private handlers invoked through reflection. The constructor points
 * Proxy, CoreCache and the SQLite connection string at a fresh temp folder holding a copy of the
 * seed database. Dispose closes every form, stops both servers and resets the shared static
 * caches, so tests in the BackEnd collection start from the same state. Modal dialogs and question
 * boxes are answered by WinForms timers armed before the handler that opens them, because that
 * handler blocks until the dialog closes. Asynchronous replies are awaited with PumpUntil on a
 * condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using JiHuaStubs.IM;
using Newtonsoft.Json.Linq;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.JiHua.Common.Controls;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Core;
using Norlanex.Suit.SqliteHelper;
using NorlaNex.Suit.IM;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.CpCommon;
using Xunit;
using static JiHuaClient.Tests.TestUi;

namespace JiHuaClient.Tests
{
    /// <summary>
    /// Plan halls, members, messages and applies (issue [H3]): each view created over the back-end and IM stand-ins
    /// (in-process), with an account signed in through JiHuaLogin; handlers are called as the program calls them.
    /// </summary>
    [Collection("BackEnd")]
    public class H3PlanHallTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder; the "N"
        /// format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-h3-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;
        /// <summary>
        /// Created lazily by StartIm and shared by every later StartIm in the same test; it stays
        /// null in tests that never start the IM.
        /// </summary>
        private ImServer im;
        /// <summary>
        /// Replaced, after closing the previous one, whenever StartIm signs the IM in again as
        /// another account.
        /// </summary>
        private NorlaNex.Suit.IM.FormMain imWindow;
        /// <summary>
        /// Replaced by every Show call; earlier hosts stay open until Dispose closes all open
        /// forms.
        /// </summary>
        private Form host;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the connection
        /// string in force before the constructor overwrites it; Dispose restores it.
        /// </summary>
        private readonly string connectString = SqliteDbFactory.ConnectString;

        public H3PlanHallTests()
        {
            // The server keeps its data under the test folder, so nothing persists between tests.
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            // Every later Proxy.CustomService call, including those made by the views, goes to
            // this server. Clearing the session makes sure no sign-in from an earlier test is
            // reused.
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
            Directory.CreateDirectory(Path.Combine(folder, "client"));
            // Client-side caches, such as the per-hall record cache and the message cache, are
            // written under this root.
            CoreCache.Instance.RootPath = Path.Combine(folder, "client");
            string db = Path.Combine(folder, "client", "user.s3db");
            // The views write to a copy, so the seed file stays unchanged. File.Copy would throw
            // if the target existed, but the folder is new for every test.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), db);
            SqliteDbFactory.ConnectString = "Data Source=" + db;
            // Static cache lists start empty, so halls and members loaded by an earlier test do
            // not show up here.
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            // MyMembers is reset to whatever a freshly built cache starts with, not to a list
            // chosen here.
            JiHuaApp.Cache.MyMembers = new JiHuaAppCache().MyMembers;
        }

        public void Dispose()
        {
            // The list is copied with ToList first, because disposing a form removes it from
            // Application.OpenForms while it is being enumerated. The IM window is skipped here
            // and closed below.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != imWindow).ToList())
            {
                form.Dispose();
            }
            if (imWindow != null)
            {
                // Closing first lets the window's closing logic run before its resources are
                // released.
                imWindow.Close();
                imWindow.Dispose();
            }
            // The IM server is disposed before the back end whose store it reads.
            im?.Dispose();
            server.Dispose();
            Proxy.SessionID = null;
            // This restores the connection string captured at construction, so code outside this
            // collection sees its usual database again.
            SqliteDbFactory.ConnectString = connectString;
            // MainForm and UserInfo are cleared, so a later test cannot reach this test's disposed
            // host or signed-in user.
            JiHuaApp.Cache.MainForm = null;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            JiHuaApp.Cache.UserInfo = null;
            // A file still held open inside the folder makes Directory.Delete throw IOException.
            // That case is caught, and the temp folder is simply left behind.
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        #region harness

        /// <summary>Creates the account (paid when asked, by the stand-in's own call) and signs in as the start does.</summary>
        private BackEndAccount SignIn(string name, string userType, bool paid, string owner = null, string lotteryCode = null)
        {
            // Forwards with lotteryCode placed before owner, the order TestUi.SignIn takes them
            // in. The fixed true is passed through as given.
            return TestUi.SignIn(server, name, userType, true, paid, lotteryCode, owner);
        }

        /// <summary>Starts the IM stand-in over the back end's accounts, signs the IM in and creates the user's team.</summary>
        private void JoinOwnRoom(string roomName)
        {
            // The IM has to be connected before the room request is sent, because the request goes
            // over that session.
            StartIm();
            // The team is registered under the signed-in product code; the empty second argument
            // is passed through unchanged.
            App.ChangRoomInfoAysnc(new ChangeRoom { type = type.Registory, RoomName = roomName, ProductCode = JiHuaApp.Cache.ProductCode }, "");
            // App.Room is filled once the IM server's reply is handled, so the assertion below
            // would race without this wait.
            PumpUntil(() => App.Room != null, "the team is created");
            // Confirms the team belongs to the account signed in through JiHuaLogin, not to some
            // other IM identity.
            Assert.Equal(JiHuaApp.Cache.UserID, App.Room.CreateUserID);
        }

        /// <summary>Signs the IM in with the signed-in account's session (IM stand-in over the back end's accounts).</summary>
        private void StartIm()
        {
            // The IM server is built from server.Store, so it knows exactly the accounts and
            // sessions the back end issued. Global.ServerEP receives the endpoint that Start
            // returns.
            if (im == null)
            {
                im = ImBackEnd.CreateServer(server.Store);
                Global.ServerEP = im.Start();
            }
            // A second StartIm in one test, for example after signing in a different account,
            // first drops the old window so the new window opens its own connection.
            if (imWindow != null)
            {
                imWindow.Close();
                imWindow.Dispose();
            }
            // These values are copied from the JiHua cache before the window loads, because
            // loading signs in with whatever App holds.
            App.SessionID = JiHuaApp.Cache.SessionID;
            App.Auth.UserID = JiHuaApp.Cache.UserID;
            App.Auth.UserName = JiHuaApp.Cache.UserName;
            imWindow = new NorlaNex.Suit.IM.FormMain();
            // The window's Load handler is called directly, without showing the window, to start
            // the IM sign-in.
            imWindow.FormMain_Load(null, null);
            PumpUntil(() => App.Session != null && App.Session.Connected, "the IM signs in");
        }

        /// <summary>Draws added to the stand-in, loaded as the clock loads them (newest first).</summary>
        private void LoadDraws(int count)
        {
            // A fixed seed of 7 generates the same draws on every run, so computed plans are
            // repeatable.
            server.Store.GenerateDraws(JiHuaApp.Cache.LotteryCode, count, new Random(7));
            // Draws are sorted by FullStageNumber in descending order, so HistoryStages[0] is the
            // newest draw; the viewer test checks its history grid against that first entry.
            var draws = server.Store.Read(s => s.Draws[JiHuaApp.Cache.LotteryCode].OrderByDescending(d => d.FullStageNumber).ToList());
            // Only the stage number, the open time and the full open value are copied into each
            // PlanComputeStage.
            JiHuaApp.Cache.HistoryStages = draws.Select(d => new PlanComputeStage { FullStageNumber = d.FullStageNumber, OpenTime = d.OpenTime, StageOpenFullValue = d.StageOpenFullValue }).ToList();
        }

        /// <summary>Shows the view in a window that stands in for FormMain: shown and registered as the main window first, as FormMain is before it adds a module's view.</summary>
        private T Show<T>(T view) where T : Control
        {
            // The host is titled after the view's type. Each call makes a new host, so two Show
            // calls in one test leave two hosts open.
            host = new Form { Width = 1100, Height = 700, Text = typeof(T).Name };
            host.Show();
            // MainForm is assigned before the view is added, so any code that runs when the view
            // is created on the form already finds the main window.
            JiHuaApp.Cache.MainForm = host;
            view.Dock = DockStyle.Fill;
            host.Controls.Add(view);
            // Handles and Load events are processed before the caller starts inspecting the view.
            Application.DoEvents();
            return view;
        }

        /// <summary>Calls a handler of the view the way its control's event calls it.</summary>
        private static void Click(object view, string handler)
        {
            // Public and non-public instance handlers are both found. A wrong name leaves method
            // null, and the test then fails with a NullReferenceException at Invoke.
            var method = view.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The sender is passed as null, so this only suits handlers that ignore their sender.
            method.Invoke(view, new object[] { null, EventArgs.Empty });
        }

        private static JArray ArrayOf(JToken token)
        {
            // A missing property read from a JObject yields null, and that case, like any value
            // that is not an array, counts here as an empty array.
            return token as JArray ?? new JArray();
        }

        /// <summary>新增 through the hall dialog, as a user fills it.</summary>
        private static void AddHall(UCPlanHallManager view, string name)
        {
            // The timer is armed before the click, because tsmAdd_Click opens the dialog modally
            // and returns only after the timer's callback has closed it.
            WhenDialog<FormHallRename>(d => true, d =>
            {
                Find<TextBox>(d, "txtName").Text = name;
                Find<Button>(d, "btnOk").PerformClick();
            });
            Click(view, "tsmAdd_Click");
        }

        /// <summary>
        /// Answers the next modal dialog of type T (the user's part): act runs on the UI thread once ready(dialog) holds.
        /// </summary>
        private static void WhenDialog<T>(Func<T, bool> ready, Action<T> act) where T : Form
        {
            // A WinForms timer ticks on the UI thread, and it keeps ticking inside the modal
            // dialog's message loop, so the callback can fill in the dialog while ShowDialog is
            // still blocking the handler.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form counts, so a dialog that is built but not yet shown, or one
                // that is already hidden, is not answered.
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null && ready(dialog))
                {
                    // The timer is disposed before act runs, so a nested WhenDialog started inside
                    // act cannot be answered twice by this outer timer. Each call therefore
                    // answers exactly one dialog.
                    timer.Dispose();
                    act(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next question box (MessageBoxHelper.Provider.MessageQuestion) with the given button.</summary>
        private static void AnswerQuestion(DialogResult answer, List<string> asked)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The box is matched by its type name, because the helper's form type is not
                // referenced here.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null)
                {
                    return;
                }
                // The timer is disposed first so that each call answers a single question.
                timer.Dispose();
                // Mono's message box paints its text (field msgbox_text)
                asked.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) ?? box.Text);
                // Setting DialogResult on a modal form closes it, and the helper's question call
                // receives this button as the answer.
                box.DialogResult = answer;
            };
            timer.Start();
        }

        private static TreeView Tree(Control view, string name)
        {
            return Find<TreeView>(view, name);
        }

        #endregion

        [Fact]
        public void ManagerListsOwnHallsAndAddsRenamesAndDeletesThem()
        {
            SignIn("agent1", EnumUserType.Agent, true);
            JoinOwnRoom("一号团队");
            var view = Show(new UCPlanHallManager());
            var tree = Tree(view, "treeViewHallList");
            // The empty-list reminder shows once the hall list reply arrives with no halls. Field
            // may return null before that, hence the null-conditional check.
            PumpUntil(() => Field<LabelEx>(view, "lbEmptyRemind")?.Visible == true, "the empty list is shown");

            foreach (var name in new[] { "早盘厅", "晚盘厅" })
            {
                AddHall(view, name);
                // Hall nodes are labelled name + "(" + id + ")", so a prefix match finds the new
                // hall before its id is known.
                PumpUntil(() => tree.Nodes.Cast<TreeNode>().Any(n => n.Text.StartsWith(name + "(")), "the new hall is listed");
            }
            // the back end refuses a second hall of a name: the dialog stays open with the reason
            string refused = null;
            // Saving is asynchronous: after OK the dialog stays open, showing "正在保存..." in
            // lbRemind. The inner timer waits until that label changes to the server's reply, then
            // cancels the dialog.
            WhenDialog<FormHallRename>(d => true, d =>
            {
                Find<TextBox>(d, "txtName").Text = "早盘厅";
                Find<Button>(d, "btnOk").PerformClick();
                WhenDialog<FormHallRename>(x => Find<Label>(x, "lbRemind").Text != "正在保存...", x =>
                {
                    refused = Find<Label>(x, "lbRemind").Text;
                    x.DialogResult = DialogResult.Cancel;
                });
            });
            Click(view, "tsmAdd_Click");
            // The refusal text is the back end's reply message, shown in the dialog itself.
            Assert.Equal("大厅名称已经存在！", refused);
            // The refused duplicate added no node, and the two halls keep the order in which they
            // were added.
            Assert.Equal(new[] { "早盘厅", "晚盘厅" }, tree.Nodes.Cast<TreeNode>().Select(n => ((PlanChannelHall)n.Tag).PlanChannelHallName));

            var second = (PlanChannelHall)tree.Nodes[1].Tag;
            // Modify and delete act on the selected hall, so the second node is selected first
            // through its mouse-click handler, as a left click raises it.
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[1], MouseButtons.Left, 1, 0, 0));
            WhenDialog<FormHallRename>(d => true, d =>
            {
                Find<TextBox>(d, "txtName").Text = "夜盘厅";
                Find<Button>(d, "btnOk").PerformClick();
            });
            Click(view, "tsmModify_Click");
            // The renamed node keeps the hall's id, so it is looked for under the new name
            // together with the original id.
            PumpUntil(() => tree.Nodes.Cast<TreeNode>().Any(n => n.Text == "夜盘厅(" + second.PlanChannelHallID + ")"), "the renamed hall");

            // The handler name is spelled as the view declares it. No question box is answered
            // here, and the deletion goes through.
            Click(view, "tmsDelete_Click");
            PumpUntil(() => tree.Nodes.Count == 1, "the hall is deleted");
            Assert.Equal("早盘厅", ((PlanChannelHall)tree.Nodes[0].Tag).PlanChannelHallName);
            // Checks the back-end store itself, not just the tree, to show that the hall was
            // removed on the server.
            Assert.False(server.Store.Read(s => s.Halls.Any(h => (int)h["PlanChannelHallID"] == second.PlanChannelHallID)));
        }

        /// <summary>The open editor tab of the manager.</summary>
        private static UCPlanHallManagerItem Editor(UCPlanHallManager view)
        {
            // Each editor tab holds its UCPlanHallManagerItem as its first control. The cast
            // throws if the selected tab holds anything else.
            var tabs = Find<TabControl>(view, "tabControl");
            return (UCPlanHallManagerItem)tabs.SelectedTab.Controls[0];
        }

        private static List<CheckBoxEx> PlanBoxes(UCPlanHallManagerItem item)
        {
            // Each added plan is shown as a CheckBoxEx inside panelPlans; other controls in the
            // panel are ignored.
            return Find<Control>(item, "panelPlans").Controls.OfType<CheckBoxEx>().ToList();
        }

        private JObject StoredHall(int hallId)
        {
            // DeepClone hands back a copy taken inside Read, so later server writes cannot change
            // what the test is inspecting. Single throws if the hall is missing.
            return server.Store.Read(s => (JObject)s.Halls.Single(h => (int)h["PlanChannelHallID"] == hallId).DeepClone());
        }

        [Fact]
        public void EditorAddsPlansComputesPublishesSavesAndAsksOnClose()
        {
            // CQSSC is used because the plan computation and the draws generated below are tied to
            // the signed-in lottery code.
            SignIn("agent2", EnumUserType.Agent, true, lotteryCode: LotteryInfo.ShortNameCode.CQSSC);
            JoinOwnRoom("二号团队");
            // 120 draws give the computation enough history for the plans' stage ranges.
            LoadDraws(120);
            var channels = new BackEndPlanChannels(server.Store.DataFolder);
            // The first channel is given no expression, and the second one gets "F0+F1". The first
            // plan's expression is checked after 执行.
            channels.Add(JiHuaApp.Cache.LotteryCode, "万位定码", "定码", "万位", "5码", 1, 5, 3);
            channels.Add(JiHuaApp.Cache.LotteryCode, "个位定码", "定码", "个位", "5码", 1, 5, 3, "F0+F1");
            var view = Show(new UCPlanHallManager());
            var tree = Tree(view, "treeViewHallList");
            AddHall(view, "计划厅甲");
            PumpUntil(() => tree.Nodes.Count == 1 && Find<TabControl>(view, "tabControl").TabCount == 1, "the hall's editor opens");
            var item = Editor(view);
            var hall = item.CurrentHall;

            foreach (int channel in new[] { 0, 1 })
            {
                // The ready check waits until the selector has loaded both channels, because the
                // list fills asynchronously. Selecting index 0 and then 1 adds both channels, one
                // per pass.
                WhenDialog<FormPlanSelector>(d => Find<ListBox>(d, "lstChannels").Items.Count == 2, d =>
                {
                    Find<ListBox>(d, "lstChannels").SelectedIndex = channel;
                    Find<Button>(d, "btnOk").PerformClick();
                });
                Click(item, "btnAdd_Click");
                // Each pass waits for its own box (1, then 2), so the next dialog is not opened
                // while the previous add is still pending.
                PumpUntil(() => PlanBoxes(item).Count == channel + 1, "the plan is added");
            }
            // The later-added plan comes first in PlanRefs, so the order is the reverse of the
            // order in which they were added.
            Assert.Equal(new[] { "个位定码", "万位定码" }, hall.PlanRefs.Select(r => r.PlanChannelName));
            Assert.Equal(2, ArrayOf(StoredHall(hall.PlanChannelHallID)["PlanRefs"]).Count);

            // 执行: the plan without a formula gets one searched first, then both are computed
            var result = Find<RichTextBox>(item, "txtPlanResult");
            Click(item, "tsmExcute_Click");
            // The result text contains 【计划参数】 once computation has finished. The plan that had no
            // formula must then hold a real expression, not the string "null".
            PumpUntil(() => result.Text.Contains("【计划参数】"), "the plans are computed");
            Assert.NotEqual("null", hall.PlanRefs.Single(r => r.PlanChannelName == "万位定码").Expression);
            Assert.Contains("万位定码", result.Text);
            Assert.Contains("个位定码", result.Text);
            // every ball bet on is one the lottery draws
            var drawn = JiHuaApp.Cache.HistoryStages.SelectMany(d => d.StageOpenValueList).ToList();
            // Each "投注号：" entry is followed by a comma-separated list of numbers; group 1 captures
            // that list.
            var bets = System.Text.RegularExpressions.Regex.Matches(result.Text, "投注号：([0-9,]+)").Cast<System.Text.RegularExpressions.Match>().ToList();
            Assert.NotEmpty(bets);
            Assert.All(bets.SelectMany(m => m.Groups[1].Value.Split(',')), b => Assert.Contains(int.Parse(b), drawn));

            // untick one: only the other is computed
            var boxes = PlanBoxes(item);
            // The text is cleared, so the wait below can only end after a new computation rewrites
            // it.
            result.Text = "";
            // Unticking a box triggers recomputation by itself; no handler is called.
            boxes.Single(b => b.Text == "万位定码").Checked = false;
            PumpUntil(() => result.Text.Contains("【计划参数】"), "recomputed");
            // Unticking writes "N" into IsCheck on the hall's PlanRefs, which is what the save
            // below persists.
            Assert.Equal("N", hall.PlanRefs.Single(r => r.PlanChannelName == "万位定码").IsCheck);
            Assert.DoesNotContain("万位定码", result.Text);

            // 全替换, then 发布计划 of the shown text
            Find<Control>(item, "txtSouce").Text = "个位定码";
            Find<Control>(item, "txtReplace").Text = "个位计划";
            // The replacement rewrites the result text in place, without recomputing.
            Click(item, "btnReplace_Click");
            Assert.DoesNotContain("个位定码", result.Text);
            Click(item, "tsmPublish_Click");
            // Publishing sends the text as shown, including the replacement, as exactly one
            // record.
            PumpUntil(() => server.Store.Read(s => s.Records.Count) == 1, "the record is published");
            Assert.Equal(result.Text, server.Store.Read(s => s.Records[0].RecordContent));

            // 保存参数
            Find<Control>(item, "txtSplit").Text = "=====";
            Click(item, "tsmSave_Click");
            // The save is asynchronous, so the test polls the stored hall for the new separator.
            // The unticked state stored together with it is checked next.
            PumpUntil(() => (string)StoredHall(hall.PlanChannelHallID)["PlanSeparator"] == "=====", "the parameters are saved");
            Assert.Equal("N", (string)ArrayOf(StoredHall(hall.PlanChannelHallID)["PlanRefs"]).Single(r => (string)r["PlanChannelName"] == "万位定码")["IsCheck"]);

            // remove a plan by its close glyph
            Call(item, "chk_Close", boxes.Single(b => b.Text == "个位定码"), EventArgs.Empty);
            PumpUntil(() => PlanBoxes(item).Count == 1, "the plan is removed");
            // Removal is reflected both in the editor's boxes and in the stored PlanRefs.
            Assert.Single(ArrayOf(StoredHall(hall.PlanChannelHallID)["PlanRefs"]));

            // an edited tab asks to save when it closes
            Find<RichTextBox>(item, "richTextBox").Text = "本厅公告";
            var asked = new List<string>();
            // Answering Yes makes the closing handler save before the tab closes. The text asked
            // is collected so it can be checked.
            AnswerQuestion(DialogResult.Yes, asked);
            var tabs = Find<TabControl>(view, "tabControl");
            Call(view, "tabControl_TabPageClosing", tabs, new ClosingTabPageEventArgs(tabs.SelectedTab));
            // The question names the hall whose base data changed.
            Assert.Contains("计划厅计划厅甲基础资料做了修改，是否保存?", asked.Single());
            PumpUntil(() => (string)StoredHall(hall.PlanChannelHallID)["HallProclamation"] == "本厅公告", "saved on close");
        }

        [Fact]
        public void EditorTabsStopAtTheLimitAndExpiredAccountsCannotPublish()
        {
            SignIn("agent3", EnumUserType.Agent, true);
            JoinOwnRoom("三号团队");
            var view = Show(new UCPlanHallManager());
            var tree = Tree(view, "treeViewHallList");
            AddHall(view, "甲厅");
            AddHall(view, "乙厅");
            PumpUntil(() => tree.Nodes.Count == 2, "both halls listed");
            var tabs = Find<TabControl>(view, "tabControl");
            // One editor tab is already open here, so a limit of 1 leaves no room for a second
            // tab.
            JiHuaApp.Cache.MaxOpenTabPageCount = 1;
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[1], MouseButtons.Left, 1, 0, 0));
            // At the limit the click opens nothing; raising the limit to 2 lets the same click
            // open the second hall.
            Assert.Equal(1, tabs.TabCount);
            JiHuaApp.Cache.MaxOpenTabPageCount = 2;
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[1], MouseButtons.Left, 1, 0, 0));
            Assert.Equal(2, tabs.TabCount);
            // clicking an open hall selects its tab, at the limit too
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Left, 1, 0, 0));
            Assert.Equal(2, tabs.TabCount);
            Assert.Equal("甲厅", Editor(view).CurrentHall.PlanChannelHallName);

            // publishes are counted for the day: a manager opened later goes on from the saved counts
            view.RecordPublish(true);
            var later = Show(new UCPlanHallManager());
            Assert.Equal("1", Field<LabelEx>(later, "lbSumPublishCount").Text);
            later.RecordPublish(false);
            Assert.Equal(new[] { "2", "1" }, new[] { Field<LabelEx>(later, "lbSumPublishCount").Text, Field<LabelEx>(later, "lbManualPublishCount").Text });
            // a timer thread's count lets go of the lock without waiting for the busy UI thread, which may want it
            new Thread(() => later.RecordPublish(false)) { IsBackground = true }.Start();
            var end = DateTime.Now.AddSeconds(30);
            // The UI thread sleeps here without pumping. If counting on the other thread waited
            // for the UI thread while holding the lock, the count would never rise and the 30 s
            // deadline would fail the test.
            while (Field<int>(later, "autoPublishCount") < 2)
            {
                Assert.True(DateTime.Now < end, "timed out: the timer thread counts");
                Thread.Sleep(10);
            }
            // recordLock is a static field, so it is read from the type with a null target.
            object recordLock = typeof(UCPlanHallManager).GetField("recordLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The lock must be free once the background count finishes; TryEnter allows 30 s
            // before the test fails.
            Assert.True(Monitor.TryEnter(recordLock, 30000), "the UI thread gets the count lock");
            Monitor.Exit(recordLock);
            // The labels change only once the UI thread pumps again, and the total then reads 3.
            PumpUntil(() => Field<LabelEx>(later, "lbSumPublishCount").Text == "3", "the labels follow");

            // the paid gate: an expired account publishes nothing
            JiHuaApp.Cache.UserInfo.IsExpire = true;
            // The static Publish is called directly for the open hall. RecordPublish only counts,
            // so the store holds no records before this call.
            Call(null, typeof(UCPlanHallManagerItem), "Publish", Editor(view).CurrentHall, "计划内容", true, true);
            Thread.Sleep(300);
            // 300 ms gives an unwanted request time to reach the server; a count of 0 shows that
            // the expired account sent nothing.
            Assert.Equal(0, server.Store.Read(s => s.Records.Count));
        }

        /// <summary>A hall of the signed-in account, created through the back end (setup).</summary>
        private PlanChannelHall CreateHall(string name)
        {
            // The hall is created under the signed-in session and lottery code, without going
            // through any view. A failed reply fails the test with the server's message.
            var reply = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = name, LotteryTypeID = JiHuaApp.Cache.LotteryCode }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            return reply.GetResult<PlanChannelHall>();
        }

        private static List<Member> Rows(Control view)
        {
            return Rows<Member>(view);
        }

        private static List<T> Rows<T>(Control view)
        {
            // OfType drops rows with no bound item, such as the grid's new-row placeholder, and
            // items of other types.
            return Find<DataGridView>(view, "dtGrid").Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<T>().ToList();
        }

        /// <summary>
        /// 刷新, as the user presses it: the member manager reloads members and halls in two requests whose replies
        /// come in either order, so a list built before the halls arrived shows them at the next refresh.
        /// </summary>
        private static void Refresh(UCMemberManager view)
        {
            var grid = Find<DataGridView>(view, "dtGrid");
            // The grid's DataSource is cleared first, so the wait below ends only after the
            // refresh has rebound the grid.
            grid.DataSource = null;
            Click(view, "tmsRefrsh_Click");
            PumpUntil(() => grid.DataSource != null, "the members are listed again");
        }

        private static void Tick(Control view, params string[] userNames)
        {
            // the grid is rebound when a members reply arrives: wait until every row has its member
            var grid = Find<DataGridView>(view, "dtGrid");
            // Rows not yet bound to a Member would make the cast below fail, so the test waits
            // until every row has a member.
            PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().All(r => r.DataBoundItem is Member), "the rows are bound");
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Every row is written: the named users are ticked and all others are unticked, so
                // the rows ticked before are cleared.
                row.Cells["colCheck"].Value = userNames.Contains(((Member)row.DataBoundItem).UserName);
            }
        }

        [Fact]
        public void MemberManagerAssignsHallsAddsRemovesAndMessagesMembers()
        {
            // boss is an OfficeAdmin account; w1 and w2 belong to boss, and w3 belongs to nobody,
            // so only boss, w1 and w2 are listed.
            server.Store.CreateAccount("boss", "pw-boss", "OfficeAdmin", true);
            server.Store.CreateAccount("w1", "pw", "User", true, ownerName: "boss");
            server.Store.CreateAccount("w2", "pw", "User", true, ownerName: "boss");
            server.Store.CreateAccount("w3", "pw", "User", true);
            // boss is paid for 30 days, so the paid-only actions below are allowed.
            server.Store.SetPaid("boss", DateTime.Now.AddDays(30));
            string message;
            Assert.True(JiHuaLogin.Login("boss", "pw-boss", out message), message);
            JoinOwnRoom("部门");
            CreateHall("A厅");
            CreateHall("B厅");
            var view = Show(new UCMemberManager());
            // LoadHallData is called as the main window calls it; the halls arrive in
            // JiHuaApp.Cache.MyHalls.
            view.LoadHallData();
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 2, "the room's halls");
            PumpUntil(() => Rows(view).Count == 3, "the members are listed");
            Assert.Equal(new[] { "boss", "w1", "w2" }, Rows(view).Select(m => m.UserName).OrderBy(n => n));

            // 分配大厅 to one ticked member; two ticked is refused without a dialog
            Tick(view, "w1", "w2");
            // With two members ticked the handler opens no dialog. No timer is armed, so a modal
            // dialog here would block the test.
            Click(view, "tsmAssign_Click");
            Assert.Empty(Application.OpenForms.OfType<FormAssignHalls>());
            Tick(view, "w1");
            WhenDialog<FormAssignHalls>(d => true, d =>
            {
                // Index 0 is A厅, the first hall created; index 1 below is B厅.
                Find<CheckedListBox>(d, "chkHalls").SetItemChecked(0, true);
                Find<Button>(d, "btnOk").PerformClick();
            });
            Click(view, "tsmAssign_Click");
            // The cache is reloaded after the assignment; refreshing afterwards makes the member
            // rows show the hall names.
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Any(h => h.UserRefs.Count == 1), "halls reloaded");
            Refresh(view);
            PumpUntil(() => Rows(view).Any(m => m.UserName == "w1" && m.PlanHallNames == "A厅"), "w1 manages A厅");

            // 取消大厅管理
            Tick(view, "w1");
            Click(view, "tsmRemoveAssign_Click");
            // Once every hall's UserRefs is empty, w1's hall names are expected to be an empty
            // string, not null.
            PumpUntil(() => JiHuaApp.Cache.MyHalls.All(h => h.UserRefs.Count == 0), "halls reloaded");
            Refresh(view);
            PumpUntil(() => Rows(view).Any(m => m.UserName == "w1" && m.PlanHallNames == ""), "w1 manages no hall");

            // 添加成员 w3 into B厅, 移除成员 w2
            WhenDialog<FormAssignHalls>(d => true, d =>
            {
                // The member is added by name, together with the halls ticked in the same dialog.
                Find<Control>(d, "txtUserName").Text = "w3";
                Find<CheckedListBox>(d, "chkHalls").SetItemChecked(1, true);
                Find<Button>(d, "btnOk").PerformClick();
            });
            Click(view, "tsmAddMember_Click");
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Any(h => h.UserRefs.Count == 1), "halls reloaded");
            Refresh(view);
            PumpUntil(() => Rows(view).Any(m => m.UserName == "w3" && m.PlanHallNames == "B厅"), "w3 is added");
            // with the last row current: the shorter list that comes back is listed, on 刷新 too
            Tick(view, "w2");
            var grid = Find<DataGridView>(view, "dtGrid");
            // The current cell is put on the last row, so the grid shrinking after the removal has
            // to cope with a current row that is about to vanish.
            grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells["colUserName"];
            Click(view, "tsmRemoveUser_Click");
            PumpUntil(() => Rows(view).All(m => m.UserName != "w2"), "w2 is removed");
            Refresh(view);
            // w2 is gone from both the reply that is applied right away and the list reloaded by
            // the refresh.
            Assert.Equal("boss,w1,w3", string.Join(",", Rows(view).Select(m => m.UserName).OrderBy(n => n)));

            // 发送消息 to the ticked member: the dialog opens with w1 ticked
            Tick(view, "w1");
            List<string> ticked = null;
            WhenDialog<FormMessageSend>(d => true, d =>
            {
                // The dialog's own grid is read before sending, to check that the ticks carried
                // over from the manager.
                ticked = Rows(d).Where(m => m.IsCheck).Select(m => m.UserName).ToList();
                Find<Control>(d, "txtSessionName").Text = "周报";
                Find<RichTextBox>(d, "rtxtMessage").Text = "本周计划已发布";
                // btnSend is found only as a Control, so it is pressed through its protected
                // OnClick.
                Press(Find<Control>(d, "btnSend"));
            });
            Click(view, "tsmSend_Click");
            Assert.Equal(new[] { "w1" }, ticked);
            var session = server.Store.Read(s => s.MessageSessions.Single());
            Assert.Equal("周报", session.SessionName);
            Assert.Equal("本周计划已发布", session.Messages.Single().Message);
            // The stored session includes the sender as well as the ticked member.
            Assert.Equal(new[] { "boss", "w1" }, session.UserRefs.Select(r => r.DisplayName).OrderBy(n => n));

            // a ticked hall member that the dialog's list lacks (as for a system hall's) is added to it, ticked
            var listed = new System.ComponentModel.BindingList<Member>();
            // The helper receives an empty list and a ticked member known only by UserID. It fills
            // in name and halls from the cached data and adds the member as ticked.
            IMCpCommonHelper.UpdateMemberCheckedInfo(listed, new List<Member> { new Member { UserID = Rows(view).Single(m => m.UserName == "w3").UserID } });
            Assert.Equal("w3|B厅|True", string.Join(",", listed.Select(m => m.UserName + "|" + m.PlanHallNames + "|" + m.IsCheck)));
        }

        private static void Press(Control button)
        {
            // OnClick is protected on Control, so reflection raises Click for any control type,
            // including ones that are not Buttons.
            button.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void MessageBoxComposesFetchesNewMessagesSendsCachesAndDeletes()
        {
            server.Store.CreateAccount("boss", "pw-boss", "OfficeAdmin", true);
            var w1 = server.Store.CreateAccount("w1", "pw", "User", true, ownerName: "boss");
            server.Store.SetPaid("boss", DateTime.Now.AddDays(30));
            string message;
            Assert.True(JiHuaLogin.Login("boss", "pw-boss", out message), message);
            // The send dialog lists JiHuaApp.Cache.MyMembers, so it is loaded from the server
            // before the box is shown.
            JiHuaApp.Cache.MyMembers = Proxy.CustomService("GetOfficeMemberAndHalls", "", null, null, false).GetResult<List<Norlanex.Lottery.Module.User>>();
            var view = Show(new UCMessageBox());
            var transcript = Find<RichTextBox>(view, "rtxtMessage");
            // The transcript becomes visible once the first fetch is answered; no sessions exist
            // yet.
            PumpUntil(() => transcript.Visible, "the first fetch is answered");
            Assert.Empty(Rows<MessageSession>(view));

            // 新建: nobody ticked is refused in the dialog, then it goes to the ticked member
            string refused = null;
            WhenDialog<FormMessageSend>(d => true, d =>
            {
                Find<Control>(d, "txtSessionName").Text = "周会";
                Find<RichTextBox>(d, "rtxtMessage").Text = "周五开会";
                // The first press, with nobody ticked, leaves the dialog open with the refusal in
                // lbRemind; ticking w1 and pressing again sends the message.
                Press(Find<Control>(d, "btnSend"));
                refused = Find<Control>(d, "lbRemind").Text;
                Tick(d, "w1");
                Press(Find<Control>(d, "btnSend"));
            });
            Click(view, "tsmAdd_Click");
            Assert.Equal("没有选择发送用户", refused);
            PumpUntil(() => Rows<MessageSession>(view).Count == 1 && transcript.Text.Contains("周五开会"), "the new session is fetched");
            Assert.Equal("当前聊天对象 周会", Find<Control>(view, "lbMessageTitle").Text);

            // the other member answers; only the new message is fetched and shown after the earlier one
            server.Store.Write(s =>
            {
                var session = s.MessageSessions.Single();
                // The message is inserted at index 0, because stored messages are newest first, as
                // the cached order below also shows.
                session.Messages.Insert(0, new MessageDetail { DetailID = s.NewId(), SessionID = session.SessionID, SenderID = w1.UserID, DisplayName = "w1", Message = "收到", CreateTime = DateTime.Now });
                return session;
            });
            Click(view, "tmsRefrsh_Click");
            PumpUntil(() => transcript.Text.Contains("收到"), "the answer is fetched");
            // The transcript shows oldest first, so the earlier message appears before the reply
            // even though the store holds them the other way round.
            Assert.True(transcript.Text.IndexOf("周五开会") < transcript.Text.IndexOf("收到"));

            // 发送 in the open session
            Find<RichTextBox>(view, "rtxtMyMessage").Text = "好的";
            Click(view, "btnSend_Click");
            PumpUntil(() => transcript.Text.Contains("好的"), "the sent message is shown");
            // The store holds three messages; the input box is cleared after sending.
            Assert.Equal(3, server.Store.Read(s => s.MessageSessions.Single().Messages.Count));
            Assert.Equal("", Find<RichTextBox>(view, "rtxtMyMessage").Text);

            // a new box starts from the local cache (the main window stays, as FormMain does when it swaps views)
            view.Dispose();
            var again = new UCMessageBox();
            // The constructor reads the cache before the view is shown. The cache holds all three
            // messages, newest first.
            var cached = Field<List<MessageSession>>(again, "allmessageSessions");
            Assert.Equal(new[] { "好的", "收到", "周五开会" }, cached.Single().Messages.Select(m => m.Message));
            Assert.Equal("周会", cached.Single().SessionName);
            Show(again);
            // The cached session is listed once the view is shown.
            PumpUntil(() => Rows<MessageSession>(again).Count == 1, "the cached session is listed");

            // 删除
            Click(again, "tsmRemove_Click");
            // Deleting the only session leaves the title showing the no-session text.
            PumpUntil(() => Rows<MessageSession>(again).Count == 0, "the session is deleted");
            Assert.Equal("暂无聊天会话", Find<Control>(again, "lbMessageTitle").Text);
        }

        private PlanChannelHallRecord Publish(int hallId, string content)
        {
            // The record is posted directly through PlanChannelHallRecordV5 for a given hall with
            // the signed-in lottery code, as a published plan would be.
            var reply = Proxy.CustomService("PlanChannelHallRecordV5", new PlanChannelHallRecord { PlanChannelHallID = hallId, RecordContent = content, LotteryTypeID = JiHuaApp.Cache.LotteryCode }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            return reply.GetResult<PlanChannelHallRecord>();
        }

        private static UCPlanHallItem OpenHall(UCPlanHall view)
        {
            // Each viewer tab holds its UCPlanHallItem as its first control.
            return (UCPlanHallItem)Find<TabControl>(view, "tabControl").SelectedTab.Controls[0];
        }

        [Fact]
        public void PlanHallViewerGroupsHallsOpensTabsPollsRecordsAndKeepsACache()
        {
            // the expert (room owner) makes a user hall and a system hall and publishes in both
            SignIn("expert", EnumUserType.Host, true);
            JoinOwnRoom("专家团队");
            var userHall = CreateHall("专家甲厅");
            // The system hall is created with no lottery code, unlike CreateHall.
            var sysHall = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = "系统乙厅", PlanChannelHallType = PlanChannelHallType.SystemHall }, null, null, false).GetResult<PlanChannelHall>();
            Publish(userHall.PlanChannelHallID, "第一期 计划A");
            Publish(userHall.PlanChannelHallID, "第二期 计划B");
            Publish(sysHall.PlanChannelHallID, "系统计划");

            // a member of the team opens the viewer
            SignIn("member", EnumUserType.Host, true, "expert");
            StartIm();
            PumpUntil(() => App.Room != null, "the member is in the expert's team");
            LoadDraws(25);
            // A limit of 1 leaves room only for the tab the viewer opens for the first hall.
            JiHuaApp.Cache.MaxOpenTabPageCount = 1;
            var view = Show(new UCPlanHall());
            var tree = Tree(view, "treeViewHallList");
            var tabs = Find<TabControl>(view, "tabControl");
            PumpUntil(() => tree.Nodes.Count == 2 && tabs.TabCount == 1, "the halls are grouped and the first is opened");
            // Halls are grouped under two parent nodes, with system halls first, and each hall is
            // labelled name(id).
            Assert.Equal(new[] { "系统大厅", "专家建立的大厅" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("系统乙厅(" + sysHall.PlanChannelHallID + ")", tree.Nodes[0].Nodes[0].Text);
            var first = OpenHall(view);
            Assert.Equal(userHall.PlanChannelHallID, first.PlanChannelHallID);
            // A new tab shows only the newest record, so the older record in the same hall is not
            // held.
            PumpUntil(() => Find<RichTextBox>(first, "txtPlanResult").Text == "第二期 计划B", "the newest record is shown");
            Assert.Single(first.Records);

            // the tab limit, then the second hall
            var sysNode = tree.Nodes[0].Nodes[0];
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(sysNode, MouseButtons.Left, 1, 0, 0));
            // The click is refused at the limit; raising the limit to 5 lets the same click open
            // the system hall.
            Assert.Equal(1, tabs.TabCount);
            JiHuaApp.Cache.MaxOpenTabPageCount = 5;
            Call(view, "treeViewHallList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(sysNode, MouseButtons.Left, 1, 0, 0));
            var second = OpenHall(view);
            Assert.Equal(sysHall.PlanChannelHallID, second.PlanChannelHallID);
            PumpUntil(() => Find<RichTextBox>(second, "txtPlanResult").Text == "系统计划", "the system hall's record");
            // A system hall hides the member panel.
            Assert.False(Find<Control>(second, "panelHallMember").Visible, "a system hall shows no members");

            // a new record reaches the open tab at the next poll (the 30 s timer's LoadRecord)
            server.Store.Write(st =>
            {
                st.Records.Add(new BackEndRecord { RecordID = st.NewId(), PlanChannelHallID = userHall.PlanChannelHallID, RecordContent = "第三期 计划C", CreateUserID = userHall.CreateUserID, CreateTime = DateTime.Now });
                return 0;
            });
            int read = first.TodayReadCount;
            // LoadRecord is called directly instead of waiting for the 30 s timer. The new record
            // replaces the one shown, and the read count rises by exactly 1.
            view.LoadRecord();
            PumpUntil(() => Find<RichTextBox>(first, "txtPlanResult").Text == "第三期 计划C", "the new record is shown");
            Assert.Equal(read + 1, first.TodayReadCount);

            // the history tab lists the draws held, newest first
            var grid = Find<DataGridView>(view, "dtGrid");
            // The history grid lists all 25 draws loaded, newest first, the same order as
            // HistoryStages.
            Assert.Equal(25, grid.Rows.Count);
            Assert.Equal(JiHuaApp.Cache.HistoryStages[0].FullStageNumber, ((PlanComputeStage)grid.Rows[0].DataBoundItem).FullStageNumber);

            // the per-hall cache: a new tab of the hall starts from the record held
            var again = new UCPlanHallItem();
            // A new item for the same hall starts from the per-hall cache: the latest record and
            // the same read count, with no request.
            again.Init(userHall);
            Assert.Equal("第三期 计划C", again.Records.Single().RecordContent);
            Assert.Equal(first.TodayReadCount, again.TodayReadCount);

            // a hall its creator closed goes away with its tab
            JiHuaApp.Cache.MyHalls = JiHuaApp.Cache.MyHalls.Where(h => h.PlanChannelHallID != sysHall.PlanChannelHallID).ToList();
            // Removing the system hall from MyHalls and calling UpdateHalls drops its group node
            // and closes its tab.
            view.UpdateHalls();
            Assert.Equal(new[] { "专家建立的大厅" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(1, tabs.TabCount);

            // the manager lists only the user's own halls: none for the member
            host.Dispose();
            var manager = Show(new UCPlanHallManager());
            PumpUntil(() => Field<LabelEx>(manager, "lbEmptyRemind")?.Visible == true, "no own hall");
            Assert.Empty(Tree(manager, "treeViewHallList").Nodes);
        }

        [Fact]
        public void PlanHallViewerOutsideARoomLetsTheHallsBeRefreshed()
        {
            SignIn("loner", EnumUserType.Host, true);
            // App.Stop is static, so it is called with a null target, which leaves the account
            // outside any room.
            Call(null, typeof(App), "Stop");
            var view = Show(new UCPlanHall());
            var sent = new List<string>();
            EventHandler<AppEventArgs> seen = (o, e) => sent.Add(e.MessString);
            // The handler is removed in finally, because ProcessMessage lives on the shared cache
            // and would otherwise keep receiving messages in later tests.
            JiHuaApp.Cache.ProcessMessage += seen;
            try
            {
                Call(view, "tsmRefrsh_Click", null, EventArgs.Empty);
                Assert.Contains("刷新大厅时重置", sent);
            }
            finally
            {
                JiHuaApp.Cache.ProcessMessage -= seen;
            }
        }

        /// <summary>A click on the grid's cell, as the grid raises it.</summary>
        private static void ClickCell(Control view, string column, int row)
        {
            var grid = Find<DataGridView>(view, "dtGrid");
            // The event arguments carry the column's index, the row, and a left single click at
            // local point (5, 5).
            Call(view, "dtGrid_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(grid.Columns[column].Index, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
        }

        [Fact]
        public void ApplyRecordsListAcceptBehindThePaidGateDeleteAndSearchATeam()
        {
            SignIn("boss", EnumUserType.Host, true);
            JoinOwnRoom("老板团队");
            // The room code is kept for the team search at the end.
            string roomCode = App.Room.RoomCode;
            server.Store.CreateAccount("joiner", "pw-joiner", EnumUserType.Host, true);
            // The invitation from boss to joiner is stored as waiting, state "S".
            server.Store.AddApply("boss", "joiner", "邀请您加入老板团队");
            string message;
            Assert.True(JiHuaLogin.Login("joiner", "pw-joiner", out message), message);
            // The IM is signed in again as joiner, replacing the boss's session.
            StartIm();
            var view = Show(new UCApplyRecord());
            PumpUntil(() => Rows<HallApply>(view).Count == 1, "the invitation is listed");
            Assert.Equal("邀请您加入老板团队", Rows<HallApply>(view)[0].Remark);

            // unpaid: the quota (ServiceState) is 0, the accept is refused before any request
            ClickCell(view, "colProcess", 0);
            // The accept is refused on the client, so no state change can appear; 300 ms lets a
            // request that was sent anyway arrive before the check.
            Thread.Sleep(300);
            Assert.Equal("S", server.Store.Read(st => st.Applies.Single().ApplyState));

            // paid by the stand-in's own call, signed in again: accepted
            server.Store.SetPaid("joiner", DateTime.Now.AddDays(30));
            // Signing in again is what picks up the new paid state; the same click then accepts
            // the invitation.
            Assert.True(JiHuaLogin.Login("joiner", "pw-joiner", out message), message);
            ClickCell(view, "colProcess", 0);
            PumpUntil(() => Rows<HallApply>(view).Single().ApplyState == "A", "the invitation is accepted");
            // Accepting makes boss the joiner's owner in the store.
            Assert.Equal("boss", server.Store.Read(st => st.FindAccount(st.FindAccount("joiner").OwnerID).UserName));

            // the "ApplyRecord" message fills the list (FormMain calls SetData)
            view.SetData(new List<HallApply>());
            PumpUntil(() => Rows<HallApply>(view).Count == 0, "the list is replaced");

            // 申请加入聊天室 opens the team search, which finds the team by its number
            string found = null;
            WhenDialog<FormHallSearch>(d => true, d =>
            {
                Find<Control>(d, "txtHallNumber").Text = roomCode;
                Press(Find<Control>(d, "btnSearch"));
                // The search result arrives asynchronously, so the inner timer waits for lbDes to
                // show text, then closes the dialog.
                WhenDialog<FormHallSearch>(x => Find<Control>(x, "lbDes").Text.Length > 0, x =>
                {
                    found = Find<Control>(x, "lbDes").Text;
                    x.Close();
                });
            });
            Click(view, "tsmAdd_Click");
            Assert.Contains("老板团队", found);
        }

        [Fact]
        public void ApplyRecordsOfAnHAccountDeleteOnlyWaitingApplies()
        {
            server.Store.CreateAccount("owner", "pw", EnumUserType.Host, true);
            // "H" is passed as the user type here.
            SignIn("applicant", "H", true);
            server.Store.AddApply("applicant", "owner", "申请加入");
            var accepted = server.Store.AddApply("applicant", "owner", "再次申请");
            // The second apply is marked accepted ("A") directly in the store, leaving one waiting
            // and one handled apply.
            server.Store.Write(st => st.Applies.Single(a => a.ApplyID == accepted.ApplyID).ApplyState = "A");
            var view = Show(new UCApplyRecord());
            var grid = Find<DataGridView>(view, "dtGrid");
            PumpUntil(() => Rows<HallApply>(view).Count == 2, "the applies are listed");

            // a handled apply among the selection: nothing is deleted
            grid.SelectAll();
            Click(view, "tsmDelete_Click");
            Thread.Sleep(300);
            Assert.Equal(2, server.Store.Read(st => st.Applies.Count));

            grid.ClearSelection();
            // Only the waiting row is selected; deleting it leaves the accepted apply alone in the
            // store.
            grid.Rows.Cast<DataGridViewRow>().Single(r => ((HallApply)r.DataBoundItem).ApplyState == "S").Selected = true;
            Click(view, "tsmDelete_Click");
            PumpUntil(() => Rows<HallApply>(view).Count == 1, "the waiting apply is deleted");
            Assert.Equal("A", server.Store.Read(st => st.Applies.Single().ApplyState));
        }

        [Fact]
        public void EditorAddsAndRemovesHallMembers()
        {
            // "3" is passed as the user type here.
            SignIn("keeper", "3", true);
            server.Store.CreateAccount("w9", "pw", EnumUserType.Host, true);
            JoinOwnRoom("四号团队");
            var hall = CreateHall("会员厅");
            var view = Show(new UCPlanHallManager());
            // With exactly one hall, the manager opens that hall's editor itself.
            PumpUntil(() => Find<TabControl>(view, "tabControl").TabCount == 1, "the hall's editor opens");
            var item = Editor(view);
            var members = Find<TreeView>(item, "treeViewMember");

            WhenDialog<FormAssignHalls>(d => true, d =>
            {
                Find<Control>(d, "txtUserName").Text = "w9";
                Find<Button>(d, "btnOk").PerformClick();
            });
            Click(item, "tsmAddMember_Click");
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Single().UserRefs.Count == 1, "the member is in the hall");
            // the editor's own tree follows when the manager refreshes (FormMain's "RefreshData" message)
            view.RefreshData();
            PumpUntil(() => members.Nodes.Count == 1, "the member is listed");
            Assert.Equal("w9", members.Nodes[0].Text);

            // nothing selected: no request
            members.SelectedNode = null;
            Click(item, "tmsDeleteMember_Click");
            Thread.Sleep(300);
            Assert.Single(ArrayOf(StoredHall(hall.PlanChannelHallID)["UserRefs"]));
            members.SelectedNode = members.Nodes[0];
            Click(item, "tmsDeleteMember_Click");
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Single().UserRefs.Count == 0, "the member is removed");
            Assert.Empty(ArrayOf(StoredHall(hall.PlanChannelHallID)["UserRefs"]));
        }

        [Fact]
        public void EditorShowsTheHallsStageCountKeepsTypedTimesAndComputesAPopularityPlan()
        {
            SignIn("agent6", EnumUserType.Agent, true, lotteryCode: LotteryInfo.ShortNameCode.CQSSC);
            LoadDraws(60);
            // The editor is shown alone, without a manager or a room, and initialised directly
            // with a hall built in memory.
            var item = Show(new UCPlanHallManagerItem());
            var planRef = new PlanChannelHallRef { RefID = 1, PlanChannelName = "人气计划", PlanComputeType = "人气", PlanComputePosition = "万位", ResultNumberCount = 2, StageRangeCount = 3, Expression = "F0+F1", IsCheck = "Y", LastBeginStageNumber = "5" };
            var hall = new PlanChannelHall { PlanChannelHallName = "参数厅", LastStageCount = 40, OnceDisplayNumber = 5, PlanRefs = new List<PlanChannelHallRef> { planRef } };
            item.Init(hall);
            // txtOther shows the hall's LastStageCount.
            Assert.Equal("40", Find<Control>(item, "txtOther").Text);
            Find<Control>(item, "txtAutoOpenTime").Text = "08:30";
            // The typed time is accepted on LostFocus. SetUIValueToEntity then copies the controls
            // back into the hall, giving today at 08:30 and an unchanged 40.
            Call(item, "txtAutoOpenTime_LostFocus", null, EventArgs.Empty);
            Call(item, "SetUIValueToEntity");
            Assert.Equal(40, hall.LastStageCount);
            Assert.Equal(DateTime.Today.AddHours(8).AddMinutes(30), hall.AutoOpenTime);

            // a popularity plan keeps no item: the plan's begin stage stays as stored
            var results = UCPlanHallManagerItem.ComputePlan(hall, hall.PlanRefs, new System.Text.StringBuilder(), new System.Text.StringBuilder(), 40);
            Assert.Empty(results.Single().Items);
        }

        [Fact]
        public void AHostsAutoPublishTimerStopsWithTheManager()
        {
            SignIn("host6", EnumUserType.Host, true);
            JoinOwnRoom("六号团队");
            LoadDraws(30);
            var hall = CreateHall("自动厅");
            // Strategy "5" is saved on the server before the manager opens, so the manager finds
            // an auto-publishing hall with a ticked plan.
            hall.PlanPublishStrategy = "5";
            Assert.True(Proxy.CustomService("UpdateCPPlanHall", hall, null, null, false).Result.Success);
            var planRef = new PlanChannelHallRef { PlanChannelHallID = hall.PlanChannelHallID, PlanChannelName = "万位", PlanComputeType = "定位", PlanComputePosition = "第1位", ResultNumberCount = 2, StageRangeCount = 3, Expression = "F0+F1", IsCheck = "Y" };
            Assert.True(Proxy.CustomService("AddCPHallRef", planRef, null, null, false).Result.Success);
            var view = Show(new UCPlanHallManager());
            // The manager starts fiveMinuteTimer once it has loaded such a hall.
            PumpUntil(() => Field<System.Threading.Timer>(view, "fiveMinuteTimer") != null, "the five-minute timer runs");
            // Disposing the host disposes the manager with it, which is expected to clear the
            // timer field.
            host.Dispose();
            Assert.Null(Field<System.Threading.Timer>(view, "fiveMinuteTimer"));
        }

        [Fact]
        public void ManagerIsLockedForAnExpiredAccountAndForTrialUse()
        {
            // The account is created unpaid, so the manager disables itself once the user's state
            // is known.
            SignIn("late", EnumUserType.Agent, false);
            JoinOwnRoom("五号团队");
            var view = Show(new UCPlanHallManager());
            PumpUntil(() => !view.Enabled, "an expired account's manager is disabled");
            host.Dispose();

            // Changing the user type to Guest locks the next manager, and its reminder names the
            // client type to sign in with.
            JiHuaApp.Cache.UserType = EnumUserType.Guest;
            view = Show(new UCPlanHallManager());
            PumpUntil(() => !view.Enabled, "trial use is locked");
            Assert.Equal("当前界面已锁定,请使用" + JiHuaApp.Cache.getClientTypeName() + "登录后使用!", Field<LabelEx>(view, "lbEmptyRemind").Text);
        }
    }
}

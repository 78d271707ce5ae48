/*
 * UI integration tests for the home console views, each run against an in-process back-end server,
 * IM server and image server, with its own copy of the SQLite database in a fresh temporary
 * folder. The constructor points process-wide statics (cache root, connection strings, proxy
 * address, IM endpoints, main form) at these servers and at a shown host form. Dispose stops
 * everything and restores or clears those statics, so the next test starts from the same state. A
 * test signs in through SignIn, adds other IM users as separate ImSession objects, places views on
 * the host with Show, drives private handlers through Call, and waits with PumpUntil for state
 * that the message loop fills in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using JiHuaStubs.IM;
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.SqliteHelper;
using NorlaNex.Suit.IM;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.CpCommon;
using Xunit;
using static JiHuaClient.Tests.TestUi;
using Message = NorlaNex.Suit.IM.Core.Protocol.Message;

namespace JiHuaClient.Tests
{
    /// <summary>The home console's views run alone: they use the IM client, JiHuaApp.Cache and the Proxy, all process-wide.</summary>
    [CollectionDefinition("H2Console", DisableParallelization = true)]
    public class H2ConsoleCollection
    {
    }

    /// <summary>
    /// The home console (UCConsolePlatform and its panels, FormHallSearch, FormPublishPlan) over the back-end, IM
    /// and QQ stand-ins started in-process, with an account signed in through the product's sign-in.
    /// </summary>
    [Collection("H2Console")]
    public class H2ConsoleTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance (the "N" format gives 32 hex digits without hyphens), so
        /// databases, cache files and uploads from different runs do not meet.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-h2-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;
        private readonly ImServer im;
        private readonly ImImageServer images;
        private readonly Form host;
        /// <summary>
        /// Sessions opened by OtherSession; Dispose stops each one.
        /// </summary>
        private readonly List<ImSession> others = new List<ImSession>();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value from
        /// before the test; Dispose writes it back.
        /// </summary>
        private readonly string oldRoot = CoreCache.Instance.RootPath;
        private readonly string oldConnect = SqliteDbFactory.ConnectString;
        /// <summary>
        /// The IM main window that IMHelper.Start creates, read by reflection in SignIn; it stays
        /// null in tests that never sign in, and Dispose skips it then.
        /// </summary>
        private NorlaNex.Suit.IM.FormMain imWindow;

        /// <summary>
        /// The order matters: the database and connection strings must be set before any data
        /// access, and the servers must be started before their URL and endpoints are published to
        /// Proxy and Global.
        /// </summary>
        public H2ConsoleTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Data"));
            string db = Path.Combine(folder, "Data", "user.s3db");
            // The test database is a copy of src.s3db from the output folder, so a test's writes
            // (favourites, settings, room messages) never reach the source file.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), db);
            // Cache files such as the per-day "PlanResult.xml" files land under the temporary
            // folder, which is where the plan tests search for them.
            CoreCache.Instance.RootPath = folder;
            // A null argument falls back to ConnectString as it is when the factory is called, so
            // the assignment on the next line also takes effect for these factories.
            DataAccessBase.FuncDbFactory = s => new SqliteDbFactory(s ?? SqliteDbFactory.ConnectString);
            SqliteDbFactory.ConnectString = "Data Source=" + db;
            // The IM library reads the same database file.
            NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.connectionString = SqliteDbFactory.ConnectString;
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            Proxy.BaseAddress = server.Url;
            // No session from an earlier test is carried into the first call.
            Proxy.SessionID = null;
            // The IM server is built over the back-end store, so accounts created there through
            // CreateAccount are known to the IM server as well.
            im = ImBackEnd.CreateServer(server.Store);
            // Start returns the listening endpoint; both the program's IM client and every
            // ImSession connect to Global.ServerEP.
            Global.ServerEP = im.Start();
            images = new ImImageServer();
            Global.ImageServerEP = images.Start();
            Global.PictureFolder = Path.Combine(folder, "pictures");
            // Run before any view exists, so handlers left by controls of an earlier test class
            // are removed too.
            DropHandlersOfDisposedViews();
            // Manual placement with a fixed size leaves room for the docked views that Show adds.
            host = new Form { Width = 1040, Height = 640, StartPosition = FormStartPosition.Manual };
            host.Show();
            JiHuaApp.Cache.MainForm = host;
            // Empty lists let the tests count only what they load, for example MyHalls.Count
            // reaching 4.
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
        }

        /// <summary>
        /// Windows and sessions are closed first so that no IM traffic reaches a view or a session
        /// while the servers shut down.
        /// </summary>
        public void Dispose()
        {
            if (imWindow != null)
            {
                imWindow.Close();
                imWindow.Dispose();
            }
            foreach (var s in others)
            {
                s.Stop();
            }
            // Disposing the host also disposes every view Show added to it.
            host.Dispose();
            // Disposed views stay in App's static events until removed here.
            DropHandlersOfDisposedViews();
            ResetImRights();
            App.AppMainFrom = null;
            JiHuaApp.Cache.MainForm = null;
            JiHuaApp.Cache.UserInfo = null;
            JiHuaApp.Cache.UserID = 0;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            JiHuaApp.Cache.LastStage = null;
            Proxy.SessionID = null;
            // The servers are disposed only after the client-side state that points at them has
            // been cleared.
            im.Dispose();
            images.Dispose();
            server.Dispose();
            CoreCache.Instance.RootPath = oldRoot;
            SqliteDbFactory.ConnectString = oldConnect;
            // Cleared rather than restored, because only ConnectString was captured at
            // construction.
            NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.connectionString = null;
            // The snapshot (ToList) is needed because disposing a form removes it from OpenForms
            // during the enumeration; this catches dialogs and record windows opened by the code
            // under test.
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != host).ToList())
            {
                f.Dispose();
            }
            // Recursive delete; an IOException (for example a file still held open) leaves the
            // folder behind without failing the test.
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The views subscribe to the IM client's static events and never leave (the program keeps them for its
        /// lifetime); after a test their handlers are taken off so that the next test's views get the events.
        /// </summary>
        private static void DropHandlersOfDisposedViews()
        {
            // Event backing fields on App are non-public statics holding a multicast delegate; any
            // other field casts to null and is skipped.
            foreach (var field in typeof(App).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
            {
                var handlers = field.GetValue(null) as Delegate;
                if (handlers == null)
                {
                    continue;
                }
                // GetInvocationList returns a snapshot array, so replacing handlers inside the
                // loop does not disturb the iteration.
                foreach (var d in handlers.GetInvocationList())
                {
                    // Only handlers whose target is a control are removed; static handlers have a
                    // null target and remain subscribed.
                    if (d.Target is Control)
                    {
                        handlers = Delegate.Remove(handlers, d);
                    }
                }
                // Writes back the shortened list, which is null when every handler belonged to a
                // control.
                field.SetValue(null, handlers);
            }
        }

        /// <summary>IMHelper.Start writes the IM rights of the signed-in type into the process-wide table; the next test starts clean.</summary>
        private static void ResetImRights()
        {
            // Each of the four permission tables keeps its entries in a private "items" dictionary
            // and a private "NoPermission" field, both reset here.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            foreach (var items in new[] { App.Permission.Common, App.Permission.User, App.Permission.Group, App.Permission.Room })
            {
                ((Dictionary<string, bool>)typeof(PermissionItems).GetField("items", flags).GetValue(items)).Clear();
                typeof(PermissionItems).GetField("NoPermission", flags).SetValue(items, null);
            }
        }

        /// <summary>
        /// GetField with Instance does not return private fields declared on a base class, so the
        /// loop walks up BaseType until the declaring type is found and then reads the value from
        /// the target.
        /// </summary>
        private static object Field(object target, string name)
        {
            var t = target.GetType();
            while (t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) == null)
            {
                t = t.BaseType;
            }
            return t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Creates the account on the stand-in, signs in through the product's sign-in and starts the program's IM session.</summary>
        private BackEndAccount SignIn(string name, string type, string owner = null, bool paid = false, bool agentEdition = true)
        {
            // Every account here signs in with lottery "CQSSC"; rights are cleared after the
            // sign-in and before IMHelper.Start, which writes the rights of the new account type
            // into the tables.
            var account = TestUi.SignIn(server, name, type, agentEdition, paid, "CQSSC", owner);
            ResetImRights();
            IMHelper.Start();
            // The window is held in a private static field; it is kept so that Dispose can close
            // it.
            imWindow = (NorlaNex.Suit.IM.FormMain)typeof(IMHelper).GetField("imMainForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // The wait covers the IM connection and the user information, which arrive
            // asynchronously after Start returns.
            PumpUntil(() => App.Session != null && App.Session.Connected && App.UserInfo != null, name + " signs in to the IM");
            return account;
        }

        /// <summary>Answers the next modal dialog of type T (opened by the code under test) with the given action.</summary>
        private static System.Windows.Forms.Timer Answer<T>(Action<T> answer) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal dialog's own loop, so the answer runs while the code that opened the
            // dialog is still blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // The timer stops before the answer runs, so the answer is applied only once
                    // even if it pumps messages or leaves the form open.
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Another user of the IM stand-in (a separate session, as on another computer).</summary>
        private ImSession OtherUser(string name, string type, string owner = null)
        {
            // The password is always "pw-" plus the name, which is how tests that sign in through
            // JiHuaLogin.Login build it.
            return OtherSession(server.Store.CreateAccount(name, "pw-" + name, type, true, "ssc", "CQSSC", owner));
        }

        private ImSession OtherSession(BackEndAccount account)
        {
            string name = account.UserName;
            // The session record is written straight into the back-end store, so the IM server
            // accepts this SessionID without a sign-in through the client.
            string sid = server.Store.Write(st =>
            {
                var x = new BackEndSession { SessionID = Guid.NewGuid().ToString("N"), UserID = account.UserID, LoginTime = DateTime.Now };
                st.Sessions.Add(x);
                return x.SessionID;
            });
            var session = new ImSession { UserID = account.UserID, UserName = name, SessionID = sid, ServerEP = Global.ServerEP };
            // Recorded before Start, so Dispose stops the session even if the wait below times
            // out.
            others.Add(session);
            session.Start();
            PumpUntil(() => session.Connected, name + " signs in");
            return session;
        }

        /// <summary>The signed-in user creates a team through FormHallSearch in create mode.</summary>
        private void CreateTeam(string name)
        {
            // The true argument opens the form in create mode, where txtHallNumber takes the team
            // name; the form is disposed once the click returns, and the team arrives later
            // through the IM client.
            using (var form = new FormHallSearch(true))
            {
                form.Show(host);
                Find<Control>(form, "txtHallNumber").Text = name;
                Find<Button>(form, "btnAdd").PerformClick();
            }
            PumpUntil(() => App.Room != null, "team created");
        }

        private T Show<T>(T view) where T : Control
        {
            // The host is already shown, so adding the view creates its handle; DoEvents then lets
            // Load and any queued invocations run before the view is used.
            host.Controls.Add(view);
            PumpUntil(() => view.IsHandleCreated, "view shown");
            Application.DoEvents();
            return view;
        }

        /// <summary>Creates a hall of the signed-in user on the back end (as FormHallRename does).</summary>
        private static void AddHall(string name)
        {
            // Sent through the signed-in proxy session, so the hall belongs to whoever last signed
            // in; the assertion carries the server's message on failure.
            var reply = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = name, LotteryTypeID = "CQSSC" }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
        }

        /// <summary>A hall of the signed-in user with one checked plan over the first digit (auto-publish "N" unless asked, as the hall editor saves it).</summary>
        private static int AddPlannedHall(string name, string autoPublish = "N", string strategy = null)
        {
            // The remind message "仅供参考" and separator "----" are the texts that later tests look
            // for in the shown plan.
            var reply = Proxy.CustomService("AddCPPlanHall", new PlanChannelHall { PlanChannelHallName = name, LotteryTypeID = "CQSSC", LastStageCount = 20, OnceDisplayNumber = 5, PlanSeparator = "----", PlanRemindMessage = "仅供参考", IsOpenAutoPublish = autoPublish, PlanPublishStrategy = strategy }, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            // The back end returns the new hall's ID as a string under the key "NewHallID".
            int hallId = int.Parse(reply.KeyValues["NewHallID"]);
            var planRef = new PlanChannelHallRef
            {
                PlanChannelHallID = hallId, PlanChannelName = "万位定位", PlanComputeType = "定位", PlanComputePosition = "第1位",
                ResultNumberCount = 2, StageRangeCount = 3, Expression = "F0+F1", IsCheck = "Y", LotteryTypeID = "CQSSC"
            };
            // Attaches the single checked plan line to the hall created above.
            reply = Proxy.CustomService("AddCPHallRef", planRef, null, null, false);
            Assert.True(reply.Result.Success, reply.Result.Message);
            return hallId;
        }

        /// <summary>The draw history FormMain keeps (newest first), from draws added to the stand-in.</summary>
        private void LoadHistory(int count)
        {
            // GenerateDraws adds the draws to the store; sorting by FullStageNumber descending
            // puts the newest draw first, so stages[0] becomes LastStage.
            var stages = server.Store.GenerateDraws("CQSSC", count)
                .Select(d => new PlanComputeStage { FullStageNumber = d.FullStageNumber, OpenTime = d.OpenTime, StageOpenFullValue = d.StageOpenFullValue })
                .OrderByDescending(d => d.FullStageNumber).ToList();
            JiHuaApp.Cache.HistoryStages = stages;
            JiHuaApp.Cache.LastStage = stages[0];
        }

        /// <summary>FormMain's part of a publish: the result goes to the home view (UCConsolePlatform_MyselfPublishCompleted).</summary>
        private EventHandler<PublishEventArgs> ResultsTo(Func<UCConsolePlatform> view, List<PublishEventArgs> seen)
        {
            // The view is passed as a Func because the handler is built before the view variable
            // is assigned.
            return (o, e) =>
            {
                // The lock guards the list because the event may be raised off the UI thread.
                lock (seen)
                {
                    seen.Add(e);
                }
                // CommonHelper.Invoke runs RefreshRecords against the view, with the hall IDs
                // converted to strings and the records copied into a new list.
                CommonHelper.Invoke(() => view().RefreshRecords(e.HallIds.Select(i => i.ToString()).ToList(), new List<PlanChannelHallRecord>(e.Records)), view());
            };
        }

        private static DataGridViewCellMouseEventArgs CellClick(int column, int row)
        {
            // A single left click at offset (5, 5) inside the given cell.
            return new DataGridViewCellMouseEventArgs(column, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        private static string[] Cells(DataGridView grid)
        {
            // Each row's bound item is a HallInfo holding three hall names; empty slots give empty
            // text, so four halls produce "四号方案||" in the second row.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (HallInfo)r.DataBoundItem).Select(h => h.Text1 + "|" + h.Text2 + "|" + h.Text3).ToArray();
        }

        [Fact]
        public void TeamSearchTellsMissingTeamsAndJoiningSendsTheApplyToTheOwner()
        {
            // The owner is a separate IM session, as on another computer, with account type "0".
            var owner = OtherUser("boss", "0");
            Assert.True(owner.ChangeRoomInfo(new ChangeRoom { type = type.Registory, RoomName = "红队", ProductCode = "ssc" }, ""));
            PumpUntil(() => owner.Room != null, "owner's team");
            IMSimpleActionInfo apply = null;
            // Subscribed before the guest signs in, so no apply can arrive before the handler is
            // attached.
            owner.RoomApplyReceived += a => apply = a;
            SignIn("guest", "1");

            using (var form = new FormHallSearch())
            {
                form.Show(host);
                var code = Find<Control>(form, "txtHallNumber");
                var add = Find<Button>(form, "btnAdd");
                var des = Find<Control>(form, "lbDes");
                // A code that no team in this test has, so the search answers that it does not
                // exist and joining stays disabled.
                code.Text = "999999";
                Find<Button>(form, "btnSearch").PerformClick();
                PumpUntil(() => des.Text.Contains("不存在"), "missing team told");
                Assert.False(add.Enabled);

                // The owner's real room code; joining is enabled only after the answer arrives.
                code.Text = owner.Room.RoomCode;
                Find<Button>(form, "btnSearch").PerformClick();
                PumpUntil(() => add.Enabled, "team found");
                Assert.Contains("红队", des.Text);
                // a new search: join waits for its answer
                Find<Button>(form, "btnSearch").PerformClick();
                Assert.False(add.Enabled);
                PumpUntil(() => add.Enabled, "team found again");
                // The join request goes out before the form is disposed at the end of the using
                // block.
                add.PerformClick();
            }
            PumpUntil(() => apply != null, "apply reaches the owner");
        }

        [Fact]
        public void RoomMembersShowPresenceAndOnlyTheCreatorsMenuChangesTheRoom()
        {
            SignIn("owner", "0");
            CreateTeam("蓝队");
            // The member's account names "owner" as its owner, and the invite below adds it to the
            // team that CreateTeam made.
            var member = OtherUser("member", "1", "owner");
            Assert.True(App.Session.InviteUser("member"));
            PumpUntil(() => App.Room.Users.Count == 2, "member invited");

            var view = Show(new UCConsoleRoomUsers { Dock = DockStyle.Right, Width = 200 });
            var panel = (Control)Field(view, "panel");
            var list = (ListView)Field(view, "listView");
            // The panel title counts online members over all members, "2/2" here and "1/2" once
            // the member leaves.
            PumpUntil(() => panel.Text == "在线人数：2/2人", "both online");
            // The creator is listed first and gets icon 0.
            Assert.Equal(new[] { "owner", "member" }, list.Items.Cast<ListViewItem>().Select(i => ((NorlaNex.Suit.IM.Core.Organization.exUser)i.Tag).UserName));
            Assert.Equal(0, list.Items[0].ImageIndex);

            // the creator's menu on a plain member: mute, then unmute, sub-manager on and off, kick
            list.Items[1].Selected = true;
            Assert.True(((ToolStripItem)Field(view, "TsmShowUserVcard")).Available);
            Assert.True(((ToolStripItem)Field(view, "tsmNoTalkUser")).Available);
            Assert.False(((ToolStripItem)Field(view, "tsmCancelNotalk")).Available);
            // Call invokes the private click handler with a null sender; the handler acts on the
            // selected item.
            Call(view, "tsmNoTalkUser_Click", null, EventArgs.Empty);
            // Checking the count before indexing covers the list being rebuilt when the room
            // changes; icon 3 marks a muted member.
            PumpUntil(() => App.Room.TemporaryUserIds.Contains(member.UserID) && list.Items.Count == 2 && list.Items[1].ImageIndex == 3, "muted");
            // The rebuild drops the selection, so the member is selected again before each menu
            // action.
            list.Items[1].Selected = true;
            Call(view, "tsmCancelNotalk_Click", null, EventArgs.Empty);
            PumpUntil(() => !App.Room.TemporaryUserIds.Contains(member.UserID), "unmuted");
            list.Items[1].Selected = true;
            Call(view, "tsmSubManager_Click", null, EventArgs.Empty);
            // Icon 1 marks a sub-manager.
            PumpUntil(() => App.Room.SubManagerUserIds.Contains(member.UserID) && list.Items.Count == 2 && list.Items[1].ImageIndex == 1, "sub-manager");
            list.Items[1].Selected = true;
            Assert.True(((ToolStripItem)Field(view, "tsmCancelSubManager")).Available);
            Call(view, "tsmCancelSubManager_Click", null, EventArgs.Empty);
            PumpUntil(() => !App.Room.SubManagerUserIds.Contains(member.UserID), "sub-manager off");

            // presence: the member leaves
            member.Stop();
            PumpUntil(() => panel.Text == "在线人数：1/2人", "member offline");
            // Icon 4 marks an offline member.
            Assert.Equal(4, list.Items[1].ImageIndex);

            list.Items[1].Selected = true;
            // The kick works on an offline member; the room and the list both shrink to the
            // creator alone.
            Call(view, "TsmDelUser_Click", null, EventArgs.Empty);
            PumpUntil(() => App.Room.Users.Count == 1 && list.Items.Count == 1, "member kicked");
        }

        [Fact]
        public void UserOpenInfoShowsTheAccountAndTheLastDrawBalls()
        {
            // Account type "3" is labelled "代理商：".
            SignIn("agent", "3");
            var stage = new PlanComputeStage { FullStageNumber = 261214021, OpenTime = new DateTime(2026, 12, 14, 10, 20, 0), StageOpenFullValue = "1,2,3,4,5" };
            JiHuaApp.Cache.LastStage = stage;
            var view = Show(new UCConsoleUserOpenInfo { Dock = DockStyle.Top, Height = 40 });
            Assert.Equal("代理商：", Find<Label>(view, "lbMyR").Text);
            Assert.Equal("agent", Find<Label>(view, "lbUserName").Text);
            // The stage number appears in the title, and the comma-separated draw value
            // "1,2,3,4,5" becomes five balls.
            view.InitLastStage(stage);
            PumpUntil(() => Find<Label>(view, "lbLotteryName").Text.Contains("261214021"), "draw title");
            var balls = ((Norlanex.Suit.Controls.PaintItems.PaintItemColloctionController)Field(view, "titleLeftController")).PaintItemCollection;
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, balls.Cast<Norlanex.Suit.Controls.PaintItems.PaintBallItem>().Select(b => b.Text));
            // the balls start after the title as it reads now
            Assert.True(balls.Cast<Norlanex.Suit.Controls.PaintItems.PaintBallItem>().First().Bounds.Left >= Find<Label>(view, "lbLotteryName").Right);
        }
        [Fact]
        public void HallListsFilterSelectAndKeepFavouritesInTheLocalDatabase()
        {
            // The team gives the halls a room; all four are added through the back end before the
            // view loads them.
            SignIn("shop", "user");
            CreateTeam("方案团");
            foreach (var name in new[] { "一号方案", "二号方案", "三号方案", "四号方案" })
            {
                AddHall(name);
            }
            var view = Show(new UCConsoleMiddlePanel { Dock = DockStyle.Fill });
            // Loading is asynchronous; the cache list fills once the back end answers.
            view.LoadData();
            PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 4, "halls loaded");
            int changed = 0;
            // Counted from here on, so selecting the first hall below counts 1.
            view.CurrentHallChanged += (o, e) => changed++;
            var all = Find<DataGridView>(view, "dtAllPlan");
            var fav = Find<DataGridView>(view, "dtFPlan");
            // With four halls and three names to a row, the grid has two rows.
            view.UpdateAllPlanDatas(JiHuaApp.Cache.MyHalls[0]);
            view.UpdateAllFavoriteDatas();
            PumpUntil(() => all.Rows.Count == 2, "all plans three to a row");
            Assert.Equal(new[] { "一号方案|二号方案|三号方案", "四号方案||" }, Cells(all));
            Assert.Equal(1, changed);

            // Filtering "二" keeps only "二号方案", which becomes the first slot of a single row.
            Find<Control>(view, "txtPlanFilter").Text = "二";
            PumpUntil(() => all.Rows.Count == 1, "filtered");
            Assert.Equal(new[] { "二号方案||" }, Cells(all));
            Find<Control>(view, "txtPlanFilter").Text = "";
            PumpUntil(() => all.Rows.Count == 2, "filter cleared");

            // select the second hall, favour it twice (the second time is refused), then the third
            Call(view, "dtAllPlan_CellMouseClick", all, CellClick(1, 0));
            Assert.Equal("二号方案", view.CurrentHall.PlanChannelHallName);
            Assert.Equal(2, changed);
            Call(view, "tsmAddFavorite_Click", null, EventArgs.Empty);
            // The second add of the same hall is refused, so there are still two favourites after
            // the third hall is added.
            Call(view, "tsmAddFavorite_Click", null, EventArgs.Empty);
            Call(view, "dtAllPlan_CellMouseClick", all, CellClick(2, 0));
            // The handler name is spelled "tsmdtFovatite_Click"; it adds the current hall, here
            // the third, to the favourites.
            Call(view, "tsmdtFovatite_Click", null, EventArgs.Empty);
            // The favourites grid also packs three names to a row: "二号方案|三号方案|".
            PumpUntil(() => fav.Rows.Count == 1 && Cells(fav)[0] == "二号方案|三号方案|", "favourites");
            // Favourites are kept in the local SQLite database per product code and user ID, which
            // is where the count of 2 is read.
            var dal = new UserHallFavoriteDal();
            Assert.Equal(2, dal.GetAllFavoriteIds("ssc", JiHuaApp.Cache.UserID).Count);

            // a favourite selected from the favourites grid is removed; clearing empties the list
            Call(view, "dtFPlan_CellMouseClick", fav, CellClick(0, 0));
            Assert.Equal("二号方案", view.CurrentHall.PlanChannelHallName);
            Call(view, "tsmDeleteF_Click", null, EventArgs.Empty);
            PumpUntil(() => Cells(fav).SequenceEqual(new[] { "三号方案||" }), "one removed");
            Call(view, "tsmClear_Click", null, EventArgs.Empty);
            PumpUntil(() => fav.Rows.Count == 0, "cleared");
            // Clearing also empties the stored favourites, not just the grid.
            Assert.Empty(dal.GetAllFavoriteIds("ssc", JiHuaApp.Cache.UserID));
        }

        [Fact]
        public void NoticeAndRoomBoxFollowTheRoomAndTheLastDrawFillsTheBalls()
        {
            SignIn("teamboss", "0");
            // The notice box is shown before any team exists, so its text starts empty.
            var notice = Show(new UCConsoleNotice { Dock = DockStyle.Left, Width = 200 });
            var open = Show(new UCConsoleOpenInfo { Dock = DockStyle.Top, Height = 160 });
            var txt = (Control)Field(notice, "txtNotice");
            Assert.Equal("", txt.Text);
            CreateTeam("公告团队");
            // Every room field is copied from the current room so that only the notice changes.
            var change = new ChangeRoom
            {
                type = type.ChangeRoom, RoomID = App.Room.RoomID, RoomName = App.Room.RoomName, UserIDs = App.Room.UserIDs,
                SubManagers = App.Room.SubManagers, TemporaryUsers = App.Room.TemporaryUsers, Notice = "今晚八点开会", ProductCode = "ssc", RoomCode = App.Room.RoomCode
            };
            App.ChangRoomInfoAysnc(change, "");
            PumpUntil(() => txt.Text == "今晚八点开会", "notice shown");

            // the room box shows the team code and the owner is kept as the lottery helper
            var box = (Norlanex.Suit.Controls.KeywordControl)Field(open, "keyRoomInfo");
            // The room box follows the room and shows its team code once the room arrives.
            PumpUntil(() => box.ValueText == App.Room.RoomCode, "room box");
            // The owner's user ID is stored as the lottery helper under "LOTTERY" / "HELPER" for
            // this user and product.
            var setting = new UserSettingDal().SingleOrDefaultSetting(JiHuaApp.Cache.UserID, "ssc", "LOTTERY", "HELPER");
            Assert.Equal(App.Room.CreateUserID.ToString(), setting.SettingValue);

            var stage = new PlanComputeStage { FullStageNumber = 1214033, OpenTime = DateTime.Now, StageOpenFullValue = "9,8,7,6,5" };
            open.InitLastStage(stage);
            var panel = (Control)Field(open, "panel");
            // The title reads the lottery name followed by the stage number in "（第…期）".
            Assert.Equal(JiHuaApp.Cache.LotteryName + "（第1214033期）", panel.Text);
            var balls = ((Norlanex.Suit.Controls.PaintItems.PaintItemColloctionController)Field(open, "titleLeftController")).PaintItemCollection;
            Assert.Equal(new[] { "9", "8", "7", "6", "5" }, balls.Cast<Norlanex.Suit.Controls.PaintItems.PaintBallItem>().Select(b => b.Text));

            // a disposed box no longer follows the room
            open.Dispose();
            // RoomInfoChanged is read through its private static backing field.
            var roomEvent = (Delegate)typeof(App).GetField("RoomInfoChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.DoesNotContain(open, roomEvent.GetInvocationList().Select(d => d.Target));
        }

        [Fact]
        public void OpenInfoBallsFitTheDrawOfTheLotteryAndARoomEventBeforeLoadWaitsForIt()
        {
            SignIn("lotto", "0");
            // a room event before the box has its handle: Load fills the box later
            using (var early = new UCConsoleOpenInfo())
            {
                // UpdateData runs before the box has a handle; the test passes only if this does
                // not throw and the box can be disposed.
                Call(early, "UpdateData");
            }
            // Each triple is a lottery code, a product code and the expected number of balls; for
            // example "CQSSC" with "xk3" gives 3.
            foreach (var lottery in new[] { new[] { "b104", "ssc", "6" }, new[] { "CQSSC", "xk3", "3" }, new[] { "CQSSC", "ssc", "5" } })
            {
                JiHuaApp.Cache.LotteryCode = lottery[0];
                JiHuaApp.Cache.ProductCode = lottery[1];
                // A fresh box for each case, so the ball count comes from that box's own Load.
                var open = Show(new UCConsoleOpenInfo { Dock = DockStyle.Top, Height = 160 });
                var balls = ((Norlanex.Suit.Controls.PaintItems.PaintItemColloctionController)Field(open, "titleLeftController")).PaintItemCollection;
                Assert.Equal(int.Parse(lottery[2]), balls.Count);
            }
        }

        [Fact]
        public void UserInfoBoxShowsTheAccountAndPresenceReachesTheRoom()
        {
            // The watcher exists before the sign-in so that the invite below finds it.
            var other = OtherUser("watcher", "1");
            SignIn("me", "1");
            CreateTeam("状态团队");
            Assert.True(App.Session.InviteUser("watcher"));
            PumpUntil(() => other.Room != null && other.Room.Users.Count == 2, "watcher in the room");
            var view = Show(new UCConsoleUserInfo { Dock = DockStyle.Left, Width = 230 });
            var panel = (Norlanex.Suit.Controls.BSEForms.Panel)Field(view, "panel");
            // The title is the user name followed by "的个人信息".
            PumpUntil(() => panel.Text == "me的个人信息", "info box");
            // an unpaid agent-edition account is offered a top-up
            Assert.Equal("充值", panel.OperatorText);

            var selector = (NorlaNex.Suit.IM.Core.Controls.ShowType)Field(view, "showType");
            // The watcher's copy of the room sees the status change, indexed by the signed-in
            // user's ID.
            selector.Choose(ShowType.Away);
            PumpUntil(() => other.Room.Users[JiHuaApp.Cache.UserID].ShowType == ShowType.Away, "presence reaches the room");
            // the exit item closes the main window
            bool closed = false;
            host.FormClosed += (o, e) => closed = true;
            // The exit choice closes the host synchronously: the flag is already set when Choose
            // returns, without any pumping.
            selector.Choose(ShowType.Exit);
            Assert.True(closed);
        }
        [Fact]
        public void HomeViewComputesTheCurrentHallsPlanAndShowsItOnlyPastTheExpiryGate()
        {
            // A "Member" account; three halls: two with auto-publish "N" and no strategy, one with
            // auto-publish "Y" and strategy "5".
            SignIn("planner", "Member");
            CreateTeam("计划团");
            int hallId = AddPlannedHall("一号计划");
            int otherId = AddPlannedHall("二号计划");
            int onId = AddPlannedHall("三号计划", "Y", "5");
            // Thirty generated draws give the plans a history to compute from.
            LoadHistory(30);
            UCConsolePlatform view = null;
            var seen = new List<PublishEventArgs>();
            var toView = ResultsTo(() => view, seen);
            // A static event: it is removed in finally so the handler does not outlive this test.
            UCConsolePlatform.MyselfPublishCompleted += toView;
            try
            {
                view = new UCConsolePlatform { Dock = DockStyle.Fill };
                Show(view);
                var show = Find<UCConsoleShowPlanPanel>(view, "ucConsoleShowPlanPanel");
                var text = (Control)Field(show, "txtPlanResult");
                // The first publish event carries the plan of the current hall, the first one
                // loaded.
                PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 3 && seen.Count > 0, "halls loaded and the current hall computed");
                // unpaid: the plan stays behind the gate and no auto-publish timer runs
                PumpUntil(() => text.Text.Contains("已过期"), "the gate's message");
                // While unpaid, the plan is held back by the expiry message and the five-minute
                // timer is never created.
                Assert.Null(Field(view, "fiveMinuteTimer"));
                Assert.Equal(hallId, seen[0].Records.Single().PlanChannelHallID);

                // Paid for thirty days; signing in again gives the client the paid account before
                // the view refreshes.
                server.Store.SetPaid("planner", DateTime.Now.AddDays(30));
                string message;
                Assert.True(JiHuaLogin.Login("planner", "pw-planner", out message), message);
                view.UpdateHallAndResult();
                PumpUntil(() => text.Text.Contains("仅供参考"), "the computed plan shown");
                Assert.Contains("----", text.Text);
                // The cache file name holds the user name and the hall ID; Single asserts exactly
                // one such file in the top folder.
                Assert.True(File.Exists(Directory.GetFiles(folder, "planner*" + hallId + "PlanResult.xml").Single()), "the day's cache file");

                // the first hall saved in the hall editor with 五分钟
                var editor = Show(new UCPlanHallManagerItem { Dock = DockStyle.Left });
                editor.Init(JiHuaApp.Cache.MyHalls.Single(h => h.PlanChannelHallID == hallId));
                // The radio button saves strategy "5" for the first hall, confirmed below from the
                // store's row.
                Find<RadioButton>(editor, "rbtnWuFenzhong").Checked = true;
                Call(editor, "tsmSave_Click", null, EventArgs.Empty);
                PumpUntil(() => server.Store.Read(s => (string)s.Halls.Single(h => (int)h["PlanChannelHallID"] == hallId)["PlanPublishStrategy"]) == "5", "saved with 五分钟");

                // a paid Member: both auto-publish timers start at once; the five-minute run publishes the hall the
                // editor saved with 五分钟 and the one with no strategy, the ten-minute run only the latter; the hall
                // published automatically ("Y") in neither
                view.RefreshData();
                PumpUntil(() => seen.Count(e => e.IsAll) == 2, "auto-publish (both timers' first runs)");
                // The runs are sorted by length: the ten-minute run has one hall (otherId), the
                // five-minute run two (hallId and otherId).
                var runs = seen.Where(e => e.IsAll).Select(e => e.Records.Select(r => r.PlanChannelHallID).OrderBy(i => i).ToArray()).OrderBy(a => a.Length).ToList();
                Assert.Equal(new[] { otherId }, runs[0]);
                Assert.Equal(new[] { hallId, otherId }.OrderBy(i => i), runs[1]);
                Assert.NotNull(Field(view, "fiveMinuteTimer"));
                Assert.NotNull(Field(view, "tenMinuteTimer"));

                // the latest record published on the back end is fetched and shown
                var record = new PlanChannelHallRecord { PlanChannelHallID = hallId, LotteryTypeID = "CQSSC", RecordContent = "后台最新计划：3,8" };
                // A record published on the back end through "PlanChannelHallRecordV5" becomes the
                // newest one, and LoadRecord fetches it.
                Assert.True(Proxy.CustomService("PlanChannelHallRecordV5", record, null, null, false).Result.Success);
                view.LoadRecord();
                PumpUntil(() => text.Text.Contains("后台最新计划：3,8"), "latest record from the back end");

                // per-day cache: a new panel of the hall keeps today's read count and newest record id (so records
                // already read are not taken again); a cache of another day restarts the count
                var hall = JiHuaApp.Cache.MyHalls.Single(h => h.PlanChannelHallID == hallId);
                string cacheFile = Directory.GetFiles(folder, "planner*" + hallId + "PlanResult.xml").Single();
                Assert.True(show.MaxRecordId > 0 && show.TodayReadCount > 0);
                var again = Show(new UCConsoleShowPlanPanel { Dock = DockStyle.Right, Width = 300 });
                // A record whose ID equals the stored newest ID is not taken: Records stays empty,
                // and both counters come from today's cache file.
                again.SetNewRecords(hall, new List<PlanChannelHallRecord> { new PlanChannelHallRecord { RecordID = show.MaxRecordId, PlanChannelHallID = hallId, RecordContent = "旧" } }, false);
                Assert.Equal(new[] { show.MaxRecordId, show.TodayReadCount, 0 }, new[] { again.MaxRecordId, again.TodayReadCount, again.Records.Count });
                var cached = Norlanex.Suit.Utilities.Entities.DynamicItem.GetDynamicItem(Norlanex.Suit.Utilities.Helpers.FileHelper.LoadXmlElementFromCacheFile(cacheFile));
                // Moving the cache date back one day makes the next panel treat the cache as
                // another day's.
                cached["LastCacheDate"] = DateTime.Now.AddDays(-1);
                Norlanex.Suit.Utilities.Helpers.FileHelper.SaveXmlElementFileToCache(cached.CreateXmlElement(), cacheFile);
                var nextDay = Show(new UCConsoleShowPlanPanel { Dock = DockStyle.Right, Width = 300 });
                // The newest record ID survives the day change, but the read count restarts at 0.
                nextDay.SetNewRecords(hall, new List<PlanChannelHallRecord>(), false);
                Assert.Equal(new[] { show.MaxRecordId, 0 }, new[] { nextDay.MaxRecordId, nextDay.TodayReadCount });
            }
            finally
            {
                UCConsolePlatform.MyselfPublishCompleted -= toView;
                if (view != null)
                {
                    // Stopping both timers here keeps them from publishing into later tests.
                    Call(view, "StopFive");
                    Call(view, "StopTen");
                }
            }
        }
        [Fact]
        public void PlanPublishedToTheRoomReachesTheMembersAndTheHomeView()
        {
            // the room creator's hall; its sub-manager publishes
            var boss = server.Store.CreateAccount("roomboss", "pw-roomboss", "1", true, "ssc", "CQSSC");
            string message;
            Assert.True(JiHuaLogin.Login("roomboss", "pw-roomboss", out message), message);
            int hallId = AddPlannedHall("发布计划");
            var owner = OtherSession(boss);
            Assert.True(owner.ChangeRoomInfo(new ChangeRoom { type = type.Registory, RoomName = "发布团队", ProductCode = "ssc" }, ""));
            PumpUntil(() => owner.Room != null, "owner's team");
            IMSimpleActionInfo got = null;
            owner.PublishPlanComplated += a => got = a;
            // The deputy's account names "roomboss" as its owner, so it joins the team at sign-in;
            // the proxy session is now the deputy's.
            SignIn("deputy", "业务员", "roomboss", paid: true);
            PumpUntil(() => App.Room != null && owner.Room.Users.Count == 2, "deputy joins at sign-in");
            // Only SubManagers changes, set to the deputy's user ID.
            var change = new ChangeRoom
            {
                type = type.ChangeRoom, RoomID = owner.Room.RoomID, RoomName = owner.Room.RoomName, UserIDs = owner.Room.UserIDs,
                SubManagers = JiHuaApp.Cache.UserID.ToString(), TemporaryUsers = "", Notice = "", ProductCode = "ssc", RoomCode = owner.Room.RoomCode
            };
            Assert.True(owner.ChangeRoomInfo(change, ""));
            PumpUntil(() => App.Room.SubManagerUserIds.Contains(JiHuaApp.Cache.UserID), "deputy is sub-manager");
            LoadHistory(30);
            UCConsolePlatform view = null;
            var seen = new List<PublishEventArgs>();
            var toView = ResultsTo(() => view, seen);
            UCConsolePlatform.MyselfPublishCompleted += toView;
            try
            {
                view = new UCConsolePlatform { Dock = DockStyle.Fill };
                Show(view);
                var show = Find<UCConsoleShowPlanPanel>(view, "ucConsoleShowPlanPanel");
                var text = (Control)Field(show, "txtPlanResult");
                PumpUntil(() => text.Text.Contains("仅供参考"), "the computed plan shown");

                // the dialog starts from the shown plan; blank content is refused, edited content is published
                string started = null;
                bool refused = false;
                // Registered before the click, because the dialog is modal and the click does not
                // return until it closes.
                Answer<FormPublishPlan>(form =>
                {
                    var box = Find<Control>(form, "txtSend");
                    started = box.Text;
                    box.Text = "   ";
                    Find<Button>(form, "btnPublish").PerformClick();
                    // A blank text leaves the dialog open, so it is still visible after the first
                    // publish.
                    refused = form.Visible;
                    box.Text = "今晚主推：5,8";
                    Find<Button>(form, "btnPublish").PerformClick();
                });
                Call(show, "panel_OperatorClick", null, EventArgs.Empty);
                // On failure, the message lists every open form with its controls' texts.
                Assert.True(started != null, string.Join(" / ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text + ":" + string.Join(",", f.Controls.Cast<Control>().Select(c => c.Text)))));
                Assert.Contains("仅供参考", started);
                Assert.True(refused);

                PumpUntil(() => got != null, "the members get the plan");
                // The hall ID travels in Args2, and Args3 carries the serialized Message, which is
                // rebuilt by Factory.CreateInstanceObject.
                Assert.Equal(hallId.ToString(), got.Args2);
                Assert.Equal("今晚主推：5,8", ((Message)Factory.CreateInstanceObject(got.Args3)).Content);
                // The home view shows the published text through the MyselfPublishCompleted
                // handler.
                PumpUntil(() => text.Text.StartsWith("今晚主推：5,8"), "the home view shows the published plan");
            }
            finally
            {
                UCConsolePlatform.MyselfPublishCompleted -= toView;
            }
        }

        [Fact]
        public void PublishDialogKeepsItsTextOnEnterAndItsPicturesInPlaceThroughAReplace()
        {
            // Any 32-character name works as the picture key here.
            string picture = new string('a', 32);
            using (var form = new FormPublishPlan())
            {
                form.Show(host);
                // The ImageInfo entry "4,<name>|" places the picture at character 4 of the
                // content.
                form.Init(new PlanChannelHall { PlanChannelHallName = "图文厅" }, new Message { Content = "第一期大第二期小", ImageInfo = "4," + picture + "|", Font = form.Font, Color = System.Drawing.Color.Black });
                var box = Find<Control>(form, "txtSend");
                // Pressing Enter in the text box leaves the content as initialised, without adding
                // a line.
                Call(form, "txtSend_KeyUp", box, new KeyEventArgs(Keys.Enter));
                Assert.Equal("第一期大第二期小", form.NewPlanResult.Content);
                Find<Control>(form, "txtSouce").Text = "第一期";
                Find<Control>(form, "txtReplace").Text = "1";
                // Replacing "第一期" (three characters) with "1" moves the picture from position 4 to
                // 4 - 3 + 1 = 2.
                Call(form, "btnReplace_Click", null, EventArgs.Empty);
                Assert.Equal("1大第二期小", form.NewPlanResult.Content);
                Assert.Equal("2," + picture + "|", form.NewPlanResult.ImageInfo);
            }
        }

        [Fact]
        public void AMembersPlanPanelTakesTheNewerRecordWithoutCountingIt()
        {
            SignIn("dlmember", "DLUSER");
            // Hall 7 exists only in this panel; nothing is created on the back end.
            var hall = new PlanChannelHall { PlanChannelHallID = 7, PlanChannelHallName = "会员厅" };
            var show = Show(new UCConsoleShowPlanPanel { Dock = DockStyle.Right, Width = 300 });
            show.SetNewRecords(hall, new List<PlanChannelHallRecord> { new PlanChannelHallRecord { RecordID = 1, PlanChannelHallID = 7, RecordContent = "旧计划" } }, false);
            // The record with ID 2 replaces the one with ID 1: MaxRecordId becomes 2, but
            // TodayReadCount stays at the 1 counted for the first record.
            show.SetNewRecords(hall, new List<PlanChannelHallRecord> { new PlanChannelHallRecord { RecordID = 2, PlanChannelHallID = 7, RecordContent = "新计划" } }, false);
            Assert.Equal("新计划", show.Records.Single().RecordContent);
            Assert.Equal(new[] { 2, 1 }, new[] { show.MaxRecordId, show.TodayReadCount });
            string shown = ((Control)Field(show, "txtPlanResult")).Text;
            Assert.Contains("新计划", shown);
            Assert.DoesNotContain("旧计划", shown);
        }

        [Fact]
        public void ChatRoomSendsAndReceivesTextFacesAndPicturesAndKeepsARecord()
        {
            // The account type and the paid flag are the ones this chat test signs in with.
            SignIn("talker", "系统超级管理员", paid: true);
            CreateTeam("聊天团队");
            var member = OtherUser("listener", "1");
            Assert.True(App.Session.InviteUser("listener"));
            PumpUntil(() => member.Room != null, "member in the room");
            var received = new List<Message>();
            member.ReciveRoomMsgComplated += (m, t) => received.Add(m);
            var view = Show(new UCConsoleMiddlePanel { Dock = DockStyle.Fill });
            var chat = (NorlaNex.Suit.IM.Controls.MessagePanel)Field(view, "messagePanel");

            // a face (as LoadFace files them) and a picture go with the text
            Global.ImageListFace.Images.Add("m1", new System.Drawing.Bitmap(24, 24));
            chat.FaceSet();
            chat.MsgTextBox.AppendText("大家好");
            ((ToolStripDropDownItem)Field(chat, "btnFace")).DropDownItems[0].PerformClick();
            var picture = new System.Drawing.Bitmap(6, 4);
            picture.SetPixel(2, 2, System.Drawing.Color.Red);
            // The picture is named by the MD5 that AddPicture returns, and that name appears in
            // the sent ImageInfo.
            string md5 = chat.AddPicture(picture).MD5;
            // Upload count before sending, so exactly one upload is expected for this message.
            int uploads = images.Count;
            Call(view, "butSend_Click", null, EventArgs.Empty);
            PumpUntil(() => received.Count == 1, "text, face and picture reach the member " + string.Join(" / ", Application.OpenForms.Cast<Form>().Select(f => f.Text + ":" + string.Join(",", f.Controls.Cast<Control>().Select(c => c.Text)))) + " " + chat.RecordTextBox.Text);
            PumpUntil(() => images.Count == uploads + 1, "picture uploaded");
            Assert.Equal("大家好", received[0].Content);
            // After the three characters "大家好", the face sits at position 3 and the picture at 4.
            Assert.Equal("3,m1|4," + md5 + "|", received[0].ImageInfo);
            Assert.Contains("大家好", chat.RecordTextBox.Text);

            // a member's message arrives in the chat view
            Assert.True(member.SendMsgToGroup(new Message { MessageType = MessageType.chatMessage, Content = "收到，谢谢" }, member.Room));
            PumpUntil(() => chat.RecordTextBox.Text.Contains("收到，谢谢"), "reply shown");

            // the record window opens; clearing empties the view only
            Call(view, "tsmRoomRecord_Click", null, EventArgs.Empty);
            PumpUntil(() => Application.OpenForms.OfType<NorlaNex.Suit.IM.FormMessageRecord>().Any(), "record window");
            // Clearing empties only the record box; the server still holds both text messages,
            // with image messages left out of the count.
            Call(view, "tsmRoomClear_Click", null, EventArgs.Empty);
            Assert.Equal("", chat.RecordTextBox.Text);
            Assert.Equal(2, im.GetRoomMessages(App.Room.RoomID).Count(m => !(m is ImageFileMsg)));

            // the room's creator invites from the members panel
            var users = Show(new UCConsoleRoomUsers { Dock = DockStyle.Right, Width = 200 });
            // For the room's creator, the panel's operator button opens the user card window used
            // for inviting.
            Call(users, "panel_OperatorClick", null, EventArgs.Empty);
            PumpUntil(() => Application.OpenForms.OfType<NorlaNex.Suit.IM.FormUserVcard>().Any(), "the invite window");
        }
        [Fact]
        public void OwnersSendTheHallsPlanToEachQQGroupAsTextOrImage()
        {
            SignIn("qqowner", "Owner");
            CreateTeam("QQ团队");
            AddPlannedHall("QQ计划");
            AddPlannedHall("二号");
            LoadHistory(30);
            // Saved so the finally block can restore the QQ client address.
            string oldUrl = DoublePlanHelper.Instance.ClientUrl;
            using (var qq = new JiHuaStubs.QQ.QQClientStandIn(Path.Combine(folder, "qq")))
            {
                // The QQ client server writes each received message to a file under folder/qq, and
                // Received lists those files per group.
                qq.Start();
                DoublePlanHelper.Instance.ClientUrl = qq.Url;
                try
                {
                    var view = Show(new UCConsolePlatform { Dock = DockStyle.Fill });
                    PumpUntil(() => JiHuaApp.Cache.MyHalls.Count == 2, "halls loaded");

                    // nothing set yet: the settings dialog opens instead
                    bool opened = false;
                    // With no saved settings, sending opens FormQQunSetting instead; the answer
                    // closes it.
                    Answer<Norlanex.JiHua.Common.FormQQunSetting>(f =>
                    {
                        opened = true;
                        f.Close();
                    });
                    view.SendPlanToQQun(false);
                    Assert.True(opened);

                    // the settings as FormQQunSetting saves them: text, two halls, two groups, no automatic sending
                    var setting = new QQunGroupSetting { RecordDirectory = Path.Combine(folder, "record"), SendPlanList = "QQ计划,二号", SendFormat = "T", SendPlanMode = "", IsAutoSend = "N" };
                    setting.QQunInfoList.Add(new QQunInfo { QunName = "计划一群" });
                    setting.QQunInfoList.Add(new QQunInfo { QunName = "计划二群" });
                    // The settings key is the MD5 of "QQunGroupSetting", the same key used for
                    // both saves below.
                    string key = Norlanex.Suit.Utilities.Unities.StringEncry.MD5Encry("QQunGroupSetting");
                    new QQunGroupSettingDal().Save(key, "ssc", JiHuaApp.Cache.UserID, setting);
                    view.SendPlanToQQun(false);
                    view.SendPlanToQQun(true);
                    foreach (var qun in setting.QQunInfoList)
                    {
                        var texts = qq.Received(qun.QunName).Select(File.ReadAllText).ToList();
                        // Each text's first line, up to and including the first '\n', is its
                        // heading; after both calls each group holds exactly two texts.
                        Assert.Equal(new[] { "QQ计划\r\n", "二号计划\r\n" }, texts.Select(t => t.Substring(0, t.IndexOf('\n') + 1)));
                        Assert.All(texts, t => Assert.Contains("万位定位", t));
                    }

                    // Switching to "I" adds one image per hall, so each group then holds two .txt
                    // files followed by two .png files.
                    setting.SendFormat = "I";
                    new QQunGroupSettingDal().Save(key, "ssc", JiHuaApp.Cache.UserID, setting);
                    view.SendPlanToQQun(false);
                    foreach (var qun in setting.QQunInfoList)
                    {
                        Assert.Equal(new[] { ".txt", ".txt", ".png", ".png" }, qq.Received(qun.QunName).Select(Path.GetExtension));
                    }
                }
                finally
                {
                    DoublePlanHelper.Instance.ClientUrl = oldUrl;
                }
            }
        }
        [Fact]
        public void WithoutTheAgentEditionTheConsoleShowsTheDoublePlanPanelAndAnUnpaidAccountABuyButton()
        {
            // Without the agent edition the console shows the double-plan panel, hides the notice
            // box and keeps only the two plan tabs.
            SignIn("solo", "User", agentEdition: false);
            var view = Show(new UCConsolePlatform { Dock = DockStyle.Fill });
            Assert.True(((Control)Field(view, "ucDoublePlan")).Visible);
            Assert.False(Find<UCConsoleNotice>(view, "ucConsoleNotice").Visible);
            Assert.Equal(new[] { "全部方案", "我的收藏" }, Find<TabControl>(view, "tabControl").TabPages.Cast<TabPage>().Select(t => t.Text));
            var info = (Norlanex.Suit.Controls.BSEForms.Panel)Field(Find<UCConsoleUserInfo>(view, "ucConsoleUserInfo"), "panel");
            // An unpaid account of this kind is offered "购买" rather than the agent edition's "充值".
            Assert.Equal("购买", info.OperatorText);
        }
    }
}

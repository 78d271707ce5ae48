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
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jihua-h2-" + Guid.NewGuid().ToString("N"));
        private readonly BackEndServer server;
        private readonly ImServer im;
        private readonly ImImageServer images;
        private readonly Form host;
        private readonly List<ImSession> others = new List<ImSession>();
        private readonly string oldRoot = CoreCache.Instance.RootPath;
        private readonly string oldConnect = SqliteDbFactory.ConnectString;
        private NorlaNex.Suit.IM.FormMain imWindow;

        public H2ConsoleTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Data"));
            string db = Path.Combine(folder, "Data", "user.s3db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "src.s3db"), db);
            CoreCache.Instance.RootPath = folder;
            DataAccessBase.FucDbFactory = s => new SqliteDbFactory(s ?? SqliteDbFactory.ConnectString);
            SqliteDbFactory.ConnectString = "Data Source=" + db;
            server = new BackEndServer(Path.Combine(folder, "backend"));
            server.Start();
            Proxy.BaseAddress = server.Url;
            Proxy.SessionID = null;
            im = ImBackEnd.CreateServer(server.Store);
            Global.ServerEP = im.Start();
            images = new ImImageServer();
            Global.ImageServerEP = images.Start();
            Global.PictureFolder = Path.Combine(folder, "pictures");
            host = new Form { Width = 1040, Height = 640, StartPosition = FormStartPosition.Manual };
            host.Show();
            JiHuaApp.Cache.MainForm = host;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
        }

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
            host.Dispose();
            JiHuaApp.Cache.MainForm = null;
            JiHuaApp.Cache.UserInfo = null;
            JiHuaApp.Cache.UserID = 0;
            JiHuaApp.Cache.MyHalls = new List<PlanChannelHall>();
            JiHuaApp.Cache.HistoryStages = new List<PlanComputeStage>();
            JiHuaApp.Cache.LastStage = null;
            Proxy.SessionID = null;
            im.Dispose();
            images.Dispose();
            server.Dispose();
            CoreCache.Instance.RootPath = oldRoot;
            SqliteDbFactory.ConnectString = oldConnect;
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != host).ToList())
            {
                f.Dispose();
            }
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Pumps the UI thread until the condition holds (fails after 10 s).</summary>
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

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static object Field(object target, string name)
        {
            var t = target.GetType();
            while (t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) == null)
            {
                t = t.BaseType;
            }
            return t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(target);
        }

        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>Creates the account on the stand-in, signs in through the product's sign-in and starts the program's IM session.</summary>
        private BackEndAccount SignIn(string name, string type, string owner = null)
        {
            var account = server.Store.CreateAccount(name, "pw-" + name, type, true, "ssc", "CQSSC", owner);
            string message;
            Assert.True(JiHuaLogin.Login(name, "pw-" + name, out message), message);
            App.SessionID = JiHuaApp.Cache.SessionID;
            App.ProductCode = JiHuaApp.Cache.ProductCode;
            App.Auth.UserID = JiHuaApp.Cache.UserID;
            App.Auth.UserName = JiHuaApp.Cache.UserName;
            imWindow = new NorlaNex.Suit.IM.FormMain();
            imWindow.FormMain_Load(null, null);
            PumpUntil(() => App.Session != null && App.Session.Connected && App.UserInfo != null, name + " signs in to the IM");
            return account;
        }

        /// <summary>Another user of the IM stand-in (a separate session, as on another computer).</summary>
        private ImSession OtherUser(string name, string type, string owner = null)
        {
            var account = server.Store.CreateAccount(name, "pw-" + name, type, true, "ssc", "CQSSC", owner);
            string sid = server.Store.Write(st =>
            {
                var x = new BackEndSession { SessionID = Guid.NewGuid().ToString("N"), UserID = account.UserID, LoginTime = DateTime.Now };
                st.Sessions.Add(x);
                return x.SessionID;
            });
            var session = new ImSession { UserID = account.UserID, UserName = name, SessionID = sid, ServerEP = Global.ServerEP };
            others.Add(session);
            session.Start();
            PumpUntil(() => session.Connected, name + " signs in");
            return session;
        }

        /// <summary>The signed-in user creates a team through FormHallSearch in create mode.</summary>
        private void CreateTeam(string name)
        {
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
            host.Controls.Add(view);
            PumpUntil(() => view.IsHandleCreated, "view shown");
            Application.DoEvents();
            return view;
        }

        [Fact]
        public void TeamSearchTellsMissingTeamsAndJoiningSendsTheApplyToTheOwner()
        {
            var owner = OtherUser("boss", "0");
            Assert.True(owner.ChangeRoomInfo(new ChangeRoom { type = type.Registory, RoomName = "红队", ProductCode = "ssc" }, ""));
            PumpUntil(() => owner.Room != null, "owner's team");
            IMSimpleActionInfo apply = null;
            owner.RoomApplyReceived += a => apply = a;
            SignIn("guest", "1");

            using (var form = new FormHallSearch())
            {
                form.Show(host);
                var code = Find<Control>(form, "txtHallNumber");
                var add = Find<Button>(form, "btnAdd");
                var des = Find<Control>(form, "lbDes");
                code.Text = "999999";
                Find<Button>(form, "btnSearch").PerformClick();
                PumpUntil(() => des.Text.Contains("不存在"), "missing team told");
                Assert.False(add.Enabled);

                code.Text = owner.Room.RoomCode;
                Find<Button>(form, "btnSearch").PerformClick();
                PumpUntil(() => add.Enabled, "team found");
                Assert.Contains("红队", des.Text);
                add.PerformClick();
            }
            PumpUntil(() => apply != null, "apply reaches the owner");
        }

        [Fact]
        public void RoomMembersShowPresenceAndOnlyTheCreatorsMenuChangesTheRoom()
        {
            SignIn("owner", "0");
            CreateTeam("蓝队");
            var member = OtherUser("member", "1", "owner");
            Assert.True(App.Session.InviteUser("member"));
            PumpUntil(() => App.Room.Users.Count == 2, "member invited");

            var view = Show(new UCConsoleRoomUsers { Dock = DockStyle.Right, Width = 200 });
            var panel = (Control)Field(view, "panel");
            var list = (ListView)Field(view, "listView");
            PumpUntil(() => panel.Text == "在线人数：2/2人", "both online");
            Assert.Equal(new[] { "owner", "member" }, list.Items.Cast<ListViewItem>().Select(i => ((NorlaNex.Suit.IM.Core.Organization.exUser)i.Tag).UserName));
            Assert.Equal(0, list.Items[0].ImageIndex);

            // the creator's menu on a plain member: mute, then unmute, sub-manager on and off, kick
            list.Items[1].Selected = true;
            Assert.True(((ToolStripItem)Field(view, "tsmNoTalkUser")).Available);
            Assert.False(((ToolStripItem)Field(view, "tsmCancelNotalk")).Available);
            Call(view, "tsmNoTalkUser_Click", null, EventArgs.Empty);
            PumpUntil(() => App.Room.TemporaryUserIds.Contains(member.UserID) && list.Items.Count == 2 && list.Items[1].ImageIndex == 3, "muted");
            list.Items[1].Selected = true;
            Call(view, "tsmCancelNotalk_Click", null, EventArgs.Empty);
            PumpUntil(() => !App.Room.TemporaryUserIds.Contains(member.UserID), "unmuted");
            list.Items[1].Selected = true;
            Call(view, "tsmSubManager_Click", null, EventArgs.Empty);
            PumpUntil(() => App.Room.SubManagerUserIds.Contains(member.UserID) && list.Items.Count == 2 && list.Items[1].ImageIndex == 1, "sub-manager");
            list.Items[1].Selected = true;
            Assert.True(((ToolStripItem)Field(view, "tsmCancelSubManager")).Available);
            Call(view, "tsmCancelSubManager_Click", null, EventArgs.Empty);
            PumpUntil(() => !App.Room.SubManagerUserIds.Contains(member.UserID), "sub-manager off");

            // presence: the member leaves
            member.Stop();
            PumpUntil(() => panel.Text == "在线人数：1/2人", "member offline");
            Assert.Equal(4, list.Items[1].ImageIndex);

            list.Items[1].Selected = true;
            Call(view, "TsmDelUser_Click", null, EventArgs.Empty);
            PumpUntil(() => App.Room.Users.Count == 1 && list.Items.Count == 1, "member kicked");
        }

        [Fact]
        public void UserOpenInfoShowsTheAccountAndTheLastDrawBalls()
        {
            SignIn("agent", "3");
            var stage = new PlanComputeStage { FullStageNumber = 261214021, OpenTime = new DateTime(2026, 12, 14, 10, 20, 0), StageOpenFullValue = "1,2,3,4,5" };
            JiHuaApp.Cache.LastStage = stage;
            var view = Show(new UCConsoleUserOpenInfo { Dock = DockStyle.Top, Height = 40 });
            Assert.Equal("代理商：", Find<Label>(view, "lbMyR").Text);
            Assert.Equal("agent", Find<Label>(view, "lbUserName").Text);
            view.InitLastStage(stage);
            PumpUntil(() => Find<Label>(view, "lbLotteryName").Text.Contains("261214021"), "draw title");
            var balls = ((Norlanex.Suit.Controls.PaintItems.PaintItemColloctionController)Field(view, "titleLeftController")).PaintItemCollection;
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, balls.Cast<Norlanex.Suit.Controls.PaintItems.PaintBallItem>().Select(b => b.Text));
        }
    }
}

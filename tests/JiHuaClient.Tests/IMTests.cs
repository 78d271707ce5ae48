/*
 * Runs the IM client library end to end in one process. Each test starts an ImServer and an
 * ImImageServer, signs in ImSession clients with SignIn, then drives rooms, chat, pictures, plans,
 * presence and rights, polling with PumpUntil until every client shows the expected state. The
 * sessions dictionary is the account table the server reads through the two callbacks given to its
 * constructor, so a client authenticates only after its session has been stored there. Every
 * started session is recorded in opened, so Dispose can stop it before the servers close. The last
 * tests check the message panel, the XML Factory round trip and Room's ID lists without a server.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.IM;
using NorlaNex.Suit.IM;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using Xunit;
using static JiHuaClient.Tests.TestUi;
using Message = NorlaNex.Suit.IM.Core.Protocol.Message;

namespace JiHuaClient.Tests
{
    /// <summary>The IM client (NorlaNex.Suit.IM) against the IM and image server stand-ins, in-process.</summary>
    public class IMTests : IDisposable
    {
        /// <summary>
        /// Maps session ID to account. The server's callbacks read it from their own threads while
        /// tests write it, so every access takes the lock.
        /// </summary>
        private readonly Dictionary<string, ImAccount> sessions = new Dictionary<string, ImAccount>();
        private readonly ImServer server;
        private readonly ImImageServer images;
        private readonly IPEndPoint serverEP, imageEP;
        /// <summary>
        /// Every ImSession a test starts, including the App's own sessions created elsewhere are
        /// not listed here; Dispose stops these before disposing the servers.
        /// </summary>
        private readonly List<ImSession> opened = new List<ImSession>();

        public IMTests()
        {
            // The first callback authenticates: it returns the account only when the session ID is
            // stored and its UserID equals the one the client claims, so a wrong user with a valid
            // session is refused. A null ID is turned into an empty key so TryGetValue does not
            // throw. The second callback resolves an invite by user name and takes the first
            // account with that name.
            server = new ImServer((sid, uid) => { lock (sessions) return sessions.TryGetValue(sid ?? "", out var a) && a.UserID == uid ? a : null; },
                name => { lock (sessions) return sessions.Values.FirstOrDefault(a => a.UserName == name); });
            images = new ImImageServer();
            // Start returns the endpoint the server listens on; clients are given this endpoint
            // rather than a fixed port.
            serverEP = server.Start();
            imageEP = images.Start();
            // Global settings are static, so each test instance points them at its own image
            // server and at a fresh temp folder, keeping one test's pictures and database apart
            // from another's.
            Global.ImageServerEP = imageEP;
            Global.PictureFolder = Path.Combine(Path.GetTempPath(), "imtests-" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            // Clients are stopped first so their links end before the servers they talk to are
            // disposed.
            foreach (var s in opened) s.Stop();
            server.Dispose();
            images.Dispose();
        }

        /// <summary>
        /// Stores a new session for the user, then starts a client with it and waits until it is
        /// connected and has received its user info. A null permission is passed unchanged to the
        /// ImSession constructor.
        /// </summary>
        private ImSession SignIn(int userId, string name, Permission permission = null)
        {
            // For user 11 this gives "S11-" followed by 32 hex digits; a fresh GUID per call lets
            // the same user sign in twice with two different sessions.
            string sid = "S" + userId + "-" + Guid.NewGuid().ToString("N");
            lock (sessions) sessions[sid] = new ImAccount { UserID = userId, UserName = name, IsExpire = true };
            var s = new ImSession(permission) { UserID = userId, UserName = name, SessionID = sid, ServerEP = serverEP };
            // Recorded before Start, so Dispose still stops the session if the sign-in wait fails.
            opened.Add(s);
            s.Start();
            PumpUntil(() => s.Connected && s.UserInfo != null, name + " signs in");
            return s;
        }

        /// <summary>Owner creates a team; returns it once the owner is in it.</summary>
        private Room CreateRoom(ImSession owner, string name)
        {
            // A Registory change creates the room. ChangeRoomInfo returning true only shows the
            // request went out (it also returns true for the sub-manager's refused change), so the
            // room is awaited separately.
            Assert.True(owner.ChangeRoomInfo(new ChangeRoom { type = type.Registory, RoomName = name, ProductCode = "ssc" }, ""));
            PumpUntil(() => owner.Room != null, "room created");
            return owner.Room;
        }

        /// <summary>Owner invites the signed-in users; waits until every one is in the room.</summary>
        private void Invite(ImSession owner, params ImSession[] members)
        {
            foreach (var m in members)
            {
                Assert.True(owner.InviteUser(m.UserName));
                // Waits for both sides, the member's Room and the owner's member list, and invites
                // one member at a time so each join is confirmed before the next.
                PumpUntil(() => m.Room != null && owner.Room.UserIdList.Contains(m.UserID), m.UserName + " joins");
            }
        }

        /// <summary>
        /// Copies the room's current fields into a ChangeRoom, so a test can alter one field and
        /// send the rest unchanged.
        /// </summary>
        private static ChangeRoom ChangeOf(Room r)
        {
            return new ChangeRoom
            {
                type = type.ChangeRoom, RoomID = r.RoomID, RoomName = r.RoomName, UserIDs = r.UserIDs, SubManagers = r.SubManagers,
                TemporaryUsers = r.TemporaryUsers, Notice = r.Notice, ProductCode = "ssc", RoomCode = r.RoomCode
            };
        }

        /// <summary>
        /// Signs in through the app-wide IMHelper and App. Account 72 is stored under a fixed
        /// session ID and invited before any client of it exists; then JiHuaApp.Cache is set to
        /// that account, so IMHelper.Start connects as user 72 straight into the owner's room.
        /// </summary>
        [Fact]
        public void IMHelperStartSignsInWithTheSessionJoinsTheRoomAndKeepsTheChat()
        {
            var owner = SignIn(71, "owner71");
            CreateRoom(owner, "主页团队");
            lock (sessions) sessions["app-session"] = new ImAccount { UserID = 72, UserName = "app72", RealName = "小王", Email = "a@b.c", IsExpire = true };
            Assert.True(owner.InviteUser("app72"));
            // Only the owner's list can be checked, since no client of user 72 is connected yet.
            PumpUntil(() => owner.Room.UserIdList.Contains(72), "invited");

            // The App reads its server endpoint from Global and keeps chat in a SQLite file placed
            // in this test's temp folder.
            Global.ServerEP = serverEP;
            NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.connectionString = "Data Source=" + Path.Combine(Global.PictureFolder, "user.s3db");
            var cache = Norlanex.JiHua.Common.JiHuaApp.Cache;
            // The cache is process-wide, so its values are saved here and put back in the finally
            // block.
            var saved = new object[] { cache.SessionID, cache.UserID, cache.UserName, cache.UserType, cache.ProductCode };
            cache.SessionID = "app-session";
            cache.UserID = 72;
            cache.UserName = "app72";
            cache.UserType = "经销商"; // its IM rights refuse faces and pictures in the room
            cache.ProductCode = "ssc";
            // Used to check that RoomInfoChanged is raised on the thread running the test rather
            // than on a network thread.
            int uiThread = Thread.CurrentThread.ManagedThreadId;
            var raisedOn = new List<int>();
            bool connected = false;
            string got = null;
            // Only events raised once App.Room exists are recorded, so the first entry is the join
            // itself.
            EventHandler roomChanged = (o, e) => { if (App.Room != null) raisedOn.Add(Thread.CurrentThread.ManagedThreadId); };
            EventHandler<NorlaNex.Suit.IM.Core.Net.TCP.ConnectStateChangedEventArgs> connectChanged = (o, e) => connected = e.Connected;
            ReciveRoomMsgHandler onMsg = (m, title) => got = title + ":" + m.Content;
            App.RoomInfoChanged += roomChanged;
            App.ConnectStateChanged += connectChanged;
            App.ReciveRoomMsgComplated += onMsg;
            try
            {
                NorlaNex.Suit.IM.CpCommon.IMHelper.Start();
                PumpUntil(() => raisedOn.Count > 0, "room joined");
                Assert.True(connected);
                Assert.Equal(uiThread, raisedOn[0]);
                // Expects the room name, creator 71, two users with the owner online, the display
                // name, email and real name all taken from the stored account, and the product
                // code from the cache.
                Assert.Equal(new object[] { "主页团队", 71, 2, ShowType.Online, "小王", "a@b.c", "小王", "ssc" },
                    new object[] { App.Room.RoomName, App.Room.CreateUserID, App.Room.Users.Count, App.Room.Users[71].ShowType, App.UserInfo.GetDisplayName(), App.UserInfo.Email, App.Auth.RealUserName, App.ProductCode });

                // chat both ways; a face is refused by the account's rights; the room's record window reads the kept chat
                var ownerGot = new ConcurrentQueue<Message>();
                owner.ReciveRoomMsgComplated += (m, title) => ownerGot.Enqueue(m);
                owner.SendMsgToGroup(new Message { Content = "来自群主" }, owner.Room);
                PumpUntil(() => got != null, "app receives");
                Assert.Equal("owner71:来自群主", got);
                // This face message falls under the rights refused for the account type set in the
                // cache, so only the following text reaches the owner; the single received message
                // checks that.
                App.OnSendMsgToGroup(new Message { Content = "笑脸", ImageInfo = "2,m1|" }, App.Room);
                App.OnSendMsgToGroup(new Message { Content = "我的回复" }, App.Room);
                PumpUntil(() => ownerGot.Count == 1, "owner receives");
                Assert.Equal("我的回复", ownerGot.Single().Content);
                // The record window is read from the kept chat. The pattern expects the sender and
                // a time of eight digits and colons on one line, the text on the next, and no line
                // for the refused face.
                App.ShowRoomMessageRecordForm("");
                var record = Application.OpenForms.OfType<FormMessageRecord>().Single();
                string text = record.RecordTextBox.Text;
                record.Close();
                Assert.Matches("^owner71  [0-9:]{8}\\n来自群主\\n小王  [0-9:]{8}\\n我的回复\\n$", text);

                // going offline ends the link
                App.OnShowTypeChanged(this, new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs(ShowType.Exit, ""));
                // Exit ends the App's link: its connect flag turns false and the owner's copy of
                // user 72 turns OffLine.
                PumpUntil(() => !connected && owner.Room.Users[72].ShowType == ShowType.OffLine, "offline");
            }
            finally
            {
                App.RoomInfoChanged -= roomChanged;
                App.ConnectStateChanged -= connectChanged;
                App.ReciveRoomMsgComplated -= onMsg;
                cache.SessionID = (string)saved[0];
                cache.UserID = (int)saved[1];
                cache.UserName = (string)saved[2];
                cache.UserType = (string)saved[3];
                cache.ProductCode = (string)saved[4];
                // App.Permission is process-wide: grant again what the account type's table refused
                foreach (var group in new[] { App.Permission.Common, App.Permission.User, App.Permission.Group, App.Permission.Room })
                    foreach (string key in new[] { "公共类型_消息文件发送", "单聊_创建单聊窗口", "单聊类型_发送语音", "聊天室_发送图片", "聊天室_发送语音", "聊天室_发送文档",
                        "聊天室_发送表情", "聊天室_发起投票", "聊天室_修改属性", "聊天室_踢人及查看禁言列表", "聊天室_连接方式" })
                        group[key] = true;
            }
        }

        /// <summary>
        /// Runs the IM server on top of a back-end store, where sessions are checked against stored
        /// rows and room membership is filed on accounts.
        /// </summary>
        [Fact]
        public void SignInAsksTheBackEndForTheSessionAndFilesRoomMembersThere()
        {
            // Each run gets its own data folder, which the second server below reopens.
            var store = new JiHuaStubs.BackEnd.BackEndStore(Path.Combine(Path.GetTempPath(), "imbackend-" + Guid.NewGuid().ToString("N")));
            var boss = store.CreateAccount("boss81", "pw", "0", true);
            var worker = store.CreateAccount("worker82", "pw", "1", true);
            // Writes a session row for the user and returns its ID; only such rows make a session
            // valid to this server.
            string Session(int uid) => store.Write(st => { var x = new JiHuaStubs.BackEnd.BackEndSession { SessionID = Guid.NewGuid().ToString("N"), UserID = uid, LoginTime = DateTime.Now }; st.Sessions.Add(x); return x.SessionID; });
            using (var im = ImBackEnd.CreateServer(store))
            {
                var ep = im.Start();
                bool? state = null;
                ImSession Open(int uid, string name, string sid)
                {
                    var x = new ImSession { UserID = uid, UserName = name, SessionID = sid, ServerEP = ep };
                    opened.Add(x);
                    x.ConnectStateChanged += (o, e) => state = e.Connected; // before Start: the answer may come at once
                    x.Start();
                    return x;
                }
                // An unknown session ID is answered with a disconnected state and an error text
                // rather than a silent drop.
                var refused = Open(worker.UserID, "worker82", "no-such-session");
                PumpUntil(() => state != null, "sign-in answered");
                Assert.False(state.Value);
                Assert.Equal("会话无效,请重新登录", refused.LastError);

                var owner = Open(boss.UserID, "boss81", Session(boss.UserID));
                PumpUntil(() => owner.Connected, "owner signs in");
                CreateRoom(owner, "店");
                // Here the room code is the owner's user ID as a string, and the room carries the
                // owner account's expiry flag.
                Assert.Equal(boss.UserID.ToString(), owner.Room.RoomCode);
                Assert.True(owner.Room.IsExpire); // the owner's account is unpaid
                Assert.True(owner.InviteUser("worker82"));
                PumpUntil(() => owner.Room.UserIdList.Contains(worker.UserID), "invited");
                // Inviting files the worker under the boss by setting its OwnerID in the store.
                Assert.Equal(boss.UserID, store.Read(st => st.FindAccount(worker.UserID).OwnerID));

                // kicked: filed under itself again; filed under the owner again: joins at sign-in
                var change = ChangeOf(owner.Room);
                // Sending only the boss in UserIDs with the "RoomUser" kind removes the worker;
                // the store then files the worker under its own ID.
                change.UserIDs = boss.UserID.ToString();
                owner.ChangeRoomInfo(change, "RoomUser");
                PumpUntil(() => store.Read(st => st.FindAccount(worker.UserID).OwnerID) == worker.UserID, "kick filed");
                // Filing the worker under the boss again by hand is what the second run relies on.
                store.Write(st => st.FindAccount(worker.UserID).OwnerID = boss.UserID);
                owner.Stop();
            }
            // the rooms outlive the stand-in: a new run on the same data folder still knows the owner's room
            using (var im = ImBackEnd.CreateServer(store))
            {
                // The worker is never invited here; it joins the boss's room at sign-in only
                // because its stored OwnerID points at the boss.
                var member = new ImSession { UserID = worker.UserID, UserName = "worker82", SessionID = Session(worker.UserID), ServerEP = im.Start() };
                opened.Add(member);
                member.Start();
                PumpUntil(() => member.Room != null, "member joins the owner's room");
                Assert.Equal(boss.UserID, member.Room.CreateUserID);
            }
        }

        /// <summary>
        /// Sends a chat naming a picture, uploads the picture to the image server, then announces
        /// it, and checks the receiver fetches and shows it.
        /// </summary>
        [Fact]
        public void ChatMessageReachesTheOtherMemberAndItsPictureUploadsAndArrives()
        {
            var owner = SignIn(11, "owner11");
            var member = SignIn(12, "member12");
            CreateRoom(owner, "聊天团队");
            Invite(owner, member);
            var received = new ConcurrentQueue<Tuple<Message, string>>();
            member.ReciveRoomMsgComplated += (m, title) => received.Enqueue(Tuple.Create(m, title));

            // The picture is kept under its upload name "<uid>--<md5>.bmp"; ImageInfo names it by its MD5.
            string file = Path.Combine(Global.PictureFolder, "tmp.bmp");
            // A 4 by 3 bitmap with one red pixel, so the picture fetched later can be told from
            // the placeholder.
            using (var bmp = new Bitmap(4, 3)) { bmp.SetPixel(1, 1, Color.Red); bmp.Save(file); }
            // The MD5 is of the file's bytes; the upload name below is built from it, giving
            // "11--" followed by the hash and ".bmp".
            string md5 = NorlaNex.Suit.IM.Core.Security.Hasher.GetMD5Hash(file);
            string upload = "11--" + md5 + ".bmp";
            File.Move(file, Path.Combine(Global.PictureFolder, upload));
            // ImageInfo lists entries of position and name, each ended by "|"; here a single
            // picture at position 2 named by its MD5.
            Assert.True(owner.SendMsgToGroup(new Message { MessageType = MessageType.chatMessage, Content = "你好", ImageInfo = "2," + md5 + "|" }, owner.Room));

            PumpUntil(() => received.Count == 1, "chat received");
            received.TryPeek(out var got);
            Assert.Equal(new object[] { "你好", 11, "owner11", "2," + md5 + "|" }, new object[] { got.Item1.Content, got.Item1.UserID, got.Item2, got.Item1.ImageInfo });
            // The server keeps exactly one room message for this chat.
            Assert.Single(server.GetRoomMessages(owner.Room.RoomID));

            // The receiver shows a placeholder until the picture message; then the fetched picture replaces it.
            var placeholder = new MyPicture { Name = md5, Image = NorlaNex.Suit.IM.Properties.Resources.Wait };
            var waiting = new List<MyPicture> { placeholder };
            // The client asks this callback for pictures still awaited and removes an entry once
            // its picture has arrived, which ends the wait below.
            member.GetNeedRecPicture = () => waiting;
            FileTransmittedEventArgs sent = null;
            // Uploads the named file from the picture folder; fileTransmitted reports the MD5,
            // extension and length the server recorded.
            var client = new ImageFileClient(imageEP, upload);
            client.fileTransmitted += (o, e) => sent = e;
            PumpUntil(() => sent != null, "picture uploaded");
            Assert.Equal(new object[] { md5, ".bmp", new FileInfo(Path.Combine(Global.PictureFolder, upload)).Length }, new object[] { sent.fileInfo.MD5, sent.fileInfo.Extension, sent.fileInfo.Length });
            File.Delete(Path.Combine(Global.PictureFolder, upload)); // so the receiver must fetch it
            // This message tells members the picture is on the image server; its Name is left
            // empty.
            Assert.True(owner.SendMsgToGroup(new ImageFileMsg { MessageType = MessageType.chatMessage, Name = "", MD5 = md5, Extension = ".bmp", Length = sent.fileInfo.Length }, owner.Room));

            PumpUntil(() => waiting.Count == 0, "picture received");
            Assert.NotSame(NorlaNex.Suit.IM.Properties.Resources.Wait, placeholder.Image);
            // The red pixel shows the placeholder now holds the fetched bitmap, and the single
            // entry in received shows the picture message was not counted as chat.
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)placeholder.Image).GetPixel(1, 1).ToArgb());
            Assert.Single(received);
        }

        /// <summary>
        /// Owner mutes, promotes and edits the notice; members' own changes and a muted member's
        /// chat are refused; a kick removes the member everywhere.
        /// </summary>
        [Fact]
        public void RoomChangesReachEveryMemberAndOnlyTheCreatorsAreTaken()
        {
            var owner = SignIn(21, "owner21");
            var a = SignIn(22, "a22");
            var b = SignIn(23, "b23");
            CreateRoom(owner, "管理团队");
            Invite(owner, a, b);
            var members = new[] { owner, a, b };
            // the notice b's room holds when each notice event comes (raised after the room is replaced)
            var notices = new ConcurrentQueue<string>();
            b.ChangeRoomNoticeComplated += x => notices.Enqueue(b.Room.Notice);

            // mute a, then make b a sub-manager and change the notice
            var change = ChangeOf(owner.Room);
            change.TemporaryUsers = "22";
            Assert.True(owner.ChangeRoomInfo(change, ""));
            // TemporaryUsers holds the muted IDs; every client must show exactly user 22.
            PumpUntil(() => members.All(m => m.Room.TemporaryUserIds.SequenceEqual(new[] { 22 })), "muted everywhere");
            change = ChangeOf(owner.Room);
            change.SubManagers = "23";
            change.Notice = "新公告";
            Assert.True(owner.ChangeRoomInfo(change, ""));
            PumpUntil(() => members.All(m => m.Room.Notice == "新公告" && m.Room.SubManagerUserIds.Contains(23)) && notices.Contains("新公告"), "notice and sub-manager everywhere");
            // Only one notice event reaches b although two changes were sent, since only the
            // second changed the notice.
            Assert.Equal(new[] { "新公告" }, notices);

            // a muted member's chat is refused
            string refused = null;
            // The refusal text comes from the memCount group of the refused action; the room keeps
            // no message afterwards.
            a.ActionRefused += x => refused = x.GetResponseValue("memCount")["statusMessage"];
            a.SendMsgToGroup(new Message { Content = "hi" }, a.Room);
            PumpUntil(() => refused != null, "chat refused");
            Assert.Empty(server.GetRoomMessages(owner.Room.RoomID));

            // a member (even a sub-manager) cannot change the room
            refused = null;
            b.ActionRefused += x => refused = x.GetResponseValue("memCount")["statusMessage"];
            var byMember = ChangeOf(b.Room);
            byMember.Notice = "成员的公告";
            // TemporaryUsers is emptied too, so the check below that 22 is still muted shows that
            // no part of the member's change was applied.
            byMember.TemporaryUsers = "";
            Assert.True(b.ChangeRoomInfo(byMember, ""));
            PumpUntil(() => refused != null, "member's change refused");
            Assert.True(members.All(m => m.Room.Notice == "新公告" && m.Room.TemporaryUserIds.Contains(22)));

            // unmute a, then kick b: b leaves the room, the others see it
            change = ChangeOf(owner.Room);
            change.TemporaryUsers = "";
            Assert.True(owner.ChangeRoomInfo(change, ""));
            PumpUntil(() => members.All(m => m.Room.TemporaryUserIds.Count == 0), "unmuted everywhere");
            change = ChangeOf(owner.Room);
            // The "RoomUser" kind applies the member list, which drops 23; its sub-manager entry
            // is cleared with it.
            change.UserIDs = "21,22";
            change.SubManagers = "";
            Assert.True(owner.ChangeRoomInfo(change, "RoomUser"));
            PumpUntil(() => b.Room == null && owner.Room.UserIdList.Count == 2 && a.Room.UserIdList.Count == 2, "kicked");
            Assert.Equal(new[] { 21, 22 }, a.Room.Users.Keys.OrderBy(k => k));
        }

        /// <summary>
        /// Searches for a team by code, sends an apply to its owner, and lets the owner admit the
        /// applicant.
        /// </summary>
        [Fact]
        public void TeamSearchByCodeCreateAndApplyNoticeToTheOwner()
        {
            var owner = SignIn(31, "owner31");
            var other = SignIn(32, "other32");
            var newcomer = SignIn(33, "new33");
            Room room = CreateRoom(owner, "一号团队");
            CreateRoom(other, "二号团队");
            Assert.Equal("一号团队", room.RoomName);
            Assert.Equal(31, room.CreateUserID);

            // The handler removes itself on the first answer so repeated searches don't pile up
            // handlers, then returns the answer's memCount values.
            Dictionary<string, string> Search(ImSession who, string code)
            {
                Dictionary<string, string> result = null;
                IMSimpleActionEventHandler h = null;
                h = x => { who.SearchRoomByNewUserComplated -= h; result = x.GetResponseValue("memCount"); };
                who.SearchRoomByNewUserComplated += h;
                Assert.True(who.SearchRoomByNewUser(code));
                PumpUntil(() => result != null, "search answered");
                return result;
            }
            var found = Search(newcomer, room.RoomCode);
            Assert.Equal(new[] { "1", "true", "一号团队", "owner31", room.RoomID.ToString(), "31" },
                new[] { found["info_result_code"], found["isExis"], found["roomName"], found["bossName"], found["roomid"], found["bossId"] });
            // The same code searched by the owner of another team reports isExis as false.
            Assert.Equal("false", Search(other, room.RoomCode)["isExis"]);
            // An unknown code answers with the numeric value of CodeType 信息不存在.
            Assert.Equal(((int)CodeType.信息不存在).ToString(), Search(newcomer, "99999")["info_result_code"]);

            IMSimpleActionInfo notice = null;
            owner.RoomApplyReceived += x => notice = x;
            // The apply is built from the fields the search returned, so its room and owner IDs
            // match the found team.
            Assert.True(newcomer.SendRoomApply(found["roomid"], found["bossId"], found["applyName"], found["applyImg"], found["content"], ""));
            PumpUntil(() => notice != null, "apply notice reaches the owner");
            Assert.Equal(new[] { "new33", "33", found["content"] }, new[] { notice.GetResponseValue("Apply")["applyName"], notice.GetResponseValue("Apply")["UserID"], notice.Args3 });

            // Args1 of the notice identifies the apply; answering true admits the applicant, who
            // then appears online in the owner's room.
            Assert.True(owner.AnswerRoomApply(notice.Args1, true));
            PumpUntil(() => newcomer.Room != null && owner.Room.Users.ContainsKey(33), "applicant joins");
            Assert.Equal(ShowType.Online, owner.Room.Users[33].ShowType);
        }

        /// <summary>
        /// A plan published by the owner reaches every member, including the owner, with its
        /// creator and creation time added by the server.
        /// </summary>
        [Fact]
        public void PublishedPlanReachesEveryMemberWithItsPlanResponse()
        {
            var owner = SignIn(41, "owner41");
            var member = SignIn(42, "member42");
            CreateRoom(owner, "计划团队");
            Invite(owner, member);
            var got = new ConcurrentDictionary<int, IMSimpleActionInfo>();
            owner.PublishPlanComplated += x => got[41] = x;
            member.PublishPlanComplated += x => got[42] = x;
            // The plan body is itself a message serialized by Factory, so it is checked later as
            // an opaque string.
            string xml = Factory.CreateXMLMsg(new Message { Content = "五星: 12345", MessageType = MessageType.Normal });

            Assert.True(owner.PublishPlan(xml, "7"));
            PumpUntil(() => got.Count == 2, "plan on every member");
            foreach (var x in got.Values)
            {
                // Args1 is the room code, Args2 the argument given to PublishPlan and Args3 the
                // plan XML; CreateUserID names the owner.
                Assert.Equal(new[] { owner.Room.RoomCode, "7", xml, "41" }, new[] { x.Args1, x.Args2, x.Args3, x.GetResponseValue("Plan")["CreateUserID"] });
                Assert.True((DateTime.Now - DateTime.Parse(x.GetResponseValue("Plan")["CreateTime"])).TotalMinutes < 1);
            }

            // a plain member may not publish
            string refused = null;
            member.ActionRefused += x => refused = x.Args1;
            Assert.True(member.PublishPlan(xml, "7"));
            PumpUntil(() => refused != null, "member's plan refused");
            // The refused action reports its own name in Args1.
            Assert.Equal("PublishPlan", refused);
        }

        /// <summary>
        /// A show-type change reaches the room once; a second sign-in of the same user forces the
        /// first off, and stopping the link shows the user offline.
        /// </summary>
        [Fact]
        public void PresenceReachesTheRoomAndASecondSignInLogsTheFirstOff()
        {
            var owner = SignIn(51, "owner51");
            var member = SignIn(52, "member52");
            CreateRoom(owner, "状态团队");
            Invite(owner, member);
            // The owner's entry for user 52; its change event is counted to check one event per
            // change.
            exUser seen = owner.Room.Users[52];
            int changes = 0;
            seen.UserShowTypeChanged += o => changes++;
            NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs own = null;
            member.ShowTypeChanged += (o, e) => own = e;

            Assert.True(member.ChangeShowType(ShowType.Away));
            PumpUntil(() => seen.ShowType == ShowType.Away && own != null, "away reaches the room");
            Assert.Equal(ShowType.Away, own.ShowType);
            Assert.Equal(1, changes);

            bool forced = false, disconnected = false;
            member.ForceLogoff += (o, e) => forced = true;
            member.ConnectStateChanged += (o, e) => disconnected |= !e.Connected;
            // Same user ID with a new session: the server logs the older client off, raising
            // ForceLogoff and a disconnect there.
            var again = SignIn(52, "member52");
            PumpUntil(() => forced && disconnected, "first sign-in logged off");
            Assert.True(member.IsForcedLogoff);
            PumpUntil(() => again.Room != null && seen.ShowType == ShowType.Online, "in the room and online again");

            again.Stop();
            PumpUntil(() => seen.ShowType == ShowType.OffLine, "offline when the link ends");
        }

        /// <summary>
        /// A right set false refuses the send on the client: NoPermission names the key,
        /// SendMsgToGroup returns false and the server stores nothing.
        /// </summary>
        [Fact]
        public void RefusedRightRaisesNoPermissionAndSendsNothing()
        {
            var permission = new Permission();
            permission.Room["聊天室_发送文本"] = false;
            string key = null;
            permission.Room.NoPermission += (k, args) => key = k;
            var owner = SignIn(61, "owner61", permission);
            CreateRoom(owner, "权限团队");

            Assert.False(owner.SendMsgToGroup(new Message { Content = "x" }, owner.Room));
            Assert.Equal("聊天室_发送文本", key);
            Assert.Empty(server.GetRoomMessages(owner.Room.RoomID));
        }

        /// <summary>
        /// The sender panel turns text, faces and pictures into Content and ImageInfo; the receiver
        /// puts them back at their positions after a title line.
        /// </summary>
        [Fact]
        public void MessagePanelSendsTextWithFacesAndPicturesAndShowsThemInPlace()
        {
            // The face image list is process-wide, so "m1" is added only when absent.
            if (!Global.ImageListFace.Images.ContainsKey("m1")) Global.ImageListFace.Images.Add("m1", new Bitmap(24, 24));
            using (var form = new Form())
            {
                var sender = new NorlaNex.Suit.IM.Controls.MessagePanel { myUserID = 81, Dock = DockStyle.Top, Height = 200 };
                var receiver = new NorlaNex.Suit.IM.Controls.MessagePanel { Dock = DockStyle.Bottom, Height = 200 };
                form.Controls.Add(sender);
                form.Controls.Add(receiver);
                form.Show();
                Message sent = null;
                sender.CreateMsgAfter += (o, m) => sent = m;
                sender.SendMsg();
                // An empty text box raises no CreateMsgAfter.
                Assert.Null(sent); // nothing to send

                sender.MsgTextBox.AppendText("ab");
                sender.MsgTextBox.addGifControl("m1", Global.ImageListFace.Images["m1"], PictureBoxSizeMode.AutoSize);
                sender.MsgTextBox.AppendText("cd");
                sender.MsgTextBox.Select(sender.MsgTextBox.TextLength, 0);
                var pic = sender.AddPicture(new Bitmap(5, 5));
                sender.SendMsg();
                // Faces and pictures take one position each but add no text: "ab", face at 2, "cd"
                // at 3 and 4, picture at 5, giving Content "abcd" and the ImageInfo below.
                Assert.Equal("abcd", sent.Content);
                Assert.Equal("2,m1|5," + pic.MD5 + "|", sent.ImageInfo);
                // AddPicture saves the picture under the panel's myUserID, two dashes, its MD5 and
                // ".bmp".
                Assert.True(File.Exists(Path.Combine(Global.PictureFolder, "81--" + pic.MD5 + ".bmp")));
                // The face is listed among the pictures to send with an empty MD5, the picture
                // with its hash; clearing the box empties the list.
                Assert.Equal(new[] { "", pic.MD5 }, sender.GetSendPicture().Select(p => p.MD5));
                sender.ClearMsgTextBox();
                Assert.Empty(sender.GetSendPicture());

                // An MD5 the receiver has no file for, so the picture is queued for fetching.
                string unknown = new string('f', 32);
                receiver.MsgToRichTextBox(new Message { Content = "abcd", ImageInfo = "2,m1|5," + unknown + "|", SendTime = new DateTime(2026, 1, 2, 3, 4, 5) }, false, "其他");
                // Positions shift by the title line: "其他", two spaces, an eight-character time and
                // a newline make 13, so the face lands at 15 and the picture at 18.
                int title = "其他  03:04:05\n".Length;
                Assert.Equal("其他  03:04:05\nabcd", receiver.RecordTextBox.Text.TrimEnd('\n')); // blank lines below make room for the pictures
                Assert.Equal(string.Format("{0},m1|{1},{2}|", title + 2, title + 5, unknown), receiver.RecordTextBox.GetImageInfo());
                // Only the unknown picture is awaited, by its MD5; the face comes from the image
                // list.
                Assert.Equal(new[] { unknown }, receiver.needRecPictures.Select(p => p.Name));
                receiver.ClearRecordMsgTextBox();
                Assert.Equal("", receiver.RecordTextBox.Text);
            }
        }

        /// <summary>
        /// Factory serializes each message type to XML and reads it back, and returns null for text
        /// that is not one of its messages.
        /// </summary>
        [Fact]
        public void FactoryRoundTripsEachMessageTypeAndReadsNullForOtherText()
        {
            // Content with <, > and & checks escaping; font size, style and colour must survive as
            // well.
            var msg = new Message { MessageType = MessageType.chatMessage, from = "7", to = "3", UserID = 7, Content = "计划 a<b>&", Font = new Font("Arial", 12f, FontStyle.Bold), Color = Color.FromArgb(10, 20, 30), ImageInfo = "2,m1|" };
            var back = (Message)Factory.CreateInstanceObject(Factory.CreateXMLMsg(msg));
            Assert.Equal(new object[] { MessageType.chatMessage, "7", "3", 7, "计划 a<b>&", "2,m1|", 12f, FontStyle.Bold, Color.FromArgb(10, 20, 30).ToArgb() },
                new object[] { back.MessageType, back.from, back.to, back.UserID, back.Content, back.ImageInfo, back.Font.SizeInPoints, back.Font.Style, back.Color.ToArgb() });

            // A length above the Int32 range checks Length round-trips as a long.
            var file = (ImageFileMsg)Factory.CreateInstanceObject(Factory.CreateXMLMsg(new ImageFileMsg { MD5 = new string('a', 32), Extension = ".bmp", Length = 5000000000L, Name = "" }));
            Assert.Equal(new object[] { new string('a', 32), ".bmp", 5000000000L }, new object[] { file.MD5, file.Extension, file.Length });

            var change = (ChangeRoom)Factory.CreateInstanceObject(Factory.CreateXMLMsg(new ChangeRoom { type = type.Registory, RoomID = 4, UserIDs = "1,2", Notice = "公告" }));
            Assert.Equal(new object[] { type.Registory, 4, "1,2", "公告" }, new object[] { change.type, change.RoomID, change.UserIDs, change.Notice });

            var action = new IMSimpleActionInfo("PublishPlan", "10001", "12", "<x/>");
            // SetResponseValue creates the named group; reading a group never set gives an empty
            // dictionary rather than null.
            action.SetResponseValue("Plan")["CreateUserID"] = "5";
            var actionBack = (IMSimpleActionInfo)Factory.CreateInstanceObject(Factory.CreateXMLMsg(action));
            Assert.Equal("<x/>", actionBack.Args3);
            Assert.Equal("5", actionBack.GetResponseValue("Plan")["CreateUserID"]);
            Assert.Empty(actionBack.GetResponseValue("memCount"));

            // Plain text, an unknown root element, unclosed XML and null all read as null instead
            // of throwing.
            Assert.Null(Factory.CreateInstanceObject("plain plan text"));
            Assert.Null(Factory.CreateInstanceObject("<NotAMessage/>"));
            Assert.Null(Factory.CreateInstanceObject("<Message><UserID>x</UserID>"));
            Assert.Null(Factory.CreateInstanceObject(null));
        }

        [Fact]
        public void RoomIdListsAreParsedFromTheJoinedStringsAndKeptInStep()
        {
            // Parsing drops empty and non-numeric entries and the repeated 8, and reads " 9" as 9,
            // giving 5, 8, 9; empty or null strings give empty lists.
            var room = new Room { UserIDs = "5,8,,x,8, 9", SubManagers = "", TemporaryUsers = null };
            Assert.Equal(new[] { 5, 8, 9 }, room.UserIdList);
            Assert.Empty(room.SubManagerUserIds);
            // The lists and the joined strings stay in step both ways: adding to the list rewrites
            // the string, and setting the string rebuilds the list in its given order.
            room.TemporaryUserIds.Add(8);
            Assert.Equal("8", room.TemporaryUsers);
            room.SubManagers = string.Join(Const.IDsSplitString, new[] { "9", "5" });
            Assert.Equal(new[] { 9, 5 }, room.SubManagerUserIds);
            var back = (Room)Factory.CreateInstanceObject(Factory.CreateXMLMsg(room));
            // Serializing writes the cleaned strings, so "5,8,,x,8, 9" comes back as "5,8,9".
            Assert.Equal(new[] { "5,8,9", "9,5", "8" }, new[] { back.UserIDs, back.SubManagers, back.TemporaryUsers });
        }
    }
}

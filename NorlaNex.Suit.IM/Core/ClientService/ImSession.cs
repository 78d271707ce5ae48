using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using ShowTypeEventArgs = NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs;

namespace NorlaNex.Suit.IM.Core.ClientService
{
    /// <summary>
    /// IM 客户端会话: one signed-in link to the IM server. It signs in with the session the back end
    /// issued, joins the user's room, keeps the room (members, presence, notice) as the server pushes it,
    /// sends chat messages, room changes, searches, applies and plan publishing, and raises an event for
    /// each push. With an Invoker (the IM window) every push is handled and raised on the UI thread.
    /// App holds the program's session; more sessions can run side by side in one process.
    /// </summary>
    public class ImSession : IDisposable
    {
        private ImConnection conn;
        private volatile bool loggedIn;
        private volatile bool forced;
        private string refreshRequestedFor;

        public ImSession(Permission permission = null)
        {
            Permission = permission ?? new Permission();
        }

        #region 会话
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string SessionID { get; set; }
        public string SessionCode { get; set; }
        public string ProductCode { get; set; }
        public string BID { get; set; }
        public string ServiceID { get; set; }
        /// <summary>IM server; Global.ServerEP (the settings) when not set.</summary>
        public IPEndPoint ServerEP { get; set; }
        /// <summary>UI thread of the pushes; null raises them on the link's thread.</summary>
        public ISynchronizeInvoke Invoker { get; set; }
        public Permission Permission { get; private set; }

        /// <summary>当前房间; null when the user is in none.</summary>
        public Room Room { get; private set; }
        /// <summary>The signed-in user as the IM server knows it.</summary>
        public exUser UserInfo { get; private set; }
        /// <summary>Signed in and linked.</summary>
        public bool Connected { get { return loggedIn && conn != null && !conn.IsClosed; } }
        /// <summary>Set when the server ended the session because the user signed in elsewhere.</summary>
        public bool IsForcedLogoff { get { return forced; } }
        /// <summary>The server's message for the last refused sign-in or action.</summary>
        public string LastError { get; private set; }
        /// <summary>Asked for the placeholder pictures when a picture arrives.</summary>
        public GetNeedRecPictureAction GetNeedRecPicture { get; set; }
        #endregion

        #region 事件
        public event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;
        public event EventHandler MyIMLoginInfoChanged;
        public event EventHandler RoomInfoChanged;
        public event IMSimpleActionEventHandler ChangeRoomNoticeComplated;
        public event IMSimpleActionEventHandler PublishPlanComplated;
        public event IMSimpleActionEventHandler SearchRoomByNewUserComplated;
        public event EventHandler<ShowTypeEventArgs> ShowTypeChanged;
        public event EventHandler ForceLogoff;
        public event ReciveRoomMsgHandler ReciveRoomMsgComplated;
        /// <summary>An apply to join the user's room arrived (Args1 apply id, values "Apply").</summary>
        public event IMSimpleActionEventHandler RoomApplyReceived;
        /// <summary>The applies of the user's rooms (values "A&lt;id&gt;").</summary>
        public event IMSimpleActionEventHandler RoomAppliesReceived;
        /// <summary>The server refused an action (Args1 action, values "memCount" statusMessage).</summary>
        public event IMSimpleActionEventHandler ActionRefused;
        /// <summary>A chat message was sent or received (isSend, message, sender's name) — the local chat store listens.</summary>
        public event Action<bool, Message, string> ChatMessageStored;
        #endregion

        #region 连接
        /// <summary>Connects and signs in on a worker thread; the outcome arrives as ConnectStateChanged.</summary>
        public void Start()
        {
            Thread t = new Thread(Connect) { IsBackground = true, Name = "IM sign-in" };
            t.Start();
        }

        private void Connect()
        {
            try
            {
                ImConnection c = ImConnection.Connect(ServerEP ?? Global.ServerEP);
                c.Received += (link, msg) => Post(() => Handle(msg));
                c.Closed += link => Post(() => OnClosed(link));
                forced = false;
                conn = c;
                c.Start();
                IMSimpleActionInfo login = new IMSimpleActionInfo("Login", UserID.ToString(CultureInfo.InvariantCulture), SessionID, UserName);
                var v = login.SetResponseValue("Login");
                v["SessionCode"] = SessionCode ?? "";
                v["ProductCode"] = ProductCode ?? "";
                v["BID"] = BID ?? "";
                v["ServiceID"] = ServiceID ?? "";
                c.Send(login);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                Post(() => ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs(false)));
            }
        }

        /// <summary>Ends the link (sign out).</summary>
        public void Stop()
        {
            ImConnection c = conn;
            if (c != null) c.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private void OnClosed(ImConnection link)
        {
            if (link != conn) return;
            bool wasLoggedIn = loggedIn;
            loggedIn = false;
            if (wasLoggedIn)
                ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs(false));
        }

        private bool Send(object msg)
        {
            ImConnection c = conn;
            return loggedIn && c != null && c.Send(msg);
        }

        private void Post(Action action)
        {
            ISynchronizeInvoke invoker = Invoker;
            if (invoker != null)
            {
                try
                {
                    if (invoker.InvokeRequired)
                    {
                        invoker.BeginInvoke(action, null);
                        return;
                    }
                }
                catch (Exception ex) when (ex is InvalidOperationException || ex is ObjectDisposedException)
                {
                    // the UI thread's window is gone: nobody is left to tell
                    return;
                }
            }
            action();
        }
        #endregion

        #region 接收
        private void Handle(object msg)
        {
            ImageFileMsg file = msg as ImageFileMsg;
            if (file != null)
            {
                ReceivePicture(file);
                return;
            }
            Message chat = msg as Message;
            if (chat != null)
            {
                string title = chat.from;
                exUser sender;
                if (Room != null && Room.Users.TryGetValue(chat.UserID, out sender))
                    title = sender.GetDisplayName();
                ChatMessageStored?.Invoke(false, chat, title);
                ReciveRoomMsgComplated?.Invoke(chat, title);
                return;
            }
            IMSimpleActionInfo action = msg as IMSimpleActionInfo;
            if (action == null) return;
            switch (action.Action)
            {
                case "Login": OnLogin(action); break;
                case "RoomInfo": OnRoomInfo(action); break;
                case "ShowType": OnShowType(action); break;
                case "SearchRoom": SearchRoomByNewUserComplated?.Invoke(action); break;
                case "PublishPlan": PublishPlanComplated?.Invoke(action); break;
                case "RoomApply": RoomApplyReceived?.Invoke(action); break;
                case "RoomApplies": RoomAppliesReceived?.Invoke(action); break;
                case "ForceLogoff":
                    forced = true;
                    ForceLogoff?.Invoke(this, EventArgs.Empty);
                    break;
                case "Refused":
                    LastError = action.GetResponseValue("memCount").TryGetValue("statusMessage", out string m) ? m : null;
                    ActionRefused?.Invoke(action);
                    break;
            }
        }

        private void OnLogin(IMSimpleActionInfo action)
        {
            var r = action.GetResponseValue("memCount");
            if (!r.ContainsKey("info_result_code") || r["info_result_code"] != ((int)CodeType.成功).ToString())
            {
                LastError = r.TryGetValue("statusMessage", out string m) ? m : "登录失败";
                ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs(false));
                Stop();
                return;
            }
            UserInfo = exUser.FromValues(action.GetResponseValue("User"));
            loggedIn = true;
            ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs(true));
            MyIMLoginInfoChanged?.Invoke(this, EventArgs.Empty);
            ShowTypeChanged?.Invoke(this, new ShowTypeEventArgs(UserInfo.ShowType, ""));
            // 进入自己的房间
            Send(new IMSimpleActionInfo("GetMyRoom"));
        }

        private void OnRoomInfo(IMSimpleActionInfo action)
        {
            Room old = Room;
            Room room = string.IsNullOrEmpty(action.Args1) ? null : Factory.CreateInstanceObject(action.Args1) as Room;
            if (room != null)
            {
                foreach (var group in action.Values)
                {
                    if (!group.Key.StartsWith("U", StringComparison.Ordinal)) continue;
                    exUser u = exUser.FromValues(group.Value);
                    room.Users[u.UserID] = u;
                }
            }
            Room = room;
            refreshRequestedFor = null;
            RoomInfoChanged?.Invoke(this, EventArgs.Empty);
            if (room != null && old != null && old.RoomID == room.RoomID && old.Notice != room.Notice)
                ChangeRoomNoticeComplated?.Invoke(action);
        }

        private void OnShowType(IMSimpleActionInfo action)
        {
            int userId = int.Parse(action.Args1, CultureInfo.InvariantCulture);
            ShowType showType = (ShowType)int.Parse(action.Args2, CultureInfo.InvariantCulture);
            exUser user;
            if (Room != null && Room.Users.TryGetValue(userId, out user))
                user.ShowType = showType;
            if (userId == UserID)
            {
                if (UserInfo != null) UserInfo.ShowType = showType;
                ShowTypeChanged?.Invoke(this, new ShowTypeEventArgs(showType, ""));
            }
        }

        /// <summary>
        /// A picture of a room message was uploaded: fetch it from the image server, keep it in the picture
        /// folder and put it in place of the placeholders that wait for it.
        /// </summary>
        private void ReceivePicture(ImageFileMsg file)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                string path = Global.FindPicture(file.MD5) ?? ImageFileClient.Download(Global.ImageServerEP, file.MD5, Global.PictureFolder);
                if (path == null) return;
                Post(() =>
                {
                    var waiting = GetNeedRecPicture?.Invoke();
                    if (waiting == null) return;
                    foreach (MyPicture pic in waiting.Where(p => p.Name == file.MD5).ToList())
                    {
                        using (var img = System.Drawing.Image.FromFile(path))
                            pic.ShowImage(new System.Drawing.Bitmap(img), MyPicture.MaxChatSize);
                        waiting.Remove(pic);
                    }
                });
            });
        }
        #endregion

        #region 发送
        /// <summary>
        /// 发送房间消息 (text, or an ImageFileMsg after its picture was uploaded). Checks the room rights:
        /// 聊天室_发送图片 for pictures, 聊天室_发送表情 for faces, 聊天室_发送文本 for text; a refused right
        /// raises NoPermission and nothing is sent.
        /// </summary>
        public bool SendMsgToGroup(Message msg, Room room)
        {
            if (msg == null || room == null) return false;
            if (msg is ImageFileMsg)
            {
                if (!Permission.Room.Check("聊天室_发送图片", msg)) return false;
            }
            else
            {
                var names = (msg.ImageInfo ?? "").Split('|').Where(p => p.Contains(",")).Select(p => p.Substring(p.IndexOf(',') + 1)).ToList();
                // faces are named by their key, pictures by their MD5 (32 characters)
                if (names.Any(n => n.Length < 32) && !Permission.Room.Check("聊天室_发送表情", msg)) return false;
                if (names.Any(n => n.Length >= 32) && !Permission.Room.Check("聊天室_发送图片", msg)) return false;
                if (!string.IsNullOrEmpty(msg.Content) && !Permission.Room.Check("聊天室_发送文本", msg)) return false;
            }
            if (string.IsNullOrEmpty(msg.to)) msg.to = room.RoomID.ToString(CultureInfo.InvariantCulture);
            msg.from = UserID.ToString(CultureInfo.InvariantCulture);
            msg.UserID = UserID;
            if (msg.SendTime == DateTime.MinValue) msg.SendTime = DateTime.Now;
            if (!Send(msg)) return false;
            if (!(msg is ImageFileMsg))
                ChatMessageStored?.Invoke(true, msg, UserInfo != null ? UserInfo.GetDisplayName() : UserName);
            return true;
        }

        /// <summary>
        /// 修改/创建房间. kind "RoomUser" removes a member. Creating needs 群聊_创建修改群; member, mute and
        /// kick changes need 聊天室_踢人及查看禁言列表; other changes (notice, name, sub-managers) 聊天室_修改属性.
        /// </summary>
        public bool ChangeRoomInfo(ChangeRoom change, string kind)
        {
            if (change == null) return false;
            if (change.type == type.Registory)
            {
                if (!Permission.Group.Check("群聊_创建修改群", change, kind)) return false;
            }
            else
            {
                Room r = Room;
                bool members = kind == "RoomUser" || r == null
                    || !SameIds(change.UserIDs, r.UserIDs) || !SameIds(change.TemporaryUsers, r.TemporaryUsers);
                if (members && !Permission.Room.Check("聊天室_踢人及查看禁言列表", change, kind)) return false;
                if (!members && !Permission.Room.Check("聊天室_修改属性", change, kind)) return false;
            }
            return Send(new IMSimpleActionInfo("ChangeRoom", kind ?? "", Factory.CreateXMLMsg(change)));
        }

        private static bool SameIds(string a, string b)
        {
            return Room.ParseIds(a).OrderBy(i => i).SequenceEqual(Room.ParseIds(b).OrderBy(i => i));
        }

        /// <summary>按团队号查找团队; the answer arrives as SearchRoomByNewUserComplated.</summary>
        public bool SearchRoomByNewUser(string roomCode)
        {
            return Send(new IMSimpleActionInfo("SearchRoom", roomCode));
        }

        /// <summary>发布计划 to the room; every member gets PublishPlanComplated with the "Plan" values.</summary>
        public bool PublishPlan(string xmlMsg, string hallId)
        {
            Room r = Room;
            if (r == null) return false;
            return Send(new IMSimpleActionInfo("PublishPlan", r.RoomCode, hallId, xmlMsg));
        }

        /// <summary>改变自己的在线状态; Exit signs out.</summary>
        public bool ChangeShowType(ShowType showType)
        {
            bool exit = showType == ShowType.Exit;
            bool sent = Send(new IMSimpleActionInfo("ShowType", UserID.ToString(CultureInfo.InvariantCulture), ((int)(exit ? ShowType.OffLine : showType)).ToString(CultureInfo.InvariantCulture)));
            if (exit) Stop();
            return exit || sent;
        }

        /// <summary>
        /// Asks the server for the room again when the member list is not complete; true when asked (once
        /// per member list, so an incomplete answer does not ask again and again).
        /// </summary>
        public bool UpdateLocalRoomUsers()
        {
            Room r = Room;
            if (r == null || !Connected || refreshRequestedFor == r.UserIDs) return false;
            refreshRequestedFor = r.UserIDs;
            return Send(new IMSimpleActionInfo("GetMyRoom"));
        }

        /// <summary>申请加入团队: sends the apply notice to the room owner.</summary>
        public bool SendRoomApply(string roomId, string bossId, string applyName, string applyImg, string content, string extra)
        {
            IMSimpleActionInfo apply = new IMSimpleActionInfo("RoomApply", roomId, bossId, content);
            var v = apply.SetResponseValue("Apply");
            v["applyName"] = applyName ?? "";
            v["applyImg"] = applyImg ?? "";
            v["extra"] = extra ?? "";
            return Send(apply);
        }

        /// <summary>Asks for the applies to the rooms the user owns (RoomAppliesReceived).</summary>
        public bool GetRoomApplies()
        {
            return Send(new IMSimpleActionInfo("GetApplies"));
        }

        /// <summary>同意/拒绝 an apply; an accepted applicant becomes a room member.</summary>
        public bool AnswerRoomApply(string applyId, bool accept)
        {
            return Send(new IMSimpleActionInfo("AnswerApply", applyId, accept ? "1" : "0"));
        }

        /// <summary>邀请用户 (by account name) into the user's room; needs 群聊_邀请用户.</summary>
        public bool InviteUser(string userName)
        {
            Room r = Room;
            if (r == null || string.IsNullOrEmpty(userName)) return false;
            if (!Permission.Group.Check("群聊_邀请用户", userName)) return false;
            return Send(new IMSimpleActionInfo("InviteUser", r.RoomID.ToString(CultureInfo.InvariantCulture), userName));
        }
        #endregion
    }
}

// IM server stand-in (not the real IM server): a small TCP server on loopback that speaks the IM client's
// own wire format (length-prefixed Factory XML, see NorlaNex.Suit.IM.Core.Net.TCP.ImConnection) and does
// the work on its own state (rooms, applies, stored messages and plans; kept in DataFile when one is given,
// else in memory): sign-in with the session the back end issued
// (asked through the session validator), rooms (create, join by apply or invite, search by team code),
// room changes taken from the room creator only and pushed to every member, presence pushed to the room,
// chat messages relayed to the room and stored, plan publishing with its "Plan" response, apply notices to
// the room owner, and a forced log-off when the same user signs in again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using Newtonsoft.Json;

namespace JiHuaStubs.IM
{
    /// <summary>An account as the back end knows it (what the IM server may show of it).</summary>
    public class ImAccount : User
    {
        /// <summary>The account's paid period is over (rooms it owns show as expired).</summary>
        public bool IsExpire { get; set; }
        /// <summary>Remaining days text of the account's paid period.</summary>
        public string ExpireDays { get; set; }
        /// <summary>The room owner the back end files the account under (its own id when none).</summary>
        public int OwnerID { get; set; }
    }

    public class ImServer : IDisposable
    {
        private class RoomState
        {
            public int RoomID, CreateUserID;
            public string RoomCode, RoomName, ProductCode, Notice = "", Descript = "";
            public DateTime RegisterTime;
            public List<int> Members = new List<int>(), SubManagers = new List<int>(), Temporary = new List<int>();
            /// <summary>Relayed chat messages (Factory XML).</summary>
            public List<string> Messages = new List<string>();
            /// <summary>Published plans (Factory XML of the "PublishPlan" push).</summary>
            public List<string> Plans = new List<string>();
        }

        private class SavedState
        {
            public List<RoomState> Rooms = new List<RoomState>();
            public List<ApplyState> Applies = new List<ApplyState>();
        }

        private class ApplyState
        {
            public int ApplyID, RoomID, UserID;
            public string ApplyName, ApplyImg, Content, Extra, State = "S";
            public DateTime CreateTime;
        }

        private readonly Func<string, int, ImAccount> validateSession;
        private readonly Func<string, ImAccount> findAccount;
        private readonly Action<int, int> membershipChanged;
        private readonly object sync = new object();
        private readonly Dictionary<int, ImAccount> accounts = new Dictionary<int, ImAccount>();
        private readonly Dictionary<int, ImConnection> online = new Dictionary<int, ImConnection>();
        private readonly Dictionary<int, ShowType> presence = new Dictionary<int, ShowType>();
        private readonly List<RoomState> rooms = new List<RoomState>();
        private readonly List<ApplyState> applies = new List<ApplyState>();
        private TcpListener listener;
        private bool changed;

        /// <summary>File that keeps the rooms, applies, messages and plans between runs (null: memory only).</summary>
        public string DataFile { get; set; }

        /// <param name="validateSession">(session id, user id) → the account signed in with that session, or null.</param>
        /// <param name="findAccount">account name → account (for invites); accounts seen at sign-in are found without it.</param>
        /// <param name="membershipChanged">(user id, room owner id or the user's own id when it left) after each change of a room's members.</param>
        public ImServer(Func<string, int, ImAccount> validateSession, Func<string, ImAccount> findAccount = null, Action<int, int> membershipChanged = null)
        {
            this.validateSession = validateSession;
            this.findAccount = findAccount;
            this.membershipChanged = membershipChanged;
        }

        /// <summary>Listens on 127.0.0.1 (port 0 = a free port) and returns the end point.</summary>
        public IPEndPoint Start(int port = 0)
        {
            if (DataFile != null && File.Exists(DataFile))
            {
                SavedState saved = JsonConvert.DeserializeObject<SavedState>(File.ReadAllText(DataFile));
                rooms.AddRange(saved.Rooms);
                applies.AddRange(saved.Applies);
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "IM stand-in" }.Start();
            return (IPEndPoint)listener.LocalEndpoint;
        }

        public void Dispose()
        {
            try { listener?.Stop(); } catch { }
            List<ImConnection> links;
            lock (sync) links = online.Values.ToList();
            foreach (var c in links) c.Close();
        }

        /// <summary>Stored chat messages of a room (for the stand-in's own checks).</summary>
        public List<Message> GetRoomMessages(int roomId)
        {
            lock (sync) return rooms.Where(r => r.RoomID == roomId).SelectMany(r => r.Messages).Select(x => (Message)Factory.CreateInstanceObject(x)).ToList();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ImConnection c = new ImConnection(client);
                c.Received += OnReceived;
                c.Closed += OnClosed;
                c.Start();
            }
        }

        #region 接收
        private void OnReceived(ImConnection c, object msg)
        {
            lock (sync)
            {
                IMSimpleActionInfo action = msg as IMSimpleActionInfo;
                if (action != null && action.Action == "Login")
                {
                    Login(c, action);
                    Save();
                    return;
                }
                if (!(c.Tag is int)) return; // not signed in
                int uid = (int)c.Tag;
                Message chat = msg as Message;
                if (chat != null)
                {
                    RoomChat(c, uid, chat);
                    return;
                }
                if (action == null) return;
                switch (action.Action)
                {
                    case "GetMyRoom": c.Send(RoomInfo(RoomOf(uid))); break;
                    case "ChangeRoom": ChangeRoom(c, uid, action); break;
                    case "SearchRoom": SearchRoom(c, uid, action.Args1); break;
                    case "RoomApply": RoomApply(c, uid, action); break;
                    case "GetApplies": c.Send(Applies(uid)); break;
                    case "AnswerApply": AnswerApply(c, uid, action.Args1, action.Args2 == "1"); break;
                    case "InviteUser": InviteUser(c, uid, action.Args1, action.Args2); break;
                    case "ShowType": SetShowType(uid, action.Args1, action.Args2); break;
                    case "PublishPlan": PublishPlan(c, uid, action); break;
                }
                Save();
            }
        }

        /// <summary>Writes the state to DataFile after a change.</summary>
        private void Save()
        {
            if (!changed || DataFile == null) return;
            changed = false;
            string temp = DataFile + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(new SavedState { Rooms = rooms, Applies = applies }, Formatting.Indented));
            if (File.Exists(DataFile)) File.Delete(DataFile);
            File.Move(temp, DataFile);
        }

        private void OnClosed(ImConnection c)
        {
            lock (sync)
            {
                if (!(c.Tag is int)) return;
                int uid = (int)c.Tag;
                ImConnection current;
                if (!online.TryGetValue(uid, out current) || current != c) return;
                online.Remove(uid);
                presence[uid] = ShowType.OffLine;
                PushShowType(uid);
            }
        }
        #endregion

        #region 登录与在线状态
        private void Login(ImConnection c, IMSimpleActionInfo action)
        {
            int uid;
            ImAccount acc = null;
            if (int.TryParse(action.Args1, NumberStyles.Integer, CultureInfo.InvariantCulture, out uid))
                acc = validateSession(action.Args2, uid);
            IMSimpleActionInfo answer = new IMSimpleActionInfo("Login");
            if (acc == null || acc.UserID != uid)
            {
                answer.SetResult(CodeType.失败, "会话无效,请重新登录");
                c.Send(answer);
                c.Close();
                return;
            }
            accounts[uid] = acc;
            ImConnection old;
            if (online.TryGetValue(uid, out old) && old != c)
            {
                // The same user signed in again: the earlier link is logged off.
                online.Remove(uid);
                old.Send(new IMSimpleActionInfo("ForceLogoff", "您的账号在其他地方登录"));
                old.Close();
            }
            c.Tag = uid;
            online[uid] = c;
            presence[uid] = ShowType.Online;
            answer.SetResult(CodeType.成功);
            answer.SetResponseValue("User", UserValues(uid));
            c.Send(answer);
            // The back end files the account under a room owner: the user joins that owner's room.
            RoomState ownersRoom = acc.OwnerID != uid ? rooms.FirstOrDefault(x => x.CreateUserID == acc.OwnerID) : null;
            if (RoomOf(uid) == null && ownersRoom != null)
            {
                ownersRoom.Members.Add(uid);
                changed = true;
                PushRoom(ownersRoom);
            }
            PushShowType(uid);
            foreach (ApplyState a in applies.Where(a => a.State == "S" && RoomById(a.RoomID)?.CreateUserID == uid))
                c.Send(ApplyNotice(a));
        }

        private void SetShowType(int uid, string userId, string value)
        {
            int v;
            if (userId != uid.ToString(CultureInfo.InvariantCulture) || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)
                || !Enum.IsDefined(typeof(ShowType), v) || v == (int)ShowType.None)
                return;
            presence[uid] = (ShowType)v == ShowType.Exit ? ShowType.OffLine : (ShowType)v;
            PushShowType(uid);
        }

        /// <summary>Sends the user's presence to the members of the user's room (or to the user alone).</summary>
        private void PushShowType(int uid)
        {
            var push = ShowTypePush(uid);
            RoomState room = RoomOf(uid);
            if (room == null)
                SendTo(uid, push);
            else
                foreach (int m in room.Members) SendTo(m, push);
        }

        private IMSimpleActionInfo ShowTypePush(int uid)
        {
            return new IMSimpleActionInfo("ShowType", uid.ToString(CultureInfo.InvariantCulture), ((int)PresenceOf(uid)).ToString(CultureInfo.InvariantCulture));
        }

        private ShowType PresenceOf(int uid)
        {
            ShowType st;
            return online.ContainsKey(uid) && presence.TryGetValue(uid, out st) ? st : ShowType.OffLine;
        }
        #endregion

        #region 房间
        private RoomState RoomOf(int uid)
        {
            return rooms.FirstOrDefault(r => r.Members.Contains(uid));
        }

        private RoomState RoomById(int roomId)
        {
            return rooms.FirstOrDefault(r => r.RoomID == roomId);
        }

        private string NameOf(int uid)
        {
            ImAccount a;
            return accounts.TryGetValue(uid, out a) ? a.GetDisplayName() : uid.ToString(CultureInfo.InvariantCulture);
        }

        private Dictionary<string, string> UserValues(int uid)
        {
            ImAccount a;
            User u = accounts.TryGetValue(uid, out a) ? a : new User { UserID = uid, UserName = uid.ToString(CultureInfo.InvariantCulture) };
            u.ShowType = PresenceOf(uid);
            return u.ToValues();
        }

        /// <summary>The room push: Args1 the room (Factory XML, empty = no room), values "U&lt;id&gt;" per member.</summary>
        private IMSimpleActionInfo RoomInfo(RoomState r)
        {
            IMSimpleActionInfo info = new IMSimpleActionInfo("RoomInfo", "");
            if (r == null) return info;
            ImAccount owner;
            accounts.TryGetValue(r.CreateUserID, out owner);
            Room room = new Room
            {
                RoomID = r.RoomID,
                CreateUserID = r.CreateUserID,
                RoomName = r.RoomName,
                RoomCode = r.RoomCode,
                Notice = r.Notice,
                Descript = r.Descript,
                RegisterTime = r.RegisterTime,
                IsExpire = owner == null || owner.IsExpire,
                ExpireDays = owner?.ExpireDays ?? ""
            };
            room.UserIdList.AddRange(r.Members);
            room.SubManagerUserIds.AddRange(r.SubManagers);
            room.TemporaryUserIds.AddRange(r.Temporary);
            info.Args1 = Factory.CreateXMLMsg(room);
            foreach (int m in r.Members)
                info.SetResponseValue("U" + m.ToString(CultureInfo.InvariantCulture), UserValues(m));
            return info;
        }

        private void PushRoom(RoomState r)
        {
            IMSimpleActionInfo info = RoomInfo(r);
            foreach (int m in r.Members) SendTo(m, info);
        }

        private void ChangeRoom(ImConnection c, int uid, IMSimpleActionInfo action)
        {
            ChangeRoom change = Factory.CreateInstanceObject(action.Args2) as ChangeRoom;
            if (change == null) return;
            if (change.type == type.Registory)
            {
                if (RoomOf(uid) != null)
                {
                    Refuse(c, "ChangeRoom", "您已经加入了团队,不能再创建团队");
                    return;
                }
                if (string.IsNullOrWhiteSpace(change.RoomName))
                {
                    Refuse(c, "ChangeRoom", "团队名称不能为空");
                    return;
                }
                // A user owns at most one room: its id and team code are the owner's user id (the RoomCode the
                // back end gives the owner's members).
                RoomState created = new RoomState
                {
                    RoomID = uid,
                    RoomCode = uid.ToString(CultureInfo.InvariantCulture),
                    RoomName = change.RoomName.Trim(),
                    ProductCode = change.ProductCode,
                    CreateUserID = uid,
                    RegisterTime = DateTime.Now
                };
                created.Members.Add(uid);
                rooms.Add(created);
                PushRoom(created);
                Membership(uid, uid);
                return;
            }
            RoomState r = RoomById(change.RoomID);
            if (r == null || !r.Members.Contains(uid))
            {
                Refuse(c, "ChangeRoom", "房间不存在");
                return;
            }
            if (r.CreateUserID != uid)
            {
                Refuse(c, "ChangeRoom", "只有房间创建者才能修改房间");
                return;
            }
            List<int> members = Room.ParseIds(change.UserIDs).Where(m => m == r.CreateUserID || r.Members.Contains(m) || RoomOf(m) == null).ToList();
            if (!members.Contains(r.CreateUserID)) members.Insert(0, r.CreateUserID);
            List<int> removed = r.Members.Except(members).ToList();
            List<int> added = members.Except(r.Members).ToList();
            r.Members = members;
            r.SubManagers = Room.ParseIds(change.SubManagers).Where(m => members.Contains(m) && m != r.CreateUserID).ToList();
            r.Temporary = Room.ParseIds(change.TemporaryUsers).Where(m => members.Contains(m) && m != r.CreateUserID && !r.SubManagers.Contains(m)).ToList();
            if (!string.IsNullOrWhiteSpace(change.RoomName)) r.RoomName = change.RoomName.Trim();
            r.Notice = change.Notice ?? "";
            changed = true;
            PushRoom(r);
            foreach (int m in added) Membership(m, r.CreateUserID);
            foreach (int m in removed)
            {
                Membership(m, m);
                SendTo(m, RoomInfo(null));
                SendTo(m, ShowTypePush(m));
            }
        }

        private void SearchRoom(ImConnection c, int uid, string code)
        {
            IMSimpleActionInfo answer = new IMSimpleActionInfo("SearchRoom", code);
            RoomState r = rooms.FirstOrDefault(x => x.RoomCode == (code ?? "").Trim());
            if (r == null)
                answer.SetResult(CodeType.信息不存在, "");
            else
            {
                RoomState own = RoomOf(uid);
                var v = answer.SetResult(CodeType.成功);
                // A user already in a team cannot apply to another one.
                v["isExis"] = own == null ? "true" : "false";
                v["roomName"] = r.RoomName;
                v["bossName"] = NameOf(r.CreateUserID);
                v["roomid"] = r.RoomID.ToString(CultureInfo.InvariantCulture);
                v["bossId"] = r.CreateUserID.ToString(CultureInfo.InvariantCulture);
                v["applyName"] = NameOf(uid);
                v["applyImg"] = "";
                v["content"] = string.Format("{0}申请加入团队[{1}]", NameOf(uid), r.RoomName);
            }
            c.Send(answer);
        }

        private void RoomApply(ImConnection c, int uid, IMSimpleActionInfo action)
        {
            int roomId;
            RoomState r = int.TryParse(action.Args1, NumberStyles.Integer, CultureInfo.InvariantCulture, out roomId) ? RoomById(roomId) : null;
            if (r == null || r.CreateUserID.ToString(CultureInfo.InvariantCulture) != action.Args2)
            {
                Refuse(c, "RoomApply", "团队不存在");
                return;
            }
            if (RoomOf(uid) != null)
            {
                Refuse(c, "RoomApply", "您已经加入了团队");
                return;
            }
            var v = action.GetResponseValue("Apply");
            string s;
            ApplyState a = applies.FirstOrDefault(x => x.RoomID == r.RoomID && x.UserID == uid && x.State == "S");
            if (a == null)
            {
                a = new ApplyState { ApplyID = applies.Count + 1, RoomID = r.RoomID, UserID = uid };
                applies.Add(a);
            }
            a.ApplyName = v.TryGetValue("applyName", out s) && s != "" ? s : NameOf(uid);
            a.ApplyImg = v.TryGetValue("applyImg", out s) ? s : "";
            a.Extra = v.TryGetValue("extra", out s) ? s : "";
            a.Content = action.Args3 ?? "";
            a.CreateTime = DateTime.Now;
            changed = true;
            SendTo(r.CreateUserID, ApplyNotice(a));
        }

        private IMSimpleActionInfo ApplyNotice(ApplyState a)
        {
            IMSimpleActionInfo notice = new IMSimpleActionInfo("RoomApply", a.ApplyID.ToString(CultureInfo.InvariantCulture), a.RoomID.ToString(CultureInfo.InvariantCulture), a.Content);
            notice.SetResponseValue("Apply", ApplyValues(a));
            return notice;
        }

        private Dictionary<string, string> ApplyValues(ApplyState a)
        {
            return new Dictionary<string, string>
            {
                { "ApplyID", a.ApplyID.ToString(CultureInfo.InvariantCulture) },
                { "RoomID", a.RoomID.ToString(CultureInfo.InvariantCulture) },
                { "RoomName", RoomById(a.RoomID)?.RoomName ?? "" },
                { "UserID", a.UserID.ToString(CultureInfo.InvariantCulture) },
                { "applyName", a.ApplyName },
                { "applyImg", a.ApplyImg },
                { "content", a.Content },
                { "CreateTime", a.CreateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
                { "State", a.State }
            };
        }

        private IMSimpleActionInfo Applies(int uid)
        {
            IMSimpleActionInfo list = new IMSimpleActionInfo("RoomApplies");
            foreach (ApplyState a in applies.Where(x => RoomById(x.RoomID)?.CreateUserID == uid))
                list.SetResponseValue("A" + a.ApplyID.ToString(CultureInfo.InvariantCulture), ApplyValues(a));
            return list;
        }

        private void AnswerApply(ImConnection c, int uid, string applyId, bool accept)
        {
            ApplyState a = applies.FirstOrDefault(x => x.ApplyID.ToString(CultureInfo.InvariantCulture) == applyId);
            RoomState r = a == null ? null : RoomById(a.RoomID);
            if (r == null || r.CreateUserID != uid || a.State != "S")
            {
                Refuse(c, "AnswerApply", "申请不存在或已处理");
                return;
            }
            if (accept && RoomOf(a.UserID) != null)
            {
                a.State = "N";
                changed = true;
                Refuse(c, "AnswerApply", "该用户已经加入了其他团队");
            }
            else
            {
                a.State = accept ? "Y" : "N";
                changed = true;
                if (accept)
                {
                    r.Members.Add(a.UserID);
                    Membership(a.UserID, r.CreateUserID);
                    PushRoom(r);
                    PushShowType(a.UserID);
                }
            }
            c.Send(Applies(uid));
        }

        private void InviteUser(ImConnection c, int uid, string roomId, string userName)
        {
            RoomState r = RoomById(int.TryParse(roomId, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) ? id : 0);
            if (r == null || r.CreateUserID != uid)
            {
                Refuse(c, "InviteUser", "只有房间创建者才能邀请用户");
                return;
            }
            ImAccount acc = accounts.Values.FirstOrDefault(x => x.UserName == userName) ?? findAccount?.Invoke(userName);
            if (acc == null)
            {
                Refuse(c, "InviteUser", string.Format("用户[{0}]不存在", userName));
                return;
            }
            if (RoomOf(acc.UserID) != null)
            {
                Refuse(c, "InviteUser", string.Format("用户[{0}]已经加入了团队", userName));
                return;
            }
            accounts[acc.UserID] = acc;
            r.Members.Add(acc.UserID);
            Membership(acc.UserID, r.CreateUserID);
            PushRoom(r);
            PushShowType(acc.UserID);
        }
        #endregion

        #region 消息与计划
        private void RoomChat(ImConnection c, int uid, Message chat)
        {
            RoomState r = RoomOf(uid);
            if (r == null || chat.to != r.RoomID.ToString(CultureInfo.InvariantCulture))
            {
                Refuse(c, "Message", "您不是该房间的成员");
                return;
            }
            if (r.Temporary.Contains(uid))
            {
                Refuse(c, "Message", "您是临时会员,没有此权限!");
                return;
            }
            chat.from = uid.ToString(CultureInfo.InvariantCulture);
            chat.UserID = uid;
            chat.SendTime = DateTime.Now;
            r.Messages.Add(Factory.CreateXMLMsg(chat));
            changed = true;
            foreach (int m in r.Members)
                if (m != uid) SendTo(m, chat);
        }

        private void PublishPlan(ImConnection c, int uid, IMSimpleActionInfo action)
        {
            RoomState r = RoomOf(uid);
            if (r == null || r.RoomCode != action.Args1)
            {
                Refuse(c, "PublishPlan", "您不是该房间的成员");
                return;
            }
            if (r.CreateUserID != uid && !r.SubManagers.Contains(uid))
            {
                Refuse(c, "PublishPlan", "只有群主或管理员才有权限发布计划!");
                return;
            }
            IMSimpleActionInfo plan = new IMSimpleActionInfo("PublishPlan", r.RoomCode, action.Args2, action.Args3);
            var v = plan.SetResponseValue("Plan");
            v["CreateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            v["CreateUserID"] = uid.ToString(CultureInfo.InvariantCulture);
            r.Plans.Add(Factory.CreateXMLMsg(plan));
            changed = true;
            foreach (int m in r.Members) SendTo(m, plan);
        }
        #endregion

        private void Refuse(ImConnection c, string what, string message)
        {
            IMSimpleActionInfo refused = new IMSimpleActionInfo("Refused", what);
            refused.SetResult(CodeType.失败, message);
            c.Send(refused);
        }

        private void Membership(int uid, int ownerId)
        {
            changed = true;
            try
            {
                membershipChanged?.Invoke(uid, ownerId);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("IM stand-in: membership of {0} not filed: {1}", uid, ex.Message);
            }
        }

        private void SendTo(int uid, object msg)
        {
            ImConnection c;
            if (online.TryGetValue(uid, out c)) c.Send(msg);
        }
    }
}

// Back-end stand-in (not the real back end): every action the client sends, worked out on the stored state.
// Draw rows go out as the client's UpdateHistoryStages reads them: issue, opencode, opentime.
// Keys the client writes as opaque strings are matched as they are written, without meaning read into them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norlanex.Lottery.Entity;

namespace JiHuaStubs.BackEnd
{
    public partial class BackEndActions
    {
        // Action keys of the client (FormMain, hall/records/messages/members screens, the sign-in).
        public const string Login = "Login";
        public const string Clock = "eczimserjwqrgvdjrpse";
        public const string ClockOtherSite = "GetDataByClockService";
        public const string LogOff = "xzjuhkaomtopqkqmdcoh";
        public const string Check = "outjhlidksk";
        public const string CheckHallsRowKey = "ckekljservice";
        public const string GetRoomPlanHalls = "GetRoomPlanHalls";
        public const string AddHall = "AddCPPlanHall";
        public const string UpdateHall = "UpdateCPPlanHall";
        public const string DeleteHall = "deleteplanchannelhall";
        public const string AddHallRef = "AddCPHallRef";
        public const string DeleteHallRef = "DeleteCPHallRef";
        public const string PublishRecord = "PlanChannelHallRecordV5";
        public const string NewestRecords = "GetRoomPlanHallNewestRecords";
        public const string LastRecords = "GetPlanHallLastRecords";
        public const string RoomBeginStages = "getCPRoomRefbeginstages";
        public const string PlanBeginStages = "getplanbeginstages";
        public const string UpdateMessageSession = "UpdateMessageSession";
        public const string GetMessages = "IM_GetCPMessages";
        public const string SendMessage = "IM_SendMessage";
        public const string RemoveMessageSession = "IM_RemoveMessageSession";
        public const string GetMembers = "GetOfficeMemberAndHalls";
        public const string RemoveMember = "RemoveCooperationUser";
        public const string RemoveHallAssign = "RemoveHallAssign";
        public const string DeleteHallUserRef = "DeleteCPHallRefUserRef";
        public const string AssignHalls = "AssignHalls";
        public const string GetMyApplies = "GetMyHallApplies";
        public const string AcceptApply = "AcceptHallApply";
        public const string DeleteApplies = "DeleteHallApplies";

        private const string SessionLostMessage = "您的登录已失效，请重新登录！";
        private readonly BackEndStore store;

        public BackEndActions(BackEndStore store)
        {
            this.store = store;
        }

        public static string ApplyStateName(string state)
        {
            return state == "S" ? "待审核" : state == "A" ? "已加入" : state;
        }

        public BackEndReply Execute(BackEndRequest request)
        {
            if (request.Action == Login)
            {
                return DoLogin(request);
            }
            if (request.Action == ClockOtherSite)
            {
                return DoClockOtherSite(request);
            }
            return store.Write(s =>
            {
                var session = s.Sessions.FirstOrDefault(x => x.SessionID == request.Session && !string.IsNullOrEmpty(x.SessionID));
                var me = session == null ? null : s.FindAccount(session.UserID);
                if (me == null)
                {
                    if (request.Action == Clock)
                    {
                        // The clock reply always carries the check value; "OUT" ends the client's session.
                        return new BackEndReply().With("our-data-check", "OUT").With("our-data-issue1", SessionLostMessage).With("our-data-issue2", "");
                    }
                    return BackEndReply.Fail(SessionLostMessage, "OUT");
                }
                switch (request.Action)
                {
                    case Clock: return DoClock(s, me, request);
                    case LogOff:
                        s.Sessions.Remove(session);
                        return new BackEndReply { Message = "已退出登录" };
                    case Check: return DoCheck(s, me, request);
                    case GetRoomPlanHalls: return HallList(s, me);
                    case AddHall: return DoAddHall(s, me, request);
                    case UpdateHall: return DoUpdateHall(s, me, request);
                    case DeleteHall: return DoDeleteHall(s, me, request);
                    case AddHallRef: return DoAddHallRef(s, me, request);
                    case DeleteHallRef: return DoDeleteHallRef(s, me, request);
                    case PublishRecord: return DoPublish(s, me, request);
                    case NewestRecords: return DoRecords(s, me, request, 10);
                    case LastRecords: return DoRecords(s, me, request, 1);
                    case RoomBeginStages: return DoRoomBeginStages(s, me, request);
                    case PlanBeginStages: return DoPlanBeginStages(s, me, request);
                    case UpdateMessageSession: return DoUpdateMessageSession(s, me, request);
                    case GetMessages: return DoGetMessages(s, me, request);
                    case SendMessage: return DoSendMessage(s, me, request);
                    case RemoveMessageSession: return DoRemoveMessageSession(s, me, request);
                    case GetMembers: return DoGetMembers(s, me);
                    case RemoveMember: return DoRemoveMember(s, me, request);
                    case RemoveHallAssign: return DoRemoveHallAssign(s, me, IntOf(request.Data));
                    case DeleteHallUserRef: return DoRemoveHallAssign(s, me, IntOf(request.Data["UserID"]));
                    case AssignHalls: return DoAssignHalls(s, me, request);
                    case GetMyApplies: return MyApplies(s, me);
                    case AcceptApply: return DoAcceptApply(s, me, request);
                    case DeleteApplies: return DoDeleteApplies(s, me, request);
                    default: return ExecuteChannelAction(s, me, request) ?? BackEndReply.Fail("未知的服务: " + request.Action);
                }
            });
        }

        private static int IntOf(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return 0;
            }
            int value;
            return int.TryParse(token.ToString(), out value) ? value : 0;
        }

        private static string StringOf(JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        private static List<int> IdList(string text)
        {
            var ids = new List<int>();
            foreach (var part in (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        #region sign-in, clock, log-off, check

        private BackEndReply DoLogin(BackEndRequest request)
        {
            string userName = StringOf(request.Data?["UserName"]);
            string password = StringOf(request.Data?["Password"]);
            return store.Write(s =>
            {
                var account = s.FindAccount(userName);
                if (account == null || account.PasswordHash != BackEndAccount.Hash(account.PasswordSalt, password))
                {
                    return BackEndReply.Fail("用户名或密码错误！");
                }
                var session = new BackEndSession
                {
                    SessionID = Guid.NewGuid().ToString("N"),
                    SessionCode = Guid.NewGuid().ToString("N").Substring(0, 8),
                    UserID = account.UserID,
                    LoginTime = DateTime.Now,
                };
                s.Sessions.Add(session);
                var now = DateTime.Now;
                var owner = s.FindAccount(account.OwnerID) ?? account;
                var parents = new List<int>();
                for (var a = account; a != null && a.OwnerID != a.UserID && !parents.Contains(a.OwnerID); a = s.FindAccount(a.OwnerID))
                {
                    parents.Insert(0, a.OwnerID);
                }
                int expireDays = (int)Math.Ceiling((account.ExpireTime - now).TotalDays);
                var info = new JObject
                {
                    ["UserID"] = account.UserID,
                    ["UserName"] = account.UserName,
                    ["UserType"] = account.UserType,
                    ["SessionID"] = session.SessionID,
                    ["SessionCode"] = session.SessionCode,
                    ["ProductCode"] = account.ProductCode,
                    ["ProductName"] = account.ProductName,
                    ["LotteryCode"] = account.LotteryCode,
                    ["LotteryName"] = account.LotteryName,
                    ["LoginIp"] = request.Host,
                    ["LoginDomainName"] = request.Host.Replace("127.0.0.1", "localhost"),
                    ["BID"] = owner.UserID.ToString(),
                    ["BName"] = owner.UserName,
                    ["ServiceId"] = account.UserID.ToString(),
                    ["HasDlUser"] = account.HasDlUser,
                    ["FullParentId"] = string.Join(",", parents),
                    ["AutoDataUpdate"] = s.Settings.AutoDataUpdate,
                    ["DataUpdateTickTime"] = s.Settings.DataUpdateTickTime,
                    ["UserCheckTickTime"] = s.Settings.UserCheckTickTime,
                    ["MaxOpenTabPageCount"] = s.Settings.MaxOpenTabPageCount,
                    ["UserInfo"] = new JObject
                    {
                        ["UserID"] = account.UserID,
                        ["UserName"] = account.UserName,
                        ["IsExpire"] = account.IsExpire(now),
                        ["IsRoomExpire"] = owner.IsExpire(now),
                        ["RoomUserID"] = owner.UserID,
                        ["ServiceState"] = account.IsExpire(now) ? "0" : "1",
                        ["ExpireDays"] = Math.Max(0, expireDays).ToString(),
                        ["ExpireTime"] = account.ExpireTime,
                        ["Email"] = account.Email ?? "",
                        ["QQ"] = account.QQ ?? "",
                        ["Sex"] = account.Sex ?? "",
                        ["RoomNotice"] = owner.RoomNotice ?? "",
                        ["RoomCode"] = owner.UserID.ToString(),
                        ["RoomName"] = owner.UserName,
                        ["LotteryTypeID"] = account.LotteryCode,
                    },
                };
                return new BackEndReply { Message = "登录成功" }.WithResult(info);
            });
        }

        private static List<BackEndDraw> DrawsAfter(BackEndState s, string code, string classId)
        {
            List<BackEndDraw> draws;
            if (string.IsNullOrEmpty(code) || !s.Draws.TryGetValue(code, out draws))
            {
                return new List<BackEndDraw>();
            }
            // classid is the two leading year digits followed by the last stage the client holds ("" = all).
            long after = 0;
            if (!string.IsNullOrEmpty(classId) && classId.Length > 2)
            {
                long.TryParse(classId.Substring(2), out after);
            }
            return draws.Where(d => d.FullStageNumber > after).OrderByDescending(d => d.FullStageNumber).ToList();
        }

        private BackEndReply DoClock(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var query = System.Web.HttpUtility.ParseQueryString(request.Extra ?? "");
            string code = string.IsNullOrEmpty(query["scope"]) ? me.LotteryCode : query["scope"];
            var draws = DrawsAfter(s, code, query["classid"]);
            var rows = new JArray(draws.Select(d => new JObject
            {
                ["issue"] = d.FullStageNumber.ToString(),
                ["opencode"] = d.StageOpenFullValue,
                ["opentime"] = d.OpenTime.ToString("yyyy-MM-dd HH:mm:ss"),
            }));
            return new BackEndReply()
                .With("our-data-check", "PER")
                .With("our-data-issue1", draws.Count + "")
                .With("our-data-issue2", code)
                .With(Clock, rows.ToString(Formatting.None));
        }

        private BackEndReply DoClockOtherSite(BackEndRequest request)
        {
            string sessionId = StringOf(request.Data?["SessionID"]);
            return store.Read(s =>
            {
                var session = s.Sessions.FirstOrDefault(x => x.SessionID == sessionId);
                var me = session == null ? null : s.FindAccount(session.UserID);
                if (me == null)
                {
                    return new BackEndReply().With("our-data-check", "OUT").With("our-data-issue1", SessionLostMessage);
                }
                string code = StringOf(request.Data["Code"]);
                string lastId = StringOf(request.Data["LastId"]);
                var draws = DrawsAfter(s, string.IsNullOrEmpty(code) ? me.LotteryCode : code, string.IsNullOrEmpty(lastId) ? "" : "00" + lastId);
                var rows = new XElement("rows");
                foreach (var d in draws)
                {
                    rows.Add(new XElement("row",
                        new XAttribute("issue", d.FullStageNumber),
                        new XAttribute("opencode", d.StageOpenFullValue),
                        new XAttribute("opentime", d.OpenTime.ToString("yyyy-MM-dd HH:mm:ss"))));
                }
                var reply = new BackEndReply().With("our-data-check", "PER").With("our-data-issue1", draws.Count + "");
                reply.Elements.Add(rows);
                return reply;
            });
        }

        private BackEndReply DoCheck(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            string known = (request.Extra ?? "").TrimStart('|');
            var reply = new BackEndReply();
            string version = s.HallVersion.ToString();
            if (known != version)
            {
                var halls = new JArray(VisibleHalls(s, me));
                reply.Elements.Add(new XElement("wsdr", new XElement("row",
                    new XAttribute("ckey", CheckHallsRowKey),
                    new XAttribute("data", halls.ToString(Formatting.None)),
                    new XAttribute("LastUpdateTick", version))));
            }
            return reply;
        }

        #endregion

        #region halls

        private static IEnumerable<JObject> VisibleHalls(BackEndState s, BackEndAccount me)
        {
            return s.Halls.Where(h =>
            {
                int creator = (int)h["CreateUserID"];
                return creator == me.UserID || creator == me.OwnerID
                    || ((JArray)h["UserRefs"]).Any(r => IntOf(r["User"]?["UserID"]) == me.UserID);
            });
        }

        private static JObject FindHall(BackEndState s, int hallId)
        {
            return s.Halls.FirstOrDefault(h => (int)h["PlanChannelHallID"] == hallId);
        }

        private BackEndReply HallList(BackEndState s, BackEndAccount me)
        {
            return new BackEndReply().WithResult(new JArray(VisibleHalls(s, me))).With("Version", s.HallVersion.ToString());
        }

        private static JArray ArrayOf(JToken token)
        {
            return token as JArray ?? new JArray();
        }

        private BackEndReply DoAddHall(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var hall = request.Data as JObject;
            string name = StringOf(hall?["PlanChannelHallName"])?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                return BackEndReply.Fail("大厅名称不能为空！");
            }
            if (s.Halls.Any(h => (int)h["CreateUserID"] == me.UserID && (string)h["PlanChannelHallName"] == name))
            {
                return BackEndReply.Fail("大厅名称已经存在！");
            }
            int hallId = s.NewId();
            hall["PlanChannelHallID"] = hallId;
            hall["PlanChannelHallName"] = name;
            hall["CreateUserID"] = me.UserID;
            var refs = ArrayOf(hall["PlanRefs"]);
            foreach (JObject r in refs)
            {
                r["RefID"] = s.NewId();
                r["PlanChannelHallID"] = hallId;
            }
            hall["PlanRefs"] = refs;
            hall["UserRefs"] = new JArray();
            s.Halls.Add(hall);
            s.HallVersion++;
            return new BackEndReply { Message = "大厅创建成功" }.WithResult(hall).With("NewHallID", hallId.ToString()).With("Version", s.HallVersion.ToString());
        }

        private static BackEndReply OwnHall(BackEndState s, BackEndAccount me, int hallId, out JObject hall)
        {
            hall = FindHall(s, hallId);
            if (hall == null)
            {
                return BackEndReply.Fail("大厅不存在或已被删除！");
            }
            if ((int)hall["CreateUserID"] != me.UserID && me.UserID != 1)
            {
                hall = null;
                return BackEndReply.Fail("只有大厅的创建者才能修改该大厅！");
            }
            return null;
        }

        private BackEndReply DoUpdateHall(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var sent = request.Data as JObject;
            JObject hall;
            var refused = OwnHall(s, me, IntOf(sent?["PlanChannelHallID"]), out hall);
            if (refused != null)
            {
                return refused;
            }
            string name = StringOf(sent["PlanChannelHallName"])?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                return BackEndReply.Fail("大厅名称不能为空！");
            }
            foreach (var property in sent.Properties())
            {
                if (property.Name != "PlanChannelHallID" && property.Name != "CreateUserID" && property.Name != "UserRefs" && property.Name != "PlanRefs")
                {
                    hall[property.Name] = property.Value.DeepClone();
                }
            }
            hall["PlanChannelHallName"] = name;
            // Plans are added and removed by their own actions; here the sent values of the known ones are kept.
            var storedRefs = ArrayOf(hall["PlanRefs"]);
            foreach (JObject r in ArrayOf(sent["PlanRefs"]))
            {
                var stored = storedRefs.OfType<JObject>().FirstOrDefault(x => IntOf(x["RefID"]) == IntOf(r["RefID"]));
                if (stored != null)
                {
                    foreach (var property in r.Properties().Where(p => p.Name != "RefID" && p.Name != "PlanChannelHallID"))
                    {
                        stored[property.Name] = property.Value.DeepClone();
                    }
                }
            }
            s.HallVersion++;
            return new BackEndReply { Message = "大厅保存成功" }.WithResult(hall).With("Version", s.HallVersion.ToString());
        }

        private BackEndReply DoDeleteHall(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            JObject hall;
            int hallId = IntOf(request.Data?["PlanChannelHallID"]);
            var refused = OwnHall(s, me, hallId, out hall);
            if (refused != null)
            {
                return refused;
            }
            s.Halls.Remove(hall);
            s.Records.RemoveAll(r => r.PlanChannelHallID == hallId);
            foreach (var key in s.BeginStages.Keys.Where(k => k.StartsWith(hallId + "|")).ToList())
            {
                s.BeginStages.Remove(key);
            }
            s.HallVersion++;
            return new BackEndReply { Message = "大厅已删除" }.With("Version", s.HallVersion.ToString());
        }

        private BackEndReply DoAddHallRef(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var sent = request.Data as JObject;
            JObject hall;
            var refused = OwnHall(s, me, IntOf(sent?["PlanChannelHallID"]), out hall);
            if (refused != null)
            {
                return refused;
            }
            int refId = s.NewId();
            var stored = (JObject)sent.DeepClone();
            stored["RefID"] = refId;
            var refs = ArrayOf(hall["PlanRefs"]);
            refs.Insert(0, stored);
            hall["PlanRefs"] = refs;
            s.HallVersion++;
            return new BackEndReply { Message = "方案添加成功" }.With("NewHallRefID", refId.ToString()).With("Version", s.HallVersion.ToString());
        }

        private BackEndReply DoDeleteHallRef(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int refId = IntOf(request.Data?["RefID"]);
            foreach (var hall in s.Halls.Where(h => (int)h["CreateUserID"] == me.UserID || me.UserID == 1))
            {
                var refs = ArrayOf(hall["PlanRefs"]);
                var found = refs.FirstOrDefault(r => IntOf(r["RefID"]) == refId);
                if (found != null)
                {
                    refs.Remove(found);
                    foreach (var stages in s.BeginStages.Where(p => p.Key.StartsWith((int)hall["PlanChannelHallID"] + "|")))
                    {
                        stages.Value.Remove(refId);
                    }
                    s.HallVersion++;
                    return new BackEndReply { Message = "方案已移除" }.With("Version", s.HallVersion.ToString());
                }
            }
            return BackEndReply.Fail("方案不存在或已被移除！");
        }

        #endregion

        #region records and begin stages

        private BackEndReply DoPublish(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int hallId = IntOf(request.Data?["PlanChannelHallID"]);
            var hall = VisibleHalls(s, me).FirstOrDefault(h => (int)h["PlanChannelHallID"] == hallId);
            if (hall == null)
            {
                return BackEndReply.Fail("大厅不存在或您不是该大厅的成员！");
            }
            if (me.IsExpire(DateTime.Now))
            {
                return BackEndReply.Fail("抱歉，您的账户已过期，不能发布计划！");
            }
            string content = StringOf(request.Data["RecordContent"]);
            if (string.IsNullOrEmpty(content))
            {
                return BackEndReply.Fail("发布的内容不能为空！");
            }
            var record = new BackEndRecord
            {
                RecordID = s.NewId(),
                PlanChannelHallID = hallId,
                RecordContent = content,
                LotteryTypeID = StringOf(request.Data["LotteryTypeID"]),
                CreateUserID = me.UserID,
                CreateTime = DateTime.Now,
            };
            s.Records.Add(record);
            return new BackEndReply { Message = "发布成功" }.WithResult(JObject.FromObject(record));
        }

        private BackEndReply DoRecords(BackEndState s, BackEndAccount me, BackEndRequest request, int perHall)
        {
            var visible = new HashSet<int>(VisibleHalls(s, me).Select(h => (int)h["PlanChannelHallID"]));
            var result = new JArray();
            foreach (int hallId in IdList(StringOf(request.Data)).Where(visible.Contains))
            {
                foreach (var record in s.Records.Where(r => r.PlanChannelHallID == hallId).OrderByDescending(r => r.RecordID).Take(perHall))
                {
                    result.Add(JObject.FromObject(record));
                }
            }
            return new BackEndReply().WithResult(result);
        }

        private Dictionary<int, int> BeginStagesOf(BackEndState s, int hallId, string product, string lottery, bool reset, Dictionary<int, int> sent)
        {
            string key = hallId + "|" + product + "|" + lottery;
            Dictionary<int, int> stored;
            if (reset || !s.BeginStages.TryGetValue(key, out stored))
            {
                stored = new Dictionary<int, int>();
                s.BeginStages[key] = stored;
            }
            foreach (var pair in sent)
            {
                if (reset || !stored.ContainsKey(pair.Key))
                {
                    stored[pair.Key] = pair.Value;
                }
            }
            return stored;
        }

        private static Dictionary<int, int> ParseStages(string text, char separator)
        {
            var map = new Dictionary<int, int>();
            foreach (var item in (text ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = item.Split(separator);
                int refId, stage;
                if (parts.Length == 2 && int.TryParse(parts[0], out refId) && int.TryParse(parts[1], out stage))
                {
                    map[refId] = stage;
                }
            }
            return map;
        }

        private static string FormatStages(Dictionary<int, int> map)
        {
            return string.Join("|", map.Select(p => p.Key + "-" + p.Value));
        }

        private BackEndReply DoRoomBeginStages(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var json = JObject.Parse(StringOf(request.Data) ?? "{}");
            var stages = BeginStagesOf(s, IntOf(json["roomID"]), StringOf(json["procuctCode"]), StringOf(json["lotteryCode"]),
                json["isInit"] != null && (bool)json["isInit"], ParseStages(StringOf(json["refsstring"]), ','));
            return new BackEndReply().With("reslutJo", new JObject { ["valus"] = FormatStages(stages) }.ToString(Formatting.None));
        }

        private BackEndReply DoPlanBeginStages(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var json = JObject.Parse(StringOf(request.Data) ?? "{}");
            var stages = BeginStagesOf(s, IntOf(json["planchannelhallid"]), StringOf(json["productcode"]), StringOf(json["lotterycode"]),
                json["isclear"] != null && (bool)json["isclear"], ParseStages(StringOf(json["beginstages"]), '-'));
            return new BackEndReply().WithResult(new JObject { ["values"] = FormatStages(stages) });
        }

        #endregion

        #region messages

        private static IEnumerable<MessageSession> MySessions(BackEndState s, BackEndAccount me)
        {
            return s.MessageSessions.Where(x => x.UserRefs.Any(r => r.SenderID == me.UserID && r.IsDelete != "Y"));
        }

        private BackEndReply DoUpdateMessageSession(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var sent = request.Data.ToObject<MessageSession>();
            sent.Messages = sent.Messages ?? new List<MessageDetail>();
            sent.UserRefs = sent.UserRefs ?? new List<MessageSessionUserRef>();
            var now = DateTime.Now;
            MessageSession session;
            if (sent.SessionID == 0)
            {
                session = new MessageSession
                {
                    SessionID = s.NewId(),
                    MessageSessionType = sent.MessageSessionType,
                    LotteryTypeID = sent.LotteryTypeID ?? me.LotteryCode,
                    CreateUserID = me.UserID,
                    CreateTime = now,
                };
                s.MessageSessions.Add(session);
            }
            else
            {
                session = MySessions(s, me).FirstOrDefault(x => x.SessionID == sent.SessionID);
                if (session == null)
                {
                    return BackEndReply.Fail("会话不存在！");
                }
            }
            session.SessionName = string.IsNullOrEmpty(sent.SessionName) ? session.SessionName : sent.SessionName;
            session.UpdateUserID = me.UserID;
            session.UpdateTime = now;
            var members = new List<int> { me.UserID };
            members.AddRange(sent.UserRefs.Select(r => r.SenderID));
            foreach (int userId in members.Distinct())
            {
                var account = s.FindAccount(userId);
                if (account == null)
                {
                    return BackEndReply.Fail("用户不存在: " + userId);
                }
                var existing = session.UserRefs.FirstOrDefault(r => r.SenderID == userId);
                if (existing != null)
                {
                    existing.IsDelete = "N";
                    continue;
                }
                session.UserRefs.Add(new MessageSessionUserRef
                {
                    RefID = s.NewId(),
                    SessionID = session.SessionID,
                    SenderID = userId,
                    DisplayName = account.UserName,
                    UserState = "N",
                    IsDelete = "N",
                    CreateUserID = me.UserID,
                    CreateTime = now,
                    LotteryTypeID = session.LotteryTypeID,
                });
            }
            foreach (var detail in sent.Messages.Where(m => !string.IsNullOrEmpty(m.Message)))
            {
                AddDetail(s, session, me, detail.Message);
            }
            return new BackEndReply { Message = "发送成功" }.WithResult(JObject.FromObject(session));
        }

        private static void AddDetail(BackEndState s, MessageSession session, BackEndAccount me, string text)
        {
            var now = DateTime.Now;
            session.Messages.Insert(0, new MessageDetail
            {
                DetailID = s.NewId(),
                SessionID = session.SessionID,
                SenderID = me.UserID,
                DisplayName = me.UserName,
                Message = text,
                MessageState = "N",
                CreateUserID = me.UserID,
                UpdateUserID = me.UserID,
                CreateTime = now,
                LotteryTypeID = session.LotteryTypeID,
            });
            session.UpdateTime = now;
            session.UpdateUserID = me.UserID;
            // a member who removed the session sees it again when a new message arrives
            foreach (var r in session.UserRefs)
            {
                r.IsDelete = "N";
            }
        }

        private BackEndReply DoGetMessages(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            // extra: "sid1,sid2[JH]detailId1,detailId2" — the last detail id the client holds of each session
            var known = new Dictionary<int, int>();
            var parts = (request.Extra ?? "").Split(new[] { "[JH]" }, StringSplitOptions.None);
            if (parts.Length == 2)
            {
                var sids = IdList(parts[0]);
                var dids = IdList(parts[1]);
                for (int i = 0; i < sids.Count && i < dids.Count; i++)
                {
                    known[sids[i]] = dids[i];
                }
            }
            var result = new JArray();
            foreach (var session in MySessions(s, me))
            {
                int after;
                known.TryGetValue(session.SessionID, out after);
                var fresh = session.Messages.Where(m => m.DetailID > after).OrderByDescending(m => m.DetailID).ToList();
                if (fresh.Count == 0 && known.ContainsKey(session.SessionID))
                {
                    continue;
                }
                var copy = JObject.FromObject(session);
                copy["Messages"] = JArray.FromObject(fresh);
                result.Add(copy);
                var myRef = session.UserRefs.First(r => r.SenderID == me.UserID);
                myRef.MaxReadDetailID = Math.Max(myRef.MaxReadDetailID, session.Messages.Count == 0 ? 0 : session.Messages.Max(m => m.DetailID));
            }
            if (result.Count == 0)
            {
                return new BackEndReply { Code = "IGNORE", Message = "没有新的消息" };
            }
            return new BackEndReply().WithResult(result);
        }

        private BackEndReply DoSendMessage(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int sessionId = IntOf(request.Data?["SessionID"]);
            string text = StringOf(request.Data?["Message"]);
            var session = MySessions(s, me).FirstOrDefault(x => x.SessionID == sessionId);
            if (session == null)
            {
                return BackEndReply.Fail("会话不存在！");
            }
            if (string.IsNullOrEmpty(text))
            {
                return BackEndReply.Fail("留言内容不能为空！");
            }
            AddDetail(s, session, me, text);
            return new BackEndReply { Message = "发送成功" };
        }

        private BackEndReply DoRemoveMessageSession(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int sessionId = IntOf(request.Data);
            var session = MySessions(s, me).FirstOrDefault(x => x.SessionID == sessionId);
            if (session == null)
            {
                return BackEndReply.Fail("会话不存在！");
            }
            session.UserRefs.First(r => r.SenderID == me.UserID).IsDelete = "Y";
            if (session.UserRefs.All(r => r.IsDelete == "Y"))
            {
                s.MessageSessions.Remove(session);
            }
            return new BackEndReply { Message = "会话已删除" };
        }

        #endregion

        #region members

        private static JObject UserJson(BackEndAccount a)
        {
            return new JObject { ["UserID"] = a.UserID, ["UserName"] = a.UserName, ["UserType"] = a.UserType };
        }

        private BackEndReply DoGetMembers(BackEndState s, BackEndAccount me)
        {
            var ids = new List<int>();
            ids.AddRange(s.Accounts.Where(a => a.OwnerID == me.OwnerID).Select(a => a.UserID));
            foreach (var hall in s.Halls.Where(h => (int)h["CreateUserID"] == me.OwnerID))
            {
                ids.AddRange(ArrayOf(hall["UserRefs"]).Select(r => IntOf(r["User"]?["UserID"])));
            }
            var result = new JArray(ids.Distinct().Select(s.FindAccount).Where(a => a != null).Select(UserJson));
            return new BackEndReply().WithResult(result);
        }

        private static bool IsOfficeOwner(BackEndAccount me)
        {
            return me.OwnerID == me.UserID;
        }

        private static void RemoveFromHalls(BackEndState s, int ownerId, int userId)
        {
            foreach (var hall in s.Halls.Where(h => (int)h["CreateUserID"] == ownerId))
            {
                var refs = ArrayOf(hall["UserRefs"]);
                foreach (var r in refs.Where(x => IntOf(x["User"]?["UserID"]) == userId).ToList())
                {
                    refs.Remove(r);
                    s.HallVersion++;
                }
            }
        }

        private BackEndReply DoRemoveMember(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var target = s.FindAccount(IntOf(request.Data?["UserID"]));
            if (!IsOfficeOwner(me))
            {
                return BackEndReply.Fail("只有管理员才能移除成员！");
            }
            if (target == null || target.UserID == me.UserID || target.OwnerID != me.UserID)
            {
                return BackEndReply.Fail("该用户不是您的成员！");
            }
            target.OwnerID = target.UserID;
            RemoveFromHalls(s, me.UserID, target.UserID);
            return new BackEndReply { Message = "成员已移除" };
        }

        private BackEndReply DoRemoveHallAssign(BackEndState s, BackEndAccount me, int userId)
        {
            var target = s.FindAccount(userId);
            if (target == null || target.UserID == me.UserID)
            {
                return BackEndReply.Fail("该用户不是您的成员！");
            }
            RemoveFromHalls(s, me.UserID, target.UserID);
            return new BackEndReply { Message = "已取消大厅管理" }.With("Version", s.HallVersion.ToString());
        }

        private BackEndReply DoAssignHalls(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int userId = IntOf(request.Data?["UserID"]);
            var target = userId > 0 ? s.FindAccount(userId) : s.FindAccount(StringOf(request.Data?["UserName"]) ?? "");
            if (!IsOfficeOwner(me))
            {
                return BackEndReply.Fail("只有管理员才能分配大厅！");
            }
            if (target == null || target.UserID == me.UserID)
            {
                return BackEndReply.Fail("用户不存在！");
            }
            if (target.OwnerID != target.UserID && target.OwnerID != me.UserID)
            {
                return BackEndReply.Fail("该用户已经是其他团队的成员！");
            }
            target.OwnerID = me.UserID;
            var hallIds = ArrayOf(request.Data["HallIds"]).Select(IntOf).ToList();
            foreach (var hall in s.Halls.Where(h => (int)h["CreateUserID"] == me.UserID))
            {
                var refs = ArrayOf(hall["UserRefs"]);
                if (refs.Parent == null)
                {
                    // Json.NET attaches a copy of a token that already has a parent: only a new list is set.
                    hall["UserRefs"] = refs;
                }
                var existing = refs.FirstOrDefault(r => IntOf(r["User"]?["UserID"]) == target.UserID);
                bool wanted = hallIds.Contains((int)hall["PlanChannelHallID"]);
                if (wanted && existing == null)
                {
                    refs.Add(new JObject { ["RefID"] = s.NewId(), ["DisplayName"] = target.UserName, ["User"] = UserJson(target) });
                    s.HallVersion++;
                }
                else if (!wanted && existing != null)
                {
                    refs.Remove(existing);
                    s.HallVersion++;
                }
            }
            return new BackEndReply { Message = "大厅分配成功" }.With("Version", s.HallVersion.ToString());
        }

        #endregion

        #region applies

        private BackEndReply MyApplies(BackEndState s, BackEndAccount me)
        {
            var list = s.Applies.Where(a => a.CreateUserID == me.UserID || a.TargetUserID == me.UserID).OrderByDescending(a => a.ApplyID);
            return new BackEndReply().WithResult(JArray.FromObject(list));
        }

        private BackEndReply DoAcceptApply(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            int applyId = IntOf(request.Data);
            var apply = s.Applies.FirstOrDefault(a => a.ApplyID == applyId && a.TargetUserID == me.UserID);
            if (apply == null || apply.ApplyState != "S")
            {
                return BackEndReply.Fail("该邀请不存在或已处理！");
            }
            var inviter = s.FindAccount(apply.CreateUserID);
            if (inviter == null)
            {
                return BackEndReply.Fail("邀请者不存在！");
            }
            apply.ApplyState = "A";
            apply.ApplyStateName = ApplyStateName("A");
            apply.UpdateTime = DateTime.Now;
            me.OwnerID = inviter.OwnerID;
            return MyApplies(s, me);
        }

        private BackEndReply DoDeleteApplies(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            var ids = IdList(StringOf(request.Data));
            var mine = s.Applies.Where(a => ids.Contains(a.ApplyID) && (a.CreateUserID == me.UserID || a.TargetUserID == me.UserID)).ToList();
            if (mine.Any(a => a.ApplyState != "S"))
            {
                return BackEndReply.Fail("只有待审核的申请可以删除！");
            }
            s.Applies.RemoveAll(mine.Contains);
            return MyApplies(s, me);
        }

        #endregion
    }
}

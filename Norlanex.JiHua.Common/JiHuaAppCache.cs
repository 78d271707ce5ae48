/*
 * Holds one session's state: login identity, timer and tab settings, draw history, halls, members
 * and formula warehouses, plus an in-process message event. Draw rows from the server arrive as
 * JSON or as DynamicItemList rows. Each row is checked and turned into a PlanComputeStage. Only
 * when every row passes are the rows saved to the local database through JiHuaBusiness.Cache, and
 * then merged into HistoryStages under JiHuaApp.historylock. The merge keeps one stage per issue
 * number, sorted newest first. The user-type methods rewrite UserType and map it to a display
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Utilities.Entities;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 当前会话：登录填写的身份与设置、开奖历史、计划厅等数据，以及程序的消息总线
    /// </summary>
    public class JiHuaAppCache
    {
        /// <summary>
        /// The lists start empty rather than null. WareHouses and LastStage stay null until
        /// something sets them. Defaults: draw data refreshes every 30000 ms (30 s), the login
        /// check runs every 60000 ms (60 s), and at most 10 tabs can be open.
        /// </summary>
        public JiHuaAppCache()
        {
            HistoryStages = new List<PlanComputeStage>();
            MyHalls = new List<PlanChannelHall>();
            MyMembers = new List<Norlanex.Lottery.Module.User>();
            DataUpdateTickTime = 30000;
            UserCheckTickTime = 60000;
            MaxOpenTabPageCount = 10;
        }

        #region 身份与会话（登录时填写）
        /// <summary>
        /// 用户编号，&lt;=0 表示未登录，1 为超级用户
        /// </summary>
        public int UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// 用户类型，如 "User"（个人/大厅）、"DzUser"（代理）、"Download"（试玩）
        /// </summary>
        public string UserType { get; set; }
        public JiHuaUserInfo UserInfo { get; set; }
        /// <summary>
        /// 是否有代理（DL）用户，即启用聊天室
        /// </summary>
        public bool HasDlUser { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string LotteryCode { get; set; }
        public string LotteryName { get; set; }
        public string SessionID { get; set; }
        public string SessionCode { get; set; }
        public string LoginIp { get; set; }
        public string LoginDomainName { get; set; }
        public string BID { get; set; }
        public string BName { get; set; }
        public string ServiceId { get; set; }
        public string FullParentId { get; set; }
        /// <summary>
        /// 本地库的客户端版本（"PB-V-&lt;n&gt;"）
        /// </summary>
        public string Version { get; set; }
        #endregion

        #region 设置
        /// <summary>
        /// 是否定时更新开奖数据
        /// </summary>
        public bool AutoDataUpdate { get; set; }
        /// <summary>
        /// 开奖数据更新间隔（毫秒）
        /// </summary>
        public int DataUpdateTickTime { get; set; }
        /// <summary>
        /// 登录检查间隔（毫秒）
        /// </summary>
        public int UserCheckTickTime { get; set; }
        /// <summary>
        /// 最多同时打开的标签页
        /// </summary>
        public int MaxOpenTabPageCount { get; set; }
        #endregion

        public Form MainForm { get; set; }
        public bool IsUserLostSession { get; set; }

        #region 数据
        /// <summary>
        /// 开奖历史，最新一期在前；修改时持有 JiHuaApp.historylock
        /// </summary>
        public List<PlanComputeStage> HistoryStages { get; set; }
        public PlanComputeStage LastStage { get; set; }
        public List<PlanChannelHall> MyHalls { get; set; }
        public List<Norlanex.Lottery.Module.User> MyMembers { get; set; }
        public List<PlanFormulaWareHouse> WareHouses { get; set; }
        #endregion

        #region 消息总线
        /// <summary>
        /// 程序内的消息（在发送者的线程上触发）
        /// </summary>
        public event EventHandler<AppEventArgs> ProcessMessage;

        /// <summary>
        /// 发送消息给订阅 ProcessMessage 的模块
        /// </summary>
        public void SendMessage(object sender, AppModuleEnum target, AppMessType type, string messString, AppModuleEnum source, object data = null)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread in between cannot cause a null call. SendMessage filters nothing:
            // every subscriber receives every message, whatever its Target.
            EventHandler<AppEventArgs> handler = ProcessMessage;
            if (handler != null)
            {
                handler(sender, new AppEventArgs { Target = target, MessType = type, MessString = messString, Source = source, Data = data });
            }
        }
        #endregion

        #region 开奖历史
        /// <summary>
        /// 合并服务端的开奖数据（JSON 数组，每行 {"issue":期号,"opencode":"1,2,3","opentime":"yyyy-MM-dd HH:mm:ss"}），
        /// 保存到本地库；有一行不合法时不做任何改动并返回 false
        /// </summary>
        public bool UpdateHistoryStages(JArray rows)
        {
            // Rows are collected into a separate list first, so a bad row found late leaves both
            // the database and HistoryStages untouched. An empty array still goes on to
            // MergeHistoryStages.
            List<PlanComputeStage> stages = new List<PlanComputeStage>();
            foreach (JToken token in rows)
            {
                JObject row = token as JObject;
                // A token that is not an object counts as invalid, the same as a bad field. A
                // missing key casts to a null string, which CreateStage rejects.
                PlanComputeStage stage = row == null ? null : CreateStage((string)row["issue"], (string)row["opencode"], (string)row["opentime"]);
                if (stage == null)
                {
                    return false;
                }
                stages.Add(stage);
            }
            return MergeHistoryStages(stages);
        }

        /// <summary>
        /// 合并服务端的开奖数据（XML 行，键 issue、opencode、opentime），同 UpdateHistoryStages(JArray)
        /// </summary>
        public bool UpdateHistoryStages(DynamicItemList rows)
        {
            List<PlanComputeStage> stages = new List<PlanComputeStage>();
            foreach (DynamicItem row in rows)
            {
                // Same checks and all-or-nothing rule as the JSON overload; the first invalid row
                // stops the loop and returns false.
                PlanComputeStage stage = CreateStage(row.GetStringValue("issue"), row.GetStringValue("opencode"), row.GetStringValue("opentime"));
                if (stage == null)
                {
                    return false;
                }
                stages.Add(stage);
            }
            return MergeHistoryStages(stages);
        }

        /// <summary>
        /// Returns null on the first invalid field. NumberStyles.None accepts only plain digits, so
        /// "+1001", " 1001" and values beyond int range fail, and "0" fails the &lt;=0 test. The
        /// time may be in any form DateTime.TryParse accepts with invariant culture. Every
        /// comma-separated part of the open code must be plain digits after trimming: "3, 5,7"
        /// passes and "3,,7" fails. The open code is stored untrimmed.
        /// </summary>
        private static PlanComputeStage CreateStage(string issue, string openCode, string openTime)
        {
            int number;
            DateTime time;
            if (!int.TryParse(issue, NumberStyles.None, CultureInfo.InvariantCulture, out number) || number <= 0
                || !DateTime.TryParse(openTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                || string.IsNullOrEmpty(openCode))
            {
                return null;
            }
            foreach (string part in openCode.Split(','))
            {
                int value;
                if (!int.TryParse(part.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                {
                    return null;
                }
            }
            return new PlanComputeStage { FullStageNumber = number, StageOpenFullValue = openCode, OpenTime = time };
        }

        /// <summary>
        /// Saves before touching memory. If the save throws, HistoryStages is left as it was, so
        /// memory never holds stages that the database failed to store.
        /// </summary>
        private bool MergeHistoryStages(List<PlanComputeStage> stages)
        {
            try
            {
                JiHuaBusiness.Cache.SaveHistoryStages(stages);
            }
            catch (Exception)
            {
                // Not saved: the caller reloads from the local database and asks the server again.
                return false;
            }
            // Old stages go into the dictionary first and new ones second, so a new row replaces
            // the old one with the same issue. Example: memory {1003, 1002} plus new {1004, 1003'}
            // gives {1004, 1003', 1002}. A null HistoryStages counts as empty.
            lock (JiHuaApp.historylock)
            {
                Dictionary<int, PlanComputeStage> all = new Dictionary<int, PlanComputeStage>();
                foreach (PlanComputeStage stage in HistoryStages ?? new List<PlanComputeStage>())
                {
                    all[stage.FullStageNumber] = stage;
                }
                foreach (PlanComputeStage stage in stages)
                {
                    all[stage.FullStageNumber] = stage;
                }
                List<PlanComputeStage> list = new List<PlanComputeStage>(all.Values);
                // Newest first: readers such as UCPlanChannel take index 0 as the latest issue.
                // HistoryStages is replaced with a new list rather than changed in place.
                list.Sort((a, b) => b.FullStageNumber.CompareTo(a.FullStageNumber));
                HistoryStages = list;
            }
            return true;
        }
        #endregion

        #region 用户类型
        /// <summary>
        /// 大厅（或上级代理的大厅）到期后降为到期用户，跟投等功能随之关闭
        /// </summary>
        public void SetToUnByUserType()
        {
            // "Expire" matches no case in getClientTypeName, so the name becomes "" when HasDlUser
            // is true, else "Expire".
            UserType = "Expire";
        }

        /// <summary>
        /// 进入房间的代理客户端用户（类型 "1"）改为代理客户端类型
        /// </summary>
        public void SetToDlclientuserUserType()
        {
            // Comparisons are case-sensitive, so "DLUSER" is distinct from "DzUser" and also falls
            // to the default branch of getClientTypeName.
            UserType = "DLUSER";
        }

        /// <summary>
        /// 客户端类型的名称（大厅/个人/试玩/代理）
        /// </summary>
        public string getClientTypeName()
        {
            // Unknown types fall to the default branch: an empty name when HasDlUser is true,
            // otherwise the raw UserType, which may be null.
            switch (UserType)
            {
                case "User":
                    return HasDlUser ? "大厅" : "个人";
                case "Download":
                    return "试玩";
                case "DzUser":
                    return "代理";
                default:
                    return HasDlUser ? "" : UserType;
            }
        }
        #endregion
    }
}

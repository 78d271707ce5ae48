using System;
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 计划厅（方案大厅），由服务端以 JSON 传来，本地库按 JSON 保存
    /// </summary>
    public class PlanChannelHall
    {
        public PlanChannelHall()
        {
            PlanRefs = new List<PlanChannelHallRef>();
            UserRefs = new List<PlanChannelHallUserRef>();
            AutoCloseTime = DateTime.MinValue;
            AutoOpenTime = DateTime.MinValue;
        }

        public int PlanChannelHallID { get; set; }
        public string PlanChannelHallName { get; set; }
        public PlanChannelHallType PlanChannelHallType { get; set; }
        public int CreateUserID { get; set; }
        /// <summary>
        /// 大厅公告
        /// </summary>
        public string HallProclamation { get; set; }
        public List<PlanChannelHallUserRef> UserRefs { get; set; }
        public List<PlanChannelHallRef> PlanRefs { get; set; }
        /// <summary>
        /// 方案之间的分隔文字
        /// </summary>
        public string PlanSeparator { get; set; }
        public string PlanRemindMessage { get; set; }
        /// <summary>
        /// 每次发布显示的期数
        /// </summary>
        public int OnceDisplayNumber { get; set; }
        /// <summary>
        /// 是否开启自动发布："Y"/"N"
        /// </summary>
        public string IsOpenAutoPublish { get; set; }
        public string PlanPublishStrategy { get; set; }
        /// <summary>
        /// 是否自动关闭："Y"/"N"
        /// </summary>
        public string IsAutoClose { get; set; }
        /// <summary>
        /// DateTime.MinValue 表示未设置
        /// </summary>
        public DateTime AutoCloseTime { get; set; }
        public DateTime AutoOpenTime { get; set; }
        /// <summary>
        /// 自动计算使用的历史期数
        /// </summary>
        public int LastStageCount { get; set; }
        /// <summary>
        /// 起始期号（FullStageNumber 的文字），null 表示未设置；保存在本地库
        /// </summary>
        public string LastBeginStageNumber { get; set; }
        public string LotteryTypeID { get; set; }
    }

    /// <summary>
    /// 计划厅类型
    /// </summary>
    public enum PlanChannelHallType
    {
        /// <summary>
        /// 普通（用户）大厅
        /// </summary>
        UserHall = 0,
        /// <summary>
        /// 系统大厅
        /// </summary>
        SystemHall = 1,
        /// <summary>
        /// 系统大厅（同 SystemHall）
        /// </summary>
        Channel_Type_System_Hall = SystemHall
    }

    /// <summary>
    /// 计划厅中的一个方案
    /// </summary>
    public class PlanChannelHallRef
    {
        public int RefID { get; set; }
        public int PlanChannelHallID { get; set; }
        public int PlanChannelID { get; set; }
        public string PlanChannelName { get; set; }
        public string PlanComputePosition { get; set; }
        public string PlanComputeType { get; set; }
        public string PlanPlayType { get; set; }
        public int NoteCount { get; set; }
        public int ResultNumberCount { get; set; }
        public int StageRangeCount { get; set; }
        /// <summary>
        /// 公式；"null" 表示还未生成
        /// </summary>
        public string Expression { get; set; }
        public string LotteryTypeID { get; set; }
        /// <summary>
        /// 是否选中发布："Y"/"N"
        /// </summary>
        public string IsCheck { get; set; }
        public string LastBeginStageNumber { get; set; }
        /// <summary>
        /// 是否显示注码："Y"/"N"
        /// </summary>
        public string ShowNoteResult { get; set; }
        /// <summary>
        /// 是否杀码："Y"/"N"
        /// </summary>
        public string IsShaMa { get; set; }
    }

    /// <summary>
    /// 计划厅成员
    /// </summary>
    public class PlanChannelHallUserRef
    {
        public int RefID { get; set; }
        public Norlanex.Lottery.Module.User User { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// 一条发布的方案记录
    /// </summary>
    public class PlanChannelHallRecord
    {
        public int RecordID { get; set; }
        public int PlanChannelHallID { get; set; }
        public string RecordContent { get; set; }
        public DateTime CreateTime { get; set; }
        public int CreateUserID { get; set; }
        public string LotteryTypeID { get; set; }
    }
}

using System;
using System.Collections.Generic;
using Norlanex.Lottery.Entity;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 发布计划/喊单 参数
    /// </summary>
    public class PublishEventArgs : EventArgs
    {
        /// <summary>
        /// 所有分组
        /// </summary>
        public bool IsAll { get; set; }
        /// <summary>
        /// 分组ID集合
        /// </summary>
        public List<int> HallIds { get; set; }
        /// <summary>
        /// 单个分组
        /// </summary>
        public List<PlanChannelHallRecord> Records { get; set; }
    }
}

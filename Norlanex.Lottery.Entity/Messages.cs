using System;
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 消息会话
    /// </summary>
    public class MessageSession
    {
        public MessageSession()
        {
            Messages = new List<MessageDetail>();
            UserRefs = new List<MessageSessionUserRef>();
        }

        public int SessionID { get; set; }
        public string SessionName { get; set; }
        public string MessageSessionType { get; set; }
        public int DisplayIndex { get; set; }
        public string LotteryTypeID { get; set; }
        public int CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
        public int UpdateUserID { get; set; }
        public DateTime UpdateTime { get; set; }
        public List<MessageDetail> Messages { get; set; }
        public List<MessageSessionUserRef> UserRefs { get; set; }
    }

    /// <summary>
    /// 会话中的一条消息
    /// </summary>
    public class MessageDetail
    {
        public int DetailID { get; set; }
        public int SessionID { get; set; }
        public int SenderID { get; set; }
        public string DisplayName { get; set; }
        public string Message { get; set; }
        public string MessageState { get; set; }
        public int DisplayIndex { get; set; }
        public string LotteryTypeID { get; set; }
        public int CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
        public int UpdateUserID { get; set; }
    }

    /// <summary>
    /// 会话的参与者
    /// </summary>
    public class MessageSessionUserRef
    {
        public int RefID { get; set; }
        public int SessionID { get; set; }
        public int SenderID { get; set; }
        public string DisplayName { get; set; }
        public string UserState { get; set; }
        public int MaxReadDetailID { get; set; }
        public string IsDelete { get; set; }
        public int DisplayIndex { get; set; }
        public string LotteryTypeID { get; set; }
        public int CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 加入团队的申请/邀请
    /// </summary>
    public class HallApply
    {
        public int ApplyID { get; set; }
        /// <summary>
        /// "S" 表示待审核
        /// </summary>
        public string ApplyState { get; set; }
        public string ApplyStateName { get; set; }
        public string Remark { get; set; }
        public int CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}

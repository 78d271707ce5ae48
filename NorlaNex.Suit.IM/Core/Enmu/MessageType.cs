namespace NorlaNex.Suit.IM.Core.Enmu
{
    /// <summary>
    /// 消息类型: room chat, plan text shown in the plan panel, and text written in the publish dialog.
    /// </summary>
    public enum MessageType
    {
        Normal = 0,
        TextMessage = 1,
        chatMessage = 2
    }
}

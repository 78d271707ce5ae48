namespace Norlanex.JiHua.Common.Model
{
    /// <summary>
    /// 消息会话的类型（MessageSession.MessageSessionType）
    /// </summary>
    public static class MessageSessionTypeString
    {
        /// <summary>
        /// 普通消息
        /// </summary>
        public const string Normal = "Normal";
    }
}

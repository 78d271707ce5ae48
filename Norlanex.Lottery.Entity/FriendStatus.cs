namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 好友状态
    /// 返点设置好友请求及回应状态
    /// </summary>
    public class FriendStatus
    {
        /// <summary>
        /// 等待同意
        /// </summary>
        public const string WaitRespond = "等待同意";
        /// <summary>
        /// 已同意
        /// 通过
        /// </summary>
        public const string Pass = "已同意";
        /// <summary>
        /// 队长添加
        /// </summary>
        public const string ProxyAdd = "队长添加";
    }
}

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// 指向 Norlanex.Suit.Utilities.MessageBoxHelper（同一个提示框实现）。它在 NorlaNex.Suit.IM 中，
    /// 使 NorlaNex.Suit.IM.* 中同时引用 Norlanex.JiHua.Common 和 Norlanex.Suit.Utilities 的文件里
    /// 不带命名空间的 MessageBoxHelper 不产生歧义（见 IMHelper.cs）。
    /// </summary>
    public static class MessageBoxHelper
    {
        public static Norlanex.Suit.Utilities.MessageBoxProvider Provider
        {
            get { return Norlanex.Suit.Utilities.MessageBoxHelper.Provider; }
        }
    }
}

/*
 * Re-exposes the Provider of Norlanex.Suit.Utilities.MessageBoxHelper in this namespace; each read
 * returns that class's current value.
 */
namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 指向 Norlanex.Suit.Utilities.MessageBoxHelper（同一个提示框实现）
    /// </summary>
    public static class MessageBoxHelper
    {
        public static Norlanex.Suit.Utilities.MessageBoxProvider Provider
        {
            get { return Norlanex.Suit.Utilities.MessageBoxHelper.Provider; }
        }
    }
}

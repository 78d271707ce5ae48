namespace Norlanex.Suit.Utilities
{
    /// <summary>字符串辅助方法.</summary>
    public static class StringHelper
    {
        /// <summary>True when the text is null, empty or only white space (an input box left blank).</summary>
        public static bool IsEmpty(string str)
        {
            return StringValidate.IsNullOrWhiteSpace(str);
        }
    }
}

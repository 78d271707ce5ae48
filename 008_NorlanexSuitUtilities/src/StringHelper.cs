namespace Norlanex.Suit.Utilities
{
    /// <summary>String tests used by the input checks of the plan screens.</summary>
    public static class StringHelper
    {
        /// <summary>True for null, "" and text of white space only (nothing worth sending or saving).</summary>
        public static bool IsEmpty(string text)
        {
            return StringValidate.IsNullOrWhiteSpace(text);
        }
    }
}

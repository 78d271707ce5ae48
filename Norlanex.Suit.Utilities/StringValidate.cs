/*
 * Reports whether a string is null, empty, or only characters that Trim removes, such as "   ".
 */
namespace Norlanex.Suit.Utilities
{
    public static class StringValidate
    {
        public static bool IsNullOrWhiteSpace(string str)
        {
            if (str == null || str == string.Empty || str.Trim() == string.Empty)
            {
                return true;
            }
            return false;
        }

    }
}

/*
 * Holds three pairs of an integer id and a text as plain settable properties, with no logic.
 */
namespace NorlaNex.Suit.IM.CpCommon
{
    public class HallInfo
    {
        /// <summary>
        /// Unset ids stay zero and unset texts stay null, because nothing here assigns defaults.
        /// </summary>
        public int FirstId { get; set; }
        public string Text1 { get; set; }
        public int SecondId { get; set; }
        public string Text2 { get; set; }
        public int ThirdId { get; set; }
        public string Text3 { get; set; }
    }
}

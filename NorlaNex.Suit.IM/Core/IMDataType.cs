namespace NorlaNex.Suit.IM.Core
{
    /// <summary>Keys of the cached version of IM data (the strings JiHuaBusiness.Cache.GetVersionInfoFromCache takes).</summary>
    public static class IMDataType
    {
        /// <summary>The room's hall list.</summary>
        public const string hall = "hall";
    }
}

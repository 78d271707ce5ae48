namespace NorlaNex.Suit.IM.Core.Protocol
{
    /// <summary>IM 常量</summary>
    public static class Const
    {
        /// <summary>Separator of the id lists in Room / ChangeRoom (UserIDs, SubManagers, TemporaryUsers).</summary>
        public const string IDsSplitString = ",";
    }
}

namespace NorlaNex.Suit.IM.Core.Enmu
{
    /// <summary>
    /// 在线状态。Values below 100 are online states, values from 100 on are offline states
    /// (the room member list counts and sorts by this boundary).
    /// </summary>
    public enum ShowType
    {
        /// <summary>未设置</summary>
        None = 0,
        /// <summary>在线</summary>
        Online = 1,
        /// <summary>离开</summary>
        Away = 2,
        /// <summary>忙碌</summary>
        Busy = 3,
        /// <summary>离线</summary>
        OffLine = 100,
        /// <summary>退出</summary>
        Exit = 101
    }
}

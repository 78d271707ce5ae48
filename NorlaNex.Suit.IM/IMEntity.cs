namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// Back-end action keys of the team applies (ClientService.Proxy.CustomServiceAsync), the keys the back end
    /// serves.
    /// </summary>
    public static class IMEntity
    {
        /// <summary>接受邀请 (data: the apply id)</summary>
        public const string SERVICE_SYSTEM = "AcceptHallApply";
        /// <summary>我的申请/邀请记录</summary>
        public const string SERVICE_GET_MYAPPLY = "GetMyHallApplies";
        /// <summary>删除申请 (data: ids joined by ',')</summary>
        public const string SERVICE_DELETEAPPLY = "DeleteHallApplies";
    }
}

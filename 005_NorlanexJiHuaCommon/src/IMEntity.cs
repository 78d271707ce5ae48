namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 团队申请/邀请的服务端接口名 (the back end's action keys for the apply records).
    /// </summary>
    public static class IMEntity
    {
        /// <summary>我的申请与收到的邀请 (reply: List&lt;HallApply&gt;)</summary>
        public const string SERVICE_GET_MYAPPLY = "GetMyHallApplies";

        /// <summary>接受邀请 (argument: the ApplyID; reply: List&lt;HallApply&gt;)</summary>
        public const string SERVICE_SYSTEM = "AcceptHallApply";

        /// <summary>删除待审核的申请 (argument: comma-joined ApplyIDs; reply: List&lt;HallApply&gt;)</summary>
        public const string SERVICE_DELETEAPPLY = "DeleteHallApplies";
    }
}

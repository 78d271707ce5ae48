namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// Back-end action keys of the chat-room applies and invitations (UCApplyRecord).
    /// </summary>
    public static class IMEntity
    {
        /// <summary>Accept an invitation; argument: the ApplyID. Reply: the account's applies.</summary>
        public const string SERVICE_SYSTEM = "AcceptHallApply";

        /// <summary>The applies and invitations of the signed-in account, newest first.</summary>
        public const string SERVICE_GET_MYAPPLY = "GetMyHallApplies";

        /// <summary>Delete waiting applies; argument: "id,id". Reply: the account's applies.</summary>
        public const string SERVICE_DELETEAPPLY = "DeleteHallApplies";
    }
}

namespace NorlaNex.Suit.IM.Core.Protocol
{
    /// <summary>房间请求类型</summary>
    public enum type
    {
        /// <summary>修改房间(成员、管理员、禁言、公告)</summary>
        ChangeRoom = 0,
        /// <summary>注册(创建)房间</summary>
        Registory = 1
    }

    /// <summary>
    /// 房间修改/创建请求. It carries the whole member, sub-manager and muted lists (ids joined by
    /// Const.IDsSplitString), not a single change; the server takes it only from the room creator.
    /// </summary>
    public class ChangeRoom
    {
        public type type { get; set; }
        public int RoomID { get; set; }
        public string RoomName { get; set; }
        public string UserIDs { get; set; }
        public string SubManagers { get; set; }
        public string TemporaryUsers { get; set; }
        public string Notice { get; set; }
        public string ProductCode { get; set; }
        public string RoomCode { get; set; }
    }

    /// <summary>结果代码 (info_result_code values)</summary>
    public enum CodeType
    {
        失败 = 0,
        成功 = 1,
        信息不存在 = 2,
        没有权限 = 3
    }
}

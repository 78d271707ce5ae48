/*
 * Carries the logged-in account's profile, expiry and room details as plain properties, with no
 * logic beyond the constructor defaults.
 */
namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 登录用户的资料（由登录按服务端的账号填写）。
    /// 到期状态默认为已到期，只有服务端确认后才由登录改写。
    /// </summary>
    public class JiHuaUserInfo
    {
        /// <summary>
        /// Until login writes values from the server, both expiry flags read true and ServiceState
        /// reads "0". A missing or failed fill therefore leaves the user reading as expired and
        /// without service.
        /// </summary>
        public JiHuaUserInfo()
        {
            IsExpire = true;
            IsRoomExpire = true;
            ServiceState = "0";
        }

        /// <summary>
        /// 软件（大厅）是否已到期
        /// </summary>
        public bool IsExpire { get; set; }
        /// <summary>
        /// 所在房间（上级代理的大厅）是否已到期
        /// </summary>
        public bool IsRoomExpire { get; set; }
        /// <summary>
        /// 所在房间的创建者
        /// </summary>
        public int RoomUserID { get; set; }
        /// <summary>
        /// 服务状态："1" 为已开通服务；同时是可加入的聊天室数
        /// </summary>
        public string ServiceState { get; set; }
        public string LotteryTypeID { get; set; }
        /// <summary>
        /// 剩余天数
        /// </summary>
        public string ExpireDays { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public string Mail { get; set; }
        public string Sex { get; set; }
        public string RoomNotice { get; set; }
        public string RoomCode { get; set; }
        public string RoomName { get; set; }
    }
}

using Norlanex.Suit.Utilities;

namespace Norlanex.JiHua.Common
{
    public static partial class CommonHelper
    {
        #region IM permissions

        /// <summary>
        /// Checks that the chat-room functions may be used now; when not, shows why (notice window) and returns
        /// false. checkConnected: the IM session is signed in; checkRoomExpire: the user's team has not expired;
        /// checkExpire: the user's own account has not expired (unpaid accounts stay behind this gate);
        /// checkRoom: the user is in a team.
        /// </summary>
        public static bool CheckIMPermission(bool checkConnected = true, bool checkRoomExpire = false, bool checkExpire = true, bool checkRoom = true)
        {
            string message = GetCheckIMPermissionMessage(checkConnected, checkExpire, checkRoom);
            if (message.Length == 0 && checkRoomExpire && NorlaNex.Suit.IM.App.Room != null && NorlaNex.Suit.IM.App.Room.IsExpire)
            {
                message = "您所在的团队已到期，请联系团队创建者续费！";
            }
            if (message.Length == 0)
            {
                return true;
            }
            ShowNotP(message, true);
            return false;
        }

        /// <summary>
        /// Why the chat-room functions may not be used now ("" when they may): the IM session is not signed in
        /// (checkConnected), the account has expired (checkExpire) or the user is in no team (checkRoom).
        /// </summary>
        public static string GetCheckIMPermissionMessage(bool checkConnected, bool checkExpire, bool checkRoom)
        {
            var session = NorlaNex.Suit.IM.App.Session;
            if (checkConnected && (session == null || !session.Connected))
            {
                return "您还没有连接到聊天服务器，请稍后再试！";
            }
            if (checkExpire && (JiHuaApp.Cache.UserInfo == null || JiHuaApp.Cache.UserInfo.IsExpire))
            {
                return "您的账号已到期，请购买或续费后再使用此功能！";
            }
            if (checkRoom && NorlaNex.Suit.IM.App.Room == null)
            {
                return "您还没有加入团队，请先申请加入团队！";
            }
            return "";
        }

        #endregion
    }
}

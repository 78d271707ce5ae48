using Norlanex.JiHua.Common.ClientService;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// The sign-in the start uses: one call to the back end with the user name and password. On success it fills
    /// JiHuaApp.Cache with the session, account and settings the main window and the views read, and points
    /// ClientService.Proxy at the session; a refused sign-in gives the back end's message.
    /// </summary>
    public static class JiHuaLogin
    {
        /// <summary>The back end's sign-in action.</summary>
        public const string LoginAction = "Login";

        /// <summary>What the back end answers to a sign-in (its "CustomResult").</summary>
        private class LoginReply
        {
            public int UserID { get; set; }
            public string UserName { get; set; }
            public string UserType { get; set; }
            public string SessionID { get; set; }
            public string SessionCode { get; set; }
            public string ProductCode { get; set; }
            public string ProductName { get; set; }
            public string LotteryCode { get; set; }
            public string LotteryName { get; set; }
            public string LoginIp { get; set; }
            public string LoginDomainName { get; set; }
            public string BID { get; set; }
            public string BName { get; set; }
            public string ServiceId { get; set; }
            public bool HasDlUser { get; set; }
            public string FullParentId { get; set; }
            public bool AutoDataUpdate { get; set; }
            public int DataUpdateTickTime { get; set; }
            public int UserCheckTickTime { get; set; }
            public int MaxOpenTabPageCount { get; set; }
            public JiHuaUserInfo UserInfo { get; set; }
        }

        /// <summary>
        /// Signs in. True when the back end accepted the account (the cache and the Proxy's session are then set);
        /// message is the back end's message either way (or the fault met on the way).
        /// </summary>
        public static bool Login(string userName, string password, out string message)
        {
            var e = Proxy.CustomService(LoginAction, new { UserName = userName, Password = password }, null, null, false);
            message = e.Result.Message;
            if (!e.Result.Success)
            {
                return false;
            }
            var reply = e.GetResult<LoginReply>();
            if (reply == null || reply.UserID <= 0 || string.IsNullOrEmpty(reply.SessionID))
            {
                message = "服务器返回的登录信息不完整！";
                return false;
            }
            var cache = JiHuaApp.Cache;
            cache.UserID = reply.UserID;
            cache.UserName = reply.UserName;
            cache.UserType = reply.UserType;
            // Without the back end's account data the account counts as expired (JiHuaUserInfo's defaults).
            cache.UserInfo = reply.UserInfo ?? new JiHuaUserInfo();
            cache.HasDlUser = reply.HasDlUser;
            cache.ProductCode = reply.ProductCode ?? "";
            cache.ProductName = reply.ProductName ?? "";
            cache.LotteryCode = reply.LotteryCode ?? "";
            cache.LotteryName = reply.LotteryName ?? "";
            cache.SessionID = reply.SessionID;
            cache.SessionCode = reply.SessionCode;
            cache.LoginIp = reply.LoginIp;
            cache.LoginDomainName = reply.LoginDomainName;
            cache.BID = reply.BID;
            cache.BName = reply.BName;
            cache.ServiceId = reply.ServiceId;
            cache.FullParentId = reply.FullParentId ?? "";
            cache.AutoDataUpdate = reply.AutoDataUpdate;
            if (reply.DataUpdateTickTime > 0)
            {
                cache.DataUpdateTickTime = reply.DataUpdateTickTime;
            }
            if (reply.UserCheckTickTime > 0)
            {
                cache.UserCheckTickTime = reply.UserCheckTickTime;
            }
            if (reply.MaxOpenTabPageCount > 0)
            {
                cache.MaxOpenTabPageCount = reply.MaxOpenTabPageCount;
            }
            cache.IsUserLostSession = false;
            JiHuaBusiness.IsForOtherSite = false;
            Proxy.SessionID = reply.SessionID;
            return true;
        }
    }
}

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 用户类型（JiHuaApp.Cache.UserType 的取值，与登录写入的一致）
    /// </summary>
    public static class EnumUserType
    {
        /// <summary>
        /// 大厅主（个人用户）
        /// </summary>
        public const string Host = "User";
        /// <summary>
        /// 代理
        /// </summary>
        public const string Agent = "DzUser";
        /// <summary>
        /// 试玩
        /// </summary>
        public const string Guest = "Download";
        /// <summary>
        /// 未登录
        /// </summary>
        public const string None = "";
    }

    /// <summary>
    /// 方案大厅按用户类型区分的显示
    /// </summary>
    public static class UserTypeDefine
    {
        /// <summary>
        /// 管理者（代理）
        /// </summary>
        public const string USER_TYPE_COMMON_MANAGER = EnumUserType.Agent;
        /// <summary>
        /// 普通用户
        /// </summary>
        public const string USER_TYPE_COMMON_USER = EnumUserType.Host;
        /// <summary>
        /// 专家
        /// </summary>
        public const string USER_TYPE_EXPERT = "Expert";
    }
}

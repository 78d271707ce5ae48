namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 业务设置与本地库缓存
    /// </summary>
    public static class JiHuaBusiness
    {
        private static readonly JiHuaBusinessCache cache = new JiHuaBusinessCache();

        /// <summary>
        /// 本地库（当前用户库）中的版本、开奖历史、计划厅等
        /// </summary>
        public static JiHuaBusinessCache Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// 是否为其他站点（开奖数据改由时钟服务以 XML 行取得），登录时设置
        /// </summary>
        public static bool IsForOtherSite { get; set; }

        /// <summary>
        /// 服务端接口名
        /// </summary>
        public static class CGConfiguration
        {
            /// <summary>
            /// 删除计划厅
            /// </summary>
            public const string CustomIntface_DelPlanChannelHall = "deleteplanchannelhall";
        }
    }
}

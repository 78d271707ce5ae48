namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 程序的会话与数据缓存
    /// </summary>
    public static class JiHuaApp
    {
        private static readonly JiHuaAppCache cache = new JiHuaAppCache();

        /// <summary>
        /// 修改或遍历 Cache.HistoryStages 时持有的锁
        /// </summary>
        public static readonly object historylock = new object();

        /// <summary>
        /// 当前会话
        /// </summary>
        public static JiHuaAppCache Cache
        {
            get { return cache; }
        }
    }
}

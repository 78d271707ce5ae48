namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 搜索模式
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// 标准模式
        /// </summary>
        Normal,
        /// <summary>
        /// 自动模式
        /// </summary>
        Auto
    }
}

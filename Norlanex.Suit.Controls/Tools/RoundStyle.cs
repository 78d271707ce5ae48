namespace Norlanex.Suit.Controls.Tools
{
    /// <summary>
    /// 圆角样式
    /// </summary>
    public enum RoundStyle
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 全部圆角
        /// </summary>
        All,
        /// <summary>
        /// 左侧圆角
        /// </summary>
        Left,
        /// <summary>
        /// 右侧圆角
        /// </summary>
        Right,
        /// <summary>
        /// 上部圆角
        /// </summary>
        Top,
        /// <summary>
        /// 下部圆角
        /// </summary>
        Bottom
    }
}

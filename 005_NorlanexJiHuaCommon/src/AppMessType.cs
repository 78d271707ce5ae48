namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public enum AppMessType
    {
        /// <summary>
        /// 指令
        /// </summary>
        Command,
        /// <summary>
        /// 下载数据
        /// </summary>
        LoadData,
        /// <summary>
        /// 打开UI窗口
        /// </summary>
        OpenUI,
        /// <summary>
        /// 状态栏提示
        /// </summary>
        UpdateInfo,
        /// <summary>
        /// 主窗口底部状态栏
        /// </summary>
        MainFromBottomOtherStateText
    }
}

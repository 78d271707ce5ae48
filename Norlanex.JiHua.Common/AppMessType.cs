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
        MainFromBottomOtherStateText,
        /// <summary>
        /// 普通通知
        /// </summary>
        Normal,
        /// <summary>
        /// 开始（载入缓存后）
        /// </summary>
        Begin,
        /// <summary>
        /// 重置
        /// </summary>
        Reset,
        /// <summary>
        /// 返回结果
        /// </summary>
        Ret,
        /// <summary>
        /// 方案
        /// </summary>
        Plan,
        /// <summary>
        /// 刷新历史方案
        /// </summary>
        Plan_RefreshHistoryPlan,
        /// <summary>
        /// 刷新数据
        /// </summary>
        RefreshData,
        /// <summary>
        /// 重新载入数据
        /// </summary>
        ReloadData,
        /// <summary>
        /// 切换显示的模块
        /// </summary>
        ChangeControl,
        /// <summary>
        /// 合作用户刷新
        /// </summary>
        ComToClient_Cooperation_Refresh,
        /// <summary>
        /// 设置当前用户
        /// </summary>
        Set_Current_user,
        /// <summary>
        /// 程序设置改变
        /// </summary>
        T05_AppSetting
    }
}

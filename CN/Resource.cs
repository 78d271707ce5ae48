/*
 * Supplies the fixed Chinese display names of the application's modules, one read-only static
 * property per module, each returning the same literal text on every call.
 */
namespace CN
{
    /// <summary>
    /// 界面文字：功能模块的名称（AppModule.GetModuleName 使用）
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// These are computed getters rather than const fields, so code that reads them picks up a
        /// changed text without being recompiled, because const values are copied into the calling
        /// assembly while property reads are not.
        /// </summary>
        public static string AppModule_Home { get { return "主页"; } }
        public static string AppModule_SelectorCenter { get { return "选号中心"; } }
        public static string AppModule_DataCenter { get { return "数据中心"; } }
        public static string AppModule_NumberTendency { get { return "号码走势"; } }
        public static string AppModule_NormTendency { get { return "指标走势"; } }
        public static string AppModule_Skill { get { return "技巧"; } }
        public static string AppModule_DataChart { get { return "数据图表"; } }
        public static string AppModule_AppManager { get { return "程序管理"; } }
        public static string AppModule_MainControl { get { return "主控台"; } }
        public static string AppModule_AppOA { get { return "双盘跟单"; } }
        public static string AppModule_PlanChannel { get { return "信道管理"; } }
        public static string AppModule_ShrinkControl { get { return "缩水管理"; } }
        public static string AppModule_AppQQTrust { get { return "QQ设置"; } }
        public static string AppModule_AppQQShortData { get { return "开奖数据"; } }
        public static string AppModule_MessageBox { get { return "消息中心"; } }
        public static string AppModule_HallApply { get { return "申请消息"; } }
        public static string AppModule_PlanHallManager { get { return "方案大厅管理"; } }
        public static string AppModule_ConsultUser { get { return "会员管理"; } }
        public static string AppModule_HallSetting { get { return "参数设置"; } }
    }
}

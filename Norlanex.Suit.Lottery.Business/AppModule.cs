/*
 * Maps each AppModuleEnum value to a display name taken from the CN.Resource string resources, so
 * every module name comes from one lookup. LoginLogicBase, for example, passes the Home module
 * name along when it handles exceptions. The class holds no state, and every call is a plain
 * switch over the enum.
 */
namespace Norlanex.Suit.Lottery.Business
{
    /// <summary>
    /// 功能模块
    /// </summary>
    public static class AppModule
    {
        /// <summary>
        /// 获得各个功能模块的名称
        /// </summary>
        /// <param name="module">功能模块定义</param>
        /// <returns>功能模块名称</returns>
        public static string GetModuleName(AppModuleEnum module)
        {
            // Each case returns the resource string for one module, and nothing is cached, so the
            // resource lookup runs on every call. A new enum member needs a matching case here, or
            // it falls through to default.
            switch (module)
            {
                case AppModuleEnum.Home:
                    return CN.Resource.AppModule_Home;
                case AppModuleEnum.SelectorCenter:
                    return CN.Resource.AppModule_SelectorCenter;
                case AppModuleEnum.DataCenter:
                    return CN.Resource.AppModule_DataCenter;
                case AppModuleEnum.NumberTendency:
                    return CN.Resource.AppModule_NumberTendency;
                case AppModuleEnum.NormTendency:
                    return CN.Resource.AppModule_NormTendency;
                case AppModuleEnum.Skill:
                    return CN.Resource.AppModule_Skill;
                case AppModuleEnum.DataChart:
                    return CN.Resource.AppModule_DataChart;
                case AppModuleEnum.AppManager:
                    return CN.Resource.AppModule_AppManager;
                // 主窗体（FormMain）的模块按钮
                case AppModuleEnum.MainControl:
                    return CN.Resource.AppModule_MainControl;
                case AppModuleEnum.AppOA:
                    return CN.Resource.AppModule_AppOA;
                case AppModuleEnum.PlanChannel:
                    return CN.Resource.AppModule_PlanChannel;
                case AppModuleEnum.ShrinkControl:
                    return CN.Resource.AppModule_ShrinkControl;
                case AppModuleEnum.AppQQTrust:
                    return CN.Resource.AppModule_AppQQTrust;
                case AppModuleEnum.AppQQShortData:
                    return CN.Resource.AppModule_AppQQShortData;
                case AppModuleEnum.MessageBox:
                    return CN.Resource.AppModule_MessageBox;
                case AppModuleEnum.HallApply:
                    return CN.Resource.AppModule_HallApply;
                case AppModuleEnum.PlanHallManager:
                    return CN.Resource.AppModule_PlanHallManager;
                case AppModuleEnum.ConsultUser:
                    return CN.Resource.AppModule_ConsultUser;
                case AppModuleEnum.HallSetting:
                    return CN.Resource.AppModule_HallSetting;
                // Any value without a case, including an integer cast to the enum that lies
                // outside its members, yields null, so callers must accept a null module name.
                default:
                    return null;
            }
        }
    }
}

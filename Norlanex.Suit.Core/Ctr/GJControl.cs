namespace Norlanex.Suit.Core.Ctr
{
    /// <summary>
    /// 由控件控制器创建和管理的控件
    /// </summary>
    public interface IGJControl
    {
    }

    /// <summary>
    /// 创建普通面板的控制器
    /// </summary>
    public interface IGJPanelController
    {
    }

    /// <summary>
    /// 创建流式布局面板的控制器
    /// </summary>
    public interface IGJFPanelController
    {
    }
}

namespace Norlanex.Suit.Core.CtrController
{
    using Norlanex.Suit.Core.Ctr;

    /// <summary>
    /// 控件控制器：CreateControl 创建控件并保存在 control 中
    /// </summary>
    public abstract class GJControlController
    {
        /// <summary>最近一次创建的控件</summary>
        protected IGJControl control;

        /// <summary>创建新的控件</summary>
        public abstract IGJControl CreateControl();
    }
}

using System;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 控件边框样式
    /// </summary>
    public enum ControlBorderStyle
    {
        /// <summary>不绘制边框</summary>
        None,
        /// <summary>单线边框（BorderColor），有内边框颜色时再绘制一圈内边框</summary>
        FixedSingle
    }

    /// <summary>
    /// 控件圆角样式
    /// </summary>
    public enum ControlRoundStyle
    {
        None,
        All,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// 按钮的绘制风格，可以组合（例如 ThemeBlue | Light | Normal）
    /// </summary>
    [Flags]
    public enum ControlRenderStyle
    {
        /// <summary>浅灰色标准按钮</summary>
        Default = 0,
        /// <summary>蓝色渐变按钮</summary>
        StandardBlue = 1,
        /// <summary>用 BaseColor（未设置时用 BackColor）纯色填充</summary>
        Custom = 2,
        /// <summary>纯色填充，无边框</summary>
        Flat = 4,
        /// <summary>Office 风格的浅色渐变</summary>
        Office = 8,
        /// <summary>BaseColor 的渐变</summary>
        Gradient = 16,
        /// <summary>主题蓝</summary>
        ThemeBlue = 32,
        /// <summary>颜色调亮</summary>
        Light = 64,
        /// <summary>普通（不加光泽）</summary>
        Normal = 128
    }

    /// <summary>
    /// 鼠标相对于控件（或控件上的某个区域）的状态
    /// </summary>
    public enum ControlMouseState
    {
        None,
        Normal,
        Moved,
        PointAnimation
    }

    /// <summary>
    /// 窗体底部状态栏的填充方式
    /// </summary>
    [Flags]
    public enum StateBarType : byte
    {
        /// <summary>与标题栏相同的主题色</summary>
        None = 0,
        /// <summary>活动（高亮）主题色</summary>
        ColorActive = 1,
        /// <summary>标准浅灰色</summary>
        ColorStandard = 2
    }
}

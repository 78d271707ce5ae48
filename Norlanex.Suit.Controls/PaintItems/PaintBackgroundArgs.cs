using System;
using System.Drawing;

namespace Norlanex.Suit.Controls.PaintItems
{
    /// <summary>
    /// 光泽效果
    /// </summary>
    public enum GuanjiaEffectStyles
    {
        /// <summary>纯色</summary>
        None,
        /// <summary>上半部分的玻璃高光</summary>
        Glass3
    }

    /// <summary>
    /// 圆角样式
    /// </summary>
    public enum GuanjiaRoundStyle
    {
        None,
        All,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// 按鼠标状态给出背景颜色
    /// </summary>
    public class ControlStateBrushHandlerBase
    {
        /// <summary>
        /// Colour of the background for a state: lighter while the pointer is over it, gray when disabled.
        /// </summary>
        public virtual Color GetBackColor(ControlMouseState state, Color baseColor, bool enabled, bool selected)
        {
            if (!enabled)
                return Color.FromArgb(200, 200, 200);
            switch (state)
            {
                case ControlMouseState.Moved:
                    return GraphicsPathHelper.Light(baseColor, 0.2f);
                case ControlMouseState.PointAnimation:
                    return GraphicsPathHelper.Light(baseColor, 0.35f);
                default:
                    return baseColor;
            }
        }
    }

    /// <summary>
    /// 开奖球的背景颜色：未选中的球为浅色
    /// </summary>
    public class BallStateBrushHandler : ControlStateBrushHandlerBase
    {
        public override Color GetBackColor(ControlMouseState state, Color baseColor, bool enabled, bool selected)
        {
            Color color = base.GetBackColor(state, baseColor, enabled, selected);
            return selected || state != ControlMouseState.Normal ? color : GraphicsPathHelper.Light(color, 0.1f);
        }
    }

    /// <summary>
    /// 绘制背景的参数；处理程序可以修改 BaseColor、LoopWidth，或自己绘制后设置 Handled
    /// </summary>
    public class PaintBackgroundArgs<T> : EventArgs where T : ControlStateBrushHandlerBase
    {
        public PaintBackgroundArgs(ControlMouseState state, Rectangle clientRectangle, Graphics graphics, int radius, Color baseColor, bool enabled, bool selected, int loopWidth)
            : this(state, clientRectangle, graphics, radius, baseColor, enabled, selected, loopWidth, GuanjiaEffectStyles.Glass3, GuanjiaRoundStyle.All, null)
        {
        }

        public PaintBackgroundArgs(ControlMouseState state, Rectangle clientRectangle, Graphics graphics, int radius, Color baseColor, bool enabled, bool selected, int loopWidth,
            GuanjiaEffectStyles effectStyle, GuanjiaRoundStyle roundStyle, T brushHandler)
        {
            State = state;
            ClientRectangle = clientRectangle;
            Graphics = graphics;
            Radius = radius;
            BaseColor = baseColor;
            Enabled = enabled;
            Selected = selected;
            LoopWidth = loopWidth;
            EffectStyle = effectStyle;
            RoundStyle = roundStyle;
            BrushHandler = brushHandler;
        }

        public ControlMouseState State { get; private set; }
        public Rectangle ClientRectangle { get; private set; }
        public Graphics Graphics { get; private set; }
        public int Radius { get; private set; }
        public Color BaseColor { get; set; }
        public bool Enabled { get; private set; }
        public bool Selected { get; private set; }
        /// <summary>外圈宽度</summary>
        public int LoopWidth { get; set; }
        public GuanjiaEffectStyles EffectStyle { get; private set; }
        public GuanjiaRoundStyle RoundStyle { get; private set; }
        /// <summary>颜色处理器；为 null 时用默认的 ControlStateBrushHandlerBase</summary>
        public T BrushHandler { get; private set; }
        /// <summary>为 true 时不再绘制默认背景</summary>
        public bool Handled { get; set; }
    }
}

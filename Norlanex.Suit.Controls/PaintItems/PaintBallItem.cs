using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls.PaintItems
{
    /// <summary>
    /// 在控件上绘制的开奖球：圆形背景（BaseColor，Level 圈 LoopWidth 宽的 BorderColor 外圈）和居中的文字。
    /// 绘制背景前触发 PaintBackground，处理程序可改颜色或自己绘制（Handled）。
    /// </summary>
    public class PaintBallItem
    {
        private readonly Control owner;
        private string text;
        private bool selected;

        public PaintBallItem(Control owner, string text, Padding padding)
        {
            this.owner = owner;
            this.text = text ?? "";
            Padding = padding;
            Size = new Size(24, 24);
            IsNeedMeasureSize = true;
            Level = 1;
            TextColor = Color.White;
            TextFont = owner.Font;
            BaseColor = Color.FromArgb(220, 60, 60);
            BorderColor = Color.FromArgb(180, 40, 40);
            LoopWidth = 1;
        }

        /// <summary>绘制背景前发生</summary>
        public event EventHandler<PaintBackgroundArgs<BallStateBrushHandler>> PaintBackground;

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        /// <summary>外圈的圈数</summary>
        public int Level { get; set; }
        /// <summary>是否按文字计算大小；否则使用 Size</summary>
        public bool IsNeedMeasureSize { get; set; }
        public Size Size { get; set; }
        public Padding Padding { get; set; }
        public bool IsCanSelect { get; set; }
        public Color TextColor { get; set; }
        public Font TextFont { get; set; }
        public Color BaseColor { get; set; }
        public Color BorderColor { get; set; }
        public int LoopWidth { get; set; }

        /// <summary>是否选中（未选中的球颜色较浅）</summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; owner.Invalidate(Bounds); }
        }

        internal Rectangle Bounds { get; set; }
        internal ControlMouseState MouseState { get; set; }

        /// <summary>Size used by the layout: measured from the text or the fixed Size.</summary>
        internal Size GetLayoutSize()
        {
            if (!IsNeedMeasureSize)
                return Size;
            Size s = TextRenderer.MeasureText(text.Length == 0 ? " " : text, TextFont, Size.Empty, TextFormatFlags.NoPadding);
            int d = Math.Max(s.Width, s.Height) + Padding.Horizontal + 6;
            return new Size(d, d);
        }

        internal void Draw(Graphics g)
        {
            Rectangle rect = Bounds;
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            var args = new PaintBackgroundArgs<BallStateBrushHandler>(MouseState == ControlMouseState.None ? ControlMouseState.Normal : MouseState,
                rect, g, rect.Width / 2, BaseColor, owner.Enabled, Selected, LoopWidth, GuanjiaEffectStyles.Glass3, GuanjiaRoundStyle.All, new BallStateBrushHandler());
            EventHandler<PaintBackgroundArgs<BallStateBrushHandler>> handler = PaintBackground;
            if (handler != null)
                handler(this, args);
            if (!args.Handled)
                PaintBackgroundHelper.PaintBallBackground(args, BorderColor, Level);
            var textRect = new Rectangle(rect.X + Padding.Left, rect.Y + Padding.Top, rect.Width - Padding.Horizontal, rect.Height - Padding.Vertical);
            TextRenderer.DrawText(g, text, TextFont, textRect, TextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 在窗体上绘制的图片按钮（不是控件）：图标、文字，鼠标悬停和选中时的背景图片。
    /// 由 ImageBoxItemController 布局、绘制并分发鼠标事件。
    /// </summary>
    public class ImageBoxItem
    {
        private readonly Control owner;
        private bool isSelect;
        private bool isHover;

        internal ImageBoxItem(Control owner)
        {
            this.owner = owner;
            Size = new Size(75, 65);
            IconSize = new Size(32, 32);
            TextColor = Color.White;
            TextFont = DrawHelper.FontBold9;
        }

        /// <summary>点击按钮时发生（sender 是本按钮）</summary>
        public event EventHandler Click;

        public object Tag { get; set; }
        public string Text { get; set; }
        public Image Icon { get; set; }
        public Size IconSize { get; set; }
        public Image HoverBackImage { get; set; }
        public Image SelectBackImage { get; set; }
        /// <summary>背景图片相对按钮区域的偏移</summary>
        public Size BackImageOffSet { get; set; }
        /// <summary>图标和文字距按钮边缘的距离</summary>
        public Padding Padding { get; set; }
        public Size Size { get; set; }
        public Color TextColor { get; set; }
        public Font TextFont { get; set; }

        /// <summary>是否选中（选中时绘制 SelectBackImage）</summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                if (isSelect == value)
                    return;
                isSelect = value;
                owner.Invalidate(Bounds);
            }
        }

        /// <summary>Area of the item in the owner's client coordinates, set by the controller's layout.</summary>
        internal Rectangle Bounds { get; set; }

        internal bool IsHover
        {
            get { return isHover; }
            set
            {
                if (isHover == value)
                    return;
                isHover = value;
                owner.Invalidate(Bounds);
            }
        }

        internal void PerformClick()
        {
            EventHandler handler = Click;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        internal void Draw(Graphics g)
        {
            Rectangle bounds = Bounds;
            Image back = IsSelect ? SelectBackImage : (IsHover ? HoverBackImage : null);
            if (back != null)
                g.DrawImage(back, new Rectangle(bounds.X + BackImageOffSet.Width, bounds.Y + BackImageOffSet.Height, bounds.Width, bounds.Height));
            Rectangle inner = new Rectangle(bounds.X + Padding.Left, bounds.Y + Padding.Top, bounds.Width - Padding.Horizontal, bounds.Height - Padding.Vertical);
            int textTop = inner.Y;
            if (Icon != null)
            {
                var iconRect = new Rectangle(inner.X + (inner.Width - IconSize.Width) / 2, inner.Y, IconSize.Width, IconSize.Height);
                g.DrawImage(Icon, iconRect);
                textTop = iconRect.Bottom + 2;
            }
            if (!string.IsNullOrEmpty(Text))
            {
                var textRect = new Rectangle(bounds.X, textTop, bounds.Width, Math.Max(0, inner.Bottom - textTop));
                TextRenderer.DrawText(g, Text, TextFont ?? owner.Font, textRect, TextColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 标签：IsPaintingByControl 时自己按行绘制文字（"&lt;br/&gt;" 或换行符分行，行间距 LineDistance），
    /// AutoSize 且不是 FixedSize 时大小随文字变化。
    /// </summary>
    public class LabelEx : Label
    {
        private bool fixedSize;
        private bool isPaintingByControl = true;
        private int lineDistance = 5;

        public LabelEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public LabelEx(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>为 true 时即使 AutoSize 也保持当前大小</summary>
        [DefaultValue(false)]
        public bool FixedSize
        {
            get { return fixedSize; }
            set { fixedSize = value; AdjustSize(); }
        }

        /// <summary>是否由本控件按行绘制文字</summary>
        [DefaultValue(true)]
        public bool IsPaintingByControl
        {
            get { return isPaintingByControl; }
            set { isPaintingByControl = value; AdjustSize(); Invalidate(); }
        }

        /// <summary>行间距（像素）</summary>
        [DefaultValue(5)]
        public int LineDistance
        {
            get { return lineDistance; }
            set { lineDistance = Math.Max(0, value); AdjustSize(); Invalidate(); }
        }

        private string[] GetLines()
        {
            string text = (Text ?? "").Replace("<br/>", "\n").Replace("<br />", "\n").Replace("\r\n", "\n");
            return text.Split('\n');
        }

        private void AdjustSize()
        {
            if (AutoSize && !FixedSize)
                Size = GetPreferredSize(Size.Empty);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (FixedSize)
                return Size;
            if (!IsPaintingByControl)
                return base.GetPreferredSize(proposedSize);
            string[] lines = GetLines();
            int width = 0, height = 0;
            foreach (string line in lines)
            {
                Size s = TextRenderer.MeasureText(line.Length == 0 ? " " : line, Font, Size.Empty, TextFormatFlags.NoPadding);
                width = Math.Max(width, s.Width);
                height += s.Height;
            }
            height += LineDistance * (lines.Length - 1);
            return new Size(width + Padding.Horizontal, height + Padding.Vertical);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            AdjustSize();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AdjustSize();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsPaintingByControl)
            {
                base.OnPaint(e);
                return;
            }
            Color color = Enabled ? ForeColor : SystemColors.GrayText;
            int y = Padding.Top;
            TextFormatFlags align = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.BottomCenter)
                align |= TextFormatFlags.HorizontalCenter;
            else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.BottomRight)
                align |= TextFormatFlags.Right;
            foreach (string line in GetLines())
            {
                int h = TextRenderer.MeasureText(line.Length == 0 ? " " : line, Font, Size.Empty, TextFormatFlags.NoPadding).Height;
                var rect = new Rectangle(Padding.Left, y, ClientSize.Width - Padding.Horizontal, h);
                TextRenderer.DrawText(e.Graphics, line, Font, rect, color, align);
                y += h + LineDistance;
            }
        }
    }
}

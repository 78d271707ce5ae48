using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 复选框，可在右侧显示一个关闭按钮（"×"）：点击它时触发 Close。
    /// 鼠标在关闭按钮上时 isMouseInCloseBox 为 true（该次点击也会切换 Checked，处理程序据此忽略）。
    /// </summary>
    public class CheckBoxEx : CheckBox
    {
        private Size closeBoxSize = new Size(20, 20);
        private Size rightColseBoxOffset = Size.Empty;
        private bool isCloseBoxVisible;

        /// <summary>鼠标是否在关闭按钮上</summary>
        public bool isMouseInCloseBox;

        /// <summary>点击关闭按钮时发生</summary>
        public event EventHandler Close;

        public Size CloseBoxSize { get { return closeBoxSize; } set { closeBoxSize = value; AdjustSize(); Invalidate(); } }

        /// <summary>关闭按钮相对右侧居中位置的偏移</summary>
        public Size RightColseBoxOffset { get { return rightColseBoxOffset; } set { rightColseBoxOffset = value; Invalidate(); } }

        [DefaultValue(false)]
        public bool IsCloseBoxVisible { get { return isCloseBoxVisible; } set { isCloseBoxVisible = value; AdjustSize(); Invalidate(); } }

        private void AdjustSize()
        {
            if (AutoSize)
                Size = GetPreferredSize(Size.Empty);
        }

        /// <summary>Close box area in client coordinates (empty while hidden).</summary>
        internal Rectangle CloseBoxRect
        {
            get
            {
                if (!IsCloseBoxVisible)
                    return Rectangle.Empty;
                return new Rectangle(ClientSize.Width - closeBoxSize.Width + rightColseBoxOffset.Width,
                    (ClientSize.Height - closeBoxSize.Height) / 2 + rightColseBoxOffset.Height, closeBoxSize.Width, closeBoxSize.Height);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            if (IsCloseBoxVisible)
                size = new Size(size.Width + closeBoxSize.Width, Math.Max(size.Height, closeBoxSize.Height));
            return size;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            SetMouseInCloseBox(CloseBoxRect.Contains(e.Location));
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetMouseInCloseBox(false);
            base.OnMouseLeave(e);
        }

        private void SetMouseInCloseBox(bool value)
        {
            if (isMouseInCloseBox == value)
                return;
            isMouseInCloseBox = value;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (isMouseInCloseBox && IsCloseBoxVisible)
            {
                EventHandler handler = Close;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle box = CloseBoxRect;
            if (box.IsEmpty)
                return;
            GraphicsPathHelper.DrawCloseBox(e.Graphics, Rectangle.Inflate(box, -4, -4), isMouseInCloseBox, Color.Gray);
        }
    }
}

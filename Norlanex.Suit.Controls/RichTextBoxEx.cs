using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Norlanex.Suit.Core.Ctr;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 多格式文本框：不可用或只读时在父控件上围一圈 DisabledBorderColor 的边框；
    /// SelectionLineHeight 设置所选段落的行高（Windows 的 RichEdit 才支持，其它平台保持默认行距）。
    /// </summary>
    public class RichTextBoxEx : RichTextBox, IGJControl
    {
        private Color disabledBorderColor = Color.FromArgb(173, 183, 190);
        private int selectionLineHeight;
        private Control paintedParent;

        /// <summary>不可用或只读时的边框颜色</summary>
        public Color DisabledBorderColor
        {
            get { return disabledBorderColor; }
            set { disabledBorderColor = value; InvalidateFrame(); }
        }

        /// <summary>所选段落的行高（像素，0 为默认）</summary>
        public int SelectionLineHeight
        {
            get { return selectionLineHeight; }
            set { selectionLineHeight = Math.Max(0, value); ApplyLineHeight(); }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyLineHeight();
        }

        private void ApplyLineHeight()
        {
            if (!IsHandleCreated || !NativeMethods.IsWindows || selectionLineHeight <= 0)
                return;
            var format = new NativeMethods.PARAFORMAT2();
            format.cbSize = Marshal.SizeOf(typeof(NativeMethods.PARAFORMAT2));
            format.dwMask = NativeMethods.PFM_LINESPACING;
            format.dyLineSpacing = selectionLineHeight * 15; // twips per pixel at 96 dpi
            format.bLineSpacingRule = 4; // exact line height
            NativeMethods.SendMessage(Handle, NativeMethods.EM_SETPARAFORMAT, new IntPtr(NativeMethods.SCF_SELECTION), ref format);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            if (paintedParent != null)
                paintedParent.Paint -= Parent_Paint;
            paintedParent = Parent;
            if (paintedParent != null)
                paintedParent.Paint += Parent_Paint;
            base.OnParentChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); InvalidateFrame(); }
        protected override void OnReadOnlyChanged(EventArgs e) { base.OnReadOnlyChanged(e); InvalidateFrame(); }
        protected override void OnLocationChanged(EventArgs e) { InvalidateFrame(); base.OnLocationChanged(e); InvalidateFrame(); }
        protected override void OnSizeChanged(EventArgs e) { InvalidateFrame(); base.OnSizeChanged(e); InvalidateFrame(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); InvalidateFrame(); }

        private Rectangle FrameRect
        {
            get { return new Rectangle(Left - 1, Top - 1, Width + 1, Height + 1); }
        }

        private void InvalidateFrame()
        {
            if (Parent != null)
                Parent.Invalidate(Rectangle.Inflate(FrameRect, 1, 1));
        }

        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            if (!Visible || (Enabled && !ReadOnly))
                return;
            using (var pen = new Pen(DisabledBorderColor))
                e.Graphics.DrawRectangle(pen, FrameRect);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 皮肤窗体标题栏上的最小化、最大化、关闭按钮：位置、鼠标状态、绘制和点击动作
    /// </summary>
    public class ControlBoxManager
    {
        private static readonly Size BoxSize = new Size(30, 22);
        private readonly FormEx owner;
        private Rectangle hoverBox;
        private Rectangle pressedBox;

        internal ControlBoxManager(FormEx owner)
        {
            this.owner = owner;
        }

        /// <summary>关闭按钮区域（客户区坐标）</summary>
        public Rectangle CloseBoxRect
        {
            get
            {
                if (!owner.ControlBox)
                    return Rectangle.Empty;
                return new Rectangle(owner.ClientSize.Width - FormEx.BorderWidth - BoxSize.Width, 1, BoxSize.Width, BoxSize.Height);
            }
        }

        /// <summary>最大化/还原按钮区域；窗体不允许最大化时为空</summary>
        public Rectangle MaximizeBoxRect
        {
            get
            {
                if (!owner.ControlBox || !owner.MaximizeBox)
                    return Rectangle.Empty;
                Rectangle close = CloseBoxRect;
                return new Rectangle(close.X - BoxSize.Width, close.Y, BoxSize.Width, BoxSize.Height);
            }
        }

        /// <summary>最小化按钮区域；窗体不允许最小化时为空</summary>
        public Rectangle MinimizeBoxRect
        {
            get
            {
                if (!owner.ControlBox || !owner.MinimizeBox)
                    return Rectangle.Empty;
                Rectangle right = owner.MaximizeBox ? MaximizeBoxRect : CloseBoxRect;
                return new Rectangle(right.X - BoxSize.Width, right.Y, BoxSize.Width, BoxSize.Height);
            }
        }

        /// <summary>系统菜单按钮区域（标题栏图标）</summary>
        public Rectangle SystemBoxRect
        {
            get { return owner.IconRect; }
        }

        internal bool Contains(Point p)
        {
            return CloseBoxRect.Contains(p) || MaximizeBoxRect.Contains(p) || MinimizeBoxRect.Contains(p);
        }

        private Rectangle BoxAt(Point p)
        {
            foreach (Rectangle r in new[] { CloseBoxRect, MaximizeBoxRect, MinimizeBoxRect })
            {
                if (r.Contains(p))
                    return r;
            }
            return Rectangle.Empty;
        }

        internal void OnMouseMove(Point p)
        {
            Rectangle box = BoxAt(p);
            if (box != hoverBox)
            {
                owner.Invalidate(hoverBox);
                hoverBox = box;
                owner.Invalidate(hoverBox);
            }
        }

        internal bool OnMouseDown(Point p)
        {
            pressedBox = BoxAt(p);
            owner.Invalidate(pressedBox);
            return !pressedBox.IsEmpty;
        }

        internal void OnMouseUp(Point p)
        {
            Rectangle pressed = pressedBox;
            pressedBox = Rectangle.Empty;
            owner.Invalidate(pressed);
            if (pressed.IsEmpty || !pressed.Contains(p))
                return;
            if (pressed == CloseBoxRect)
                owner.Close();
            else if (pressed == MaximizeBoxRect)
                ToggleMaximize();
            else if (pressed == MinimizeBoxRect)
                owner.WindowState = FormWindowState.Minimized;
        }

        internal void OnMouseLeave()
        {
            owner.Invalidate(hoverBox);
            hoverBox = Rectangle.Empty;
        }

        internal void ToggleMaximize()
        {
            if (owner.WindowState == FormWindowState.Maximized)
            {
                owner.WindowState = FormWindowState.Normal;
            }
            else
            {
                // A borderless window would otherwise cover the task bar.
                owner.SetMaximizedBounds(Screen.FromControl(owner).WorkingArea);
                owner.WindowState = FormWindowState.Maximized;
            }
        }

        internal void Draw(Graphics g)
        {
            DrawBox(g, MinimizeBoxRect, 0);
            DrawBox(g, MaximizeBoxRect, 1);
            DrawBox(g, CloseBoxRect, 2);
        }

        private void DrawBox(Graphics g, Rectangle r, int kind)
        {
            if (r.IsEmpty)
                return;
            if (r == pressedBox || r == hoverBox)
            {
                Color fill = kind == 2 ? Color.FromArgb(r == pressedBox ? 200 : 232, 17, 35) : Color.FromArgb(r == pressedBox ? 110 : 60, Color.White);
                using (var brush = new SolidBrush(fill))
                    g.FillRectangle(brush, r);
            }
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            using (var pen = new Pen(Color.White, kind == 2 ? 1.6f : 1f))
            using (new AntiAliasGraphics(g))
            {
                if (kind == 0)
                {
                    g.DrawLine(pen, cx - 5, cy + 3, cx + 5, cy + 3);
                }
                else if (kind == 1)
                {
                    if (owner.WindowState == FormWindowState.Maximized)
                    {
                        g.DrawRectangle(pen, cx - 5, cy - 2, 7, 6);
                        g.DrawLine(pen, cx - 2, cy - 5, cx + 5, cy - 5);
                        g.DrawLine(pen, cx + 5, cy - 5, cx + 5, cy + 1);
                    }
                    else
                    {
                        g.DrawRectangle(pen, cx - 5, cy - 4, 10, 8);
                    }
                }
                else
                {
                    g.DrawLine(pen, cx - 4, cy - 4, cx + 4, cy + 4);
                    g.DrawLine(pen, cx + 4, cy - 4, cx - 4, cy + 4);
                }
            }
        }
    }
}

/*
 * Paints rows of radio-style buttons directly onto a user control and turns left clicks on them
 * into selection events. Each UserControlButtonLineInfo holds its labels, the first button's
 * rectangle and the selected index, and lays the other buttons out to the right of the first.
 * UserControlEx draws every line in OnPaint and, on a left click, asks each line in turn whether
 * it was hit, repainting only the line that was. Its ButtonLines collection repaints the control
 * when a line is added or removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 按钮行的选择改变事件参数
    /// </summary>
    public class UserControlButtonLineTypeChanged : EventArgs
    {
        /// <summary>
        /// NewType is a zero-based position in the line, not a key from the dictionary the line was
        /// built from.
        /// </summary>
        public UserControlButtonLineTypeChanged(int newType)
        {
            NewType = newType;
        }

        /// <summary>新选中的按钮序号（从 0 开始）</summary>
        public int NewType { get; private set; }
    }

    /// <summary>
    /// UserControlEx 上绘制的一行单选按钮：从 (x, y) 起每个按钮 itemWidth × itemHeight，
    /// 选中的按钮用 SelectionBrush 填充、SelectionBorderColor 描边，点击其它按钮时触发 ButtonLineTypeChanged。
    /// </summary>
    public class UserControlButtonLineInfo
    {
        private readonly List<string> items;
        private readonly Rectangle firstItem;

        public UserControlButtonLineInfo(int x, int y, Dictionary<int, string> items, int itemWidth, int itemHeight, int selectedIndex)
        {
            // Only the dictionary's values are kept, in its enumeration order; the keys are
            // dropped.
            this.items = new List<string>(items.Values);
            firstItem = new Rectangle(x, y, itemWidth, itemHeight);
            // The index is not checked; a value outside 0 to Count − 1 leaves no button
            // highlighted until one is clicked.
            SelectedIndex = selectedIndex;
            Font = Control.DefaultFont;
            SelectionBrush = Brushes.SteelBlue;
            SelectionBorderColor = Color.SteelBlue;
        }

        public Font Font { get; set; }
        public Brush SelectionBrush { get; set; }
        public Color SelectionBorderColor { get; set; }

        internal int SelectedIndex { get; private set; }

        /// <summary>选中的按钮改变时发生</summary>
        public event EventHandler<UserControlButtonLineTypeChanged> ButtonLineTypeChanged;

        private Rectangle ItemRect(int index)
        {
            // Buttons sit side by side with no gap: with x 10 and width 60, button 2 starts at
            // 130.
            return new Rectangle(firstItem.X + index * firstItem.Width, firstItem.Y, firstItem.Width, firstItem.Height);
        }

        internal Rectangle Bounds
        {
            // This rectangle covers all buttons and limits the repaint after a click.
            get { return new Rectangle(firstItem.X, firstItem.Y, firstItem.Width * items.Count, firstItem.Height); }
        }

        /// <summary>
        /// Returns true whenever p lies on a button, even the already selected one, so the caller
        /// stops looking. The event is raised only when the selection changes, after SelectedIndex
        /// is updated.
        /// </summary>
        internal bool OnClick(Point p)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (!ItemRect(i).Contains(p))
                    continue;
                if (i != SelectedIndex)
                {
                    SelectedIndex = i;
                    EventHandler<UserControlButtonLineTypeChanged> handler = ButtonLineTypeChanged;
                    if (handler != null)
                        handler(this, new UserControlButtonLineTypeChanged(i));
                }
                return true;
            }
            return false;
        }

        internal void Draw(Graphics g, Color foreColor)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Rectangle r = ItemRect(i);
                // The outline is one pixel smaller so the right and bottom edges drawn by
                // DrawRectangle stay inside the button.
                var outline = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
                bool selected = i == SelectedIndex;
                if (selected)
                {
                    g.FillRectangle(SelectionBrush, r);
                    using (var pen = new Pen(SelectionBorderColor))
                        g.DrawRectangle(pen, outline);
                }
                else
                {
                    using (var pen = new Pen(Color.FromArgb(200, 200, 200)))
                        g.DrawRectangle(pen, outline);
                }
                // A selected label is always white on SelectionBrush; other labels use the owner's
                // ForeColor.
                TextRenderer.DrawText(g, items[i], Font, r, selected ? Color.White : foreColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }
    }

    /// <summary>
    /// 用户控件基类：绘制 ButtonLines 中的按钮行并处理其点击
    /// </summary>
    public class UserControlEx : UserControl
    {
        private readonly ButtonLineCollection buttonLines;

        public UserControlEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            buttonLines = new ButtonLineCollection(this);
        }

        /// <summary>本控件上绘制的按钮行</summary>
        public Collection<UserControlButtonLineInfo> ButtonLines
        {
            get { return buttonLines; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (UserControlButtonLineInfo line in buttonLines)
                line.Draw(e.Graphics, ForeColor);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                foreach (UserControlButtonLineInfo line in buttonLines)
                {
                    if (line.OnClick(e.Location))
                    {
                        // Only the hit line is redrawn, and the loop stops at the first line that
                        // claims the point, so where lines overlap the earlier one gets the click.
                        Invalidate(line.Bounds);
                        break;
                    }
                }
            }
            // Base handling runs after the lines, so MouseClick subscribers already see the new
            // selection.
            base.OnMouseClick(e);
        }

        private sealed class ButtonLineCollection : Collection<UserControlButtonLineInfo>
        {
            private readonly UserControlEx owner;

            public ButtonLineCollection(UserControlEx owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Add and Insert both come through here, so a new line is painted without a manual
            /// Invalidate.
            /// </summary>
            protected override void InsertItem(int index, UserControlButtonLineInfo item)
            {
                base.InsertItem(index, item);
                owner.Invalidate();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                owner.Invalidate();
            }
        }
    }
}

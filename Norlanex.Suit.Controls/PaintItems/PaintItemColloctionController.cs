using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls.PaintItems
{
    /// <summary>
    /// 一组开奖球的布局和绘制：从 Location 起横向排列（间距 ItemSpace），超出宽度时按需换行；
    /// 跟踪鼠标悬停，点击可选的球切换其选中状态。
    /// </summary>
    public class PaintItemColloctionController
    {
        private readonly Control owner;
        private readonly List<PaintBallItem> items = new List<PaintBallItem>();
        private readonly int width;
        private readonly Padding padding;
        private readonly bool isWrap;
        private Point location;

        /// <param name="owner">绘制球的控件</param>
        /// <param name="location">第一个球的位置</param>
        /// <param name="width">可用宽度</param>
        /// <param name="padding">四周留白</param>
        /// <param name="isWrap">超出宽度时是否换行</param>
        public PaintItemColloctionController(Control owner, Point location, int width, Padding padding, bool isWrap)
        {
            this.owner = owner;
            this.location = location;
            this.width = width;
            this.padding = padding;
            this.isWrap = isWrap;
            owner.MouseMove += Owner_MouseMove;
            owner.MouseLeave += Owner_MouseLeave;
            owner.MouseClick += Owner_MouseClick;
        }

        /// <summary>球与球的间距</summary>
        public int ItemSpace { get; set; }

        /// <summary>第一个球的位置</summary>
        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        public List<PaintBallItem> PaintItemCollection
        {
            get { return items; }
        }

        public void AddItem(PaintBallItem item)
        {
            items.Add(item);
            SetItemCollectionLoaction(false);
        }

        /// <summary>重新计算各球的位置；refresh 为 true 时重绘宿主控件</summary>
        public void SetItemCollectionLoaction(bool refresh)
        {
            int left = location.X + padding.Left;
            int x = left, y = location.Y + padding.Top, rowHeight = 0;
            foreach (PaintBallItem item in items)
            {
                Size size = item.GetLayoutSize();
                if (isWrap && x > left && x + size.Width > location.X + width - padding.Right)
                {
                    x = left;
                    y += rowHeight + ItemSpace;
                    rowHeight = 0;
                }
                item.Bounds = new Rectangle(new Point(x, y), size);
                x += size.Width + ItemSpace;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            if (refresh)
                owner.Invalidate();
        }

        public void Draw(PaintEventArgs e)
        {
            foreach (PaintBallItem item in items)
            {
                if (item.Bounds.IntersectsWith(e.ClipRectangle))
                    item.Draw(e.Graphics);
            }
        }

        private void Owner_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (PaintBallItem item in items)
            {
                ControlMouseState state = item.Bounds.Contains(e.Location) ? ControlMouseState.Moved : ControlMouseState.Normal;
                if (item.MouseState != state)
                {
                    item.MouseState = state;
                    owner.Invalidate(item.Bounds);
                }
            }
        }

        private void Owner_MouseLeave(object sender, EventArgs e)
        {
            foreach (PaintBallItem item in items)
            {
                if (item.MouseState == ControlMouseState.Moved)
                    owner.Invalidate(item.Bounds);
                item.MouseState = ControlMouseState.Normal;
            }
        }

        private void Owner_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (PaintBallItem item in items)
            {
                if (item.IsCanSelect && item.Bounds.Contains(e.Location))
                    item.Selected = !item.Selected;
            }
        }
    }
}

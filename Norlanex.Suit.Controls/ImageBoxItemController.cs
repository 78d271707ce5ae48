using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 窗体标题栏上的一排图片按钮：从左到右布局（Padding、ItemSpace），跟踪鼠标悬停，
    /// 在按钮上按下并抬起鼠标时触发该按钮的 Click。
    /// </summary>
    public class ImageBoxItemController
    {
        private readonly Control owner;
        private readonly List<ImageBoxItem> leftItems = new List<ImageBoxItem>();
        private Padding padding;
        private int itemSpace;
        private ImageBoxItem pressedItem;

        public ImageBoxItemController(Form owner)
        {
            this.owner = owner;
            owner.MouseMove += Owner_MouseMove;
            owner.MouseLeave += Owner_MouseLeave;
            owner.MouseDown += Owner_MouseDown;
            owner.MouseUp += Owner_MouseUp;
        }

        /// <summary>第一个按钮距窗体左上角的距离</summary>
        public Padding Padding
        {
            get { return padding; }
            set { padding = value; LayoutItems(); }
        }

        /// <summary>按钮之间的间距</summary>
        public int ItemSpace
        {
            get { return itemSpace; }
            set { itemSpace = value; LayoutItems(); }
        }

        /// <summary>左侧的按钮（按显示顺序）</summary>
        public IEnumerable<ImageBoxItem> LeftImageBoxItemCollection
        {
            get { return leftItems; }
        }

        /// <summary>左侧所有按钮占据的区域</summary>
        public Rectangle LeftCollectionRect
        {
            get
            {
                Rectangle rect = Rectangle.Empty;
                foreach (ImageBoxItem item in leftItems)
                    rect = rect.IsEmpty ? item.Bounds : Rectangle.Union(rect, item.Bounds);
                return rect;
            }
        }

        /// <summary>创建属于本窗体的新按钮（还未加入）</summary>
        public ImageBoxItem GetLeftBoxItem()
        {
            return new ImageBoxItem(owner);
        }

        /// <summary>加入按钮；index 小于 0 或超出时追加到末尾</summary>
        public void AddLeftBoxItem(ImageBoxItem item, int index)
        {
            if (index < 0 || index > leftItems.Count)
                leftItems.Add(item);
            else
                leftItems.Insert(index, item);
            LayoutItems();
        }

        private void LayoutItems()
        {
            int x = padding.Left;
            foreach (ImageBoxItem item in leftItems)
            {
                item.Bounds = new Rectangle(x, padding.Top, item.Size.Width, item.Size.Height);
                x += item.Size.Width + itemSpace;
            }
            owner.Invalidate();
        }

        /// <summary>绘制所有按钮</summary>
        public void Draw(PaintEventArgs e)
        {
            foreach (ImageBoxItem item in leftItems)
            {
                if (item.Bounds.IntersectsWith(e.ClipRectangle))
                    item.Draw(e.Graphics);
            }
        }

        private ImageBoxItem ItemAt(Point p)
        {
            foreach (ImageBoxItem item in leftItems)
            {
                if (item.Bounds.Contains(p))
                    return item;
            }
            return null;
        }

        private void Owner_MouseMove(object sender, MouseEventArgs e)
        {
            ImageBoxItem hit = ItemAt(e.Location);
            foreach (ImageBoxItem item in leftItems)
                item.IsHover = item == hit;
            owner.Cursor = hit != null ? Cursors.Hand : Cursors.Default;
        }

        private void Owner_MouseLeave(object sender, System.EventArgs e)
        {
            foreach (ImageBoxItem item in leftItems)
                item.IsHover = false;
        }

        private void Owner_MouseDown(object sender, MouseEventArgs e)
        {
            pressedItem = e.Button == MouseButtons.Left ? ItemAt(e.Location) : null;
        }

        private void Owner_MouseUp(object sender, MouseEventArgs e)
        {
            ImageBoxItem pressed = pressedItem;
            pressedItem = null;
            if (pressed != null && e.Button == MouseButtons.Left && pressed.Bounds.Contains(e.Location))
                pressed.PerformClick();
        }
    }
}

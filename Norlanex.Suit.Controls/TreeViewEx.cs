/*
 * Owner-drawn TreeView that paints each node as a full-width row with a hover or selection
 * highlight, a triangle expander, an optional icon looked up by key in NodeImageList, and the node
 * text. Mouse movement tracks the hot node and repaints only the rows that gain or lose hover,
 * while a selection change repaints the whole control. Custom drawing happens only when DrawMode
 * is OwnerDrawAll; otherwise the base drawing is used. After each custom-drawn node,
 * TreeViewNodePainting is raised with empty arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 节点绘制完成事件的参数
    /// </summary>
    public class TreeViewNodePaintingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 自绘树：DrawMode 为 OwnerDrawAll 时整行绘制节点（背景、悬停、选中、展开符号、NodeImageList 中按 ImageKey 取的图标、文字），
    /// 然后触发 TreeViewNodePainting。
    /// </summary>
    public class TreeViewEx : TreeView
    {
        private static readonly Color HoverColor = Color.FromArgb(229, 243, 255);
        private static readonly Color SelectedColor = Color.FromArgb(204, 232, 255);
        private static readonly Color SelectedBorderColor = Color.FromArgb(153, 209, 255);
        private readonly Dictionary<string, Image> nodeImageList = new Dictionary<string, Image>();
        /// <summary>
        /// This is the node under the mouse while HotTracking is on; it is null after the pointer
        /// leaves the control.
        /// </summary>
        private TreeNode hotNode;

        public TreeViewEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>按键取节点图标（TreeNode.ImageKey / SelectedImageKey）</summary>
        public Dictionary<string, Image> NodeImageList
        {
            get { return nodeImageList; }
        }

        /// <summary>节点绘制完成时发生</summary>
        public event EventHandler<TreeViewNodePaintingEventArgs> TreeViewNodePainting;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!HotTracking)
                return;
            // Only the vertical position is used; X is fixed at 0.
            TreeNode node = GetNodeAt(0, e.Y);
            if (node != hotNode)
            {
                // Both the old row and the new row are invalidated, so the old hover fill is
                // erased and the new one is painted.
                InvalidateNode(hotNode);
                hotNode = node;
                InvalidateNode(hotNode);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            InvalidateNode(hotNode);
            hotNode = null;
        }

        private void InvalidateNode(TreeNode node)
        {
            // A node no longer in this tree is skipped. The rectangle spans the full client width
            // to match the row painted in OnDrawNode.
            if (node != null && node.TreeView == this)
                Invalidate(new Rectangle(0, node.Bounds.Y, ClientSize.Width, node.Bounds.Height));
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (DrawMode != TreeViewDrawMode.OwnerDrawAll)
            {
                base.OnDrawNode(e);
                return;
            }
            TreeNode node = e.Node;
            if (node == null || e.Bounds.Height <= 0)
                return;
            Graphics g = e.Graphics;
            // The row ignores e.Bounds.X and covers the whole client width, so highlights reach
            // both edges.
            var row = new Rectangle(0, e.Bounds.Y, ClientSize.Width, e.Bounds.Height);
            bool selected = node == SelectedNode;
            bool hot = HotTracking && node == hotNode;
            // Selection takes precedence over hover; otherwise the control's BackColor clears the
            // row.
            using (var back = new SolidBrush(selected ? SelectedColor : hot ? HoverColor : BackColor))
                g.FillRectangle(back, row);
            if (selected)
            {
                using (var pen = new Pen(SelectedBorderColor))
                    g.DrawRectangle(pen, row.X, row.Y, row.Width - 1, row.Height - 1);
            }

            // For Level 2, Indent 19 and an 18-pixel row, the glyph starts at 42, the 16-pixel
            // icon at 54, and the text at 74.
            int x = node.Level * Indent + 4;
            int cy = row.Y + row.Height / 2;
            if (node.Nodes.Count > 0)
            {
                // Expand glyph: a small triangle, pointing right when collapsed and down when expanded.
                using (new AntiAliasGraphics(g))
                using (var brush = new SolidBrush(Color.FromArgb(100, 100, 100)))
                {
                    Point[] glyph = node.IsExpanded
                        ? new[] { new Point(x, cy - 2), new Point(x + 8, cy - 2), new Point(x + 4, cy + 3) }
                        : new[] { new Point(x + 2, cy - 4), new Point(x + 7, cy), new Point(x + 2, cy + 4) };
                    g.FillPolygon(brush, glyph);
                }
            }
            // These 12 pixels are reserved whether or not a glyph was drawn, so leaf text lines up
            // with its siblings.
            x += 12;
            // SelectedImageKey is used only for the selected node and only when set. A key missing
            // from NodeImageList draws no icon and leaves no gap.
            string key = selected && !string.IsNullOrEmpty(node.SelectedImageKey) ? node.SelectedImageKey : node.ImageKey;
            Image image;
            if (!string.IsNullOrEmpty(key) && nodeImageList.TryGetValue(key, out image) && image != null)
            {
                int size = Math.Min(16, row.Height - 2);
                g.DrawImage(image, new Rectangle(x, cy - size / 2, size, size));
                x += size + 4;
            }
            // A node's own font and colour win over the control's, with an empty ForeColor meaning
            // none was set.
            Font font = node.NodeFont ?? Font;
            Color color = node.ForeColor.IsEmpty ? ForeColor : node.ForeColor;
            TextRenderer.DrawText(g, node.Text, font, new Rectangle(x, row.Y, Math.Max(0, row.Right - x - 2), row.Height), color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);

            EventHandler<TreeViewNodePaintingEventArgs> handler = TreeViewNodePainting;
            if (handler != null)
                handler(this, new TreeViewNodePaintingEventArgs());
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            // The whole control is repainted so the previously selected row loses its highlight
            // too.
            Invalidate();
        }
    }
}

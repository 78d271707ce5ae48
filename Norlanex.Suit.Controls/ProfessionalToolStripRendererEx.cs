using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// Themed drawing of context-menu items: a light gradient background, a blue rounded
    /// highlight under the hovered item, a soft image margin and thin separators.
    /// </summary>
    public class ProfessionalToolStripRendererEx : ToolStripProfessionalRenderer
    {
        protected static readonly Color BackColor = Color.FromArgb(250, 252, 255);
        protected static readonly Color BorderColor = Color.FromArgb(118, 167, 216);
        protected static readonly Color HoverColor = Color.FromArgb(200, 226, 250);
        protected static readonly Color HoverBorderColor = Color.FromArgb(86, 150, 214);
        protected static readonly Color MarginColor = Color.FromArgb(232, 241, 251);
        protected static readonly Color SeparatorColor = Color.FromArgb(197, 213, 232);

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (var brush = new LinearGradientBrush(e.AffectedBounds, Color.White, BackColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            var rect = new Rectangle(0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
            using (var pen = new Pen(BorderColor))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            using (var brush = new SolidBrush(MarginColor))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (!e.Item.Selected || !e.Item.Enabled)
                return;
            var rect = new Rectangle(2, 1, e.Item.Width - 4, e.Item.Height - 2);
            FillRound(e.Graphics, rect, HoverColor, HoverBorderColor);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            int y = e.Item.Height / 2;
            using (var pen = new Pen(SeparatorColor))
            {
                e.Graphics.DrawLine(pen, 28, y, e.Item.Width - 4, y);
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextColor = e.Item.Enabled ? Color.FromArgb(30, 40, 60) : Color.Gray;
            base.OnRenderItemText(e);
        }

        /// <summary>Fills a rectangle with rounded corners and draws its border.</summary>
        protected static void FillRound(Graphics g, Rectangle rect, Color fill, Color border)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            using (new AntiAliasGraphics(g))
            using (var path = GraphicsPathHelper.CreatePath(rect, 2, ControlRoundStyle.All))
            {
                using (var brush = new SolidBrush(fill))
                    g.FillPath(brush, path);
                using (var pen = new Pen(border))
                    g.DrawPath(pen, path);
            }
        }
    }
}

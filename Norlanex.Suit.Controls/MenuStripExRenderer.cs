using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// Themed drawing of a menu bar: a vertical gradient bar with a bottom line, top-level items
    /// highlighted as rounded buttons, and drop-downs drawn like the context menus.
    /// </summary>
    public class MenuStripExRenderer : ProfessionalToolStripRendererEx
    {
        private static readonly Color BarTop = Color.FromArgb(246, 250, 255);
        private static readonly Color BarBottom = Color.FromArgb(221, 234, 248);

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is MenuStrip)
            {
                using (var brush = new LinearGradientBrush(e.AffectedBounds, BarTop, BarBottom, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, e.AffectedBounds);
                }
                return;
            }
            base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is MenuStrip)
            {
                using (var pen = new Pen(BorderColor))
                {
                    e.Graphics.DrawLine(pen, 0, e.ToolStrip.Height - 1, e.ToolStrip.Width, e.ToolStrip.Height - 1);
                }
                return;
            }
            base.OnRenderToolStripBorder(e);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.IsOnDropDown)
            {
                base.OnRenderMenuItemBackground(e);
                return;
            }
            var item = e.Item as ToolStripMenuItem;
            bool open = item != null && item.DropDown.Visible;
            if (!(e.Item.Selected || e.Item.Pressed || open) || !e.Item.Enabled)
                return;
            var rect = new Rectangle(1, 1, e.Item.Width - 2, e.Item.Height - 2);
            FillRound(e.Graphics, rect, open ? Color.White : HoverColor, HoverBorderColor);
        }
    }
}

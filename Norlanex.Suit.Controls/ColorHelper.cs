using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// 内容文字的标准颜色
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>深色内容文字（标题）</summary>
        public static Color DeepContentColor
        {
            get { return Color.FromArgb(51, 51, 51); }
        }

        /// <summary>灰色内容文字</summary>
        public static Color GrayContentColor
        {
            get { return Color.FromArgb(102, 102, 102); }
        }

        /// <summary>浅灰色内容文字（说明、时间、禁用的行）</summary>
        public static Color LightGrayContentColor
        {
            get { return Color.FromArgb(153, 153, 153); }
        }
    }

    /// <summary>
    /// 控件的标准背景色
    /// </summary>
    public static class ControlColorFactory
    {
        /// <summary>内容区的背景色</summary>
        public static Color BackColor
        {
            get { return Color.FromArgb(250, 250, 250); }
        }
    }

    /// <summary>
    /// 文字型按钮的底色
    /// </summary>
    public static class ColorMapFactory
    {
        /// <summary>文字型按钮（浅色底，灰色字）的底色</summary>
        public static Color FontColorMap
        {
            get { return Color.FromArgb(236, 236, 236); }
        }
    }

    /// <summary>
    /// 画刷与颜色的转换
    /// </summary>
    public static class BrushHelper
    {
        /// <summary>
        /// Converts "#RRGGBB" or a colour name to a Color (empty text gives Color.Empty).
        /// </summary>
        public static Color ToColor(string html)
        {
            return ColorTranslator.FromHtml(html);
        }
    }

    /// <summary>
    /// 窗体皮肤的绘制辅助
    /// </summary>
    public static class DrawHelper
    {
        private static Font fontBold9;

        /// <summary>9 号粗体（标题栏模块按钮的文字）</summary>
        public static Font FontBold9
        {
            get
            {
                if (fontBold9 == null)
                    fontBold9 = new Font("微软雅黑", 9f, FontStyle.Bold);
                return fontBold9;
            }
        }

        /// <summary>
        /// Draws text right-aligned in the window's bottom status bar (FormEx.StateBarHeight; a
        /// 20 px strip for other forms).
        /// </summary>
        public static void DrawBottomVersionText(Form f, string text, PaintEventArgs e)
        {
            var fx = f as FormEx;
            int height = fx != null && fx.StateBarHeight > 0 ? fx.StateBarHeight : 20;
            int border = fx != null ? FormEx.BorderWidth : 0;
            var rect = new Rectangle(border, f.ClientSize.Height - border - height, f.ClientSize.Width - border * 2 - 10, height);
            Color color = fx != null && (fx.StateBarType & StateBarType.ColorStandard) != 0 ? ColorHelper.DeepContentColor : Color.White;
            TextRenderer.DrawText(e.Graphics, text ?? "", f.Font, rect, color,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>
    /// Turns anti-aliasing on for a Graphics and restores the previous mode on Dispose.
    /// </summary>
    public sealed class AntiAliasGraphics : IDisposable
    {
        private readonly Graphics graphics;
        private readonly SmoothingMode oldMode;

        public AntiAliasGraphics(Graphics g)
        {
            graphics = g;
            oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        public void Dispose()
        {
            graphics.SmoothingMode = oldMode;
        }
    }

    /// <summary>
    /// 窗体位置与背景的工具方法
    /// </summary>
    public static class UIUti
    {
        /// <summary>
        /// Places a form at the anchor control's screen point plus offset. With keepOnScreen the form
        /// is moved back inside the working area of that screen.
        /// </summary>
        public static void SetFormLocation(Form form, Control anchor, Point offset, bool keepOnScreen = false)
        {
            Point p = anchor.PointToScreen(offset);
            form.StartPosition = FormStartPosition.Manual;
            if (keepOnScreen)
            {
                Rectangle area = Screen.FromPoint(p).WorkingArea;
                p.X = Math.Max(area.Left, Math.Min(p.X, area.Right - form.Width));
                p.Y = Math.Max(area.Top, Math.Min(p.Y, area.Bottom - form.Height));
            }
            form.Location = p;
        }

        /// <summary>
        /// Fills the form's normal skin (the theme gradient) inside a rounded rectangle.
        /// </summary>
        public static void SetFormNormalBackground(Rectangle r, int radius, Tools.RoundStyle style, PaintEventArgs e)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (var path = GraphicsPathHelper.CreatePath(r, radius, style))
            using (var brush = new LinearGradientBrush(r, FormEx.ThemeLightColor, FormEx.ThemeColor, LinearGradientMode.Vertical))
            using (new AntiAliasGraphics(e.Graphics))
            {
                e.Graphics.FillPath(brush, path);
            }
        }
    }
}

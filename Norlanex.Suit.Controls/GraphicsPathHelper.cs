using System.Drawing;
using System.Drawing.Drawing2D;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// Builds the rounded outlines and colour shades shared by the controls.
    /// </summary>
    internal static class GraphicsPathHelper
    {
        public static GraphicsPath CreatePath(Rectangle rect, int radius, ControlRoundStyle style)
        {
            bool tl = style == ControlRoundStyle.All || style == ControlRoundStyle.Left || style == ControlRoundStyle.Top;
            bool tr = style == ControlRoundStyle.All || style == ControlRoundStyle.Right || style == ControlRoundStyle.Top;
            bool br = style == ControlRoundStyle.All || style == ControlRoundStyle.Right || style == ControlRoundStyle.Bottom;
            bool bl = style == ControlRoundStyle.All || style == ControlRoundStyle.Left || style == ControlRoundStyle.Bottom;
            return CreatePath(rect, radius, tl, tr, br, bl);
        }

        public static GraphicsPath CreatePath(Rectangle rect, int radius, Tools.RoundStyle style)
        {
            return CreatePath(rect, radius, (ControlRoundStyle)style);
        }

        private static GraphicsPath CreatePath(Rectangle rect, int radius, bool tl, bool tr, bool br, bool bl)
        {
            var path = new GraphicsPath();
            // The diameter may not exceed the rectangle, so a large radius gives a pill shape.
            int d = System.Math.Min(radius * 2, System.Math.Min(rect.Width, rect.Height));
            if (d <= 1 || !(tl || tr || br || bl))
            {
                path.AddRectangle(rect);
                return path;
            }
            if (tl) path.AddArc(rect.X, rect.Y, d, d, 180, 90); else path.AddLine(rect.X, rect.Y, rect.X, rect.Y);
            if (tr) path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90); else path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);
            if (br) path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90); else path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
            if (bl) path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90); else path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>Draws a close box in a rectangle: a red disc with a white cross when hot, else a cross in the given colour.</summary>
        public static void DrawCloseBox(Graphics g, Rectangle inner, bool hot, Color color)
        {
            using (new AntiAliasGraphics(g))
            {
                if (hot)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(232, 17, 35)))
                        g.FillEllipse(brush, inner);
                }
                Rectangle cross = Rectangle.Inflate(inner, -inner.Width / 4, -inner.Height / 4);
                using (var pen = new Pen(hot ? Color.White : color, 1.5f))
                {
                    g.DrawLine(pen, cross.Left, cross.Top, cross.Right, cross.Bottom);
                    g.DrawLine(pen, cross.Right, cross.Top, cross.Left, cross.Bottom);
                }
            }
        }

        /// <summary>Mixes a colour with white; amount 0..1.</summary>
        public static Color Light(Color c, float amount)
        {
            return Mix(c, Color.White, amount);
        }

        /// <summary>Mixes a colour with black; amount 0..1.</summary>
        public static Color Dark(Color c, float amount)
        {
            return Mix(c, Color.Black, amount);
        }

        public static Color Mix(Color a, Color b, float amount)
        {
            return Color.FromArgb(a.A,
                (int)(a.R + (b.R - a.R) * amount),
                (int)(a.G + (b.G - a.G) * amount),
                (int)(a.B + (b.B - a.B) * amount));
        }
    }
}

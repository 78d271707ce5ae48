using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Norlanex.Suit.Controls.PaintItems
{
    /// <summary>
    /// 按钮和开奖球的背景绘制
    /// </summary>
    public static class PaintBackgroundHelper
    {
        private static readonly ControlStateBrushHandlerBase DefaultHandler = new ControlStateBrushHandlerBase();

        /// <summary>
        /// Fills a rounded button background in the state's colour, with a glass highlight for Glass3.
        /// </summary>
        public static void PaintButtonBackground(PaintBackgroundArgs<ControlStateBrushHandlerBase> args)
        {
            Rectangle rect = args.ClientRectangle;
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            ControlStateBrushHandlerBase handler = args.BrushHandler ?? DefaultHandler;
            Color color = handler.GetBackColor(args.State, args.BaseColor, args.Enabled, args.Selected);
            Graphics g = args.Graphics;
            using (new AntiAliasGraphics(g))
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, args.Radius, (ControlRoundStyle)args.RoundStyle))
            {
                using (var brush = new SolidBrush(color))
                    g.FillPath(brush, path);
                if (args.EffectStyle == GuanjiaEffectStyles.Glass3)
                {
                    var upper = new Rectangle(rect.X, rect.Y, rect.Width, Math.Max(1, rect.Height / 2));
                    g.SetClip(path, CombineMode.Intersect);
                    using (var glass = new LinearGradientBrush(new Rectangle(upper.X, upper.Y - 1, upper.Width, upper.Height + 2),
                        Color.FromArgb(110, Color.White), Color.FromArgb(30, Color.White), LinearGradientMode.Vertical))
                        g.FillRectangle(glass, upper);
                    g.ResetClip();
                }
                if (args.LoopWidth > 0)
                {
                    using (var pen = new Pen(GraphicsPathHelper.Dark(color, 0.2f), args.LoopWidth))
                        g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// Fills a ball (circle) in the state's colour with `rings` outer rings of LoopWidth in the border colour.
        /// </summary>
        internal static void PaintBallBackground(PaintBackgroundArgs<BallStateBrushHandler> args, Color borderColor, int rings)
        {
            Rectangle rect = args.ClientRectangle;
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            ControlStateBrushHandlerBase handler = args.BrushHandler ?? DefaultHandler;
            Color color = handler.GetBackColor(args.State, args.BaseColor, args.Enabled, args.Selected);
            Graphics g = args.Graphics;
            using (new AntiAliasGraphics(g))
            {
                var circle = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                using (var brush = new SolidBrush(color))
                    g.FillEllipse(brush, circle);
                if (args.EffectStyle == GuanjiaEffectStyles.Glass3)
                {
                    var shine = new Rectangle(circle.X + circle.Width / 5, circle.Y + 2, circle.Width * 3 / 5, Math.Max(1, circle.Height * 2 / 5));
                    using (var glass = new LinearGradientBrush(new Rectangle(shine.X, shine.Y - 1, shine.Width, shine.Height + 2),
                        Color.FromArgb(120, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical))
                        g.FillEllipse(glass, shine);
                }
                if (args.LoopWidth > 0)
                {
                    using (var pen = new Pen(borderColor, args.LoopWidth))
                    {
                        for (int i = 0; i < Math.Max(1, rings); i++)
                        {
                            int inset = i * args.LoopWidth * 2 + args.LoopWidth / 2;
                            Rectangle ring = Rectangle.Inflate(circle, -inset, -inset);
                            if (ring.Width > 0 && ring.Height > 0)
                                g.DrawEllipse(pen, ring);
                        }
                    }
                }
            }
        }
    }
}

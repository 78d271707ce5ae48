using System.ComponentModel;

// UCMessageBox.cs names the controls with the spelling "NorlaNex.Suit.Controls" (fully qualified).
// These thin subclasses and constants make those names resolve to the one real library in
// Norlanex.Suit.Controls; they add no behaviour of their own.
namespace NorlaNex.Suit.Controls
{
    public class LabelEx : Norlanex.Suit.Controls.LabelEx
    {
        public LabelEx()
        {
        }

        public LabelEx(IContainer container)
            : base(container)
        {
        }
    }

    public class PanelEx : Norlanex.Suit.Controls.PanelEx
    {
    }

    public class OperateButtonEx : Norlanex.Suit.Controls.OperateButtonEx
    {
    }

    public class ButtonEx : Norlanex.Suit.Controls.ButtonEx
    {
    }

    public class RichTextBoxEx : Norlanex.Suit.Controls.RichTextBoxEx
    {
    }

    public class TreeViewEx : Norlanex.Suit.Controls.TreeViewEx
    {
    }

    public class PageControlEx : Norlanex.Suit.Controls.PageControlEx
    {
    }

    public class MenuStripEx : Norlanex.Suit.Controls.MenuStripEx
    {
    }

    public static class ColorHelper
    {
        public static System.Drawing.Color DeepContentColor
        {
            get { return Norlanex.Suit.Controls.ColorHelper.DeepContentColor; }
        }

        public static System.Drawing.Color LightGrayContentColor
        {
            get { return Norlanex.Suit.Controls.ColorHelper.LightGrayContentColor; }
        }
    }

    public static class ControlBorderStyle
    {
        public const Norlanex.Suit.Controls.ControlBorderStyle None = Norlanex.Suit.Controls.ControlBorderStyle.None;
    }

    public static class ControlRoundStyle
    {
        public const Norlanex.Suit.Controls.ControlRoundStyle None = Norlanex.Suit.Controls.ControlRoundStyle.None;
    }

    public static class ControlRenderStyle
    {
        public const Norlanex.Suit.Controls.ControlRenderStyle Office = Norlanex.Suit.Controls.ControlRenderStyle.Office;
    }
}

namespace NorlaNex.Suit.Controls.DataGridViewExs
{
    public delegate void EventCellContentPaintHandler(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e);

    public class DataGridViewEx : Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx
    {
        /// <summary>The same event as the base one, typed with this namespace's delegate.</summary>
        public new event EventCellContentPaintHandler CellContentPaint
        {
            add { base.CellContentPaint += new Norlanex.Suit.Controls.DataGridViewExs.EventCellContentPaintHandler(value); }
            remove { base.CellContentPaint -= new Norlanex.Suit.Controls.DataGridViewExs.EventCellContentPaintHandler(value); }
        }
    }
}

/*
 * A link label whose constructor switches it to double-buffered self-painting that also redraws on
 * every resize.
 */
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    public class LinkLabelEx : LinkLabel
    {
        public LinkLabelEx()
        {
            SetStyles();
        }

        private void SetStyles()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // Applies the new style bits to the existing control immediately.
            UpdateStyles();
        }
    }
}

/*
 * Menu strip that draws itself with MenuStripExRenderer from construction onward.
 */
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    public class MenuStripEx : MenuStrip
    {
        public MenuStripEx()
        {
            Renderer = new MenuStripExRenderer();
        }
    }
}

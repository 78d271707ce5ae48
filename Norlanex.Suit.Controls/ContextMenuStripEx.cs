/*
 * Context menu strip whose two constructors both assign ProfessionalToolStripRendererEx as its
 * renderer, so every instance draws with it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Norlanex.Suit.Controls
{
    public class ContextMenuStripEx : ContextMenuStrip
    {
        public ContextMenuStripEx()
        {
            Renderer = new ProfessionalToolStripRendererEx();
        }

        /// <summary>
        /// The base constructor registers the menu with the given container.
        /// </summary>
        public ContextMenuStripEx(IContainer container)
            : base(container)
        {
            Renderer = new ProfessionalToolStripRendererEx();
        }
    }
}

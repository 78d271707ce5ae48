/*
 * Three controllers each build one kind of extended control on request, store it in the inherited
 * control field and return that same instance.
 */
using Norlanex.Suit.Core.CtrController;
using Norlanex.Suit.Core.Ctr;
using Norlanex.Suit.Controls;
using System.Windows.Forms;

namespace NorlaNex.Suit.UICommon.CtrController
{
    public class GJPanelController : GJControlController, IGJPanelController
    {
        public override IGJControl CreateControl()
        {
            PanelEx ctr = new PanelEx();
            // Each call makes a new panel and overwrites the stored reference, so only the latest
            // one is held.
            control = ctr;
            return ctr;
        }
    }

    public class GJFPanelController : GJControlController, IGJFPanelController
    {
        public override IGJControl CreateControl()
        {
            FlowLayoutPanelEx ctr = new FlowLayoutPanelEx();
            control = ctr;
            return ctr;
        }
    }

    /// <summary>
    /// Unlike the two panel controllers, this one implements no interface beyond its base class.
    /// </summary>
    public class RichTextBoxController : GJControlController
    {
        public override IGJControl CreateControl()
        {
            RichTextBoxEx ctr = new RichTextBoxEx();
            control = ctr;
            return ctr;
        }
    }
}

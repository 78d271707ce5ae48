/*
 * Binds the strategy panel's controls to the settings in UcPlan.Current. Init must run once after
 * construction: it stores the plan, loads the current values into the controls, and adds the
 * open-strategy button line. After that, each control handler writes its new value back to
 * UcPlan.Current and calls UcPlan.checkConditionInfo so the plan can re-check itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norlanex.Suit.Controls;

namespace Norlanex.JiHua.Common
{
    public partial class UCDoubleStrategy : UserControlEx
    {
        public UcDoublePlan UcPlan { get; set; }

        public UCDoubleStrategy()
        {
            InitializeComponent();
        }

        internal void Init(UcDoublePlan ucPlan)
        {
            // The plan must be assigned first, because setting Text or Checked below can fire the
            // change handlers, which use UcPlan.
            UcPlan = ucPlan;
            txtOpenAfterFailCount.Text = UcPlan.Current.OpenAfterFailCount.ToString();
            chkIsPauseAfterFail.Checked = UcPlan.Current.IsPauseAfterFail == StringTable.eF0YZf0gO(18322);
            chkIsPauseNotInCycle.Checked = UcPlan.Current.IsPauseNotInCycle == StringTable.eF0YZf0gO(18328);
            CommonHelper.SetTextIntValue(txtOpenAfterFailCount, StringTable.eF0YZf0gO(18334));

            Dictionary<int, string> openTypes = new Dictionary<int, string>();
            openTypes.Add(1, StringTable.eF0YZf0gO(18356));
            openTypes.Add(2, StringTable.eF0YZf0gO(18368));

            lbOpenFailCountTitle.Visible = UcPlan.Current.OpenStrategy == 3;
            txtOpenAfterFailCount.Visible = UcPlan.Current.OpenStrategy == 3;
            lbOpenFailCountWei.Visible = UcPlan.Current.OpenStrategy == 3;

            // OpenStrategy is 1-based and the button line's selection index is 0-based, so
            // strategy 3 selects index 2. The line sits to the right of lbOpenTitle, 5 pixels
            // higher, with buttons 70 by 20.
            planOpenType = new UserControlButtonLineInfo(lbOpenTitle.Right, lbOpenTitle.Top - 5, openTypes, 70, 20, UcPlan.Current.OpenStrategy - 1);
            planOpenType.Font = new Font(StringTable.eF0YZf0gO(18380), 9f);
            planOpenType.SelectionBrush = Brushes.LimeGreen;
            planOpenType.SelectionBorderColor = Color.Lime;
            planOpenType.ButtonLineTypeChanged += new EventHandler<UserControlButtonLineTypeChanged>(planOpenType_ButtonLineTypeChanged);
            base.ButtonLines.Add(planOpenType);
        }

        private void planOpenType_ButtonLineTypeChanged(object sender, UserControlButtonLineTypeChanged e)
        {
            // Converts back to 1-based: NewType 2 stores OpenStrategy 3, which matches the == 3
            // visibility test in Init.
            UcPlan.Current.OpenStrategy = e.NewType + 1;
            lbOpenFailCountTitle.Visible = e.NewType == 2;
            txtOpenAfterFailCount.Visible = e.NewType == 2;
            lbOpenFailCountWei.Visible = e.NewType == 2;
            UcPlan.checkConditionInfo();
        }

        private void txtOpenAfterFailCount_TextChanged(object sender, EventArgs e)
        {
            int count;
            // Text that is not a whole number, after trimming, is ignored and the previous count
            // stays.
            if (int.TryParse(txtOpenAfterFailCount.Text.Trim(), out count))
            {
                UcPlan.Current.OpenAfterFailCount = count;
                UcPlan.checkConditionInfo();
            }
        }

        private void chkIsPauseAfterFail_CheckedChanged(object sender, EventArgs e)
        {
            UcPlan.Current.IsPauseAfterFail = chkIsPauseAfterFail.Checked ? StringTable.eF0YZf0gO(18394) : StringTable.eF0YZf0gO(18388);
            UcPlan.checkConditionInfo();
        }

        private void chkIsPauseNotInCycle_CheckedChanged(object sender, EventArgs e)
        {
            UcPlan.Current.IsPauseNotInCycle = chkIsPauseNotInCycle.Checked ? StringTable.eF0YZf0gO(18406) : StringTable.eF0YZf0gO(18400);
            UcPlan.checkConditionInfo();
        }
    }
}

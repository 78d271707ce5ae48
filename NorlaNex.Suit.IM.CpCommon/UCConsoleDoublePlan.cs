/*
 * Shows the double-plan follow module's current plan and its computed rows in the console panel,
 * and lets the user ask for the plan to be sent to the QQ group. The owner pushes fresh data
 * through UpdatePlanInfo, which also remembers the plan. The send link and the grid are live only
 * while a plan with at least one row is shown. The link raises a message that FormMain handles, so
 * this control never sends anything itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 主控台右侧的双盘跟单面板（没有 DL 用户时代替公告与房间成员）：显示双盘跟单模块的计划和它算出的各期投注与盈亏，
    /// 并可把计划发送到 QQ 群（经 FormMain 交给双盘跟单模块）。
    /// </summary>
    public partial class UCConsoleDoublePlan : UserControl
    {
        /// <summary>
        /// Last plan passed to UpdatePlanInfo; null means nothing is shown, and the send click then
        /// does nothing.
        /// </summary>
        private DoublePlan plan;

        public UCConsoleDoublePlan()
        {
            InitializeComponent();
            // Without this, binding a BindingList would add a column for every public property of
            // DoublePlanRowData besides the designed ones.
            this.dtGrid.AutoGenerateColumns = false;
            // Starts in the empty state, so the hint text shows and the send link is disabled
            // until the owner supplies data.
            this.UpdatePlanInfo(null, null);
        }

        /// <summary>
        /// 显示计划与它的表格行（行由双盘跟单模块算好，第一行是待开奖的下一期）
        /// </summary>
        public void UpdatePlanInfo(DoublePlan plan, BindingList<DoublePlanRowData> dataList)
        {
            this.plan = plan;
            if (plan == null || dataList == null || dataList.Count == 0)
            {
                this.lbPlanInfo.Text = "还没有设置双盘跟单的计划，请在“双盘跟单”中设置。";
                this.dtGrid.DataSource = null;
                this.lnkSendQQ.Enabled = false;
                return;
            }
            // Row 0 is the stage still waiting for its draw, so the summary line reports its
            // running profit, stage and state.
            DoublePlanRowData next = dataList[0];
            // The bet amount is appended only when it is positive: BetMoney 20 gives " 20元", while
            // 0 or less gives nothing after the state.
            this.lbPlanInfo.Text = string.Format("{0} {1} {2}\r\n{3}　累计盈亏：{4}\r\n第{5}期：{6}{7}",
                plan.PlayType, plan.Position, plan.FixedNumbers,
                new DoublePlanCycle().GetPlanCycleStr(plan.PlanCycle), next.TotalProfit,
                next.FullStageNumber, next.State, next.BetMoney > 0 ? " " + next.BetMoney + "元" : "");
            this.dtGrid.DataSource = dataList;
            this.lnkSendQQ.Enabled = true;
        }

        private void lnkSendQQ_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.plan == null)
            {
                return;
            }
            // FormMain passes "plw" on to the double-plan module's send (tsmSendQQ_Click).
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "tsmSendQQ_Click", AppModuleEnum.MainControl, "plw");
        }

        private void dtGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header rows (index -1) and every column except the result column keep their default
            // style.
            if (e.RowIndex < 0 || e.ColumnIndex != this.colResult.Index)
            {
                return;
            }
            string result = (e.Value ?? "").ToString();
            // A null value becomes "", so it is drawn grey. Only the exact text "中" is drawn red.
            e.CellStyle.ForeColor = result == "中" ? System.Drawing.Color.Red : System.Drawing.Color.FromArgb(90, 90, 90);
        }
    }
}

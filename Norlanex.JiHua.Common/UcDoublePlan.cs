/*
 * Edits a double-plan and turns the opening history into grid rows of bets, results and profits.
 * Every control handler writes its value into Current and then calls checkConditionInfo. Only a
 * plan that passes that check is copied into OldPlan and recomputed by UpdateHistoryData, so the
 * grid never shows a half-edited plan. The isLoadingControls flag silences handlers while the code
 * refills lists, and choices cascade from play type to position to numbers. UpdateHistoryData
 * moves itself onto the UI thread, snapshots the shared history under its lock, rebinds dataList
 * and notifies the main control; tsmSendQQ_Click formats the rows as text or an image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Utilities.Unities;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 双盘跟单模块：设置一个双盘计划（玩法、位置、号码、滚投周期、金额，以及 UCDoubleStrategy 中的投注策略），
    /// 按开奖历史算出各期的投注、结果和盈亏（dataList，第一行是待开奖的下一期），结果同时显示在主控台
    /// （RefreshDpGenDan 消息），并可发送到 QQ 群。
    /// Current 是正在编辑的计划；OldPlan 是最后一次检查通过的计划，表格按它计算。
    /// </summary>
    public partial class UcDoublePlan : UserControl
    {
        /// <summary>
        /// Chosen once from the lottery code; supplies the play types, positions, default odds and
        /// selectable numbers used at every step of the cascade.
        /// </summary>
        private readonly DoublePlanPlayTypeComputer computer;
        /// <summary>
        /// Converts between PlanCycle values and the strings listed in cmbCycle, in both
        /// directions.
        /// </summary>
        private readonly DoublePlanCycle cycle = new DoublePlanCycle();
        /// <summary>
        /// True while the code itself fills or selects controls, so their change events return
        /// early instead of writing partial state into Current or recomputing the grid.
        /// </summary>
        private bool isLoadingControls;

        /// <summary>表格的行（最新在前，第一行是待开奖的下一期）</summary>
        public BindingList<DoublePlanRowData> dataList = new BindingList<DoublePlanRowData>();

        public UcDoublePlan()
        {
            InitializeComponent();
            // The columns are declared in the designer with DataPropertyName, so auto-generation
            // is turned off to keep the grid from adding a column for every other property of the
            // row type.
            this.dtGrid.AutoGenerateColumns = false;
            this.dtGrid.DataSource = dataList;
            // Current starts from the cached product, lottery and user, and takes the cycle
            // helper's current entry as its PlanCycle.
            Current = new DoublePlan
            {
                PlanName = "双盘跟单",
                ProductCode = JiHuaApp.Cache.ProductCode,
                LotteryCode = JiHuaApp.Cache.LotteryCode,
                CreateUserID = JiHuaApp.Cache.UserID,
                CreateTime = DateTime.Now,
                PlanCycle = cycle.GetPlanCycle(cycle.Current),
            };
            // This must come after Current is built, because the computer is picked by
            // Current.LotteryCode.
            computer = DoublePlanRows.CreateComputer(Current.LotteryCode);

            // The combos and boxes are filled under the flag so their handlers do not run against
            // a plan that has no play type yet.
            isLoadingControls = true;
            this.cmbPlayType.Items.AddRange(computer.AllTypes.ToArray());
            this.cmbCycle.Items.AddRange(cycle.AllCycles.ToArray());
            this.cmbCycle.SelectedItem = cycle.GetPlanCycleStr(Current.PlanCycle);
            this.txtOneNoteMoney.Text = Current.OneNoteMoney.ToString(CultureInfo.InvariantCulture);
            this.txtNoteCount.Text = Current.NoteCount.ToString();
            isLoadingControls = false;
            // Selecting the first play type outside the flag starts the cascade: the play-type
            // handler fills and selects a position, and the position handler sets the odds and
            // numbers and runs the check.
            if (this.cmbPlayType.Items.Count > 0)
            {
                this.cmbPlayType.SelectedIndex = 0;
            }
            this.ucDoubleStrategy.Init(this);
            // Runs the check again so lbCheckInfo reflects the final initial state, even when
            // there is no play type and no handler ran.
            checkConditionInfo();
        }

        /// <summary>正在编辑的计划</summary>
        public DoublePlan Current { get; set; }

        /// <summary>最后一次检查通过的计划（表格按它计算），还没有时为 null</summary>
        public DoublePlan OldPlan { get; private set; }

        private void cmbPlayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoadingControls)
            {
                return;
            }
            Current.PlayType = this.cmbPlayType.SelectedItem as string;
            // The positions are refilled under the flag, so Clear and AddRange cannot start the
            // position handler with a stale selection.
            isLoadingControls = true;
            this.cmbPosition.Items.Clear();
            this.cmbPosition.Items.AddRange(computer.GetPosition(Current.PlayType).ToArray());
            isLoadingControls = false;
            if (this.cmbPosition.Items.Count > 0)
            {
                this.cmbPosition.SelectedIndex = 0;
            }
            else
            {
                // When the play type has no positions, no index can be selected, so the handler is
                // called directly; it stores a null Position and still refreshes the odds, numbers
                // and check.
                cmbPosition_SelectedIndexChanged(sender, e);
            }
        }

        private void cmbPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoadingControls)
            {
                return;
            }
            Current.Position = this.cmbPosition.SelectedItem as string;
            // The odds follow the play type and position until the user types other odds.
            Current.PeiLv = computer.GetDefaultPeiLv(Current.PlayType, Current.Position);
            // The flag matters here because writing txtPeiLv would otherwise raise
            // txtMoney_TextChanged, which reparses all three boxes.
            isLoadingControls = true;
            this.txtPeiLv.Text = Current.PeiLv.ToString(CultureInfo.InvariantCulture);
            this.chkNumbers.Items.Clear();
            this.chkNumbers.Items.AddRange(computer.GetChoseNumbers(Current.PlayType, Current.Position).ToArray());
            // The previous choice belongs to the old position, and the refilled list has nothing
            // checked, so the stored numbers are cleared to match.
            Current.FixedNumbers = "";
            isLoadingControls = false;
            checkConditionInfo();
        }

        private void chkNumbers_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (isLoadingControls)
            {
                return;
            }
            var numbers = new List<string>();
            for (int i = 0; i < this.chkNumbers.Items.Count; i++)
            {
                // ItemCheck fires before the state changes, so the clicked item's new state comes
                // from e.NewValue and every other item's state is read from the list; with items
                // 1,2,3, only 1 checked, clicking 3 gives "1,3".
                bool isChecked = i == e.Index ? e.NewValue == CheckState.Checked : this.chkNumbers.GetItemChecked(i);
                if (isChecked)
                {
                    numbers.Add((string)this.chkNumbers.Items[i]);
                }
            }
            Current.FixedNumbers = string.Join(",", numbers.ToArray());
            checkConditionInfo();
        }

        private void cmbCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoadingControls)
            {
                return;
            }
            Current.PlanCycle = cycle.GetPlanCycle(this.cmbCycle.SelectedItem as string);
            checkConditionInfo();
        }

        private void txtMoney_TextChanged(object sender, EventArgs e)
        {
            if (isLoadingControls)
            {
                return;
            }
            double money, peiLv;
            int noteCount;
            // Any change reparses all three boxes, and empty or unparsable text becomes 0. The
            // invariant culture accepts only a decimal point: "2.5" gives 2.5, while "2,5" gives
            // 0.
            Current.OneNoteMoney = double.TryParse(this.txtOneNoteMoney.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out money) ? money : 0;
            Current.NoteCount = int.TryParse(this.txtNoteCount.Text.Trim(), out noteCount) ? noteCount : 0;
            Current.PeiLv = double.TryParse(this.txtPeiLv.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out peiLv) ? peiLv : 0;
            checkConditionInfo();
        }

        /// <summary>
        /// 检查正在编辑的计划：完整时把它作为 OldPlan 并重新计算表格；不完整时显示原因，表格保持上一次的计划
        /// </summary>
        public void checkConditionInfo()
        {
            // A non-empty message means the plan is incomplete; the message is shown and the grid
            // keeps the last accepted plan.
            string info = DoublePlanRows.CheckPlan(Current);
            this.lbCheckInfo.Text = info;
            if (info.Length > 0)
            {
                return;
            }
            // A copy is stored, not the reference, so later edits to Current cannot change the
            // plan that the grid and the QQ text are built from.
            OldPlan = Copy(Current);
            UpdateHistoryData();
        }

        /// <summary>
        /// Copies DoublePlan field by field; a property added to DoublePlan must also be added
        /// here, or OldPlan loses it.
        /// </summary>
        private static DoublePlan Copy(DoublePlan plan)
        {
            return new DoublePlan
            {
                PlanID = plan.PlanID,
                PlanName = plan.PlanName,
                ProductCode = plan.ProductCode,
                LotteryCode = plan.LotteryCode,
                PlayType = plan.PlayType,
                Position = plan.Position,
                PeiLv = plan.PeiLv,
                PlanCycle = plan.PlanCycle,
                FixedNumbers = plan.FixedNumbers,
                NoteCount = plan.NoteCount,
                OneNoteMoney = plan.OneNoteMoney,
                IsShowOnMainPage = plan.IsShowOnMainPage,
                CreateUserID = plan.CreateUserID,
                CreateTime = plan.CreateTime,
                OpenStrategy = plan.OpenStrategy,
                OpenAfterFailCount = plan.OpenAfterFailCount,
                IsPauseAfterFail = plan.IsPauseAfterFail,
                IsPauseNotInCycle = plan.IsPauseNotInCycle,
            };
        }

        /// <summary>
        /// 按最新的开奖历史重新计算表格（每开一期由 FormMain 调用，可在任意线程），并通知主控台
        /// </summary>
        public void UpdateHistoryData()
        {
            if (this.InvokeRequired)
            {
                // From another thread, the method reposts itself to the UI thread and returns at
                // once, so the caller does not wait for the recompute.
                this.BeginInvoke(new Action(UpdateHistoryData));
                return;
            }
            // Nothing is computed until some plan has passed the check.
            if (OldPlan == null)
            {
                return;
            }
            List<PlanComputeStage> history;
            // The history is copied under the shared lock so the computation works on a stable
            // list; a null cache gives an empty list.
            lock (JiHuaApp.historylock)
            {
                history = new List<PlanComputeStage>(JiHuaApp.Cache.HistoryStages ?? new List<PlanComputeStage>());
            }
            // The strategy panel writes these values for its checked boxes.
            var rows = DoublePlanRows.Compute(OldPlan, history, StringTable.eF0YZf0gO(18394), StringTable.eF0YZf0gO(18406));
            // Change events are paused while the list is refilled, so the grid redraws once
            // through ResetBindings instead of once for each row.
            dataList.RaiseListChangedEvents = false;
            dataList.Clear();
            foreach (var row in rows)
            {
                dataList.Add(row);
            }
            dataList.RaiseListChangedEvents = true;
            dataList.ResetBindings();
            // The summary reads only the first row, which is the stage still to open; its bet
            // amount appears only when it is positive.
            this.lbSummary.Text = rows.Count == 0 ? "没有开奖数据"
                : string.Format("第{0}期：{1} {2}　累计盈亏：{3}", rows[0].FullStageNumber, rows[0].State, rows[0].BetMoney > 0 ? rows[0].BetMoney + "元" : "", rows[0].TotalProfit);
            // Tells the main control module to refresh its double-plan display.
            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainControl, AppMessType.RefreshData, "RefreshDpGenDan", AppModuleEnum.AppOA);
        }

        /// <summary>发送到 QQ 群的计划文字（各行以 &lt;br&gt; 分开）</summary>
        private List<string> BuildPlanLines()
        {
            var lines = new List<string>();
            lines.Add(JiHuaApp.Cache.LotteryName + "双盘跟单");
            lines.Add(string.Format("{0} {1} {2}　{3}", OldPlan.PlayType, OldPlan.Position, OldPlan.FixedNumbers, cycle.GetPlanCycleStr(OldPlan.PlanCycle)));
            // Takes at most nine settled rows, walking from index 9 down to 1 so the oldest comes
            // first; with 4 rows it writes indexes 3, 2 and 1. Rows whose State is not 投注 show 等待
            // and no profit.
            for (int i = Math.Min(dataList.Count, 10) - 1; i >= 1; i--)
            {
                var row = dataList[i];
                lines.Add(string.Format("{0}期 {1} {2} {3}", row.FullStageNumber, row.StageOpenFullValue, row.State == "投注" ? row.Result : "等待", row.State == "投注" ? row.Profit.ToString("0.##") : ""));
            }
            // Row 0 is the pending stage; this needs a non-empty dataList, which the click handler
            // checks first.
            var next = dataList[0];
            lines.Add(string.Format("{0}期 {1} {2}", next.FullStageNumber, next.State == "待开奖" ? "投注" : "等待", next.BetMoney > 0 ? next.BetMoney.ToString("0.##") + "元" : ""));
            lines.Add("累计盈亏：" + next.TotalProfit.ToString("0.##"));
            return lines;
        }

        /// <summary>
        /// 把双盘计划发送到 QQ 群（QQ 设置中的群；发送格式 "T" 为文字，否则为图片）
        /// </summary>
        public void tsmSendQQ_Click(object sender, EventArgs e)
        {
            // Both conditions are needed because BuildPlanLines reads OldPlan and dataList[0].
            if (OldPlan == null || dataList.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请先设置双盘跟单的计划！", 2000);
                return;
            }
            // The saved QQ setting is looked up by the MD5 of the settings form's name together
            // with the product and the user.
            QQunGroupSetting setting = new QQunGroupSettingDal().SingleOrDefaultByName(StringEncry.MD5Encry(FormQQunSetting.SettingName), JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID);
            if (setting == null || setting.QQunInfoList == null || setting.QQunInfoList.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请先在QQ设置中添加QQ群！", 2000);
                return;
            }
            var lines = BuildPlanLines();
            int sent;
            if (setting.SendFormat == "T")
            {
                // Text mode joins the lines with <br>; the image mode below joins them with CRLF
                // and draws them.
                sent = DoublePlanHelper.Instance.SendPlanTextToQQun(setting, string.Join("<br>", lines.ToArray()));
            }
            else
            {
                string text = string.Join("\r\n", lines.ToArray());
                Size size;
                using (var measure = new Bitmap(20, 20))
                using (Graphics g = Graphics.FromImage(measure))
                {
                    // A scratch bitmap only supplies a Graphics for measuring. Wrapping at 420
                    // pixels bounds the width, and Ceiling rounds the float size up.
                    size = Size.Ceiling(g.MeasureString(text, this.Font, 420));
                }
                // The image adds 20 pixels of width and 10 of height. The text box starts at
                // (10,5) and is 10 wider than measured, so it ends exactly at the right edge.
                using (var image = new Bitmap(size.Width + 20, size.Height + 10))
                {
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        g.Clear(Color.LightYellow);
                        TextRenderer.DrawText(g, text, this.Font, new Rectangle(10, 5, size.Width + 10, size.Height), SystemColors.ControlDarkDark, TextFormatFlags.WordBreak);
                    }
                    // Sent inside the using block, because the image is disposed immediately
                    // after.
                    sent = DoublePlanHelper.Instance.SendPlanImageToQQun(setting, image);
                }
            }
            // sent counts the groups that were reached; zero or less is reported as a failure.
            CommonHelper.ShowRemindMessage(sent > 0 ? "已发送到" + sent + "个QQ群" : "发送失败，请检查QQ是否已经启动！", 2000);
        }
    }
}

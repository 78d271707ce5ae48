/*
 * Shows one grid row per plan channel for the current lottery. LoadChannels asks the server for
 * channels asynchronously. The completion handler accepts only the latest request's reply,
 * replaces the channel list on the UI thread, and recomputes. UpdatePlanResultsAfterOpen snapshots
 * the draw history under JiHuaApp.historylock and builds each row with Compute. Compute runs the
 * channel's expression and formats the newest pending plan, the last settled result and the hit
 * rate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 信道模块：当前彩种的计划信道（服务端提供）和每个信道按开奖历史算出的计划；每开一期由 FormMain 调用
    /// UpdatePlanResultsAfterOpen 重新计算。还没有公式的信道（"null"）显示为没有公式。
    /// </summary>
    public partial class UCPlanChannel : UserControl
    {
        /// <summary>计算使用的期数（与计划厅编辑页的默认值相同）</summary>
        public const int LastStageCount = 70;

        /// <summary>
        /// Last list received from the server, kept so recomputing after each draw needs no new
        /// request. It is empty until the first successful reply.
        /// </summary>
        private readonly List<PlanChannel> channels = new List<PlanChannel>();
        private readonly BindingList<PlanChannelResultRow> rows = new BindingList<PlanChannelResultRow>();
        /// <summary>
        /// A fresh object for each LoadChannels call; replies whose State is not this exact
        /// instance are ignored.
        /// </summary>
        private object requestState;

        public UCPlanChannel()
        {
            InitializeComponent();
            // Only the designer columns show, bound by DataPropertyName; PlanChannelID has no
            // column.
            this.dtGrid.AutoGenerateColumns = false;
            this.dtGrid.DataSource = rows;
            this.Load += (s, e) => LoadChannels();
            // The handler sits on a shared proxy, so it is removed on dispose to stop calls into a
            // dead control.
            this.Disposed += (s, e) => ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
        }

        /// <summary>表格中的一行</summary>
        public class PlanChannelResultRow
        {
            public int PlanChannelID { get; set; }
            public string PlanChannelName { get; set; }
            public string PlanComputePosition { get; set; }
            public string PlanComputeType { get; set; }
            public string PlanPlayType { get; set; }
            /// <summary>最新一期计划（待开奖），如 "1001-1003期 3,5,7"</summary>
            public string NewestPlan { get; set; }
            /// <summary>上一期计划的结果</summary>
            public string LastResult { get; set; }
            /// <summary>命中率</summary>
            public string HitRate { get; set; }
        }

        /// <summary>从服务端重新取信道，取到后计算</summary>
        public void LoadChannels()
        {
            this.lbState.Text = "正在获取计划信道...";
            requestState = new object();
            // Removing before adding keeps exactly one subscription when LoadChannels is called
            // more than once.
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceRequestCompleted += Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceAsync(Norlanex.JiHua.Common.Controls.FormPlanSelector.GetPlanChannelsAction, JiHuaApp.Cache.LotteryCode, requestState);
        }

        private void Proxy_CustomServiceRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            if (e.State != requestState)
            {
                return;
            }
            // Each request expects one reply, so the handler unsubscribes; the next LoadChannels
            // subscribes again.
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            CommonHelper.BeginInvoke(this, () =>
            {
                // The control may have been disposed between the reply arriving and the queued
                // callback running.
                if (this.IsDisposed)
                {
                    return;
                }
                if (!CommonHelper.CheckHttpResult(e, this, false))
                {
                    // On failure the previous channels and grid rows stay as they were; only the
                    // status text changes.
                    this.lbState.Text = string.IsNullOrEmpty(e.Result.Message) ? "获取计划信道失败！" : e.Result.Message;
                    return;
                }
                channels.Clear();
                // A null result becomes an empty list, which the status shows as "没有计划信道".
                channels.AddRange(e.GetResult<List<PlanChannel>>() ?? new List<PlanChannel>());
                UpdatePlanResultsAfterOpen();
            }, true);
        }

        /// <summary>
        /// 开出新的一期后按最新的开奖历史重新计算每个信道的计划
        /// </summary>
        public void UpdatePlanResultsAfterOpen()
        {
            // Callable from any thread: a caller off the UI thread posts the call to the UI thread
            // and returns at once.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(UpdatePlanResultsAfterOpen));
                return;
            }
            List<PlanComputeStage> history;
            lock (JiHuaApp.historylock)
            {
                // The copy is a snapshot that stays fixed through the slow compute loop, and the
                // lock is not held while computing.
                history = new List<PlanComputeStage>(JiHuaApp.Cache.HistoryStages ?? new List<PlanComputeStage>());
            }
            // Suspending change events avoids one grid update per added row; ResetBindings redraws
            // once at the end.
            rows.RaiseListChangedEvents = false;
            rows.Clear();
            foreach (var channel in channels)
            {
                rows.Add(Compute(channel, history));
            }
            rows.RaiseListChangedEvents = true;
            rows.ResetBindings();
            // Checks run in order: no channels, then no history. history[0] is the newest issue;
            // with newest 1003 and 5 channels this shows "第1003期开奖后的计划，共5个信道".
            this.lbState.Text = channels.Count == 0 ? "没有计划信道"
                : history.Count == 0 ? "没有开奖数据"
                : string.Format("第{0}期开奖后的计划，共{1}个信道", history[0].FullStageNumber, channels.Count);
        }

        /// <summary>
        /// Never throws: a compute failure shows "计算出错" and is written to the client error log.
        /// </summary>
        private static PlanChannelResultRow Compute(PlanChannel channel, List<PlanComputeStage> history)
        {
            var row = new PlanChannelResultRow
            {
                PlanChannelID = channel.PlanChannelID,
                PlanChannelName = channel.PlanChannelName,
                PlanComputePosition = channel.PlanComputePosition,
                PlanComputeType = channel.PlanComputeType,
                PlanPlayType = channel.PlanPlayType,
                NewestPlan = "",
                LastResult = "",
                HitRate = "",
            };
            // The literal "null" counts as missing. This is checked before history, so
            // formula-less channels always show "没有公式".
            if (string.IsNullOrEmpty(channel.Expression) || channel.Expression == "null")
            {
                row.NewestPlan = "没有公式";
                return row;
            }
            if (history.Count == 0)
            {
                return row;
            }
            try
            {
                var args = new PlanComputeArgs(JiHuaApp.Cache.LotteryCode)
                {
                    PlanPlayType = channel.PlanPlayType,
                    PlanComputeType = channel.PlanComputeType,
                    PlanComputePosition = channel.PlanComputePosition,
                    ResultNumberCount = channel.ResultNumberCount,
                    StageRangeCount = channel.StageRangeCount,
                    NoteCount = channel.NoteCount,
                    ComputeStageList = history,
                };
                // Settings come from the channel; the shared LastStageCount is passed with the
                // expression.
                PlanComputeResult result = PlanComputerHelper.CreateComputer(args).Compute(channel.Expression, LastStageCount);
                // Takes the latest unopened item. Example: 1001-1003 opened with Result true,
                // 1004-1006 pending with "3,5,7" gives NewestPlan "1004-1006期 3,5,7" and
                // LastResult "1001-1003期 中".
                var newest = result.Items.LastOrDefault(i => !i.IsOpened);
                if (newest != null)
                {
                    row.NewestPlan = string.Format("{0}-{1}期 {2}", newest.BeginStageNumber, newest.EndStageNumber, newest.DisplayValue);
                }
                // Opened items without a Result value are skipped; false shows as "挂".
                var last = result.Items.LastOrDefault(i => i.IsOpened && i.Result.HasValue);
                if (last != null)
                {
                    row.LastResult = string.Format("{0}-{1}期 {2}", last.BeginStageNumber, last.EndStageNumber, last.Result.Value ? "中" : "挂");
                }
                // One decimal place plus "%": a HitRate of 66.67 shows "66.7%".
                row.HitRate = result.HitRate.ToString("0.0") + "%";
            }
            catch (Exception ex)
            {
                row.NewestPlan = "计算出错";
                CommonHelper.WriteClientTxtErrLog("计算信道[" + channel.PlanChannelName + "]出错", ex);
            }
            return row;
        }
    }
}

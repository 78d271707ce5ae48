/*
 * Fetches the plan channels for the current lottery from the server, lets the user pick one, and
 * lets them adjust its name and three counts before confirming. Loading sends an asynchronous
 * request through the shared ClientService proxy, and the completion handler fills the channel
 * list on the UI thread. Selecting a row copies that channel's defaults into the editors, and OK
 * copies the choice into read-only properties for the caller. The channels list and the list box
 * items are filled in the same order, so a list box index is also an index into channels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;

namespace Norlanex.JiHua.Common.Controls
{
    /// <summary>
    /// 选择计划信道：从服务端取当前彩种的计划信道，选中一个后可改名称、注数、结果个数和期数范围；
    /// 确定后由调用者（计划厅编辑页）把它作为方案加入计划厅。
    /// </summary>
    public partial class FormPlanSelector : FormEx
    {
        /// <summary>服务端提供计划信道的服务</summary>
        public const string GetPlanChannelsAction = "GetPlanChannels";

        private readonly List<PlanChannel> channels = new List<PlanChannel>();
        /// <summary>
        /// A fresh token is made for each request. The completion handler compares e.State to it by
        /// reference, so completions of other requests raised on the shared proxy are ignored.
        /// </summary>
        private object requestState;

        /// <summary>各信道的公式（信道编号 → 公式，"null" 表示添加后再生成）</summary>
        public IDictionary<int, string> expressions = new Dictionary<int, string>();

        /// <param name="lastBeginStageNumber">计划厅的起始期号（null 表示从最新的计算期数开始）</param>
        /// <param name="stageCount">计划厅的计算期数</param>
        public FormPlanSelector(string lastBeginStageNumber, int stageCount)
        {
            InitializeComponent();
            this.Icon = ImageReader.AppIcon;
            this.lbStageInfo.Text = string.Format("起始期号：{0}　计算期数：{1}", string.IsNullOrEmpty(lastBeginStageNumber) ? "最新" : lastBeginStageNumber, stageCount);
            this.Load += FormPlanSelector_Load;
            // Unsubscribes on close so the shared proxy stops calling into a closed form when no
            // response has arrived yet. Removing a handler that is no longer attached does
            // nothing.
            this.FormClosed += (s, e) => ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
        }

        /// <summary>选中的信道</summary>
        public PlanChannel CurrentChannel { get; private set; }

        /// <summary>方案名称</summary>
        public string NewName { get; private set; }

        public int NoteCount { get; private set; }

        public int ResultNumberCount { get; private set; }

        public int StageRangeCount { get; private set; }

        private void FormPlanSelector_Load(object sender, EventArgs e)
        {
            this.lbRemind.Text = "正在获取计划信道...";
            // OK stays disabled until a response selects a channel, because SelectedIndexChanged
            // is what enables it.
            this.btnOk.Enabled = false;
            requestState = new object();
            ClientService.Proxy.CustomServiceRequestCompleted += Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceAsync(GetPlanChannelsAction, JiHuaApp.Cache.LotteryCode, requestState);
        }

        private void Proxy_CustomServiceRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            if (e.State != requestState)
            {
                return;
            }
            // The handler detaches as soon as its own response arrives, so each load handles only
            // one result.
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            // Control updates are posted to the form's thread through CommonHelper.BeginInvoke. By
            // the time they run, the form may already be closed and disposed, which the next check
            // handles.
            CommonHelper.BeginInvoke(this, () =>
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (!CommonHelper.CheckHttpResult(e, this))
                {
                    this.lbRemind.Text = string.IsNullOrEmpty(e.Result.Message) ? "获取计划信道失败！" : e.Result.Message;
                    return;
                }
                // All three collections are rebuilt together so list box positions keep matching
                // channels, and a repeated response cannot leave stale entries.
                channels.Clear();
                expressions.Clear();
                this.lstChannels.Items.Clear();
                foreach (var channel in e.GetResult<List<PlanChannel>>() ?? new List<PlanChannel>())
                {
                    channels.Add(channel);
                    // A channel without an expression is stored as the text "null", not a null
                    // reference. A repeated PlanChannelID overwrites the earlier entry.
                    expressions[channel.PlanChannelID] = string.IsNullOrEmpty(channel.Expression) ? "null" : channel.Expression;
                    this.lstChannels.Items.Add(string.Format("{0}（{1} {2} {3}）", channel.PlanChannelName, channel.PlanComputePosition, channel.PlanComputeType, channel.PlanPlayType));
                }
                this.lbRemind.Text = channels.Count == 0 ? "没有可以选择的计划信道！" : "";
                if (channels.Count > 0)
                {
                    // Selecting the first row raises SelectedIndexChanged, which fills the editors
                    // and enables OK. With no channels, OK stays disabled.
                    this.lstChannels.SelectedIndex = 0;
                }
            }, true);
        }

        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.lstChannels.SelectedIndex;
            this.btnOk.Enabled = index >= 0;
            if (index < 0)
            {
                return;
            }
            var channel = channels[index];
            this.txtName.Text = channel.PlanChannelName;
            // Server values are clamped to the designer ranges first, because setting Value
            // outside Minimum..Maximum throws. For example, a note count of 1500 becomes 1000 and
            // 0 becomes 1.
            this.numNoteCount.Value = Clamp(this.numNoteCount, channel.NoteCount);
            this.numResultNumberCount.Value = Clamp(this.numResultNumberCount, channel.ResultNumberCount);
            this.numStageRangeCount.Value = Clamp(this.numStageRangeCount, channel.StageRangeCount);
        }

        private static decimal Clamp(NumericUpDown box, int value)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            int index = this.lstChannels.SelectedIndex;
            if (index < 0)
            {
                this.lbRemind.Text = "请选择一个计划信道！";
                return;
            }
            string name = this.txtName.Text.Trim();
            if (name.Length == 0)
            {
                this.lbRemind.Text = "方案名称不能为空！";
                return;
            }
            // Results are copied into the properties before DialogResult is set, because setting
            // it closes the modal dialog and the caller reads them afterwards.
            CurrentChannel = channels[index];
            NewName = name;
            NoteCount = (int)this.numNoteCount.Value;
            ResultNumberCount = (int)this.numResultNumberCount.Value;
            StageRangeCount = (int)this.numStageRangeCount.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}

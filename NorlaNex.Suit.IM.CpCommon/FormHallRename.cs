/*
 * Dialog that creates a plan hall when given null, or renames the given hall, and closes with OK
 * only after the server's reply passes the HTTP check. The trimmed name must be 1 to 30 characters
 * and, when renaming, must differ from the current name. A new hall takes the current user as
 * creator, the cached lottery code and the default counts. A rename sends a JSON round-trip copy
 * with only the name changed. On success the completion handler copies the name onto the original
 * hall and exposes the result through Hall.
 */
using System;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 新建计划厅（传入 null）或修改计划厅名称：名称由服务端保存成功后才返回 OK，调用者随后重新载入计划厅
    /// </summary>
    public partial class FormHallRename : FormEx
    {
        /// <summary>与计划厅编辑页的默认值相同：计算期数 70，每次显示 10 期</summary>
        private const int DefaultLastStageCount = 70;
        private const int DefaultOnceDisplayNumber = 10;

        /// <summary>
        /// The hall passed in, or null in create mode. Its name is changed only after a successful
        /// save.
        /// </summary>
        private readonly PlanChannelHall hall;
        /// <summary>
        /// Token of the latest request. Replies whose State is not this same object are ignored.
        /// </summary>
        private object requestState;

        public FormHallRename(PlanChannelHall hall)
        {
            InitializeComponent();
            this.Icon = ImageReader.AppIcon;
            this.hall = hall;
            if (hall == null)
            {
                this.Text = "新建计划厅";
            }
            else
            {
                this.Text = "修改计划厅名称";
                this.txtName.Text = hall.PlanChannelHallName;
            }
            // Unsubscribes on close, so the shared proxy keeps no handler for this form if the
            // reply never arrives.
            this.FormClosed += (s, e) => ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
        }

        /// <summary>新建或修改的计划厅（新建时在服务端保存成功后才有值）</summary>
        public PlanChannelHall Hall { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = this.txtName.Text.Trim();
            if (name.Length == 0)
            {
                this.lbRemind.Text = "计划厅名称不能为空！";
                return;
            }
            // txtName.MaxLength limits typing and pasting, but not the Text assigned from an
            // existing hall name, so a longer stored name is caught here.
            if (name.Length > 30)
            {
                this.lbRemind.Text = "计划厅名称不能超过30个字！";
                return;
            }
            // The comparison is made after trimming, so adding only spaces around an unchanged
            // name counts as no change.
            if (hall != null && name == hall.PlanChannelHallName)
            {
                this.lbRemind.Text = "计划厅名称没有改变！";
                return;
            }
            PlanChannelHall sent;
            string action;
            if (hall == null)
            {
                // No hall ID is set here. In create mode the hall comes back in the server's
                // reply.
                sent = new PlanChannelHall
                {
                    PlanChannelHallName = name,
                    CreateUserID = JiHuaApp.Cache.UserID,
                    LotteryTypeID = JiHuaApp.Cache.LotteryCode,
                    IsOpenAutoPublish = "N",
                    LastStageCount = DefaultLastStageCount,
                    OnceDisplayNumber = DefaultOnceDisplayNumber,
                };
                action = "AddCPPlanHall";
            }
            else
            {
                // The hall shown elsewhere keeps its name until the back end has saved the new one.
                sent = (PlanChannelHall)Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(hall), typeof(PlanChannelHall));
                // Only the name differs from the original, so the update carries every other field
                // unchanged.
                sent.PlanChannelHallName = name;
                action = "UpdateCPPlanHall";
            }
            this.lbRemind.Text = "正在保存...";
            this.btnOk.Enabled = false;
            requestState = new object();
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            // Removing before adding keeps exactly one subscription when the user clicks again
            // after a failure.
            ClientService.Proxy.CustomServiceRequestCompleted += Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceAsync<PlanChannelHall>(action, sent, requestState);
        }

        private void Proxy_CustomServiceRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            if (e.State != requestState)
            {
                return;
            }
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            CommonHelper.BeginInvoke(this, () =>
            {
                if (this.IsDisposed)
                {
                    return;
                }
                this.btnOk.Enabled = true;
                if (!CommonHelper.CheckHttpResult(e, this))
                {
                    this.lbRemind.Text = string.IsNullOrEmpty(e.Result.Message) ? "保存失败！" : e.Result.Message;
                    return;
                }
                // If the reply carries no hall, Hall falls back to the original, now renamed,
                // hall. In create mode that leaves Hall null.
                PlanChannelHall saved = e.GetResult<PlanChannelHall>();
                if (hall != null)
                {
                    // The name is read again from the text box and copied onto the caller's hall
                    // only now, after the save succeeded.
                    hall.PlanChannelHallName = this.txtName.Text.Trim();
                }
                this.Hall = saved ?? hall;
                this.DialogResult = DialogResult.OK;
            }, true);
        }
    }
}

/*
 * Dialog that sends the server a member's user name and a list of plan-hall IDs drawn only from
 * the current user's own halls, and closes with OK only after the reply passes the HTTP check.
 * With a given user the name is fixed and the checked halls are sent as they are. Without one, the
 * name is typed and at least one hall must be checked, and halls that already list that name are
 * added to the request. The click handler tags each request with a fresh state object on the
 * shared proxy, and the completion handler updates the form on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 分配计划厅：给一个成员（user）选择他可以使用的本人计划厅；没有 user 时输入成员的用户名，把勾选的计划厅
    /// （如计划厅编辑页传入的当前计划厅）分配给他，他已有的其它计划厅保留。由服务端保存成功后才返回 OK。
    /// </summary>
    public partial class FormAssignHalls : FormEx
    {
        /// <summary>
        /// Hall IDs to pre-check. This is never null after the constructor, which swaps a null
        /// argument for an empty list.
        /// </summary>
        private readonly List<int> hallIds;
        private readonly Norlanex.Lottery.Module.User user;
        /// <summary>
        /// Holds the halls shown in chkHalls, in the same order, so row i of the list box is
        /// halls[i] when the checks are read back.
        /// </summary>
        private readonly List<PlanChannelHall> halls = new List<PlanChannelHall>();
        /// <summary>
        /// Token of the latest request. Completion events on the shared proxy whose State is not
        /// this same object belong to other requests and are ignored.
        /// </summary>
        private object requestState;

        public FormAssignHalls(List<int> hallIds, Norlanex.Lottery.Module.User user)
        {
            InitializeComponent();
            this.Icon = ImageReader.AppIcon;
            this.hallIds = hallIds ?? new List<int>();
            this.user = user;
            if (user != null)
            {
                this.Text = "分配计划厅";
                this.txtUserName.Text = user.UserName;
                this.txtUserName.ReadOnly = true;
            }
            else
            {
                // The title depends only on whether any hall IDs were passed in.
                this.Text = this.hallIds.Count > 0 ? "添加计划厅成员" : "添加成员";
            }
            // Only the user's own halls can be assigned.
            foreach (var hall in JiHuaApp.Cache.MyHalls ?? new List<PlanChannelHall>())
            {
                if (hall.CreateUserID == JiHuaApp.Cache.UserID)
                {
                    halls.Add(hall);
                    // A hall is pre-checked when its ID is in hallIds. IDs of halls the current
                    // user does not own get no row, so they are dropped from the request.
                    this.chkHalls.Items.Add(hall.PlanChannelHallName, this.hallIds.Contains(hall.PlanChannelHallID));
                }
            }
            // Unsubscribes on close, so the shared proxy keeps no handler for this form if the
            // reply never arrives.
            this.FormClosed += (s, e) => ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string userName = this.txtUserName.Text.Trim();
            if (userName.Length == 0)
            {
                this.lbRemind.Text = "请输入成员的用户名！";
                return;
            }
            // Only the typed-name mode refuses the current user's own name. With a given user the
            // box is read-only.
            if (user == null && userName == JiHuaApp.Cache.UserName)
            {
                this.lbRemind.Text = "不能对自己进行此操作！";
                return;
            }
            var ids = new List<int>();
            // Checks are read by index, which relies on halls and chkHalls.Items being filled in
            // the same order.
            for (int i = 0; i < halls.Count; i++)
            {
                if (this.chkHalls.GetItemChecked(i))
                {
                    ids.Add(halls[i].PlanChannelHallID);
                }
            }
            if (user == null)
            {
                if (ids.Count == 0)
                {
                    this.lbRemind.Text = "请至少选择一个计划厅！";
                    return;
                }
                // The back end sets the member's halls to the list sent: the halls he already has stay.
                foreach (var hall in halls)
                {
                    // Example: halls 1, 2 and 3 are shown, 1 is checked, and hall 3's UserRefs
                    // holds this user name, so ids becomes [1, 3]. Checked IDs are skipped, so no
                    // ID is added twice.
                    if (!ids.Contains(hall.PlanChannelHallID) && hall.UserRefs != null
                        && hall.UserRefs.Any(r => r.User != null && r.User.UserName == userName))
                    {
                        ids.Add(hall.PlanChannelHallID);
                    }
                }
            }
            this.lbRemind.Text = "正在保存...";
            this.btnOk.Enabled = false;
            // A new object for each click, so a late reply to an earlier click no longer matches.
            requestState = new object();
            // Removing before adding keeps exactly one subscription when the user clicks again
            // after a failure.
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceRequestCompleted += Proxy_CustomServiceRequestCompleted;
            ClientService.Proxy.CustomServiceAsync("AssignHalls", new
            {
                UserID = user == null ? 0 : user.UserID,
                UserName = userName,
                HallIds = ids,
            }, requestState);
        }

        private void Proxy_CustomServiceRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            // This is a reference comparison, so only the object created by the latest click
            // matches.
            if (e.State != requestState)
            {
                return;
            }
            // Unsubscribes before the UI work, so this form handles at most one reply per click.
            ClientService.Proxy.CustomServiceRequestCompleted -= Proxy_CustomServiceRequestCompleted;
            // Controls are touched only inside CommonHelper.BeginInvoke on this form. The
            // IsDisposed check covers a form that closed before the queued body ran.
            CommonHelper.BeginInvoke(this, () =>
            {
                if (this.IsDisposed)
                {
                    return;
                }
                // Re-enabled on both outcomes, so the user can retry after a failure.
                this.btnOk.Enabled = true;
                if (!CommonHelper.CheckHttpResult(e, this))
                {
                    // Shows the server's message when it has one, otherwise a fixed failure text.
                    this.lbRemind.Text = string.IsNullOrEmpty(e.Result.Message) ? "分配失败！" : e.Result.Message;
                    return;
                }
                // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
                this.DialogResult = DialogResult.OK;
            }, true);
        }
    }
}

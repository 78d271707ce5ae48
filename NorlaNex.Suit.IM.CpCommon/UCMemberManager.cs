/*
 * Shows a grid of department members, built by merging the cached hall list with a member list
 * fetched from the server. LoadData sends the member request on the shared proxy, stores a passing
 * reply in JiHuaApp.Cache.MyMembers and calls RefreshData, which turns JiHuaApp.Cache.MyHalls and
 * MyMembers into Member rows bound to dtGrid. The admin menu actions open a dialog or send a
 * request, and on success call LoadHallData and then LoadData so both caches are reloaded. Each
 * request handler subscribes to a proxy completion event shared with other requests, ignores
 * replies whose state object is not its own, and unsubscribes on the first match. User role and
 * account expiry decide which actions run, through ShowNotP and an admin check in each handler,
 * and leader or middle users have the whole control disabled after the first bind.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Suit.Controls;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Lottery.Module;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Controls.PaintItems;
using System.Drawing;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// Team panel listing department members with the halls each manages. Actions are gated by
    /// JiHuaApp.Cache.UserType and account expiry.
    /// </summary>
    public class UCMemberManager : UserControl
    {
        /// <summary>
        /// Set until checkNotP has applied the leader or middle lock-out once; nothing sets it back
        /// to true.
        /// </summary>
        private bool isFirstLoad = true;
        /// <summary>
        /// Counts LoadData calls. Each reply captures the count from its own call and compares it
        /// with this field, so a reply from an older call can tell that a newer call was made.
        /// </summary>
        private int memberLoads;
        /// <summary>
        /// Rows bound to dtGrid. RefreshData replaces it with a new list on each rebuild, and the
        /// select-all and clear handlers read it back through dtGrid.DataSource.
        /// </summary>
        private List<Member> data = new List<Member>();
        /// <summary>
        /// Created on first use in checkNotP and passed to CommonHelper.SetNotPRemind for the
        /// not-a-member notice.
        /// </summary>
        private LabelEx lbEmptyRemind;
        private System.ComponentModel.IContainer components = null;
        private OperateButtonEx operateButtonEx1;
        private OperateButtonEx operateButton;
        private PageControlEx pageControl;
        private UcStageSearchBar ucStageSearchBar1;
        private DataGridViewEx dtGrid;
        private MenuStripEx menuStrip;
        private ToolStripMenuItem tsmRefrsh;
        private ToolStripMenuItem tsmSend;
        private ToolStripMenuItem tsmSelectAll;
        private ToolStripMenuItem tsmClearSelect;
        private ToolStripMenuItem tsmAssign;
        private ToolStripMenuItem tsmRemoveAssign;
        private ToolStripMenuItem tsmAddMember;
        private ToolStripMenuItem tsmRemoveUser;
        private DataGridViewCheckBoxColumn colCheck;
        private DataGridViewTextBoxColumn colUserName;
        private DataGridViewTextBoxColumn colDisplayName;
        private DataGridViewTextBoxColumn colHallName;
        private DataGridViewButtonColumn colProcess;

        public UCMemberManager()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this colour replaces the one the designer code
            // assigns to the control.
            this.BackColor = ControlColorFactory.BackColor;
            // User painting with optimized double buffering, applied by UpdateStyles below, keeps
            // resizes and the custom-drawn button cells from flickering.
            SetStyle(ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            this.DoubleBuffered = true;
            // colProcess is removed for non-admins. The click and paint handlers compare against
            // this column, so they no longer react once it is gone.
            if (JiHuaApp.Cache.UserType != "OfficeAdmin")
            {
                dtGrid.Columns.Remove(colProcess);
            }
            // Grid and Load handlers are attached in code, while the menu item clicks are wired in
            // InitializeComponent.
            dtGrid.CellMouseClick += dtGrid_CellMouseClick;
            dtGrid.CellContentPaint += dtGrid_CellContentPaint;
            // Members are first requested when the control loads, not when it is constructed.
            Load += UCMemberManager_Load;
            dtGrid.CellClick += dtGrid_CellClick;
        }

        /// <summary>
        /// Any click inside a colCheck cell flips its value, not only a click on the box itself.
        /// Header clicks (row -1) and row-header clicks (column -1) are ignored.
        /// </summary>
        private void dtGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        { 
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && dtGrid.Columns[e.ColumnIndex] == colCheck)
            {
                // EditedFormattedValue includes the edit pending from this click, so the toggle is
                // based on what the user sees.
                if (dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue.ToString() == "True")
                {
                    dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                }
                else
                {
                    dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = true;
                }
            }
        }

        private void UCMemberManager_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// The contact button column only exists for admins, so for other roles this handler finds
        /// no matching column and does nothing.
        /// </summary>
        void dtGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // The row's Member is read from the binding, because rows come from the data list
                // and have no Member values of their own.
                var m = dtGrid.Rows[e.RowIndex].DataBoundItem as Member;
                if (m != null && dtGrid.Columns[e.ColumnIndex] == colProcess)
                {
                    // The send check runs before the form opens, so a refused user never sees the
                    // message form.
                    if (ShowNotP()) return;
                    List<Member> list = new List<Member>();
                    list.Add(m);
                    // The form receives a one-member list, in the same shape tsmSend_Click builds
                    // for checked rows.
                    using (var frm = new FormMessageSend(list))
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // Other modules are told to refresh before this panel reloads its own
                            // list.
                            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.JiHua, AppMessType.ComToClient_Cooperation_Refresh, null, default(AppModuleEnum));
                            LoadData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a rounded green button in each colProcess cell of a bound row. Rows with no Member
        /// behind them keep the default drawing.
        /// </summary>
        void dtGrid_CellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                var m = dtGrid.Rows[e.RowIndex].DataBoundItem as Member;
                if (m == null) return;
                if (dtGrid.Columns[e.ColumnIndex] == colProcess)
                {
                    // Insets the drawn button inside the cell. For example, a 100x26 cell gives an
                    // 80x20 button at (X+10, Y+3).
                    var rect = new Rectangle(e.CellBounds.X + 10, e.CellBounds.Y + 3, e.CellBounds.Width - 20, e.CellBounds.Height - 6);
                    // Hover state is taken from the mouse position at paint time.
                    var mouseState = e.CellBounds.Contains(dtGrid.PointToClient(Control.MousePosition)) ? ControlMouseState.Moved : ControlMouseState.Normal;
                    // Uses corner radius 6, a green base colour and the Glass3 effect with all
                    // corners rounded, and passes this.Enabled so the painter receives the
                    // control's disabled state.
                    var pb = new PaintBackgroundArgs<ControlStateBrushHandlerBase>(mouseState, rect, e.Graphics, 6, Color.Green, this.Enabled, false, 0, GuanjiaEffectStyles.Glass3, GuanjiaRoundStyle.All, null);
                    PaintBackgroundHelper.PaintButtonBackground(pb);
                    // The label is centred in the full cell bounds rather than the inset button
                    // rectangle, and is cut with an ellipsis if the cell is too narrow.
                    TextRenderer.DrawText(e.Graphics, "联系", e.CellStyle.Font, e.CellBounds, Color.White, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    // Marks the cell as painted so the default button drawing does not overwrite
                    // the custom one.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Returns true after showing a message when the user may not send. Checks run in order:
        /// junior role, then leader or middle role, then account expiry. Any other role passes only
        /// if not expired.
        /// </summary>
        private bool ShowNotP()
        {
            if (JiHuaApp.Cache.UserType == "OfficeJunior")
            {
                CommonHelper.ShowNotP("你还没有部门大厅管理权限，不能发送消息");
                return true;
            }
            else{
                if (JiHuaApp.Cache.UserType == "OfficeLeader" || JiHuaApp.Cache.UserType == "OfficeMiddle")
                {
                    CommonHelper.ShowNotP("你不是该部门的成员!");
                    return true;
                }
                else
                {
                    // Only roles other than junior, leader and middle get this far, and for them
                    // account expiry is the last gate.
                    if (JiHuaApp.Cache.UserInfo.IsExpire)
                    {
                        CommonHelper.ShowNotP("你的帐户权限已过期，您只能正常查看和推荐,不能发送消息。");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

        }

        /// <summary>
        /// Returns as soon as the request is sent. The grid is rebuilt later, when the reply
        /// arrives, through the handler below.
        /// </summary>
        public void LoadData()
        {
            // The dialog opens now and is closed by the handler on the first matching reply,
            // whether or not the reply passes the check.
            var closeAction = CommonHelper.ShowProcessDialog("正在获取部门成员信息...");
            // Each call creates a new state object, so if LoadData calls overlap, each handler
            // reacts only to its own reply.
            var stateMember = new object();
            // Example: two quick calls take memberLoads to 2. The first reply holds load 1, finds
            // 1 != 2 and is dropped; the second reply holds 2 and is applied.
            int load = System.Threading.Interlocked.Increment(ref memberLoads);
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            EventHandler<JiHuaHttpRequestResultEventArgs> memberhandler = null;
            memberhandler = ((sender2, e2) =>
            {
                // Many requests share the CustomServiceRequestCompleted event, so each handler
                // compares the state object by reference and ignores other completions. It removes
                // itself on the first match, so it runs only once.
                if (e2.State != stateMember) return;
                ClientService.Proxy.CustomServiceRequestCompleted -= memberhandler;
                CommonHelper.BeginInvoke(closeAction, true);
                if (CommonHelper.CheckHttpResult(e2))
                {
                    // MyMembers is replaced only when the result passes the check. On failure the
                    // grid keeps the previous rows, while the progress dialog above still closes.
                    // Replies are applied in turn on the UI thread, and one whose LoadData was
                    // followed by another is dropped: the later reply holds the newer members.
                    CommonHelper.BeginInvoke(new GJAction(() =>
                    {
                        if (load != memberLoads) return;
                        JiHuaApp.Cache.MyMembers = e2.GetResult<List<User>>();
                        RefreshData();
                    }));
                }
            });
            // The handler is attached before the request goes out, so a reply that comes back
            // quickly is not missed.
            ClientService.Proxy.CustomServiceRequestCompleted += memberhandler;
            // The request sends an empty string as its argument and carries stateMember so the
            // handler can recognise the reply.
            ClientService.Proxy.CustomServiceAsync<string>("GetOfficeMemberAndHalls", "", stateMember);
        }

        /// <summary>
        /// In this class it is called only from the LoadData reply. It takes no arguments and reads
        /// only JiHuaApp.Cache.MyHalls and JiHuaApp.Cache.MyMembers.
        /// </summary>
        void RefreshData()
        {
            // Rebuilds the rows from the cached halls, then from MyMembers. Each member's hall
            // fields are comma-joined, one entry per hall. Example: a user in halls 3 ("A") and 7
            // ("B") gets PlanHallIds "3,7", PlanHallNames "A,B" and two RefIDs in UserRefIds.
            // The rows go into a new list: the grid's binding keeps the current row of the list it
            // was bound to, and a bound list emptied in place would be rebound past its end.
            data = new List<Member>();
            // Collects the UserID of every member that got a row from a hall, so the MyMembers
            // pass below adds only users not seen yet.
            List<int> ids = new List<int>();
            foreach (PlanChannelHall hall in JiHuaApp.Cache.MyHalls)
            {
                // System halls are skipped for every user whose UserID is not 1.
                if (hall.PlanChannelHallType == PlanChannelHallType.SystemHall && JiHuaApp.Cache.UserID != 1) continue;
                // Each user reference in a hall is matched against the rows built so far with a
                // linear search by UserID.
                foreach (PlanChannelHallUserRef userRef in hall.UserRefs)
                {
                    bool isNew = true;
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (data[i].UserID == userRef.User.UserID)
                        {
                            data[i].PlanHallIds += "," + hall.PlanChannelHallID.ToString();
                            data[i].PlanHallNames += "," + hall.PlanChannelHallName;
                            data[i].UserRefIds += "," + userRef.RefID.ToString();
                            isNew = false;
                            // A user who appears in several halls has their id added more than
                            // once; duplicates have no effect, because the list is only tested
                            // with Contains.
                            ids.Add(data[i].UserID);
                            break;
                        }
                    }
                    // A member is only added from a hall the current user created. Once added,
                    // that member's later halls are appended whatever their creator.
                    if (isNew && hall.CreateUserID == JiHuaApp.Cache.UserID)
                    {
                        Member m = new Member();
                        m.UserID = userRef.User.UserID;
                        ids.Add(m.UserID);
                        m.UserName = userRef.User.UserName;
                        m.UserRefIds = userRef.RefID.ToString();
                        m.DisplayName = userRef.DisplayName;
                        m.PlanHallIds = hall.PlanChannelHallID.ToString();
                        m.PlanHallNames = hall.PlanChannelHallName;
                        data.Add(m);
                    }
                }
            }

            // Members from the server that are in no counted hall get a row with empty hall
            // fields, and their UserName is used as the display name.
            if (JiHuaApp.Cache.MyMembers != null)
            {
                // Example: if the halls produced rows for users 5 and 8, and MyMembers holds 5 and
                // 9, only user 9 gets a new row, and its hall columns stay empty.
                foreach (var user in JiHuaApp.Cache.MyMembers)
                {
                    if (!ids.Contains(user.UserID))
                    {
                        ids.Add(user.UserID);
                        Member m = new Member();
                        m.UserID = user.UserID;
                        ids.Add(m.UserID);
                        m.UserName = user.UserName;
                        m.UserRefIds = "";
                        m.DisplayName = m.UserName;
                        m.PlanHallIds = "";
                        m.PlanHallNames = "";
                        data.Add(m);
                    }
                }
            }
            // RefreshData can be reached from the request completion callback, so binding is
            // marshalled to the UI thread when needed.
            if (dtGrid.InvokeRequired)
            {
                // Invoke waits until the binding has finished on the UI thread before RefreshData
                // returns.
                dtGrid.Invoke(new GJAction(() =>
                {
                    // The grid lets go of the old list before it binds the rebuilt one.
                    dtGrid.DataSource = null;
                    dtGrid.DataSource = data;
                    checkNotP();
                }));
            }
            else
            {
                // Already on the UI thread, so the same three steps run directly.
                dtGrid.DataSource = null;
                dtGrid.DataSource = data;
                checkNotP();
            }
        }

        /// <summary>
        /// Runs after every bind. It does nothing for admins, juniors or any role other than leader
        /// and middle.
        /// </summary>
        private void checkNotP()
        {
            // isFirstLoad is cleared only inside the role branch. For leader or middle users the
            // lock-out runs once; for other roles the check repeats on each refresh.
            if (isFirstLoad)
            {
                if (JiHuaApp.Cache.UserType == "OfficeLeader" || JiHuaApp.Cache.UserType == "OfficeMiddle")
                {
                    // The return value is not used: for these roles ShowNotP always shows its
                    // message, and the lock-out below follows in any case.
                    ShowNotP();
                    if (lbEmptyRemind == null) lbEmptyRemind = new LabelEx();
                    // The notice text includes the client type name taken from the cache, so the
                    // wording matches the current client.
                    CommonHelper.SetNotPRemind(this, lbEmptyRemind, "您还不是该" + JiHuaApp.Cache.getClientTypeName() + "的成员，<br/>请向管理员申请加入后才能操作。");
                    // Disabling the whole control blocks every menu action and grid click for
                    // these roles.
                    this.Enabled = false;
                    isFirstLoad = false;
                }
            }
        }

        private void tmsRefrsh_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Collects the Member of every checked row and opens the message form for them after the
        /// send check.
        /// </summary>
        private void tsmSend_Click(object sender, EventArgs e)
        {
            if (ShowNotP()) return;
            List<Member> list = new List<Member>();
            foreach (DataGridViewRow dr in dtGrid.Rows)
            {
                // A row counts as selected only when its check value is non-null and casts to
                // true.
                if (dr.Cells[colCheck.Name].Value != null && (bool)dr.Cells[colCheck.Name].Value)
                {
                    // The row's bound Member is added as it is, without a null check.
                    var m = dr.DataBoundItem as Member;
                    list.Add(m);
                }
            }
            // An empty selection still opens the send form, with an empty list.
            using (var frm = new FormMessageSend(list))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.JiHua, AppMessType.ComToClient_Cooperation_Refresh, null, default(AppModuleEnum));
                    LoadData();
                }
            }
        }

        /// <summary>
        /// Sets colCheck cells in the grid. It does not go through the Member objects in the list.
        /// </summary>
        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            var list = dtGrid.DataSource as List<Member>;
            // Returns quietly when nothing is bound yet or the list is empty.
            if (list == null || list.Count == 0) return;
            for (int i = 0; i < list.Count; i++)
            {
                // Row index i is assumed to match list index i, which holds because users cannot
                // add rows. Cells[0] is colCheck, the first column added.
                dtGrid.Rows[i].Cells[0].Value = true;
            }
        }

        /// <summary>
        /// Clears every check with the same row-by-index walk as tsmSelectAll_Click.
        /// </summary>
        private void tsmClearSelect_Click(object sender, EventArgs e)
        {
            var list = dtGrid.DataSource as List<Member>;
            if (list == null || list.Count == 0) return;
            for (int i = 0; i < list.Count; i++)
            {
                dtGrid.Rows[i].Cells[0].Value = false;
            }

        }

        /// <summary>
        /// Only admins may add members; every other role sees the refusal message and nothing is
        /// sent.
        /// </summary>
        private void tsmAddMember_Click(object sender, EventArgs e)
        {
            if (JiHuaApp.Cache.UserType != "OfficeAdmin")
            {
                CommonHelper.ShowNotP("你不是该" + JiHuaApp.Cache.getClientTypeName() + "的管理员，不能添加新成员!");
                return;
            }
            // An empty hall list and a null member open the form for adding a new member.
            using (var frm = new FormAssignHalls(new List<int>(), null))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Hall data is reloaded quietly before members. Both requests are
                    // asynchronous, so their replies may arrive in either order.
                    LoadHallData();
                    LoadData();
                }
            }
        }

        /// <summary>
        /// isQ true runs without a progress dialog. The method does nothing when there is no room
        /// or its CreateUserID is not positive.
        /// </summary>
        public void LoadHallData(bool isQ = true)
        {
            if (IM.App.Room == null || IM.App.Room.CreateUserID <= 0) return;
            // Looks up the cached version for this room's halls, keyed by the room creator's id.
            var version = JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID, "RoomHalls", true);
            GJAction closeAction = null;
            if (!isQ) closeAction = CommonHelper.ShowProcessDialog("正在同步信息成员和大厅信息...");
            // Each call creates its own state object, which the handler compares by reference, as
            // in LoadData.
            var state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            // Attached to GetRoomPlanHallsRequestCompleted, not to the custom service event used
            // by the member requests.
            handler = delegate(object sender1, JiHuaHttpRequestResultEventArgs e1)
            {
                if (e1.State != state) return;
                ClientService.Proxy.GetRoomPlanHallsRequestCompleted -= handler;
                // The dialog exists only when isQ is false, so a quiet load has nothing to close.
                if (closeAction != null) CommonHelper.BeginInvoke(closeAction, true);
                if (CommonHelper.CheckHttpResult(e1))
                {
                    // The hall cache update and refresh message run through BeginInvoke, after the
                    // request handler has already unsubscribed.
                    CommonHelper.BeginInvoke(new GJAction(() =>
                    {
                        if (!CommonHelper.CheckHttpResult(e1)) return;
                        var list = e1.GetResult<List<PlanChannelHall>>();
                        // The returned halls are stored in the cache together with the version
                        // carried by the reply.
                        JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, list, e1.GetVersion());
                        // The refresh is sent to the IMCoreMain module by name, with no message
                        // type value set.
                        JiHuaApp.Cache.SendMessage(this, AppModuleEnum.IMCoreMain, default(AppMessType), "IMClientReceivePlanChannelHallListRefresh", default(AppModuleEnum));
                    }));
                }
            };
            ClientService.Proxy.GetRoomPlanHallsRequestCompleted += handler;
            // Sends "0" as the version when nothing is cached for this room.
            ClientService.Proxy.GetRoomPlanHallsAsync(state, version == null ? "0" : version.VersionValue);
        }

        /// <summary>
        /// Removes one checked member from the department. On success it reloads halls quietly and
        /// then members.
        /// </summary>
        private void tsmRemoveUser_Click(object sender, EventArgs e)
        {
            if (JiHuaApp.Cache.UserType != "OfficeAdmin")
            {
                CommonHelper.ShowNotP("你不是该" + JiHuaApp.Cache.getClientTypeName() + "的管理员，不能移除成员!");
                return;
            }
            List<Member> members = new List<Member>();
            string names = "";
            // Collects the checked rows and joins their user names with commas. The count checks
            // below then allow exactly one member.
            foreach (DataGridViewRow dr in dtGrid.Rows)
            {
                if (dr.Cells[colCheck.Name].Value != null && (bool)dr.Cells[colCheck.Name].Value)
                {
                    var m = dr.DataBoundItem as Member;
                    members.Add(m);
                    if (names != "") names += ",";
                    names += m.UserName;
                }
            }
            if (members.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请选成员！", 2000);
                return;
            }
            // Only one member can be removed or reassigned at a time; the later code reads only
            // members[0].
            if (members.Count > 1)
            {
                CommonHelper.ShowRemindMessage("一次只能操作一个成员！", 2000);
                return;
            }
            // An admin cannot remove their own account.
            if (members[0].UserID == JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage("不能移除自己！", 2000);
                return;
            }
            {
                // The User sent to the server has only its UserID set.
                var user = new User();
                user.UserID = members[0].UserID;
                var state = new object();
                EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
                handler = (sender1, e1) =>
                {
                    if (e1.State != state) return;
                    ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                    // This request shows no progress dialog; the reloads follow only when the
                    // result passes the check.
                    if (CommonHelper.CheckHttpResult(e1))
                    {
                        LoadHallData();
                        LoadData();
                    }
                };
                ClientService.Proxy.CustomServiceRequestCompleted += handler;
                ClientService.Proxy.CustomServiceAsync<User>("RemoveCooperationUser", user, state);
            }
        }

        /// <summary>
        /// Opens the hall assignment form for one checked member other than the current user. If
        /// the form returns OK, it reloads halls and then members.
        /// </summary>
        private void tsmAssign_Click(object sender, EventArgs e)
        {
            if (JiHuaApp.Cache.UserType != "OfficeAdmin")
            {
                CommonHelper.ShowNotP("你不是该" + JiHuaApp.Cache.getClientTypeName() + "的管理员，不能修改成员分配大厅!");
                return;
            }
            List<Member> members = new List<Member>();
            string names = "";
            foreach (DataGridViewRow dr in dtGrid.Rows)
            {
                if (dr.Cells[colCheck.Name].Value != null && (bool)dr.Cells[colCheck.Name].Value)
                {
                    var m = dr.DataBoundItem as Member;
                    members.Add(m);
                    if (names != "") names += ",";
                    names += m.UserName;
                }
            }
            if (members.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请选成员！", 2000);
                return;
            }
            if (members.Count > 1)
            {
                CommonHelper.ShowRemindMessage("一次只能操作一个成员！", 2000);
                return;
            }
            if (members[0].UserID == JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage("不能对自己进行此操作！", 2000);
                return;
            }
            // Passes the member's current halls to the form, e.g. "3,7" becomes [3, 7].
            var hallids = members[0].PlanHallIds.ToList<int>(',');
            // Passing the Member opens the form for an existing member, unlike the null passed
            // when adding one.
            using (var frm = new FormAssignHalls(hallids, members[0]))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    LoadHallData();
                    LoadData();
                }
            }
        }

        /// <summary>
        /// Sends a request to clear the hall assignments of one checked member other than the
        /// current user, then reloads on success.
        /// </summary>
        private void tsmRemoveAssign_Click(object sender, EventArgs e)
        {
            if (JiHuaApp.Cache.UserType != "OfficeAdmin")
            {
                CommonHelper.ShowNotP("你不是该" + JiHuaApp.Cache.getClientTypeName() + "的管理员，不能取消成员的大厅管理!");
                return;
            }
            List<Member> members = new List<Member>();
            string names = "";
            foreach (DataGridViewRow dr in dtGrid.Rows)
            {
                if (dr.Cells[colCheck.Name].Value != null && (bool)dr.Cells[colCheck.Name].Value)
                {
                    var m = dr.DataBoundItem as Member;
                    members.Add(m);
                    if (names != "") names += ",";
                    names += m.UserName;
                }
            }
            if (members.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请选成员！", 2000);
                return;
            }
            if (members.Count > 1)
            {
                CommonHelper.ShowRemindMessage("一次只能操作一个成员！", 2000);
                return;
            }
            if (members[0].UserID == JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage("不能对自己进行此操作！", 2000);
                return;
            }
            var state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) return;
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                if (CommonHelper.CheckHttpResult(e1))
                {
                    LoadHallData();
                    LoadData();
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // Only the user id is sent; no hall list goes with the request.
            ClientService.Proxy.CustomServiceAsync<int>("RemoveHallAssign", members[0].UserID, state);
        }

        /// <summary>
        /// Disposes the components container when there is one, then lets the base class dispose
        /// the control and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls, adds the grid columns in the order colCheck, colUserName,
        /// colDisplayName, colHallName, colProcess, and wires each menu item's Click handler.
        /// colCheck must stay first, because tsmSelectAll_Click and tsmClearSelect_Click write to
        /// Cells[0]. colCheck binds to IsCheck and colHallName to the comma-joined PlanHallNames.
        /// colProcess has no bound property, and its label is drawn by dtGrid_CellContentPaint.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCMemberManager));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pageControl = new Norlanex.Suit.Controls.PageControlEx();
            this.operateButton = new Norlanex.Suit.Controls.OperateButtonEx();
            this.operateButtonEx1 = new Norlanex.Suit.Controls.OperateButtonEx();
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHallName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProcess = new System.Windows.Forms.DataGridViewButtonColumn();
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmClearSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAddMember = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAssign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveAssign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRefrsh = new System.Windows.Forms.ToolStripMenuItem();
            this.ucStageSearchBar1 = new Norlanex.JiHua.Common.UcStageSearchBar();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageControl
            // 
            this.pageControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pageControl.BackColor1 = System.Drawing.Color.Transparent;
            this.pageControl.BackColor2 = System.Drawing.Color.Transparent;
            this.pageControl.Location = new System.Drawing.Point(1500, 923);
            this.pageControl.MaxShowPageButtonCount = 10;
            this.pageControl.Name = "pageControl";
            this.pageControl.OnePageCount = 50;
            this.pageControl.PageForeColor = System.Drawing.Color.FromArgb(191, 191, 191);
            this.pageControl.RightSpace = 20;
            this.pageControl.Size = new System.Drawing.Size(333, 45);
            this.pageControl.TabIndex = 12;
            // 
            // operateButton
            // 
            this.operateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.operateButton.BackColor = System.Drawing.Color.Transparent;
            this.operateButton.BackgroundColor1 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundColor2 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundColor3 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("operateButton.BackgroundImage")));
            this.operateButton.BorderColor = System.Drawing.Color.Empty;
            this.operateButton.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.operateButton.FixedWidth = 0;
            this.operateButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.operateButton.IsHasFixedWidth = false;
            this.operateButton.IsPaintByControl = false;
            this.operateButton.IsVertical = true;
            this.operateButton.Location = new System.Drawing.Point(1500, 39);
            this.operateButton.Name = "operateButton";
            this.operateButton.Radius = 0;
            this.operateButton.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.operateButton.Size = new System.Drawing.Size(313, 45);
            this.operateButton.TabIndex = 11;
            // 
            // operateButtonEx1
            // 
            this.operateButtonEx1.BackColor = System.Drawing.Color.Transparent;
            this.operateButtonEx1.BackgroundColor1 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BackgroundColor2 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BackgroundColor3 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BorderColor = System.Drawing.Color.Empty;
            this.operateButtonEx1.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.operateButtonEx1.FixedWidth = 0;
            this.operateButtonEx1.InnerBorderColor = System.Drawing.Color.Empty;
            this.operateButtonEx1.IsHasFixedWidth = false;
            this.operateButtonEx1.IsPaintByControl = false;
            this.operateButtonEx1.IsVertical = true;
            this.operateButtonEx1.Location = new System.Drawing.Point(0, 0);
            this.operateButtonEx1.Name = "operateButtonEx1";
            this.operateButtonEx1.Radius = 0;
            this.operateButtonEx1.Size = new System.Drawing.Size(200, 45);
            this.operateButtonEx1.TabIndex = 0;
            // 
            // dtGrid
            // 
            this.dtGrid.AllowUserToAddRows = false;
            this.dtGrid.AllowUserToDeleteRows = false;
            this.dtGrid.AllowUserToResizeRows = false;
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtGrid.CellBorderColor = System.Drawing.Color.FromArgb(220, 220, 220);
            this.dtGrid.ColumnHeadersHeight = 30;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colUserName,
            this.colDisplayName,
            this.colHallName,
            this.colProcess});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = true;
            this.dtGrid.Location = new System.Drawing.Point(0, 32);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.RowHeadersWidth = 60;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(946, 492);
            this.dtGrid.TabIndex = 39;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(210, 210, 210);
            // 
            // colCheck
            // 
            this.colCheck.DataPropertyName = "IsCheck";
            this.colCheck.FalseValue = "";
            this.colCheck.HeaderText = "选择";
            this.colCheck.Name = "colCheck";
            this.colCheck.TrueValue = "";
            this.colCheck.Width = 40;
            // 
            // colUserName
            // 
            this.colUserName.DataPropertyName = "UserName";
            this.colUserName.HeaderText = "用户帐号";
            this.colUserName.Name = "colUserName";
            this.colUserName.ReadOnly = true;
            this.colUserName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colDisplayName
            // 
            this.colDisplayName.DataPropertyName = "DisplayName";
            this.colDisplayName.HeaderText = "显示名称";
            this.colDisplayName.Name = "colDisplayName";
            this.colDisplayName.ReadOnly = true;
            // 
            // colHallName
            // 
            this.colHallName.DataPropertyName = "PlanHallNames";
            this.colHallName.HeaderText = "管理的大厅";
            this.colHallName.Name = "colHallName";
            this.colHallName.ReadOnly = true;
            this.colHallName.Width = 350;
            // 
            // colProcess
            // 
            this.colProcess.HeaderText = "操作";
            this.colProcess.Name = "colProcess";
            this.colProcess.ReadOnly = true;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll,
            this.tsmClearSelect,
            this.tsmAddMember,
            this.tsmRemoveUser,
            this.tsmAssign,
            this.tsmRemoveAssign,
            this.tsmSend,
            this.tsmRefrsh});
            this.menuStrip.Location = new System.Drawing.Point(0, 4);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(504, 25);
            this.menuStrip.TabIndex = 40;
            this.menuStrip.Text = "menuStrip1";
            // 
            // tsmSelectAll
            // 
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Size = new System.Drawing.Size(44, 21);
            this.tsmSelectAll.Text = "全选";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // tsmClearSelect
            // 
            this.tsmClearSelect.Name = "tsmClearSelect";
            this.tsmClearSelect.Size = new System.Drawing.Size(44, 21);
            this.tsmClearSelect.Text = "清空";
            this.tsmClearSelect.Click += new System.EventHandler(this.tsmClearSelect_Click);
            // 
            // tsmAddMember
            // 
            this.tsmAddMember.Name = "tsmAddMember";
            this.tsmAddMember.Size = new System.Drawing.Size(68, 21);
            this.tsmAddMember.Text = "添加成员";
            this.tsmAddMember.Click += new System.EventHandler(this.tsmAddMember_Click);
            // 
            // tsmRemoveUser
            // 
            this.tsmRemoveUser.Name = "tsmRemoveUser";
            this.tsmRemoveUser.Size = new System.Drawing.Size(68, 21);
            this.tsmRemoveUser.Text = "移除成员";
            this.tsmRemoveUser.Click += new System.EventHandler(this.tsmRemoveUser_Click);
            // 
            // tsmAssign
            // 
            this.tsmAssign.Name = "tsmAssign";
            this.tsmAssign.Size = new System.Drawing.Size(80, 21);
            this.tsmAssign.Text = "分配大厅";
            this.tsmAssign.Click += new System.EventHandler(this.tsmAssign_Click);
            // 
            // tsmRemoveAssign
            // 
            this.tsmRemoveAssign.Name = "tsmRemoveAssign";
            this.tsmRemoveAssign.Size = new System.Drawing.Size(80, 21);
            this.tsmRemoveAssign.Text = "取消大厅管理";
            this.tsmRemoveAssign.Click += new System.EventHandler(this.tsmRemoveAssign_Click);
            // 
            // tsmSend
            // 
            this.tsmSend.Name = "tsmSend";
            this.tsmSend.Size = new System.Drawing.Size(68, 21);
            this.tsmSend.Text = "发送消息";
            this.tsmSend.Click += new System.EventHandler(this.tsmSend_Click);
            // 
            // tsmRefrsh
            // 
            this.tsmRefrsh.Name = "tsmRefrsh";
            this.tsmRefrsh.Size = new System.Drawing.Size(44, 21);
            this.tsmRefrsh.Text = "刷新";
            this.tsmRefrsh.Click += new System.EventHandler(this.tmsRefrsh_Click);
            // 
            // ucStageSearchBar1
            // 
            this.ucStageSearchBar1.BackColor = System.Drawing.Color.Transparent;
            this.ucStageSearchBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucStageSearchBar1.Location = new System.Drawing.Point(0, 0);
            this.ucStageSearchBar1.Name = "ucStageSearchBar1";
            this.ucStageSearchBar1.Parent = null;
            this.ucStageSearchBar1.Size = new System.Drawing.Size(761, 40);
            this.ucStageSearchBar1.TabIndex = 0;
            // 
            // UCMemberManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.pageControl);
            this.Controls.Add(this.operateButton);
            this.Name = "UCMemberManager";
            this.Size = new System.Drawing.Size(1020, 585);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

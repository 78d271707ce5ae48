/*
 * A WinForms user control that shows the user's chat-room application records as HallApply rows in
 * a grid and lets the user refresh them, delete pending ones or accept invitations. Every server
 * call follows one pattern: open a progress dialog, subscribe a one-shot handler to the shared
 * CustomServiceRequestCompleted event keyed on a fresh state object, send the request, then close
 * the dialog and rebind the grid through CommonHelper.BeginInvoke. Each reply carries a full
 * HallApply list that replaces the grid's DataSource. JiHuaApp.Cache.UserType decides which column
 * and menu items exist and whether a timer reloads the list.
 */
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Controls.PaintItems;
using Norlanex.Suit.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.CpCommon
{
    public class UCApplyRecord : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Norlanex.Suit.Controls.OperateButtonEx operateButtonEx1;
        private Norlanex.Suit.Controls.OperateButtonEx operateButton;
        private Norlanex.Suit.Controls.PageControlEx pageControl;
        private Norlanex.JiHua.Common.UcStageSearchBar ucStageSearchBar1;
        private Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx dtGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRemark;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCreateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colState;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUpdateTime;
        private System.Windows.Forms.DataGridViewButtonColumn colProcess;
        private Norlanex.Suit.Controls.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmAdd;
        private System.Windows.Forms.ToolStripMenuItem tmsRefrsh;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        /// <summary>
        /// Created only for user type "H" and null otherwise, which is why Dispose tests it before
        /// disposing.
        /// </summary>
        private System.Threading.Timer refreshTimer;

        public UCApplyRecord()
        {
            InitializeComponent();
            // These styles apply to the user control itself. The grid's accept cells are drawn
            // separately by the paint handler attached below.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
            // For user type "C" the accept column is removed, so the click handler's column test
            // never matches for these users.
            if (JiHuaApp.Cache.UserType == "C")
            {
                dtGrid.Columns.Remove(colProcess);
            }
            // Delete is hidden by default and shown only for user type "H", who also loses the
            // apply entry.
            tsmDelete.Visible = false;
            // Both handlers compare the clicked or painted column to colProcess by reference, so
            // they still work after that column has been removed.
            dtGrid.CellMouseClick += dtGrid_CellMouseClick;

            dtGrid.CellContentPaint += dtGrid_CellContentPaint;
            // The list is loaded once on construction. Only user type "H" gets the periodic
            // refresh.
            LoadData();
            if (JiHuaApp.Cache.UserType == "H")
            {
                tsmAdd.Visible = false;
                tsmDelete.Visible = true;
                // The callback ignores its argument and calls LoadData, which changes the grid
                // only through CommonHelper.BeginInvoke.
                System.Threading.TimerCallback cb = (sender) =>
                {
                    if (JiHuaApp.Cache.IsUserLostSession)
                        return;
                    LoadData();
                };
                // System.Threading.Timer fires on a thread-pool thread, first after 30 seconds and
                // then every 30 seconds. Ticks are skipped while the session is lost.
                refreshTimer = new System.Threading.Timer(cb, null, 30000, 30000);
            }
        }

        /// <summary>
        /// The header row and header column report index -1, so the test below skips them. A click
        /// on the accept column sends SERVICE_SYSTEM with the record's ApplyID and rebinds the grid
        /// to the list the server returns.
        /// </summary>
        void dtGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && dtGrid.Columns[e.ColumnIndex] == colProcess)
            {
                // The as-cast yields null when the row is not bound to a HallApply, and the click
                // is then ignored.
                HallApply apply = dtGrid.Rows[e.RowIndex].DataBoundItem as HallApply;
                // The same state and creator checks decide whether the paint handler draws the
                // accept button, so a click only acts where a button is shown.
                if (apply != null && apply.ApplyState == "S" && apply.CreateUserID != JiHuaApp.Cache.UserID)
                {
                    //接受邀请则如果超过用户可建立的最大计划数，则提示要去购买
                    int maxPlan;
                    // ServiceState is read as the number of rooms the user may join. A negative
                    // value is treated as 0, so every accept is refused.
                    maxPlan = int.Parse(JiHuaApp.Cache.UserInfo.ServiceState);
                    if (maxPlan < 0)
                    {
                        maxPlan = 0;
                    }
                    // With a limit of 3 and 3 entries in MyMembers, the accept is refused before
                    // any request is sent.
                    if (JiHuaApp.Cache.MyMembers.Count >= maxPlan)
                    {
                        CommonHelper.ShowNotP(string.Format("对不起，您最大只能加入{0}个聊天室，如需加入更多的聊天室，请购买聊天室。", maxPlan), false);
                        return;
                    }

                    // ShowProcessDialog returns the action that closes the dialog. The completion
                    // handler posts it, so the dialog stays open until the reply arrives.
                    GJAction closeAction = CommonHelper.ShowProcessDialog("正在接受邀请，请稍候...", false);
                    // Tokens are compared by reference, so each request needs its own new object
                    // instance.
                    object state = new object();
                    EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
                    // The reply to accepting an invitation is a fresh list of records, which
                    // replaces the grid contents.
                    handler = (sender1, e1) =>
                        {
                            // CustomServiceRequestCompleted is shared by every request, so each
                            // call passes its own fresh state object and the handler ignores
                            // completions that carry any other token.
                            if (e1.State != state)
                                return;
                            // The handler unsubscribes itself on its first matching completion, so
                            // it runs once per request. It was declared as null first so the
                            // lambda can refer to itself here.
                            ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                            // The dialog is closed before the result is checked, so it also closes
                            // when the request fails.
                            CommonHelper.BeginInvoke(closeAction);
                            // When the check fails the grid keeps its old rows.
                            if (CommonHelper.CheckHttpResult(e1))
                            {
                                GJAction action = () =>
                                {
                                    List<HallApply> applys = e1.GetResult<List<HallApply>>();
                                    // Unlike the other reply paths, this one binds the returned
                                    // List directly rather than copying it into a BindingList.
                                    dtGrid.DataSource = applys;
                                };
                                CommonHelper.BeginInvoke(action);
                            }
                        };
                    // The handler is subscribed before the request is sent, so a completion that
                    // arrives at once is not missed.
                    ClientService.Proxy.CustomServiceRequestCompleted += handler;
                    ClientService.Proxy.CustomServiceAsync(IMEntity.SERVICE_SYSTEM, apply.ApplyID, state);
                }
            }
        }

        /// <summary>
        /// Takes over drawing of every cell in the accept column. It draws a green button with the
        /// accept caption only when the user-type, state and creator checks pass.
        /// </summary>
        void dtGrid_CellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallApply apply = dtGrid.Rows[e.RowIndex].DataBoundItem as HallApply;
                // Rows with no HallApply behind them fall back to default drawing.
                if (apply == null)
                    return;
                // Every cell in the accept column is marked handled, so the stock button is never
                // drawn. A custom button is drawn only for user type "H" on a record in state "S"
                // that another user created.
                if (dtGrid.Columns[e.ColumnIndex] == colProcess)
                {
                    if (JiHuaApp.Cache.UserType == "H" && apply.ApplyState == "S" && apply.CreateUserID != JiHuaApp.Cache.UserID)
                    {
                        // The button is inset 10 px on each side and 3 px top and bottom, so a
                        // 120×26 cell gives a 100×20 button.
                        Rectangle rect = new Rectangle(e.CellBounds.X + 10, e.CellBounds.Y + 3, e.CellBounds.Width - 20, e.CellBounds.Height - 6);
                        // The hover look depends on whether the cursor is inside this cell at
                        // paint time.
                        ControlMouseState state = e.CellBounds.Contains(dtGrid.PointToClient(MousePosition)) ? ControlMouseState.PointAnimation : ControlMouseState.Normal;
                        // The button's hover state, its rectangle and the control's Enabled flag
                        // are passed to the shared button painter.
                        PaintBackgroundArgs<ControlStateBrushHandlerBase> args = new PaintBackgroundArgs<ControlStateBrushHandlerBase>(state, rect, e.Graphics, 6, Color.Green, this.Enabled, false, 0);
                        PaintBackgroundHelper.PaintButtonBackground(args);
                        // The caption is centred in the full cell bounds, not in the inset button
                        // rectangle. A caption too long for the cell is cut off with an ellipsis.
                        TextRenderer.DrawText(e.Graphics, "接受邀请加入", e.CellStyle.Font, e.CellBounds, Color.White, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        e.Handled = true;
                    }
                    else
                    {
                        // Marking the cell handled without drawing anything stops the stock grid
                        // button from appearing.
                        e.Handled = true;
                    }

                }
            }
        }

        /// <summary>
        /// The caller's list is copied into a BindingList, and the grid is bound to it through
        /// CommonHelper.BeginInvoke.
        /// </summary>
        public void SetData(List<HallApply> applys)
        {
            // The copy is made inside the posted action, so it reads the caller's list when the UI
            // thread runs the action, not when SetData is called. The list must not be null,
            // because the foreach would throw.
            GJAction action = () =>
            {
                BindingList<HallApply> bindList = new BindingList<HallApply>();
                foreach (HallApply item in applys)
                {
                    bindList.Add(item);
                }
                dtGrid.DataSource = bindList;
            };
            CommonHelper.BeginInvoke(action);
        }

        /// <summary>
        /// The request sends no argument. The reply replaces the whole grid contents.
        /// </summary>
        public void LoadData()
        {
            // Each call opens its own progress dialog and its own request, so overlapping calls
            // from the menu and the timer are handled separately by their tokens.
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在加载申请记录，请稍候...", false);
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
                {
                    if (e1.State != state)
                        return;
                    ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                    CommonHelper.BeginInvoke(closeAction);
                    // The grid is only rebound when CheckHttpResult passes. Otherwise the old rows
                    // stay.
                    if (CommonHelper.CheckHttpResult(e1))
                    {
                        GJAction action = () =>
                        {
                            List<HallApply> applys = e1.GetResult<List<HallApply>>();
                            // Each reply is copied into a new BindingList, so the grid never holds
                            // the list object from the reply.
                            BindingList<HallApply> bindList = new BindingList<HallApply>();
                            foreach (HallApply item in applys)
                            {
                                bindList.Add(item);
                            }
                            dtGrid.DataSource = bindList;

                        };
                        CommonHelper.BeginInvoke(action);
                    }
                };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // The type argument is written out because a bare null argument gives the compiler no
            // type to infer.
            ClientService.Proxy.CustomServiceAsync<string>(IMEntity.SERVICE_GET_MYAPPLY, null, state);
        }

        private void tsmAdd_Click(object sender, EventArgs e)
        {
            // The search dialog is modal and is disposed when it closes. The record list is not
            // reloaded afterwards, so new applications appear only after a refresh or a timer
            // tick.
            using (FormHallSearch form = new FormHallSearch())
            {
                form.ShowDialog();
            }
        }

        private void tmsRefrsh_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// The reply to a delete is the updated list, which is rebound in place of the old rows.
        /// </summary>
        private void tsmDelete_Click(object sender, EventArgs e)
        {
            // With FullRowSelect, selecting any cell selects its whole row, so SelectedRows
            // reflects what the user highlighted.
            if (dtGrid.SelectedRows == null || dtGrid.SelectedRows.Count == 0)
            {
                CommonHelper.ShowRemindMessage("请先选择要删除的项！", 2000);
                return;
            }
            List<string> list = new List<string>();
            // If any selected record is not in state "S", nothing is deleted.
            foreach (DataGridViewRow row in dtGrid.SelectedRows)
            {
                var apply = row.DataBoundItem as HallApply;
                if (apply.ApplyState != "S")
                {
                    CommonHelper.ShowRemindMessage("只有待审核的申请可以删除,请重新选择！", 2000);
                    return;
                }
                // IDs are collected as strings so they can be joined into the single request
                // argument below.
                list.Add(apply.ApplyID.ToString());
            }
            if (list.Count == 0)
            {
                CommonHelper.ShowRemindMessage("没有要删除的项，请重试！", 2000);
                return;
            }
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在删除，请稍候...", false);
            // The delete reply uses the same state-token and self-unsubscribe pattern as LoadData.
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state)
                    return;
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                CommonHelper.BeginInvoke(closeAction);
                // On failure the dialog still closes and the deleted rows stay in the grid.
                if (CommonHelper.CheckHttpResult(e1))
                {
                    GJAction action = () =>
                    {
                        List<HallApply> applys = e1.GetResult<List<HallApply>>();
                        BindingList<HallApply> bindList = new BindingList<HallApply>();
                        foreach (HallApply item in applys)
                        {
                            bindList.Add(item);
                        }
                        dtGrid.DataSource = bindList;

                    };
                    CommonHelper.BeginInvoke(action);
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // The selected IDs are sent as one comma-joined string, for example "12,15".
            ClientService.Proxy.CustomServiceAsync(IMEntity.SERVICE_DELETEAPPLY, string.Join<string>(",", list.ToArray()), state);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposing the timer stops further scheduled ticks, so no new reloads are started for
            // the disposed control.
            if (disposing && refreshTimer != null) refreshTimer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and the five grid columns. Four columns are bound through
        /// DataPropertyName to HallApply properties. colProcess has no binding, so its cells show
        /// only what the paint handler draws.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::NorlaNex.Suit.IM.CpCommon.UCApplyRecord));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pageControl = new Norlanex.Suit.Controls.PageControlEx();
            this.operateButton = new Norlanex.Suit.Controls.OperateButtonEx();
            this.operateButtonEx1 = new Norlanex.Suit.Controls.OperateButtonEx();
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.colRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProcess = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ucStageSearchBar1 = new Norlanex.JiHua.Common.UcStageSearchBar();
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsRefrsh = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageControl
            // 
            this.pageControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pageControl.BackColor1 = System.Drawing.Color.Transparent;
            this.pageControl.BackColor2 = System.Drawing.Color.Transparent;
            this.pageControl.Location = new System.Drawing.Point(1426, 862);
            this.pageControl.MaxShowPageButtonCount = 10;
            this.pageControl.Name = "pageControl";
            this.pageControl.OnePageCount = 50;
            this.pageControl.PageForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(191)))));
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
            this.operateButton.Location = new System.Drawing.Point(1426, 39);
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
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtGrid.CellBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.dtGrid.ColumnHeadersHeight = 30;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRemark,
            this.colCreateTime,
            this.colState,
            this.colUpdateTime,
            this.colProcess});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = true;
            this.dtGrid.Location = new System.Drawing.Point(0, 32);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersWidth = 60;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(946, 492);
            this.dtGrid.TabIndex = 39;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            // 
            // colRemark
            // 
            this.colRemark.DataPropertyName = "Remark";
            this.colRemark.HeaderText = "邀请信息";
            this.colRemark.Name = "colRemark";
            this.colRemark.ReadOnly = true;
            this.colRemark.Width = 350;
            // 
            // colCreateTime
            // 
            this.colCreateTime.DataPropertyName = "CreateTime";
            this.colCreateTime.HeaderText = "申请时间";
            this.colCreateTime.Name = "colCreateTime";
            this.colCreateTime.ReadOnly = true;
            this.colCreateTime.Width = 120;
            // 
            // colState
            // 
            this.colState.DataPropertyName = "ApplyStateName";
            this.colState.HeaderText = "当前状态";
            this.colState.Name = "colState";
            this.colState.ReadOnly = true;
            // 
            // colUpdateTime
            // 
            this.colUpdateTime.DataPropertyName = "UpdateTime";
            this.colUpdateTime.HeaderText = "处理时间";
            this.colUpdateTime.Name = "colUpdateTime";
            this.colUpdateTime.ReadOnly = true;
            // 
            // colProcess
            // 
            this.colProcess.HeaderText = "操作";
            this.colProcess.Name = "colProcess";
            this.colProcess.ReadOnly = true;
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
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAdd,
            this.tmsRefrsh,
            this.tsmDelete});
            this.menuStrip.Location = new System.Drawing.Point(0, 4);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(292, 25);
            this.menuStrip.TabIndex = 40;
            this.menuStrip.Text = "menuStripEx1";
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(104, 21);
            this.tsmAdd.Text = "申请加入聊天室";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tmsRefrsh
            // 
            this.tmsRefrsh.Name = "tmsRefrsh";
            this.tmsRefrsh.Size = new System.Drawing.Size(44, 21);
            this.tmsRefrsh.Text = "刷新";
            this.tmsRefrsh.Click += new System.EventHandler(this.tmsRefrsh_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(44, 21);
            this.tsmDelete.Text = "删除";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // UCApplyRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.pageControl);
            this.Controls.Add(this.operateButton);
            this.Name = "UCApplyRecord";
            this.Size = new System.Drawing.Size(946, 524);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

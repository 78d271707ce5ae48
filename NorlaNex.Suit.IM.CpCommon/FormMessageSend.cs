/*
 * Lets the current user pick recipients from a grid and send them one titled message. On
 * construction the grid is filled from the cached halls and contacts, with a user found in several
 * halls merged into one row; an optional list of users can be ticked in advance. Ticks come from
 * cell clicks or the select-all box, and both write the check column bound to IsCheck. On send,
 * the ticked rows are collected and the inputs checked. A session holding one message and a user
 * ref per recipient, plus the sender, is then posted asynchronously, and a one-shot completion
 * handler matched by a state object re-enables the form and closes it with OK on success.
 */
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.Model;
using Norlanex.Lottery.Entity;
using Norlanex.Lottery.Module;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Core;
using Norlanex.Suit.Resources;
using Norlanex.Suit.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 消息发送
    /// </summary>
    public class FormMessageSend : FormEx
    {
        /// <summary>
        /// 用户集合
        /// </summary>
        private BindingList<Member> data;

        /// <summary>
        /// Container for the labels created with it in InitializeComponent; Dispose releases it.
        /// </summary>
        private IContainer components;
        private PanelEx panelConent;
        private RichTextBoxEx rtxtMessage;
        private LabelEx lbMassgeTitle;
        private LabelEx lbMemberTitle;
        private PanelEx panelHallMember;
        private ButtonEx btnSend;
        private DataGridViewEx dtGrid;
        private LabelEx lbRemind;
        private TextBoxEx txtSessionName;
        private LabelEx lbHfmingc;
        private CheckBoxEx chkCheckAll;
        private DataGridViewCheckBoxColumn colCheck;
        private DataGridViewTextBoxColumn colMember;

        /// <summary>
        /// 初始化类<see cref="FormMessageSend"/>.
        /// </summary>
        public FormMessageSend()
        {
            // Created before InitializeComponent and RefreshData, which fill it and bind the grid to
            // it.
            this.data = new BindingList<Member>();

            // Builds the controls and columns; it must run before the handler wiring below, since
            // dtGrid is null until then.
            this.InitializeComponent();

            this.Icon = ImageReader.AppIcon;

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                          ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // UpdateStyles makes the styles set just above take effect on the already created
            // form.
            this.UpdateStyles();

            this.DoubleBuffered = true;

            this.dtGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dtGrid_CellMouseClick);
            this.dtGrid.CellContentPaint += new EventCellContentPaintHandler(this.dtGrid_CellContentPaint);
            // Wired here rather than in InitializeComponent; this handler toggles the tick on any
            // click inside the check column.
            this.dtGrid.CellClick += new DataGridViewCellEventHandler(this.dtGrid_CellClick);

            // Runs last, once the grid exists, so the rebind at its end has a grid to target.
            this.RefreshData();
        }

        void dtGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report index -1, so they are ignored.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // Only check-column cells toggle; a click on the member name leaves the tick as it
                // is.
                if (this.dtGrid.Columns[e.ColumnIndex] == this.colCheck)
                {
                    // EditedFormattedValue includes a pending edit, so the click flips the box the
                    // user currently sees.
                    if (this.dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue.ToString() == "True")
                    {
                        // The cell is bound to IsCheck, so setting Value here also carries the new
                        // state to the row's Member.
                        this.dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                    }
                    else
                    {
                        this.dtGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = true;
                    }
                }
            }
        }

        /// <summary>
        /// 初始化类<see cref="FormMessageSend"/>.
        /// </summary>
        /// <param name="initCheckedUsers">The init checked users.</param>
        public FormMessageSend(List<Member> initCheckedUsers)
            : this()
        {
            // 像checkbox集合添加预先选择的，用户
            IMCpCommonHelper.UpdateMemberCheckedInfo(this.data, initCheckedUsers);

            // 刷新显示
            this.dtGrid.DataSource = null;
            // Rebinding after UpdateMemberCheckedInfo makes the pre-ticked users show as checked.
            this.dtGrid.DataSource = this.data;
        }

        /// <summary>
        /// 获取HallMember
        /// </summary>
        private void RefreshData()
        {
            // Cleared first so a repeated call rebuilds the list instead of appending to it.
            this.data.Clear();
            // 添加UserId，用来鉴别是否重复的user
            List<int> userIds = new List<int>();

            // userIds records each user already listed so the contact pass below can skip them; it
            // may hold an id more than once, which Contains tolerates because only membership
            // matters.
            foreach (PlanChannelHall hall in JiHuaApp.Cache.MyHalls)
            {
                // System halls are only listed when the current user ID is 1.
                if (hall.PlanChannelHallType != PlanChannelHallType.SystemHall || JiHuaApp.Cache.UserID == 1)
                {
                    // 列出ref里的用户
                    foreach (PlanChannelHallUserRef hallUserRef in hall.UserRefs)
                    {
                        // 合并
                        bool isAddNew = true;
                        // A user in several halls becomes one row; hall ids, hall names and ref
                        // ids are joined with commas, e.g. halls 3 and 7 give PlanHallIds "3,7".
                        for (int i = 0; i < this.data.Count; i++)
                        {
                            // Each ref scans every row built so far, and the break below stops at
                            // the first match, so a UserID never gets a second row.
                            if (this.data[i].UserID == hallUserRef.User.UserID)
                            {
                                // Hall信息
                                data[i].PlanHallIds += "," + hall.PlanChannelHallID.ToString();
                                data[i].PlanHallNames += "," + hall.PlanChannelHallName;

                                // RefId的信息
                                data[i].UserRefIds += "," + hallUserRef.RefID.ToString();

                                // Prevents the new-row branch below from adding this user again.
                                isAddNew = false;
                                userIds.Add(this.data[i].UserID);
                                break;
                            }
                        }

                        if (isAddNew)
                        {
                            // 加几
                            Member member = new Member();
                            // The first hall seen for a user sets the starting values that later
                            // halls extend; DisplayName comes from that first hall's ref and is
                            // not changed by later halls.
                            member.UserID = hallUserRef.User.UserID;
                            userIds.Add(member.UserID);
                            member.UserName = hallUserRef.User.UserName;
                            member.UserRefIds = hallUserRef.RefID.ToString();
                            member.DisplayName = hallUserRef.DisplayName;
                            member.PlanHallIds = hall.PlanChannelHallID.ToString();
                            member.PlanHallNames = hall.PlanChannelHallName;
                            this.data.Add(member);
                        }
                    }
                }
            }

            // Contacts are optional; those not already listed from a hall are appended with empty
            // hall and ref fields.
            if (JiHuaApp.Cache.MyMembers != null)
            {
                foreach (User user in JiHuaApp.Cache.MyMembers)
                {
                    if (!userIds.Contains(user.UserID)) //过滤重复的user
                    {
                        // 添加UserId，用来鉴别是否重复的user
                        userIds.Add(user.UserID);

                        // 加几
                        Member member = new Member();
                        member.UserID = user.UserID;
                        userIds.Add(member.UserID);
                        member.UserName = user.UserName;
                        // A contact-only row has empty ref and hall fields, so no hall data
                        // travels with it.
                        member.UserRefIds = string.Empty;
                        // Contacts carry no hall display name, so the user name is shown in the
                        // grid instead.
                        member.DisplayName = member.UserName;
                        member.PlanHallIds = string.Empty;
                        member.PlanHallNames = string.Empty;
                        this.data.Add(member);
                    }
                }
            }

            // RefreshData may be called off the UI thread, so rebinding is marshalled to the grid's
            // thread.
            if (this.dtGrid.InvokeRequired)
            {
                // Invoke blocks this thread until the UI thread has run the rebind, so the method
                // returns with the grid already showing the new list.
                this.dtGrid.Invoke((MethodInvoker)delegate
                {
                    // The list object is the same, so the source is cleared first to force the
                    // grid to rebind.
                    this.dtGrid.DataSource = null;
                    this.dtGrid.DataSource = this.data;
                });
            }
            else
            {
                // 刷新显示
                this.dtGrid.DataSource = null;
                this.dtGrid.DataSource = this.data;
            }
        }

        private void dtGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void dtGrid_CellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // Collects the ticked users in grid row order; that order is kept in the session's
            // user refs below.
            List<int> checkedUserIds = new List<int>();

            string checkUserName = "";
            foreach (DataGridViewRow row in this.dtGrid.Rows)
            {
                // An untouched check cell can hold null, which counts as unticked.
                if (row.Cells[this.colCheck.Name].Value != null && (bool)row.Cells[this.colCheck.Name].Value)
                {
                    // DataBoundItem returns the Member behind the row, since the grid's source is
                    // the data list.
                    Member member = row.DataBoundItem as Member;

                    checkedUserIds.Add(member.UserID);

                    if (checkUserName != "")
                    {
                        checkUserName += "，";
                    }
                    checkUserName += member.UserName;
                }
            }

            // Checks run in order: recipients, then title of at most 50, then message of at most
            // 500; the first failure stops the send.
            if (checkedUserIds.Count == 0)
            {
                // Shown in the status label, and the method returns before any request is built.
                this.lbRemind.Text = "没有选择发送用户";
                this.lbRemind.ForeColor = Color.OrangeRed;
                return;
            }

            if (!CommonHelper.CheckLength("标题", this.txtSessionName.Text, 50, this.lbRemind, true))
            {
                return;
            }
            if (!CommonHelper.CheckLength("消息内容", this.rtxtMessage.Text, 500, this.lbRemind, true))
            {
                return;
            }

            // 建立会话
            MessageSession session = new MessageSession();
            // The title typed by the user becomes the session name.
            session.SessionName = this.txtSessionName.Text;
            session.MessageSessionType = MessageSessionTypeString.Normal;

            // 本次发送的消息
            MessageDetail message = new MessageDetail();
            message.Message = this.rtxtMessage.Text;
            message.SenderID = JiHuaApp.Cache.UserID;  // 发送人自身
            // The session carries exactly this one message, sent by the current user.
            session.Messages.Add(message);

            // 联系人
            if (!checkedUserIds.Contains(JiHuaApp.Cache.UserID))
            {
                // The sender joins the session only if not already ticked, so they appear exactly
                // once. For example, sender 5 ticking 8 and 9 gives refs 5, 8, 9, while ticking 5
                // and 8 gives 5, 8. Recipients are also stored in SenderID.
                MessageSessionUserRef sessionUserRef = new MessageSessionUserRef();
                sessionUserRef.SenderID = JiHuaApp.Cache.UserID;
                session.UserRefs.Add(sessionUserRef);
            }
            // One ref per ticked user, in the order the rows were read.
            foreach (int userId in checkedUserIds)
            {
                MessageSessionUserRef sessionUserRef = new MessageSessionUserRef();
                sessionUserRef.SenderID = userId;
                session.UserRefs.Add(sessionUserRef);
            }

            // Stays visible while the request is pending; the completion handler clears it.
            this.lbRemind.Text = "正在发送...";
            this.lbRemind.ForeColor = Color.OrangeRed;

            // Stays disabled until the request completes, so a second send cannot start while one
            // is in flight.
            this.btnSend.Enabled = false;

            // 发送消息
            object state = new object();
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;

            handler = (sender1, e1) =>
                          {
                              // Other requests on the shared proxy raise the same event, so only
                              // the completion carrying this click's own state object is handled.
                              if (e1.State != state)
                              {
                                  return;
                              }

                              // Clears the status and re-enables Send whether the request
                              // succeeded or failed.
                              GJAction action = () =>
                                                    {
                                                        this.lbRemind.Text = "";
                                                        this.btnSend.Enabled = true;
                                                    };

                              // The completion may arrive off the UI thread, so the label and
                              // button reset is invoked on the control's thread.
                              this.lbRemind.Invoke(action);

                              // Unsubscribes after its own completion so the handler runs once and
                              // does not keep reacting to later requests.
                              ClientService.Proxy.CustomServiceRequestCompleted -= handler;

                              // Only a successful result sets DialogResult to OK and closes the
                              // dialog; on failure the form stays open with the send button
                              // enabled again.
                              if (CommonHelper.CheckHttpResult(e1, null, false))
                              {
                                  this.DialogResult = DialogResult.OK;
                              }
                          };

            // Subscribed before the request is issued, so the handler is already in place when the
            // completion event fires.
            ClientService.Proxy.CustomServiceRequestCompleted += handler;

            // Returns at once; the result arrives through CustomServiceRequestCompleted, with
            // state passed back as e1.State for the match above.
            ClientService.Proxy.CustomServiceAsync("UpdateMessageSession", session, state);
        }

        private void chkCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            if (this.data.Count > 0)
            {
                // Copies the select-all state to every row, so unticking it also clears rows the
                // user ticked by hand.
                for (int i = 0; i < this.data.Count; i++)
                {
                    // Relies on grid row i showing data[i] and on column 0 being colCheck.
                    this.dtGrid.Rows[i].Cells[0].Value = this.chkCheckAll.Checked;
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the labels registered with components are released here; base.Dispose then runs
            // the form's own disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog. The member grid fills the left panel, and the select-all box sits
        /// at its top-left corner over the header row. The title box, message box, status label and
        /// Send button are on the right. The check column binds to IsCheck and the name column to
        /// DisplayName, which the binding in RefreshData relies on. colCheck is added first, so it
        /// is column 0, as chkCheckAll_CheckedChanged assumes, and the name column is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelConent = new Norlanex.Suit.Controls.PanelEx();
            this.txtSessionName = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbHfmingc = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbRemind = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.btnSend = new Norlanex.Suit.Controls.ButtonEx();
            this.lbMemberTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallMember = new Norlanex.Suit.Controls.PanelEx();
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.lbMassgeTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.rtxtMessage = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.chkCheckAll = new Norlanex.Suit.Controls.CheckBoxEx();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colMember = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelConent.SuspendLayout();
            this.panelHallMember.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelConent
            // 
            this.panelConent.BackColor = System.Drawing.Color.Transparent;
            this.panelConent.BackgroundColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.panelConent.BackgroundColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.panelConent.BackgroundColor3 = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.panelConent.BorderColor = System.Drawing.Color.Empty;
            this.panelConent.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelConent.Controls.Add(this.txtSessionName);
            this.panelConent.Controls.Add(this.lbHfmingc);
            this.panelConent.Controls.Add(this.lbRemind);
            this.panelConent.Controls.Add(this.btnSend);
            this.panelConent.Controls.Add(this.lbMemberTitle);
            this.panelConent.Controls.Add(this.panelHallMember);
            this.panelConent.Controls.Add(this.lbMassgeTitle);
            this.panelConent.Controls.Add(this.rtxtMessage);
            this.panelConent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConent.FixedWidth = 0;
            this.panelConent.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelConent.IsHasFixedWidth = false;
            this.panelConent.IsPaintByControl = false;
            this.panelConent.IsVertical = true;
            this.panelConent.Location = new System.Drawing.Point(2, 25);
            this.panelConent.Name = "panelConent";
            this.panelConent.Radius = 0;
            this.panelConent.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelConent.Size = new System.Drawing.Size(528, 283);
            this.panelConent.TabIndex = 0;
            // 
            // txtSessionName
            // 
            this.txtSessionName.DisabledImage = null;
            this.txtSessionName.HoverImage = null;
            this.txtSessionName.Image = null;
            this.txtSessionName.Location = new System.Drawing.Point(210, 43);
            this.txtSessionName.MouseDownImage = null;
            this.txtSessionName.Name = "txtSessionName";
            this.txtSessionName.PlaceHolder = "请输入标题";
            this.txtSessionName.Size = new System.Drawing.Size(307, 26);
            this.txtSessionName.TabIndex = 53;
            // 
            // lbHfmingc
            // 
            this.lbHfmingc.AutoSize = true;
            this.lbHfmingc.FixedSize = false;
            this.lbHfmingc.IsPaintingByControl = true;
            this.lbHfmingc.LineDistance = 5;
            this.lbHfmingc.Location = new System.Drawing.Point(212, 27);
            this.lbHfmingc.Name = "lbHfmingc";
            this.lbHfmingc.Size = new System.Drawing.Size(65, 12);
            this.lbHfmingc.TabIndex = 52;
            this.lbHfmingc.Text = "会话名称：";
            // 
            // lbRemind
            // 
            this.lbRemind.AutoSize = true;
            this.lbRemind.FixedSize = false;
            this.lbRemind.IsPaintingByControl = true;
            this.lbRemind.LineDistance = 5;
            this.lbRemind.Location = new System.Drawing.Point(196, 251);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(0, 12);
            this.lbRemind.TabIndex = 51;
            // 
            // btnSend
            // 
            this.btnSend.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnSend.ImageHeight = 0;
            this.btnSend.ImageOffSet = 10;
            this.btnSend.IsListBoxItemAutoSize = true;
            this.btnSend.IsPaintTextWhenAway = false;
            this.btnSend.Location = new System.Drawing.Point(442, 246);
            this.btnSend.Name = "btnSend";
            this.btnSend.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.Custom;
            this.btnSend.Size = new System.Drawing.Size(75, 26);
            this.btnSend.TabIndex = 50;
            this.btnSend.Text = "发送";
            this.btnSend.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // lbMemberTitle
            // 
            this.lbMemberTitle.AutoSize = true;
            this.lbMemberTitle.FixedSize = false;
            this.lbMemberTitle.IsPaintingByControl = true;
            this.lbMemberTitle.LineDistance = 5;
            this.lbMemberTitle.Location = new System.Drawing.Point(8, 10);
            this.lbMemberTitle.Name = "lbMemberTitle";
            this.lbMemberTitle.Size = new System.Drawing.Size(101, 12);
            this.lbMemberTitle.TabIndex = 49;
            this.lbMemberTitle.Text = "选择发送的用户：";
            // 
            // panelHallMember
            // 
            this.panelHallMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelHallMember.AutoScroll = true;
            this.panelHallMember.BackColor = System.Drawing.Color.Transparent;
            this.panelHallMember.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelHallMember.BorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelHallMember.Controls.Add(this.chkCheckAll);
            this.panelHallMember.Controls.Add(this.dtGrid);
            this.panelHallMember.FixedWidth = 0;
            this.panelHallMember.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.IsHasFixedWidth = false;
            this.panelHallMember.IsPaintByControl = false;
            this.panelHallMember.IsVertical = true;
            this.panelHallMember.Location = new System.Drawing.Point(6, 27);
            this.panelHallMember.Name = "panelHallMember";
            this.panelHallMember.Radius = 0;
            this.panelHallMember.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallMember.Size = new System.Drawing.Size(200, 245);
            this.panelHallMember.TabIndex = 48;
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
            this.colCheck,
            this.colMember});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = false;
            this.dtGrid.Location = new System.Drawing.Point(0, 0);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.RowHeadersWidth = 4;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(200, 245);
            this.dtGrid.TabIndex = 40;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            // 
            // lbMassgeTitle
            // 
            this.lbMassgeTitle.AutoSize = true;
            this.lbMassgeTitle.FixedSize = false;
            this.lbMassgeTitle.IsPaintingByControl = true;
            this.lbMassgeTitle.LineDistance = 5;
            this.lbMassgeTitle.Location = new System.Drawing.Point(207, 79);
            this.lbMassgeTitle.Name = "lbMassgeTitle";
            this.lbMassgeTitle.Size = new System.Drawing.Size(65, 12);
            this.lbMassgeTitle.TabIndex = 1;
            this.lbMassgeTitle.Text = "消息内容：";
            // 
            // rtxtMessage
            // 
            this.rtxtMessage.DetectUrls = false;
            this.rtxtMessage.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.rtxtMessage.Location = new System.Drawing.Point(210, 95);
            this.rtxtMessage.Name = "rtxtMessage";
            this.rtxtMessage.Size = new System.Drawing.Size(307, 140);
            this.rtxtMessage.TabIndex = 0;
            this.rtxtMessage.Text = "";
            // 
            // chkCheckAll
            // 
            this.chkCheckAll.AutoSize = true;
            this.chkCheckAll.CloseBoxSize = new System.Drawing.Size(20, 20);
            this.chkCheckAll.Location = new System.Drawing.Point(4, 6);
            this.chkCheckAll.Name = "chkCheckAll";
            this.chkCheckAll.Size = new System.Drawing.Size(48, 16);
            this.chkCheckAll.TabIndex = 63;
            this.chkCheckAll.Text = "全选";
            this.chkCheckAll.UseVisualStyleBackColor = true;
            this.chkCheckAll.CheckedChanged += new System.EventHandler(this.chkCheckAll_CheckedChanged);
            // 
            // colCheck
            // 
            this.colCheck.DataPropertyName = "IsCheck";
            this.colCheck.HeaderText = "";
            this.colCheck.Name = "colCheck";
            this.colCheck.Width = 46;
            // 
            // colMember
            // 
            this.colMember.DataPropertyName = "DisplayName";
            this.colMember.HeaderText = "成员";
            this.colMember.Name = "colMember";
            this.colMember.ReadOnly = true;
            this.colMember.Width = 145;
            // 
            // FormMessageSend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 310);
            this.Controls.Add(this.panelConent);
            this.IsFixedBackHeight = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageSend";
            this.StateBarHeight = 0;
            this.StateBarType = Norlanex.Suit.Controls.StateBarType.None;
            this.Text = "发送消息";
            this.panelConent.ResumeLayout(false);
            this.panelConent.PerformLayout();
            this.panelHallMember.ResumeLayout(false);
            this.panelHallMember.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Edits one plan room: it shows the room's plans, members and publish settings, computes the plan
 * text and sends changes to the service. Init fills the plan check boxes, member tree and settings
 * fields from the PlanChannelHall, and SetUIValueToEntity copies the fields back before hashing,
 * saving or computing. Each service call is async and matched by a fresh state object, and its
 * handler removes itself from the shared proxy event on the first matching reply.
 * RefreshPlanResult collects the checked plan refs, builds missing expressions one by one with a
 * FormulaBuider, then calls the static ComputePlan to render the text. ComputePlan works out how
 * many past stages each plan uses, either from begin stages synced between a local store and the
 * server or from one room-wide begin stage, and writes changed begin stages back. SetRemind keeps
 * the hint label in line with the checked plans and the publish settings, which only user ID 1 can
 * see.
 */
using Norlanex.JiHua.Common;
using Norlanex.JiHua.Common.Controls;
using Norlanex.Lottery.Entity;
using Norlanex.Lottery.Module;
using User = Norlanex.Lottery.Module.User;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.Theme;
using Norlanex.Suit.Core;
using Norlanex.Suit.Core.Calculator;
using Norlanex.Suit.Core.Calculator.Operators;
using Norlanex.Suit.Core.Formulas;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Resources;
using Norlanex.Suit.Utilities;
using NorlaNex.Suit.IM.Core.Organization;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norlanex.Suit.Utilities.Helpers;
namespace NorlaNex.Suit.IM.CpCommon
{ 
    public partial class UCPlanHallManagerItem : UserControl
    {
        /// <summary>
        /// Created anew by each Init and kept as the last child of panelPlans.
        /// UpdateControlsLocation treats any child that is not a CheckBoxEx as this button.
        /// </summary>
        private ButtonEx btnAdd;
        /// <summary>
        /// Set only while RefreshPlanResult is building missing expressions. It goes back to null
        /// once every expression is in, so the next refresh creates a new builder with fresh
        /// handlers.
        /// </summary>
        private FormulaBuider formulaBuilder;
        public UCPlanHallManagerItem()
        {
            InitializeComponent();
            this.BackColor = ControlColorFactory.BackColor;
            oldAutoOpenTime = string.Empty;
            oldAutoCloseTime = string.Empty;
            btnReplace.RenderStyle = ControlRenderStyle.Light;
            btnReplace.BaseColor = ColorMapFactory.FontColorMap;
            btnReplace.ForeColor = ColorHelper.GrayContentColor;
            btnReplace.Width = 50;
            btnReplace.Height = 18;
            // The plan-stage box is limited to 30–500 and the lines-per-send box to 4–100,
            // matching the defaults "70" and "10" that ClearToDefaultValue writes.
            CommonHelper.SetTextMinAndMaxValue(this.txtOther, 30, 500);
            CommonHelper.SetTextMinAndMaxValue(this.txtOnceDisplayNumber, 4, 100);
            this.SetStyles();
            // Only the user whose ID is 1 sees the auto-publish check box and the three strategy
            // buttons. SetUIValueToEntity also forces the auto flags to "N" for everyone else, so
            // hidden values never reach the entity.
            if (JiHuaApp.Cache.UserID != 1)
            {
                this.chkAutoPublish.Visible = false;
                this.rbtnAfterOpen.Visible = false;
                this.rbtnShiFenZhong.Visible = false;
                this.rbtnWuFenzhong.Visible = false;
            }
            // These handlers are attached after the initial check states are set, so SetRemind
            // runs only on later changes.
            this.rbtnAfterOpen.CheckedChanged += new EventHandler(rbtn_CheckedChanged);
            this.rbtnShiFenZhong.CheckedChanged += new EventHandler(rbtn_CheckedChanged);
            this.rbtnWuFenzhong.CheckedChanged += new EventHandler(rbtn_CheckedChanged);
            this.chkAutoPublish.CheckedChanged += new EventHandler(chkAutoPublish_CheckedChanged);
        }
        private void chkAutoPublish_CheckedChanged(object sender, EventArgs e)
        {
            SetRemind();
        }
        private void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            SetRemind();
        }
        /// <summary>
        /// 当前计划房间
        /// </summary>
        public PlanChannelHall CurrentHall { get; set; }
        /// <summary>
        /// 初始化时实体的哈希值
        /// </summary>
        public int OldEntityHashCode { get; set; }
        /// <summary>
        /// 得到新的实体哈希值
        /// </summary>
        public int GetNewHashCode()
        {
            // The UI values are copied into CurrentHall first, so the hash includes edits not yet
            // saved. Compare the result with OldEntityHashCode to detect changes. The call changes
            // CurrentHall as a side effect.
            SetUIValueToEntity();
            return CommonHelper.GetEntityHashCode(CurrentHall);
        }
        /// <summary>
        /// 初始化计划房间
        /// </summary>
        public void Init(PlanChannelHall hall)
        {
            CurrentHall = hall;
            // The hash is taken before any UI work, so it reflects the hall exactly as passed in.
            // GetNewHashCode compares against this value.
            OldEntityHashCode = CommonHelper.GetEntityHashCode(hall);
            // The old check boxes and the old add button are disposed, because every Init creates
            // new ones. Copying them to a list first lets Clear run before Dispose.
            List<Control> oldControls = this.panelPlans.Controls.Cast<Control>().ToList();
            this.panelPlans.Controls.Clear();
            oldControls.ForEach(c => c.Dispose());
            int left = 10;
            CheckBoxEx chk = null;

            // Each box is as wide as its measured name plus 30 px for the box and the close mark,
            // and the next one starts 10 px further on. Example: a name 60 px wide gives a box 90
            // px wide at x=10, and the next box starts at x=110.
            using (Graphics g = this.CreateGraphics())
            {
                foreach (var item in CurrentHall.PlanRefs)
                {
                    chk = CreateCheckBox(item);
                    chk.Location = new Point(left, 3);
                    this.panelPlans.Controls.Add(chk);
                    // The width is set after the box is added to the panel, and AutoSize is turned
                    // off so the measured width stays.
                    chk.Width = (int)g.MeasureString(chk.Text, this.Font).Width + 30;
                    chk.Height = 20;
                    chk.AutoSize = false;
                    left += chk.Width + 10;
                }
                // The add button goes right after the last plan box, at the final left value from
                // the loop.
                this.btnAdd = new ButtonEx();
                this.btnAdd.RenderStyle = ControlRenderStyle.Light;
                this.btnAdd.BaseColor = ColorMapFactory.FontColorMap;
                this.btnAdd.ForeColor = ColorHelper.GrayContentColor;
                this.btnAdd.Width = 40;
                this.btnAdd.Height = 18;
                this.btnAdd.Location = new Point(left, 4);
                this.btnAdd.Click += btnAdd_Click;
                this.btnAdd.Text = "添加";
                this.panelPlans.Controls.Add(btnAdd);
            }
            // Each node's Tag holds its PlanChannelHallUserRef, and tmsDeleteMember_Click reads
            // the Tag back to find the user to remove.
            this.treeViewMember.Nodes.Clear();
            foreach (var item in CurrentHall.UserRefs)
            {
                TreeNode node = new TreeNode();
                node.Text = item.User.UserName;
                node.Tag = item;
                this.treeViewMember.Nodes.Add(node);
            }
            this.treeViewMember.ExpandAll();
            this.richTextBox.Text = CurrentHall.HallProclamation;
            this.txtSplit.Text = CurrentHall.PlanSeparator;
            this.txtWarnMessage.Text = CurrentHall.PlanRemindMessage;
            this.txtOnceDisplayNumber.Text = CurrentHall.OnceDisplayNumber.ToString();
            this.txtOther.Text = CurrentHall.LastStageCount.ToString();
            // Any value other than "N", including null, counts as enabled.
            this.chkAutoPublish.Checked = CurrentHall.IsOpenAutoPublish != "N";
            // The strategy codes "5" and "10" select the five- and ten-minute buttons. "0" and any
            // unknown code select after-open. SetUIValueToEntity writes the same codes back.
            switch (CurrentHall.PlanPublishStrategy)
            {
                case "5":
                    rbtnWuFenzhong.Checked = true;
                    break;
                case "10":
                    rbtnShiFenZhong.Checked = true;                    
                    break;
                case "0":
                default:
                    rbtnAfterOpen.Checked = true;
                    break;
            }
            this.chkAutoClose.Checked = CurrentHall.IsAutoClose != "N";
            // The handlers are removed here and added again at the end. Without this, repeated
            // Init calls would stack duplicate LostFocus handlers.
            this.txtAutoOpenTime.LostFocus -= txtAutoOpenTime_LostFocus;
            this.txtAutoCloseTime.LostFocus -= txtAutoCloseTime_LostFocus;
            // DateTime.MinValue marks a time that was never set, and it is shown as "00:00".
            if (CurrentHall.AutoCloseTime == DateTime.MinValue)
            {
                this.txtAutoCloseTime.Text = "00:00";
            }
            else
            {
                // Hour and minute are zero-padded into HH:mm, so 8:05 shows as "08:05" and 14:30
                // as "14:30".
                string s = String.Empty;
                if (CurrentHall.AutoCloseTime.Hour < 10)
                {
                    s = "0" + CurrentHall.AutoCloseTime.Hour.ToString();
                }
                else
                {
                    s = CurrentHall.AutoCloseTime.Hour.ToString();
                }
                if (CurrentHall.AutoCloseTime.Minute < 10)
                {
                    s += ":0" + CurrentHall.AutoCloseTime.Minute.ToString();
                }
                else
                {
                    s += ":" + CurrentHall.AutoCloseTime.Minute.ToString();
                }
                this.txtAutoCloseTime.Text = s;
            }
            // This text is restored when the user later types an invalid close time.
            this.oldAutoCloseTime = this.txtAutoCloseTime.Text;
            if (CurrentHall.AutoOpenTime == DateTime.MinValue)
            {
                this.txtAutoOpenTime.Text = "00:00";
            }
            else
            {
                string s = String.Empty;
                if (CurrentHall.AutoOpenTime.Hour < 10)
                {
                    s = "0" + CurrentHall.AutoOpenTime.Hour.ToString();
                }
                else
                {
                    s = CurrentHall.AutoOpenTime.Hour.ToString();
                }
                if (CurrentHall.AutoOpenTime.Minute < 10)
                {
                    s += ":0" + CurrentHall.AutoOpenTime.Minute.ToString();
                }
                else
                {
                    s += ":" + CurrentHall.AutoOpenTime.Minute.ToString();
                }
                this.txtAutoOpenTime.Text = s;
            }
            // This is the restore value for the open-time box, captured after formatting.
            this.oldAutoOpenTime = this.txtAutoOpenTime.Text;
            this.txtAutoOpenTime.LostFocus += txtAutoOpenTime_LostFocus;
            this.txtAutoCloseTime.LostFocus += txtAutoCloseTime_LostFocus;
            // Runs after the panel is rebuilt, so the hint reflects the new check boxes.
            SetRemind();
        }
        /// <summary>
        /// 老的时间
        /// </summary>
        string oldAutoOpenTime;
        /// <summary>
        /// The text is validated on leaving the box. Empty text, text without a colon, or text that
        /// TryGetTime rejects restores oldAutoOpenTime and shows a two-second message. On success
        /// only CurrentHall.AutoOpenTime changes, and oldAutoOpenTime stays at the value set by
        /// Init.
        /// </summary>
        private void txtAutoOpenTime_LostFocus(object sender, EventArgs e)
        {
            string time = this.txtAutoOpenTime.Text.Trim();
            if (StringHelper.IsEmpty(time))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式", 2000);
                this.txtAutoOpenTime.Text = oldAutoOpenTime;
                return;
            }
            // A full-width colon is accepted by turning it into an ASCII colon before checking.
            time = time.Replace("：", ":");
            if (!time.Contains(":"))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式", 2000);
                this.txtAutoOpenTime.Text = oldAutoOpenTime;
                return;
            }
            DateTime dt;
            if (!TryGetTime(time, out dt))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式,如08:00", 2000);
                this.txtAutoOpenTime.Text = oldAutoOpenTime;
                return;
            }
            // This stores today's date with the entered hour and minute. Only the time of day
            // carries meaning.
            CurrentHall.AutoOpenTime = dt;
        }

        string oldAutoCloseTime;
        /// <summary>
        /// Uses the same checks as the open-time handler, but restores oldAutoCloseTime and writes
        /// CurrentHall.AutoCloseTime.
        /// </summary>
        private void txtAutoCloseTime_LostFocus(object sender, EventArgs e)
        {
            string time = this.txtAutoCloseTime.Text.Trim();
            if (StringHelper.IsEmpty(time))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式", 2000);
                this.txtAutoCloseTime.Text = oldAutoCloseTime;
                return;
            }
            time = time.Replace("：", ":");
            if (!time.Contains(":"))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式", 2000);
                this.txtAutoCloseTime.Text = oldAutoCloseTime;
                return;
            }
            DateTime dt;
            if (!TryGetTime(time, out dt))
            {
                CommonHelper.ShowRemindMessage("请输入正确的时间格式,如08:00", 2000);
                this.txtAutoCloseTime.Text = oldAutoCloseTime;
                return;
            }
            CurrentHall.AutoCloseTime = dt;
        }
        /// <summary>
        /// 判断是否表示时间(如09:10)
        /// </summary>
        private bool TryGetTime(string text, out DateTime dt)
        {
            // On success, dt holds today's date at the typed hour and minute.
            dt = DateTime.Now;
            if (StringHelper.IsEmpty(text))
            {
                return false;
            }
            // Empty parts are dropped, so "08::30" still gives two parts and is accepted as 08:30.
            // "8:5" gives 08:05. "24:00" fails the hour range, and "1:2:3" fails the two-part
            // test.
            string[] splits = text.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length != 2)
            {
                return false;
            }
            int i;
            if (!int.TryParse(splits[0], out i))
            {
                return false;
            }
            if (i > 23 || i < 0)
            {
                return false;
            }
            if (!int.TryParse(splits[1], out i))
            {
                return false;
            }
            if (i > 59 || i < 0)
            {
                return false;
            }
            // The hour is parsed again from splits[0] because i now holds the minute.
            dt = DateTime.Today.AddHours(int.Parse(splits[0])).AddMinutes(i);
            return true;
        }
        private void SetStyles()
        {
            // User painting with double buffering reduces flicker while the many custom controls
            // redraw.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// 清空为默认值
        /// </summary>
        private void ClearToDefaultValue()
        {
            this.rbtnAfterOpen.Checked = true;
            this.chkAutoClose.Checked = true;
            // Auto-publish is on by default only for user ID 1, matching whose screen shows that
            // option.
            this.chkAutoPublish.Checked = JiHuaApp.Cache.UserID == 1;
            this.txtAutoCloseTime.Text = "90:90";
            this.txtAutoOpenTime.Text = "90:90";            
            // Only CheckBoxEx children are taken out. The add button stays, and
            // UpdateControlsLocation moves it back to the start.
            for (int i = 0; i < this.panelPlans.Controls.Count; i++)
            {
                if (this.panelPlans.Controls[i] is CheckBoxEx)
                {
                    this.panelPlans.Controls.RemoveAt(i);
                }
            }
            UpdateControlsLocation();
            this.txtOther.Text = "70";
            this.txtOnceDisplayNumber.Text = "10";
            this.richTextBox.Text = "";
            this.treeViewMember.Nodes.Clear();
            this.txtSouce.Text = "";
            this.txtReplace.Text = "";
            this.richTextBox.Text = "";
            this.txtSplit.Text = "---------------------------------";
            this.txtWarnMessage.Text = "注：这段时间内的数据只起参考作用，本人没有责任对这段时间内的数据进行追踪。";
        }
        /// <summary>
        /// 创建计划复选框
        /// </summary>
        private CheckBoxEx CreateCheckBox(PlanChannelHallRef href)
        {
            // Checked is set from IsCheck before the CheckedChanged handler is attached, so
            // building the box does not trigger a recompute. The Tag holds the ref, which every
            // handler reads back.
            CheckBoxEx chk = new CheckBoxEx();
            chk.Checked = href.IsCheck == "Y";
            chk.Close += chk_Close;
            chk.IsCloseBoxVisible = true;
            chk.RightColseBoxOffset = new System.Drawing.Size(0, -2);
            chk.CheckedChanged += chk_CheckedChanged;
            chk.Text = href.PlanChannelName;
            chk.Tag = href;
            return chk;
        }
        /// <summary>
        /// 添加计划按扭事件
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Without a loaded hall there is no begin stage or room ID to send.
            if (CurrentHall == null)
            {
                return;
            }
            // The selector gets the room's begin stage and the stage count from txtOther.
            // int.Parse throws a FormatException if that box does not hold a whole number.
            using (FormPlanSelector selector = new FormPlanSelector(this.CurrentHall.LastBeginStageNumber,int.Parse(this.txtOther.Text)))
            {
                if (selector.ShowDialog() == DialogResult.OK)
                {
                    // The proxy's completion event is shared by every request. This object lets
                    // the handler ignore replies to other calls.
                    object state = new object();
                    PlanChannelHallRef hallRef = new PlanChannelHallRef();
                    GJAction closeAction = CommonHelper.ShowProcessDialog("正在添加计划...", false);
                    EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
                    handler = (sender1, e1) =>
                    {
                        if (e1.State != state) { return; }
                        // The handler removes itself on its own reply, so it runs once and does
                        // not build up on the shared event.
                        ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                        CommonHelper.BeginInvoke(closeAction);
                        if (CommonHelper.ShowHttpResultMessage(e1, false))
                        {
                            // The reply arrives off the UI thread, so all changes to the panel and
                            // the entity go through BeginInvoke.
                            CommonHelper.BeginInvoke(new GJAction(() =>
                            {
                                // The server returns the new ref's ID under "NewHallRefID". The
                                // ref goes to the front of PlanRefs, while its box goes to the end
                                // of the panel.
                                hallRef.RefID = int.Parse(e1.KeyValues["NewHallRefID"]);
                                this.CurrentHall.PlanRefs.Insert(0, hallRef);
                                CheckBoxEx chk = CreateCheckBox(hallRef);
                                chk.Checked = true;
                                this.panelPlans.Controls.Add(chk);
                                // Moving the add button to the last index keeps it after every
                                // plan box, which UpdateControlsLocation relies on.
                                this.panelPlans.Controls.SetChildIndex(this.btnAdd, this.panelPlans.Controls.Count - 1);
                                using (Graphics g = this.CreateGraphics())
                                {
                                    chk.Width = (int)g.MeasureString(chk.Text, this.Font).Width + 30;
                                }
                                this.UpdateControlsLocation();
                                // Other modules listening for "UpdateCPPlanHall" refresh their
                                // view of the room.
                                JiHuaApp.Cache.SendMessage(this, AppModuleEnum.P2P, AppMessType.Normal, "UpdateCPPlanHall", AppModuleEnum.None, "添加计划成功");
                            }));
                        }
                    };
                    // The ref is filled after the handler is defined but before sending. Its
                    // Expression comes from the selector by channel ID and may be the string
                    // "null", which RefreshPlanResult treats as a formula still to build.
                    hallRef.PlanChannelHallID = CurrentHall.PlanChannelHallID;
                    hallRef.PlanChannelID = selector.CurrentChannel.PlanChannelID;
                    hallRef.PlanChannelName = selector.NewName;
                    hallRef.PlanComputePosition = selector.CurrentChannel.PlanComputePosition;
                    hallRef.PlanComputeType = selector.CurrentChannel.PlanComputeType;
                    hallRef.PlanPlayType = selector.CurrentChannel.PlanPlayType;
                    hallRef.NoteCount = selector.NoteCount;
                    hallRef.ResultNumberCount = selector.ResultNumberCount;
                    hallRef.StageRangeCount = selector.StageRangeCount;
                    hallRef.Expression = selector.expressions[selector.CurrentChannel.PlanChannelID];
                    hallRef.LotteryTypeID = selector.CurrentChannel.LotteryTypeID;
                    hallRef.IsCheck = "Y";
                    // The handler is subscribed before the request is sent, so a fast reply cannot
                    // be missed.
                    ClientService.Proxy.CustomServiceRequestCompleted += handler;
                    ClientService.Proxy.CustomServiceAsync<PlanChannelHallRef>("AddCPHallRef", hallRef, state);
                }
            }
        }
        /// <summary>
        /// 删除计划按扭事件
        /// </summary>
        private void chk_Close(object sender, EventArgs e)
        {
            // Clicking the close mark deletes the plan on the server first. Only after a
            // successful reply are the ref and its box removed locally and the layout redone.
            CheckBoxEx chk = sender as CheckBoxEx;
            PlanChannelHallRef hallRef = chk.Tag as PlanChannelHallRef;
            object state = new object();
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在删除计划...", false);
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) { return; }
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                CommonHelper.BeginInvoke(closeAction);
                if (CommonHelper.ShowHttpResultMessage(e1, false))
                {
                    CommonHelper.BeginInvoke(new GJAction(() =>
                    {
                        this.CurrentHall.PlanRefs.Remove(hallRef);
                        this.panelPlans.Controls.Remove(chk);
                        this.UpdateControlsLocation();
                        JiHuaApp.Cache.SendMessage(this, AppModuleEnum.P2P, AppMessType.Normal, "UpdateCPPlanHall", AppModuleEnum.None, "删除计划成功");
                    }));
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            ClientService.Proxy.CustomServiceAsync<PlanChannelHallRef>("DeleteCPHallRef", hallRef, state);
        }
        /// <summary>
        /// 更新计划位置
        /// </summary>
        private void UpdateControlsLocation()
        {
            // Plan boxes are laid out left to right at y=0 with 10 px gaps, and the add button
            // goes after them. Example: boxes 90 and 70 px wide land at x=10 and x=110, and the
            // button at x=190.
            int left = 10;
            using (Graphics g = this.CreateGraphics())
            {
                Control btn = null;
                foreach (var item in this.panelPlans.Controls)
                {
                    if (item is CheckBoxEx)
                    {
                        (item as Control).Location = new Point(left, 0);
                        left += (item as Control).Width + 10;
                    }
                    else
                    {
                        btn = item as Control;
                    }
                }
                if (btn != null)
                {
                    btn.Location = new Point(left, 0);
                }
            }
            SetRemind();
        }
        /// <summary>
        /// 设置提示信息
        /// </summary>
        private void SetRemind()
        {
            // Messages are chosen in this order: no plans, no checked plan, auto-publish state
            // (user ID 1 only), and a fixed order hint for everyone else.
            bool isChecked = false;
            foreach (var item in this.panelPlans.Controls)
            {
                if ((item is CheckBoxEx) && (item as CheckBoxEx).Checked)
                {
                    isChecked = true;
                    break;
                }
            }
            // A count of one means the panel holds only the add button, so the room has no plans.
            if (this.panelPlans.Controls.Count == 1)
            {
                this.lbRemind.ForeColor = JiHuaApp.Cache.UserID == 1 ? Color.OrangeRed : Color.DarkGreen;
                this.lbRemind.Text = (JiHuaApp.Cache.UserID == 1 ? "发布计划前，务必双击" : "您") + "清空后再勾选计划";
            }
            else if (!isChecked)
            {
                this.lbRemind.ForeColor = JiHuaApp.Cache.UserID == 1 ? Color.OrangeRed : Color.DarkGreen;
                this.lbRemind.Text = string.Format("计划未勾选，{0}无法{1}", JiHuaApp.Cache.UserID == 1 ? "" : "您", JiHuaApp.Cache.UserID == 1 ? "进行发布" : "查看新计划");
            }
            else if (JiHuaApp.Cache.UserID == 1)
            {
                if (this.chkAutoPublish.Checked)
                {
                    this.lbRemind.ForeColor = Color.DarkGreen;
                    // The strategy text is appended to this prefix. For example, the five-minute
                    // button produces "定时刷新成功，系统将五分钟后".
                    this.lbRemind.Text = "定时刷新成功，系统将";
                    if (this.rbtnAfterOpen.Checked)
                    {
                        this.lbRemind.Text += "在每期开盘后";
                    }
                    else if (this.rbtnWuFenzhong.Checked)
                    {
                        this.lbRemind.Text += "五分钟后";
                    }
                    else if (this.rbtnShiFenZhong.Checked)
                    {
                        this.lbRemind.Text += "十分钟后";
                    }
                }
                else
                {
                    this.lbRemind.ForeColor = Color.OrangeRed;
                    this.lbRemind.Text = "手动点击“发布计划”";
                }
            }
            else
            {
                this.lbRemind.ForeColor = Color.DarkGreen;
                this.lbRemind.Text = "请“完成下单”后再查看最新计划";
            }
            // For other users the auto-publish controls are hidden, so the hint takes their place
            // on the top row.
            if (JiHuaApp.Cache.UserID != 1)
            {
                this.lbRemind.Location = this.chkAutoPublish.Location;
            }
        }
        /// <summary>
        /// 更新是否勾选并刷新计划结果
        /// </summary>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxEx chk = sender as CheckBoxEx;
            // A click on the close mark also toggles the check. Returning here keeps a delete from
            // changing IsCheck or starting a recompute.
            if (chk.isMouseInCloseBox)
            {
                return;
            }
            PlanChannelHallRef hallRef = chk.Tag as PlanChannelHallRef;
            // IsCheck is written straight into the ref, so a later Save or compute sees the new
            // choice.
            hallRef.IsCheck = chk.Checked ? "Y" : "N";
            SetRemind();
            // Passing true runs the compute without the progress dialog.
            RefreshPlanResult(true);
        }
        private void tsmExcute_Click(object sender, EventArgs e)
        {
            RefreshPlanResult(true);
        }
        private void tsmPublish_Click(object sender, EventArgs e)
        {            
            // Whatever txtPlanResult holds is sent, including manual edits and "全替换" replacements.
            Publish(CurrentHall, this.txtPlanResult.Text, true, false);
        }        
        /// <summary>
        /// Static, so it can publish without a control instance. isQ silences every dialog and
        /// switches the result check to CheckHttpResult. isManual is passed on in the success
        /// message so listeners can tell a manual publish from an automatic one.
        /// </summary>
        internal static void Publish(PlanChannelHall hall, string hallRecordContent, bool isManual, bool isQ)
        {
            // User type "3" is refused here, while tsmAddMember_Click accepts only that type.
            if (JiHuaApp.Cache.UserType == "3")
            {
                if (!isQ)
                {
                    CommonHelper.ShowNotP("抱歉，只有庄家才能执行此操作。", false);
                }
                return;
            }
            if (JiHuaApp.Cache.UserInfo.IsExpire)
            {
                if (!isQ)
                {
                    CommonHelper.ShowNotP("抱歉，您的账户已过期，无法进行此操作.", false);
                }
                return;
            }
            if (hall == null)
            {
                return;
            }
            // Empty content means the plan was never computed, so nothing is sent.
            if (StringHelper.IsEmpty(hallRecordContent))
            {
                if (!isQ)
                {
                    CommonHelper.ShowRemindMessage("请先执行计划.", 2000);
                }
                return;
            }
            object state = new object();
            GJAction closeAction = null;
            if (!isQ)
            {
                closeAction = CommonHelper.ShowProcessDialog("正在发布计划...", false);
            }
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) { return; }
                if (!isQ)
                {
                    CommonHelper.BeginInvoke(closeAction);
                }
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                // On success two messages go out: "UpdateCPPlanRecord" to P2P listeners and
                // "PublishPlanSuccess" to the main module, the latter carrying isManual.
                if (isQ ? CommonHelper.CheckHttpResult(e1, null) : CommonHelper.ShowHttpResultMessage(e1, false))
                {
                    JiHuaApp.Cache.SendMessage(null, AppModuleEnum.P2P, AppMessType.Normal, "UpdateCPPlanRecord", AppModuleEnum.None, null);
                    JiHuaApp.Cache.SendMessage(null, AppModuleEnum.Main, AppMessType.Normal, "PublishPlanSuccess", AppModuleEnum.None, isManual);
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // The record holds only the lottery type, the room ID and the text, and it is sent as
            // "PlanChannelHallRecordV5".
            PlanChannelHallRecord record = new PlanChannelHallRecord();
            record.LotteryTypeID = hall.LotteryTypeID;
            record.PlanChannelHallID = hall.PlanChannelHallID;
            record.RecordContent = hallRecordContent;
            ClientService.Proxy.CustomServiceAsync<PlanChannelHallRecord>("PlanChannelHallRecordV5", record, state);
        }
        /// <summary>
        /// 刷新计划结果
        /// </summary>
        private void RefreshPlanResult(bool isQ)
        {
            // Without a hall there are no plan refs to compute.
            if (CurrentHall == null)
            {
                return;
            }
            GJAction closeAction = null;
            if (!isQ)
            {
                closeAction = CommonHelper.ShowProcessDialog("正在执行计划...", false);
            }
            // The UI values go into the entity first, so the compute uses the current
            // lines-per-send, separator and remind message.
            this.SetUIValueToEntity();
            List<PlanChannelHallRef> needComputes = new List<PlanChannelHallRef>();
            List<FormulaSearchConditionCollection> needMapExps = new List<FormulaSearchConditionCollection>();
            // Checked refs are taken in panel order, which sets the order of the computed text.
            foreach (var item in this.panelPlans.Controls)
            {
                if ((item is CheckBoxEx) && (item as CheckBoxEx).Checked)
                {
                    PlanChannelHallRef hallRef = (item as CheckBoxEx).Tag as PlanChannelHallRef;
                    needComputes.Add(hallRef);
                    // The string "null" marks a ref without an expression. The search condition
                    // asks for a formula scoring at least 85 over txtOther stages, with a time
                    // limit of 10 and one result wanted.
                    if (hallRef.Expression == "null")
                    {
                        FormulaSearchConditionCollection con = new FormulaSearchConditionCollection() { OutTime = 10 };
                        FormulaSearchConditionItem searchItem = new FormulaSearchConditionItem() { CompareType = OperatorType.GreaterThanOrEqual, CompareValue = 85d };
                        con.Add(searchItem);
                        con.LastStageCount = CommonHelper.GetTextIntValue(this.txtOther);
                        con.ComputeArgs = CreatePlanComputeArgs(hallRef);
                        con.SearchCount = 1;
                        needMapExps.Add(con);
                    }
                }
            }
            // Expressions are built one condition at a time. Each finished build adds one entry to
            // list, and action then starts needMapExps[list.Count] or, once every condition has an
            // entry, hands the expressions out and computes.
            if (needMapExps.Count > 0)
            {
                GJAction action = null;
                List<string> list = new List<string>();
                // A builder left from an earlier refresh that has not finished is reused as it is.
                // Its handlers still use that earlier call's list and action.
                if (formulaBuilder == null)
                {
                    action = () =>
                    {
                        if (list.Count >= needMapExps.Count)
                        {
                            foreach (var item in needComputes)
                            {
                                if (item.Expression == "null")
                                {
                                    // list follows needMapExps order, which follows the order of
                                    // "null" refs in needComputes, so each expression reaches the
                                    // matching ref. An entry of "null" leaves the ref unresolved,
                                    // and the static ComputeCheckPlan then builds it with
                                    // ComputeFormulaHelper.
                                    item.Expression = list[0];
                                    list.RemoveAt(0);
                                }
                            }
                            this.ComputeCheckPlan(closeAction, needComputes);
                            // Clearing the builder lets the next refresh create a new one with
                            // handlers bound to its own list.
                            this.formulaBuilder = null;
                            return;
                        }
                        formulaBuilder.StartBuidAsync(needMapExps[list.Count], false);
                    };
                    formulaBuilder = new FormulaBuider()
                    {
                        MaxBuidCommandCount = 10,
                        MaxConstValue = 100,
                        MaxSumComplexOperatorCount = 5,
                        MaxContinueNumber = 3
                    };
                    // A found formula is added to list, and then the builder is stopped and action
                    // runs on the UI thread.
                    formulaBuilder.FormulaBuidCompleted += new EventHandler<FormulaBuiderResult>((sender, e) =>
                    {
                        CommonHelper.BeginInvoke(new GJAction(() =>
                        {
                            list.Add(e.Expression);
                            if (formulaBuilder != null)
                            {
                                formulaBuilder.StopBuid();
                            }
                            action();
                        }), false);
                    });
                    // If a run ends without a formula, "null" takes its place in list, so the
                    // count still advances and the loop reaches the end.
                    formulaBuilder.BuidThreadExecuting += new EventHandler<Norlanex.Suit.Utilities.Args.ThreadExecutingEventArgs>((sender, e) =>
                    {
                        if (e.NoticeType == Norlanex.Suit.Utilities.Args.ExecutingNoticeType.OnceComputeCompleted)
                        {
                            CommonHelper.BeginInvoke(new GJAction(() =>
                            {
                                list.Add("null");
                                if (formulaBuilder != null)
                                {
                                    formulaBuilder.StopBuid();
                                }
                                action();
                            }), false);
                        }
                    });
                }
                // The first build starts on the UI thread. The method returns at once, and
                // ComputeCheckPlan runs later from action.
                CommonHelper.Invoke(new GJAction(() =>
                {
                    formulaBuilder.StartBuidAsync(needMapExps[list.Count], false);
                }), null);
                return;
            }
            this.ComputeCheckPlan(closeAction, needComputes);
        }
        /// <summary>
        /// 把界面值赋给实体
        /// </summary>
        private void SetUIValueToEntity()
        {
            // Both numeric boxes are read with GetTextIntValue. The strategy is written as "10",
            // "5" or "0", matching the switch in Init.
            this.CurrentHall.OnceDisplayNumber = CommonHelper.GetTextIntValue(txtOnceDisplayNumber);
            this.CurrentHall.PlanRemindMessage = this.txtWarnMessage.Text;
            this.CurrentHall.PlanSeparator = this.txtSplit.Text;
            this.CurrentHall.HallProclamation = this.richTextBox.Text;
            this.CurrentHall.IsAutoClose = this.chkAutoClose.Checked ? "Y" : "N";
            this.CurrentHall.IsOpenAutoPublish = this.chkAutoPublish.Checked ? "Y" : "N";
            this.CurrentHall.LastStageCount = CommonHelper.GetTextIntValue(this.txtOther);
            // Users other than ID 1 cannot see the auto options, so both flags are stored as "N"
            // whatever the hidden boxes hold.
            if (JiHuaApp.Cache.UserID != 1)
            {
                this.CurrentHall.IsOpenAutoPublish = "N";
                this.CurrentHall.IsAutoClose = "N";
            }
            this.CurrentHall.PlanPublishStrategy = rbtnShiFenZhong.Checked ? "10" : rbtnWuFenzhong.Checked ? "5" : "0";
        }
        /// <summary>
        /// 点击执行时执行的代码
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="needComputes"></param>
        private void ComputeCheckPlan(GJAction closeAction, List<PlanChannelHallRef> needComputes)
        {
            // The compute runs on the caller's thread. Only the progress-dialog close and the text
            // update go through BeginInvoke, and the footer appends the separator and remind
            // message after the plan lines.
            StringBuilder sbFullPlan = new StringBuilder();
            StringBuilder sbJustPlanResult = new StringBuilder();
            // isAuto is false here, so this path never seeds or resets the room-wide begin stage.
            ComputePlan(CurrentHall, needComputes, sbFullPlan, sbJustPlanResult, CommonHelper.GetTextIntValue(this.txtOther), false, false);
            CommonHelper.BeginInvoke(new GJAction(() =>
            {
                if (closeAction != null)
                {
                    closeAction();
                }
                sbFullPlan.Append("【计划参数】：").
                           Append(this.CurrentHall.PlanSeparator).Append("\r\n").
                           Append(this.CurrentHall.PlanRemindMessage).Append("\r\n");
                this.txtPlanResult.Text = sbFullPlan.ToString();
            }), true);
        }
        /// <summary>
        /// 更新房间的lastbeginstageNumber
        /// </summary>
        private static void UpdateHallLastbeginstagenumber(PlanChannelHall hall)
        {
            // The room's LastBeginStageNumber is written through the data layer, keyed by the room
            // creator's user ID.
            PlanChannelHallDal_C dal = new PlanChannelHallDal_C();
            dal.UpdateHallLastbeginstagenumber(hall.CreateUserID, hall);
        }
        /// <summary>
        /// One shared store, used by every instance, for per-ref begin stages keyed by room ID,
        /// product code and lottery code.
        /// </summary>
        static PlanChannelHallDal_C dalc = new PlanChannelHallDal_C();
        /// <summary>
        /// Parses the server's "ref-stage|ref-stage" format by splitting on both '|' and '-' and
        /// taking the parts in pairs. "12-3050|13-3061" gives {12:3050, 13:3061}, and an empty
        /// string gives an empty map. An odd number of parts, a duplicate ref or null input throws,
        /// which getBeginStageNumber turns into false.
        /// </summary>
        private static Dictionary<int, int> getClientBeginStageValues(string values)
        {
            Dictionary<int, int> pairs = new Dictionary<int, int>();
            var vs = values.Split(new char[] { '|', '-' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < vs.Length; i = i + 2)
            {
                pairs.Add(int.Parse(vs[i]), int.Parse(vs[i + 1]));
            }
            return pairs;
        }
        /// <summary>
        /// Syncs the per-ref begin stages with the server and copies them into each PlanRef. It
        /// returns true only when the local store holds entries for the room afterwards. Any
        /// exception returns false, and ComputePlan then uses the room-wide begin stage.
        /// </summary>
        private static bool getBeginStageNumber(PlanChannelHall hall, int lastStageCount)
        {
            try
            {
                Dictionary<int, int> clientvalues = dalc.getBeginStages(hall.PlanChannelHallID, JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode);
                JObject jo = new JObject();
                // isFirst is captured before seeding, so the first sync always writes the server
                // values, even if they match the seed.
                bool isFirst = clientvalues.Count == 0;
                // If nothing is stored locally and history is long enough, every ref is seeded
                // with the stage at position lastStageCount. The request is marked isInit.
                if (clientvalues.Count == 0 && JiHuaApp.Cache.HistoryStages.Count >= lastStageCount)
                {
                    jo["isInit"] = true;
                    // With lastStageCount 70 the seed is the stage at index 69 of HistoryStages,
                    // and every ref gets that same stage.
                    var stage = JiHuaApp.Cache.HistoryStages[lastStageCount - 1].FullStageNumber;
                    foreach (var planRef in hall.PlanRefs)
                    {
                        clientvalues.Add(planRef.RefID, stage);
                    }
                }
                jo["procuctCode"] = JiHuaApp.Cache.ProductCode;
                jo["lotteryCode"] = JiHuaApp.Cache.LotteryCode;
                jo["roomID"] = hall.PlanChannelHallID;
                jo["clientVersion"] = JiHuaApp.Cache.Version;
                // The request pairs use commas: {5:3050, 8:3060} becomes "5,3050|8,3060". The
                // reply parsed by getClientBeginStageValues uses dashes instead.
                string values = "";
                foreach (var k in clientvalues.Keys)
                {
                    if (string.IsNullOrEmpty(values))
                    {
                        values = k.ToString() + "," + clientvalues[k].ToString();
                    }
                    else
                    {
                        values += "|" + k.ToString() + "," + clientvalues[k].ToString();
                    }
                }
                jo["refsstring"] = values;
                // This is a blocking call, so the caller, possibly the UI thread, waits for the
                // server.
                var result = ClientService.Proxy.CustomService<string>("getCPRoomRefbeginstages",
                    jo.ToString(), null, null, false);
                jo = JsonHelper.GetJObject(result.KeyValues["reslutJo"]);
                values = JsonHelper.GetValue<string>(jo, "valus", null);
                var serverValues = getClientBeginStageValues(values);
                // The local store is overwritten only when the server differs on a shared ref, or
                // on the first sync.
                if (needUpdateBeginStage(clientvalues, serverValues) || isFirst)
                {
                    dalc.UpdateBeginStages(hall.PlanChannelHallID.ToString(),
            JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode, serverValues);
                }
                // Reading the store again makes the return value and the ref update reflect what
                // was actually stored.
                clientvalues = dalc.getBeginStages(hall.PlanChannelHallID,
                    JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode);
                if (clientvalues.Count == 0)
                {
                    return false;
                }
                else
                {
                    updateRefBeginStages(hall, clientvalues);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true only when both maps have the same size, every client key is found on the
        /// server, and some value differs. An empty server map, a size mismatch or a missing key
        /// returns false. Example: client {5:100, 8:200} and server {5:100, 8:210} gives true,
        /// while server {5:100} gives false.
        /// </summary>
        private static bool needUpdateBeginStage(Dictionary<int, int> clientValues, Dictionary<int, int> serviceValues)
        {
            if (serviceValues.Count == 0)
            {
                return false;
            }
            if (clientValues.Count != serviceValues.Count)
            {
                return false;
            }
            foreach (var key in clientValues.Keys)
            {
                if (!serviceValues.ContainsKey(key))
                {
                    return false;
                }
                if (clientValues[key] != serviceValues[key])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Refs whose RefID has no entry keep their current LastBeginStageNumber. Values are stored
        /// as strings.
        /// </summary>
        private static void updateRefBeginStages(PlanChannelHall hall, Dictionary<int, int> clientvals)
        {
            foreach (var planRef in hall.PlanRefs)
            {
                foreach (var k in clientvals.Keys)
                {
                    if (k == planRef.RefID)
                    {
                        planRef.LastBeginStageNumber = clientvals[k].ToString();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 计算计划
        /// </summary>
        /// <returns>返回计划原始值</returns>
        public static List<PlanComputeResult> ComputePlan(PlanChannelHall hall, List<PlanChannelHallRef> needComputes, StringBuilder sbFullPlan, StringBuilder sbJustOnlyResult, int lastStageCount, bool isAuto = false, bool isHistoryDataRemove = false)
        {
            // Decides how many past stages each plan uses, computes every ref in order into the
            // two builders, and persists any begin stages that moved. With isHistoryDataRemove
            // set, the server sync is skipped and only the room-wide path applies.
            List<PlanComputeResult> resultList = new List<PlanComputeResult>();
            bool hasRefBeginStages = !isHistoryDataRemove && getBeginStageNumber(hall, lastStageCount);
            if (!hasRefBeginStages)
            {
                // On the room-wide path, a known LastBeginStageNumber turns lastStageCount into
                // that stage's 1-based position in history. Without one, an auto run with enough
                // history seeds it from index lastStageCount - 1 and persists it.
                int originlastStageCount = lastStageCount;
                if (hall.LastBeginStageNumber != null)
                {
                    lastStageCount = getlastStageCount(hall.LastBeginStageNumber, lastStageCount);
                }
                else if (JiHuaApp.Cache.HistoryStages.Count >= lastStageCount)
                {
                    if (isAuto)
                    {
                        hall.LastBeginStageNumber = JiHuaApp.Cache.HistoryStages[lastStageCount - 1].FullStageNumber.ToString();
                        UpdateHallLastbeginstagenumber(hall);
                    }
                }
                // In auto mode a position beyond 500 that is also larger than requested is reset
                // to the requested count, and the room's begin stage is moved there. Example:
                // requested 70 and found at 620, so the begin stage becomes index 69 and
                // lastStageCount goes back to 70.
                if (isAuto && lastStageCount > 500 && lastStageCount > originlastStageCount)
                {
                    if (JiHuaApp.Cache.HistoryStages.Count >= originlastStageCount)
                    {
                        hall.LastBeginStageNumber = JiHuaApp.Cache.HistoryStages[originlastStageCount - 1].FullStageNumber.ToString();
                        UpdateHallLastbeginstagenumber(hall);
                    }
                    lastStageCount = originlastStageCount;
                }
            }
            if (sbJustOnlyResult == null)
            {
                sbJustOnlyResult = new StringBuilder();
            }
            // chkCount is the 1-based position of each plan in needComputes. The single-plan
            // compute uses it to add separators before every plan after the first.
            int chkCount = 0;
            Dictionary<int, int> beginStages = new Dictionary<int, int>();
            bool needUpdateBeginStages = false;
            foreach (var item in needComputes)     //遍历要计算的计划
            {
                chkCount++;
                // With synced begin stages each ref uses the position of its own stored stage, and
                // otherwise every ref shares lastStageCount.
                int beginStage = ComputeCheckPlan(hall, resultList, sbFullPlan, sbJustOnlyResult, chkCount, item, hasRefBeginStages ? getlastStageCount(item.LastBeginStageNumber, lastStageCount) : lastStageCount, isHistoryDataRemove);
                beginStages.Add(item.RefID, beginStage);
                // Comparison is by string, so any begin stage that moved marks the whole map for
                // writing.
                if (hasRefBeginStages && beginStage.ToString() != item.LastBeginStageNumber)
                {
                    needUpdateBeginStages = true;
                }
            }
            if (needUpdateBeginStages)
            {
                // The map covers every PlanRef in the room. Refs not computed this time keep their
                // stored value, which int.Parse must be able to read.
                var refBeginStages = new Dictionary<int, int>();
                foreach (var planRef in hall.PlanRefs)
                {
                    if (beginStages.ContainsKey(planRef.RefID))
                    {
                        refBeginStages.Add(planRef.RefID, beginStages[planRef.RefID]);
                    }
                    else
                    {
                        refBeginStages.Add(planRef.RefID, int.Parse(planRef.LastBeginStageNumber));
                    }
                }
                updateRefBeginStages(hall, refBeginStages);
                dalc.UpdateBeginStages(hall.PlanChannelHallID.ToString(),
            JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode, refBeginStages);
            }
            return resultList;
        }
        /// <summary>
        /// A linear search for the stage number text in history returns its 1-based position, so a
        /// match at index 4 returns 5. A null or unknown stage returns the fallback count
        /// unchanged.
        /// </summary>
        private static int getlastStageCount(string lastBeginStageNumber,int lastStageCount)
        {
            int count = JiHuaApp.Cache.HistoryStages.Count;
            for (int i= 0;i<count;i++)
            {
                if (JiHuaApp.Cache.HistoryStages[i].FullStageNumber.ToString() == lastBeginStageNumber)
                {
                    return i + 1;
                }
            }
            return lastStageCount;
        }
        /// <summary>
        /// 计算单个计划
        /// </summary>
        /// <returns>起始期号</returns>
        private static int ComputeCheckPlan(PlanChannelHall hall, List<PlanComputeResult> resultList, StringBuilder sbFullPlan, StringBuilder sbJustPlanResult, int icount, PlanChannelHallRef hallRef, int lastStageCount, bool isHistoryDataRemove = false)
        {
            // A ref still marked "null" gets its expression computed here over lastStageCount
            // stages before the plan itself runs.
            if (hallRef.Expression == "null")
            {
                ComputeFormulaHelper compute = new ComputeFormulaHelper();
                bool tagCompute = true;
                EventHandler handler = null;
                handler = (sender, e) =>
                {
                    compute.ComputeCompleted -= new EventHandler(handler);
                    tagCompute = false;
                    hallRef.Expression = compute.Expression;
                };
                compute.ComputeCompleted += new EventHandler(handler);
                compute.Compute(hallRef, null, lastStageCount, 3);
                // This polls every 100 ms and pumps messages until ComputeCompleted fires. UI
                // events can run during the wait, and the handler unsubscribes itself so a
                // repeated compute does not fire it twice.
                while (tagCompute)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            PlanComputeArgs args = CreatePlanComputeArgs(hallRef);
            BasePlanComputer computer = PlanComputerHelper.CreateComputer(args);
            PlanComputeResult result = computer.Compute(hallRef.Expression, lastStageCount);
            // The opening stage number is kept before anything else, because unopened lines show
            // it as the original stage.
            string originalBeginStageNumber = result.OpeningStageNumber;
            result.PlanName = hallRef.PlanChannelName;
            PlanResultCollection resultCollection = new PlanResultCollection();
            // The second and later plans start with a divider line followed by the room's
            // separator text.
            if (icount > 1)
            {
                sbFullPlan.Append("-------------分割线------------").Append(hall.PlanSeparator);
                sbJustPlanResult.Append("-------------分割线------------").Append(hall.PlanSeparator).Append(@"
");
            }
            // Only the last OnceDisplayNumber items are listed when there are more than
            // OnceDisplayNumber + 1. With 15 items and 10, j starts at 5. With exactly 11 items,
            // all 11 are listed.
            int j = 0;
            if (result.Items.Count > hall.OnceDisplayNumber + 1)
            {
                j = result.Items.Count - hall.OnceDisplayNumber;
            }
            // A line break comes before every line except the first line of the first plan. "考倒"
            // plans never get these breaks.
            bool needsLineBreak = icount > 1;
            for (; j < result.Items.Count; j++)
            {
                if (needsLineBreak && hallRef.PlanComputeType != "考倒")
                {
                    sbFullPlan.Append(@"
");
                }
                needsLineBreak = true;
                var item = result.Items[j];
                // "人气" plans write no lines here and keep no items, so the begin-stage fallback
                // below applies to them.
                if (hallRef.PlanComputeType != "人气")
                {
                    resultCollection.Add(result.Items[j]);
                    sbFullPlan.Append(string.Format("【{0}-{1}】", item.BeginStageNumber, item.EndStageNumber));
                    sbFullPlan.Append(hallRef.PlanChannelName);
                    string stageString =@"";
                    if (item.IsOpened)
                    {
                        // Opened items show the matched stage, data, serial and result text, with
                        // 未知 when Result has no value.
                        stageString =string.Format(@"已 匹配：{0} 资料号：{1} 投注号：{2} 实际结果：{3}", item.MatchStageNumber, item.MatchStageData, item.MatchSerialNumber, ((!item.Result.HasValue) ? "未知" : (item.Result.Value ? "正确" : "失败")));
                    }
                    else
                    {
                        stageString = string.Format(@"原始期号：{0} 资料号：{1}", originalBeginStageNumber, item.MatchSerialNumber);
                        // Unopened items are also written to the result-only builder.
                        sbJustPlanResult.Append(string.Format("【{0}-{1}】", item.BeginStageNumber, item.EndStageNumber));
                        sbJustPlanResult.Append(hallRef.PlanChannelName);
                        sbJustPlanResult.Append(stageString);
                        // The last three items are masked unless history removal is on or
                        // CanShowRoomPlan allows them. With 15 items, indexes 12 to 14 show
                        // "******".
                        sbJustPlanResult.Append("").Append((isHistoryDataRemove || CommonHelper.CanShowRoomPlan() || (j <= result.Items.Count - 4)) ? item.DisplayValue : "******").Append("");
                    }
                    sbFullPlan.Append(stageString);
                    sbFullPlan.Append("").Append((isHistoryDataRemove || CommonHelper.CanShowRoomPlan() || (j <= result.Items.Count - 4)) ? item.DisplayValue : "******").Append("");
                    // The item's DisplayValue itself is overwritten, so the mask also travels in
                    // the returned results.
                    if (!isHistoryDataRemove && !CommonHelper.CanShowRoomPlan() && j > result.Items.Count - 4)
                    {
                        item.DisplayValue = "******";
                    }
                }
                if (!item.IsOpened)
                {
                    if (hallRef.PlanComputeType == "考倒")
                    {
                        resultCollection.Add(result.Items[j]);
                    }
                    // A "Y" here appends the bet-number list after the line. The list is cut to
                    // NoteCount when it is longer and NoteCount is positive, and the cut is marked
                    // in both builders.
                    if (hallRef.ShowNoteResult == "Y")
                    {
                        item.AttachData = "";
                        List<string> alreadyTouZhuResultList = result.TouZhuResultList == null ? new List<string>() : result.TouZhuResultList;
                        int count = alreadyTouZhuResultList.Count;
                        sbFullPlan.Append("").Append(hallRef.PlanChannelName);
                        sbJustPlanResult.Append("").Append(hallRef.PlanChannelName);
                        if (alreadyTouZhuResultList.Count > hallRef.NoteCount && hallRef.NoteCount > 0)
                        {
                            count = hallRef.NoteCount;
                            sbFullPlan.Append("定);");
                            sbJustPlanResult.Append("【推荐】 ");
                        }
                        sbFullPlan.Append("--");
                        sbJustPlanResult.Append(":");
                        if (isHistoryDataRemove || CommonHelper.CanShowRoomPlan())
                        {
                            StringBuilder sbAttachData = new StringBuilder();
                            int numbersPerLine = 10;
                            // args was built from hallRef above, so this follows the ref's play
                            // type: "1-10" 20 per line, "2-8" 15, "3-7" 12, anything else 10.
                            switch (args.PlanPlayType)
                            {
                                case "1-10":
                                    numbersPerLine = 20;
                                    break;
                                case "2-8":
                                    numbersPerLine = 15;
                                    break;
                                case "3-7":
                                    numbersPerLine = 12;
                                    break;
                                case "5-5":
                                default:
                                    numbersPerLine = 10;
                                    break;
                            }
                            int k = 0;
                            for (int i = 0; i < count; i++)
                            {

                                var s = alreadyTouZhuResultList[i];
                                // A break goes before every numbersPerLine-th number. With numbersPerLine 15,
                                // numbers 16 and 31 start a new line in the full text and a new
                                // comma-separated group in AttachData.
                                if (k != 0 && k % numbersPerLine == 0)
                                {
                                    sbFullPlan.Append(@"
");
                                    sbAttachData.Append(@",");
                                }
                                sbFullPlan.Append(s);
                                sbFullPlan.Append("-");
                                sbAttachData.Append(s);
                                sbAttachData.Append("-");
                                k++;
                            }
                            // AttachData holds each number followed by "-", with groups split by
                            // ",". With 10 per line and 11 numbers, it is the first ten each
                            // followed by "-", then ",", then the eleventh with its "-".
                            item.AttachData = sbAttachData.ToString();
                        }
                        else
                        {
                            // When the plan may not be shown, a placeholder replaces the numbers
                            // and AttachData is "...".
                            sbFullPlan.Append("*****...");
                            sbJustPlanResult.Append("*****...");
                            item.AttachData = "...";
                        }
                    }
                }
            }
            // Only the kept items stay in the result added to resultList.
            result.Items = resultCollection;
            resultList.Add(result);
            // With no item kept ("人气" plans, or no items computed) the plan's stored begin stage
            // stays.
            if (result.Items.Count == 0)
            {
                // With no items kept, the ref's stored begin stage is returned so ComputePlan sees
                // no change, or 0 if it is not numeric.
                int stored;
                return int.TryParse(hallRef.LastBeginStageNumber, out stored) ? stored : 0;
            }
            // Returns the begin stage of the item about 100 stages from the end, or of the first
            // item if the list is shorter. Example: StageRangeCount 3 and 40 items gives 120 >
            // 103, so the index is 40 - 33 = 7. With 30 items, 90 ≤ 103, so item 0 is used. A
            // StageRangeCount of 0 always takes item 0, so the division is never reached.
            if (args.StageRangeCount * result.Items.Count > 100 + args.StageRangeCount)
            {
                return result.Items[result.Items.Count - 100 / args.StageRangeCount].BeginFullStageNumber;
            }
            return result.Items[0].BeginFullStageNumber;
        }
        /// <summary>
        /// 创建计划计算参数
        /// </summary>
        private static PlanComputeArgs CreatePlanComputeArgs(PlanChannelHallRef hallRef)
        {
            // Ref fields are copied as they are, and the global lottery code and history stages
            // are added. IsShaMa becomes true only for "Y".
            PlanComputeArgs args = new PlanComputeArgs();
            args.LotteryCode = JiHuaApp.Cache.LotteryCode;
            args.ResultNumberCount = hallRef.ResultNumberCount;
            args.StageRangeCount = hallRef.StageRangeCount;
            args.PlanPlayType = hallRef.PlanPlayType;
            args.PlanComputeType = hallRef.PlanComputeType;
            args.PlanComputePosition = hallRef.PlanComputePosition;
            args.NoteCount = hallRef.NoteCount;
            args.ComputeStageList = JiHuaApp.Cache.HistoryStages;
            args.IsShaMa = hallRef.IsShaMa == "Y";
            return args;
        }
        /// <summary>
        /// “全替换”的单击事件
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            // string.Replace swaps every exact, case-sensitive match in the shown text. An empty
            // replacement deletes the matches. Only the text box changes, and it is what Publish
            // later sends.
            if (StringHelper.IsEmpty(this.txtPlanResult.Text))
            {
                return;
            }
            if (StringHelper.IsEmpty(this.txtSouce.Text))
            {
                CommonHelper.ShowRemindMessage("需要替换的资源字符不能为空.", 2000);
                return;
            }
            this.txtPlanResult.Text = this.txtPlanResult.Text.Replace(this.txtSouce.Text, this.txtReplace.Text);
        }
        private void tsmSave_Click(object sender, EventArgs e)
        {
            // Without a hall there is nothing to save, and SetUIValueToEntity would dereference
            // null.
            if (CurrentHall == null)
            {
                return;
            }
            SetUIValueToEntity();
            Save(CurrentHall);
        }
        /// <summary>
        /// 保存参数
        /// </summary>
        public static void Save(PlanChannelHall hall)
        {
            // Static so callers without a control can save a hall. The whole entity goes as
            // "UpdateCPPlanHall", and the reply message is shown whatever the outcome.
            object state = new object();
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在保存计划...", false);
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) { return; }
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                CommonHelper.BeginInvoke(closeAction);
                CommonHelper.ShowHttpResultMessage(e1, false);
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            ClientService.Proxy.CustomServiceAsync<PlanChannelHall>("UpdateCPPlanHall", hall, state);
        }
        /// <summary>
        /// 添加房间成员
        /// </summary>
        private void tsmAddMember_Click(object sender, EventArgs e)
        {
            // Only user type "3" may add members. A successful dialog reloads the room list, which
            // broadcasts "UpdateCPPlanHall".
            if (JiHuaApp.Cache.UserType != "3")
            {
                CommonHelper.ShowNotP("抱歉，只有" + JiHuaApp.Cache.getClientTypeName() + "才能添加计划房间成员.", false);
                return;
            }
            List<int> hallIds = new List<int>();
            hallIds.Add(CurrentHall.PlanChannelHallID);
            using (FormAssignHalls f = new FormAssignHalls(hallIds, null))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LoadData();
                }
            }
        }
        /// <summary>
        /// Requires a current room with a positive creator ID. The cached "CpHallVersion" value is
        /// sent, or an empty string when nothing is cached. isQ defaults to true, so callers from
        /// handlers show no dialog.
        /// </summary>
        public void LoadData(bool isQ = true)
        {
            if (IM.App.Room == null || IM.App.Room.CreateUserID <= 0)
            {
                return;
            }
            VersionInfo version = JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID, "CpHallVersion");
            GJAction closeAction = null;
            if (!isQ)
            {
                closeAction = CommonHelper.ShowProcessDialog("正在获取计划房间...", false);
            }
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) { return; }
                // This listens on the room-halls event, not the custom-service event used
                // elsewhere.
                ClientService.Proxy.GetRoomPlanHallsRequestCompleted -= handler;
                if (closeAction != null)
                {
                    CommonHelper.BeginInvoke(closeAction);
                }
                if (CommonHelper.CheckHttpResult(e1, null))
                {
                    CommonHelper.BeginInvoke(new GJAction(() =>
                    {
                        // The result is checked again on the UI thread before the cache is
                        // updated. Then "UpdateCPPlanHall" tells listeners to redraw.
                        if (!CommonHelper.CheckHttpResult(e1, null))
                        {
                            return;
                        }
                        JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e1.GetResult<List<PlanChannelHall>>(), e1.GetVersion());
                        JiHuaApp.Cache.SendMessage(this, AppModuleEnum.P2P, AppMessType.Normal, "UpdateCPPlanHall", AppModuleEnum.None, null);
                    }));
                }
            };
            ClientService.Proxy.GetRoomPlanHallsRequestCompleted += handler;
            ClientService.Proxy.GetRoomPlanHallsAsync(state, version == null ? "" : version.VersionValue, false);
        }
        private void tmsDeleteMember_Click(object sender, EventArgs e)
        {
            // The selected node's Tag is the user ref stored by Init, and no selection or a
            // non-user Tag stops with a message.
            PlanChannelHallUserRef userRef = this.treeViewMember.SelectedNode == null ?
                null : this.treeViewMember.SelectedNode.Tag as PlanChannelHallUserRef;
            if (userRef == null)
            {
                CommonHelper.ShowRemindMessage("请先选择要删除的节点.", 2000);
                return;
            }
            // The logged-in user cannot remove themselves from the room.
            if (userRef.User.UserID == JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage("不能删除当前登录用户.", 2000);
                return;
            }
            // Only the user ID is sent to "DeleteCPHallRefUserRef".
            User user = new User();
            user.UserID = userRef.User.UserID;
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) { return; }
                // Invoking an empty delegate makes the completion thread wait until the UI thread
                // has processed it.
                lbRemind.Invoke(new GJAction(() => { }));
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                if (CommonHelper.CheckHttpResult(e1, null))
                {
                    // The reload runs from the completion thread with isQ true, so no dialog is
                    // opened there.
                    LoadData();
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            ClientService.Proxy.CustomServiceAsync<User>("DeleteCPHallRefUserRef", user, state);
        }
        private void lbRemind_Click(object sender, EventArgs e)
        {
        }
    }
}

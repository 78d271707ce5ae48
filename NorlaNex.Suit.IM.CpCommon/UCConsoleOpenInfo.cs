/*
 * Shows the numbers of the latest draw as painted balls under a titled panel, with the issue
 * number in the title and a tile showing room information. Load builds the ball row controller and
 * seeds it with a placeholder stage; later InitLastStage calls change only the ball text and the
 * title. UpdateData refreshes the room tile on the UI thread when the room or connection state
 * changes, and may save the room creator's id as a user setting. InitLastStage and OnPaint both
 * use titleLeftController, which exists only once Load has run. The operator button opens a hall
 * search dialog chosen by user type and room state.
 */
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.PaintItems;
using Norlanex.Suit.Utilities;
using NorlaNex.Suit.IM;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.CpCommon
{
    public class UCConsoleOpenInfo : UserControl
    {
        /// <summary>
        /// Subscribes to two static App events, which keep this instance reachable until Dispose
        /// removes the handlers; they can fire before the handle exists, which UpdateData checks
        /// for.
        /// </summary>
        public UCConsoleOpenInfo()
        {
            InitializeComponent();
            // The balls are drawn in OnPaint rather than by child controls, so user painting and
            // double buffering are turned on to redraw them without flicker on resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
               | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            App.RoomInfoChanged += App_RoomInfoChanged;
            App.ConnectStateChanged += App_ConnectStateChanged;
            this.border1.Visible = false;
            this.Load += UCConsoleOpenInfo_Load;
            this.panel.OperatorImage = NorlaNex.Suit.UICommon.Properties.Resources.apply24_24;
            // The operator button has no text for users without HasDlUser; type "4" users with it
            // get the room-change label.
            this.panel.OperatorText = IMHelper.HasDlUser ? "代理申请" : "";
            if (JiHuaApp.Cache.UserType == "4" && IMHelper.HasDlUser)
            {
                this.panel.OperatorText = "修改房号";
            }
            this.panel.OperatorClick += panel_OperatorClick;
            if (!IMHelper.HasDlUser)
            {
                this.keyRoomInfo.Visible = false;
            }
        }


        void panel_OperatorClick(object sender, EventArgs e)
        {
            // The permission check runs before any dialog opens; failing it does nothing further.
            if (!CommonHelper.CheckIMPermission(true, false, true, false))
            {
                return;
            }
            // User type "5" opens the search form in its other mode and is refused if it already
            // created the current room.
            if (JiHuaApp.Cache.UserType == "5")
            {
                if (App.Room != null && App.Room.CreateUserID == JiHuaApp.Cache.UserID)
                {
                    CommonHelper.ShowRemindMessage("您已经是代理用户了，增加代理无效!", 2000);
                    return;
                }
                // The modal dialog is disposed by the using block and placed by SetFormLocation
                // against the panel, with an offset of the panel's width along x and zero along y.
                using (var form = new FormHallSearch(true))
                {
                    UIUti.SetFormLocation(form, panel, new Point(panel.Width, 0), true);
                    form.ShowDialog();
                }
            }
            else
            {
                // Other users may pick a room only while not in one.
                if (App.Room != null)
                {
                    CommonHelper.ShowRemindMessage("房号不为空，如果需换房，可以先退出房间再操作!", 2000);
                    return;
                }
                using (var form = new FormHallSearch())
                {
                    UIUti.SetFormLocation(form, panel, new Point(panel.Width, 0), true);
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Null until Load runs; InitLastStage and OnPaint use it unchecked.
        /// </summary>
        private PaintItemColloctionController titleLeftController;
        /// <summary>
        /// At the designer width of 410 px, the ball row spans 370 px.
        /// </summary>
        void UCConsoleOpenInfo_Load(object sender, EventArgs e)
        {
            // Balls start 37 px down, 10 px from the left for A080 and 20 px for others; the row
            // width leaves 40 px of the control unused.
            titleLeftController = new PaintItemColloctionController(this,
    new Point(JiHuaApp.Cache.LotteryCode == "A080" ? 10 : 20, 37), this.Width - 40, new Padding(0), false);
            // Placeholder stage with issue 0 and DateTime.MinValue, so the balls and title exist
            // before real draw data arrives; the title reads issue 0 until then.
            if (JiHuaApp.Cache.LotteryCode == "b104")//Lotto649,作为特殊情况处理
            {
                // The b104 test comes before the "k3" test, matching the order of the ball-count
                // choice in InitLastStage, so each branch seeds exactly as many values as that
                // count needs.
                titleLeftController.ItemSpace = 5;
                var placeholder = new PlanComputeStage();
                placeholder.FullStageNumber = 0;
                placeholder.OpenTime = DateTime.MinValue;
                // Six values, for the six balls that InitLastStage creates for b104.
                placeholder.StageOpenFullValue = "01,02,03,04,05,06";

                InitLastStage(placeholder);
            }
            else if (JiHuaApp.Cache.ProductCode.Contains("k3"))
            {
                titleLeftController.ItemSpace = 5;
                var placeholder = new PlanComputeStage();
                placeholder.FullStageNumber = 0;
                placeholder.OpenTime = DateTime.MinValue;
                // Three values, for the three-ball "k3" row.
                placeholder.StageOpenFullValue = "1,2,3";

                InitLastStage(placeholder);
            }
            else
            {
                titleLeftController.ItemSpace = 8;
                var placeholder = new PlanComputeStage();
                placeholder.FullStageNumber = 0;
                placeholder.OpenTime = DateTime.MinValue;
                // Five values, the default ball count.
                placeholder.StageOpenFullValue = "0,0,0,0,0";

                InitLastStage(placeholder);
            }
            // UpdateData reads lastStage, so it must run after InitLastStage.
            if (App.Room != null)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Forwards straight to UpdateData, which ignores the call until the handle and lastStage
        /// both exist.
        /// </summary>
        void App_RoomInfoChanged(object sender, EventArgs e)
        {
            UpdateData();
        }


        /// <summary>
        /// Set by InitLastStage and read by the delegate that UpdateData posts, so the title
        /// follows whichever stage is current when that delegate runs.
        /// </summary>
        private PlanComputeStage lastStage;
        /// <summary>
        /// Fills ball slot index from the stage's value at the same index. A new ball gets its
        /// size, a white bold 15 pt font and the background handler before it is added. A reused
        /// ball is taken from the controller by index and only its text changes, which requires the
        /// item at that index to be a PaintBallItem.
        /// </summary>
        void addOpenBall(PlanComputeStage stage, bool needNewBall, int index, Size size)
        {
            var ball = needNewBall ? new PaintBallItem(this, stage.StageOpenValueList[index].ToString(), new Padding(0))
                : titleLeftController.PaintItemCollection[index] as PaintBallItem;
            //修正第一次没有正确显示信息的BUG
            ball.Text = stage.StageOpenValueList[index].ToString();
            if (needNewBall)
            {
                ball.Level = 1;
                // Measuring is turned off before the size is set, so every ball in a row keeps the
                // size chosen by InitLastStage.
                ball.IsNeedMeasureSize = false;
                ball.Size = size;
                ball.TextColor = Color.White;
                ball.PaintBackground += ballItem_PaintBackground;
                ball.TextFont = new Font(new FontFamily("微软雅黑"), 15, FontStyle.Bold);
                this.titleLeftController.AddItem(ball);
            }

        }
        /// <summary>
        /// Static, so it is shared by every instance of this control.
        /// </summary>
        static readonly object pageLock = new object();

        /// <summary>
        /// Stores the stage, then under the lock creates or refreshes one ball per drawn number and
        /// rewrites the panel title. Unlike UpdateData, it changes the control directly on the
        /// caller's thread. It must not run before Load, because titleLeftController would still be
        /// null.
        /// </summary>
        public void InitLastStage(PlanComputeStage stage)
        {
            lastStage = stage;
            // The lock is static, so all instances of this panel serialise ball updates.
            lock (pageLock)
            {
                Size size;
                // Lowercase "k3" products and k510 use 28x28 balls; all others use 36x36.
                if (JiHuaApp.Cache.ProductCode.Contains("k3") || JiHuaApp.Cache.LotteryCode == "k510")
                {
                    size = new Size(28, 28);
                }
                else
                {
                    size = new Size(36, 36);
                }
                // Balls are created only while the controller is empty, normally on the call from
                // Load; later calls reuse them by index and change only their text, so the count
                // and size set on the first call stay fixed.
                bool needNewBall = (titleLeftController.PaintItemCollection.Count == 0);
                // Ball count is 6 for b104, 3 when ProductCode contains lowercase "k3", and 5
                // otherwise, as the placeholders of Load hold; StageOpenValueList is read at
                // indexes up to that count minus one.
                for (int i = 0; i < (JiHuaApp.Cache.LotteryCode == "b104" ?
                    6 : JiHuaApp.Cache.ProductCode.Contains("k3") ? 3 : 5); i++)
                {
                    addOpenBall(stage, needNewBall, i, size);
                }
                // For the placeholder stage with FullStageNumber 0, the title is the lottery name
                // followed by "（第0期）".
                this.panel.Text = JiHuaApp.Cache.LotteryName + "（第" + string.Format("{0}期", lastStage.FullStageNumber.ToString()) + "）";
                // Later calls only change the text of existing items, so a repaint is requested;
                // on the first call the balls are drawn by the paint that follows Load.
                if (!needNewBall)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gives every ball the same OrangeRed base and a loop width of 1.
        /// </summary>
        void ballItem_PaintBackground(object sender, PaintBackgroundArgs< BallStateBrushHandler> args)
        {
            args.BaseColor = Color.OrangeRed;
            args.LoopWidth = 1;
        }



        /// <summary>
        /// Handles only a disconnect while not in a room; a reconnect, or any change while in a
        /// room, causes no refresh here.
        /// </summary>
        void App_ConnectStateChanged(object sender, NorlaNex.Suit.IM.Core.Net.TCP.ConnectStateChangedEventArgs e)
        {
            //如果断链接了
            if (App.Room == null && !e.Connected)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Refreshes the room tile and the title. It can be called from any thread, because the
        /// work is posted to the UI thread.
        /// </summary>
        internal void UpdateData()
        {
            // Before the handle and Load there is nothing to update: Load itself calls this
            // once the placeholder stage is set.
            if (!IsHandleCreated || lastStage == null)
            {
                return;
            }
            // Event handlers may run off the UI thread, so all control updates are posted with
            // BeginInvoke.
            GJAction refresh = () =>
            {
                this.panel.Text = JiHuaApp.Cache.LotteryName + "（第" + string.Format("{0}期", lastStage.FullStageNumber.ToString()) + "）";
                string label = "房　　间";
                string roomCode = "";

                string unitText = "";
                // Shows the current room's code and keeps the room creator's id in the user
                // setting stored under the keys "LOTTERY" and "HELPER".
                if (App.Room != null && !string.IsNullOrEmpty(App.Room.RoomCode))
                {
                    roomCode = App.Room.RoomCode;
                    var dal = new Norlanex.Suit.Lottery.DataAccess.UserSettingDal();
                    var setting = dal.SingleOrDefaultSetting(JiHuaApp.Cache.UserID, JiHuaApp.Cache.ProductCode, "LOTTERY", "HELPER");
                    // Example: a stored value of "12" with creator 12 writes nothing, and with
                    // creator 15 it writes "15" and sends the message. A non-numeric value such as
                    // "x" fails TryParse and is overwritten.
                    int savedCreatorId = 0;
                    // The owner is saved only when the setting is missing, not numeric, or
                    // different from the room creator, so repeated updates for the same room send
                    // no change message.
                    if (setting == null || !int.TryParse(setting.SettingValue ?? "", out savedCreatorId) ||
                        savedCreatorId != App.Room.CreateUserID)
                    {
                        dal.InsertOrUpdate(JiHuaApp.Cache.UserID, JiHuaApp.Cache.ProductCode, "LOTTERY", App.Room.CreateUserID.ToString(), "HELPER");
                        //通知更改加载数据
                        JiHuaApp.Cache.SendMessage(this, AppModuleEnum.加载开奖, AppMessType.T05_AppSetting, "App_Setting_Changed",
                            AppModuleEnum.加载开奖, null);
                    }
                }
                // Outside a room, the user's own room code is shown, and the room name replaces
                // the default label.
                if (string.IsNullOrEmpty(roomCode) && !string.IsNullOrEmpty(JiHuaApp.Cache.UserInfo.RoomCode))
                {
                    roomCode = JiHuaApp.Cache.UserInfo.RoomCode;
                    label = JiHuaApp.Cache.UserInfo.RoomName;
                }
                // The unit text is shown only when there is no room code to show.
                this.keyRoomInfo.DanWeiVisible = string.IsNullOrEmpty(roomCode);   
                this.keyRoomInfo.DanWeiText = unitText;
                this.keyRoomInfo.ValueText = roomCode;
                this.keyRoomInfo.Title = label;
            };
            // BeginInvoke needs a window handle; the IsHandleCreated check above ensures one
            // exists.
            BeginInvoke(refresh);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, and then the balls are drawn over the whole client area.
            base.OnPaint(e);
            this.titleLeftController.Draw(new PaintEventArgs(e.Graphics, new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height)));
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removes the handlers from the static App events so App no longer calls into a
            // disposed control.
            if (disposing)
            {
                App.RoomInfoChanged -= App_RoomInfoChanged;
                App.ConnectStateChanged -= App_ConnectStateChanged;
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel = new Norlanex.Suit.Controls.BSEForms.Panel();
            this.keyRoomInfo = new Norlanex.Suit.Controls.KeywordControl();
            this.keyPlanCount = new Norlanex.Suit.Controls.KeywordControl();
            this.keyTedayOpenCount = new Norlanex.Suit.Controls.KeywordControl();
            this.border1 = new Norlanex.Suit.Controls.Border();
            this.labelEx3 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx1 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx2 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbDanWei = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AssociatedSplitter = null;
            this.panel.BackColor = System.Drawing.Color.Transparent;
            this.panel.CaptionFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel.CaptionHeight = 27;
            this.panel.Controls.Add(this.keyRoomInfo);
            this.panel.Controls.Add(this.keyPlanCount);
            this.panel.Controls.Add(this.keyTedayOpenCount);
            this.panel.Controls.Add(this.border1);
            this.panel.CustomColors.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(184)))), ((int)(((byte)(184)))));
            this.panel.CustomColors.CaptionCloseIcon = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CaptionExpandIcon = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panel.CustomColors.CaptionGradientEnd = System.Drawing.SystemColors.ButtonFace;
            this.panel.CustomColors.CaptionGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.panel.CustomColors.CaptionSelectedGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.panel.CustomColors.CaptionSelectedGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.panel.CustomColors.CaptionText = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CollapsedCaptionText = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.ContentGradientBegin = System.Drawing.SystemColors.ButtonFace;
            this.panel.CustomColors.ContentGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panel.CustomColors.InnerBorderColor = System.Drawing.SystemColors.Window;
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel.Image = null;
            this.panel.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.MinimumSize = new System.Drawing.Size(27, 27);
            this.panel.Name = "panel";
            this.panel.OperatorImage = null;
            this.panel.OperatorText = "";
            this.panel.PanelStyle = Norlanex.Suit.Controls.BSEForms.PanelStyle.None;
            this.panel.ShowTitleButtomLine = true;
            this.panel.Size = new System.Drawing.Size(410, 85);
            this.panel.TabIndex = 0;
            this.panel.TitleButtomLineWidth = 0;
            this.panel.TitleButtonLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(204)))));
            this.panel.ToolTipTextCloseIcon = null;
            this.panel.ToolTipTextExpandIconPanelCollapsed = null;
            this.panel.ToolTipTextExpandIconPanelExpanded = null;
            // 
            // keyRoomInfo
            // 
            this.keyRoomInfo.BackColor = System.Drawing.Color.Transparent;
            this.keyRoomInfo.DanWeiForeColor = System.Drawing.Color.OrangeRed;
            this.keyRoomInfo.DanWeiText = "";
            this.keyRoomInfo.DanWeiVisible = false;
            this.keyRoomInfo.Location = new System.Drawing.Point(259, 35);
            this.keyRoomInfo.Name = "keyRoomInfo";
            this.keyRoomInfo.Radius = 45;
            this.keyRoomInfo.RoundBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(204)))));
            this.keyRoomInfo.Size = new System.Drawing.Size(156, 50);
            this.keyRoomInfo.TabIndex = 40;
            this.keyRoomInfo.Title = "房　　间";
            this.keyRoomInfo.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.keyRoomInfo.ValueForeColor = System.Drawing.Color.OrangeRed;
            this.keyRoomInfo.ValueText = "";
            // 
            // keyPlanCount
            // 
            this.keyPlanCount.BackColor = System.Drawing.Color.Transparent;
            this.keyPlanCount.DanWeiForeColor = System.Drawing.Color.White;
            this.keyPlanCount.DanWeiText = "期";
            this.keyPlanCount.DanWeiVisible = true;
            this.keyPlanCount.Location = new System.Drawing.Point(152, 91);
            this.keyPlanCount.Name = "keyPlanCount";
            this.keyPlanCount.Radius = 0;
            this.keyPlanCount.RoundBackColor = System.Drawing.Color.Green;
            this.keyPlanCount.Size = new System.Drawing.Size(95, 45);
            this.keyPlanCount.TabIndex = 39;
            this.keyPlanCount.Title = "投注期数";
            this.keyPlanCount.TitleForeColor = System.Drawing.Color.White;
            this.keyPlanCount.ValueForeColor = System.Drawing.Color.DarkOrange;
            this.keyPlanCount.ValueText = "-";
            this.keyPlanCount.Visible = false;
            // 
            // keyTedayOpenCount
            // 
            this.keyTedayOpenCount.BackColor = System.Drawing.Color.Transparent;
            this.keyTedayOpenCount.DanWeiForeColor = System.Drawing.Color.White;
            this.keyTedayOpenCount.DanWeiText = "期";
            this.keyTedayOpenCount.DanWeiVisible = true;
            this.keyTedayOpenCount.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.keyTedayOpenCount.Location = new System.Drawing.Point(48, 91);
            this.keyTedayOpenCount.Name = "keyTedayOpenCount";
            this.keyTedayOpenCount.Radius = 0;
            this.keyTedayOpenCount.RoundBackColor = System.Drawing.Color.Olive;
            this.keyTedayOpenCount.Size = new System.Drawing.Size(95, 45);
            this.keyTedayOpenCount.TabIndex = 38;
            this.keyTedayOpenCount.Title = "当日期数";
            this.keyTedayOpenCount.TitleForeColor = System.Drawing.Color.White;
            this.keyTedayOpenCount.ValueForeColor = System.Drawing.Color.DarkOrange;
            this.keyTedayOpenCount.ValueText = "-";
            this.keyTedayOpenCount.Visible = false;
            // 
            // border1
            // 
            this.border1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(204)))));
            this.border1.Dock = System.Windows.Forms.DockStyle.None;
            this.border1.InnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.border1.Location = new System.Drawing.Point(51, 84);
            this.border1.Name = "border1";
            this.border1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.border1.OuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(204)))));
            this.border1.Size = new System.Drawing.Size(300, 2);
            this.border1.TabIndex = 35;
            this.border1.Text = "border1";
            // 
            // labelEx3
            // 
            this.labelEx3.AutoSize = true;
            this.labelEx3.FixedSize = false;
            this.labelEx3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx3.ForeColor = System.Drawing.Color.White;
            this.labelEx3.IsPaintingByControl = true;
            this.labelEx3.LineDistance = 5;
            this.labelEx3.Location = new System.Drawing.Point(51, 26);
            this.labelEx3.Name = "labelEx3";
            this.labelEx3.Size = new System.Drawing.Size(20, 17);
            this.labelEx3.TabIndex = 2;
            this.labelEx3.Text = "TM:";
            // 
            // labelEx1
            // 
            this.labelEx1.AutoSize = true;
            this.labelEx1.FixedSize = false;
            this.labelEx1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx1.ForeColor = System.Drawing.Color.LimeGreen;
            this.labelEx1.IsPaintingByControl = true;
            this.labelEx1.LineDistance = 5;
            this.labelEx1.Location = new System.Drawing.Point(26, 22);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(23, 25);
            this.labelEx1.TabIndex = 1;
            this.labelEx1.Text = "50.";
            // 
            // labelEx2
            // 
            this.labelEx2.AutoSize = true;
            this.labelEx2.FixedSize = false;
            this.labelEx2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx2.ForeColor = System.Drawing.Color.White;
            this.labelEx2.IsPaintingByControl = true;
            this.labelEx2.LineDistance = 5;
            this.labelEx2.Location = new System.Drawing.Point(13, 5);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(68, 17);
            this.labelEx2.TabIndex = 0;
            this.labelEx2.Text = "20180504064";
            // 
            // lbDanWei
            // 
            this.lbDanWei.AutoSize = true;
            this.lbDanWei.FixedSize = false;
            this.lbDanWei.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbDanWei.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lbDanWei.IsPaintingByControl = true;
            this.lbDanWei.LineDistance = 5;
            this.lbDanWei.Location = new System.Drawing.Point(51, 27);
            this.lbDanWei.Name = "lbDanWei";
            this.lbDanWei.Size = new System.Drawing.Size(20, 17);
            this.lbDanWei.TabIndex = 2;
            this.lbDanWei.Text = "TM:";
            // 
            // UCConsoleOpenInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.panel);
            this.Name = "UCConsoleOpenInfo";
            this.Size = new System.Drawing.Size(410, 85);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        Norlanex.Suit.Controls.BSEForms.Panel panel;
        /// <summary>
        /// Hidden by the constructor at startup.
        /// </summary>
        Border border1;
        LabelEx labelEx1;
        LabelEx labelEx2;
        LabelEx labelEx3;
        LabelEx lbDanWei;
        /// <summary>
        /// Hidden by the designer, and no code here shows it or updates it.
        /// </summary>
        KeywordControl keyPlanCount;
        KeywordControl keyTedayOpenCount;
        /// <summary>
        /// The only tile this class updates at runtime; the constructor hides it for users without
        /// HasDlUser.
        /// </summary>
        KeywordControl keyRoomInfo;
    }
}

/*
 * Shows the signed-in user's profile card: a captioned panel with name, account tier, expiry and
 * room figures, sex, e-mail and QQ, a presence selector and a buy or top-up button. Four IM.App
 * events and the control's own Load all lead to UpdateData, which queues one refill on the UI
 * thread from IM.App and the JiHuaApp cache, unless an UpdateDataAction subscriber takes over. The
 * presence selector is kept in step both ways. User picks go out through IM.App.OnShowTypeChanged,
 * and states pushed by IM.App come back through App_ShowTypeChanged with the outgoing handler
 * detached. Dispose drops the IM.App subscriptions made in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using NorlaNex.Suit.IM.Controls;
using NorlaNex.Suit.IM.Core.Controls;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.UICommon;
using NorlaNex.Suit.IM.Core.Net.TCP;
using Norlanex.Suit.Utilities;
using System.Configuration;

namespace NorlaNex.Suit.IM.CpCommon
{
    public class UCConsoleUserInfo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Container that owns the LabelEx instances created with it in InitializeComponent;
        /// Dispose releases it when disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Norlanex.Suit.Controls.BSEForms.Panel panel;
        private NorlaNex.Suit.IM.Controls.SelfFaceImage selfFaceImage;
        private System.Windows.Forms.Label lbMyR;
        /// <summary>
        /// Presence selector, synchronised in both directions with IM.App. See
        /// showType_ShowTypeChanged and App_ShowTypeChanged.
        /// </summary>
        private NorlaNex.Suit.IM.Core.Controls.ShowType showType;
        private Norlanex.Suit.Controls.LabelEx lbSex;
        private Norlanex.Suit.Controls.LabelEx lbQQTitle;
        private Norlanex.Suit.Controls.LabelEx lbEmailTitle;
        private Norlanex.Suit.Controls.LabelEx lbQQ;
        private Norlanex.Suit.Controls.LabelEx lbEmail;
        private Norlanex.Suit.Controls.Border border1;
        /// <summary>
        /// The three keyword tiles and border1 are created hidden and placed at y 84 to 90, below
        /// the control's 85-pixel height. UpdateData still writes keyMyInfo and keyRoomHasUserd
        /// values into them.
        /// </summary>
        private Norlanex.Suit.Controls.KeywordControl keyMyInfo;
        private Norlanex.Suit.Controls.KeywordControl keyRoomHasUserd;
        private Norlanex.Suit.Controls.KeywordControl keyRoomShengyu;

        public UCConsoleUserInfo()
        {
            // Must run first: every statement below dereferences showType, panel or selfFaceImage,
            // which only exist after InitializeComponent.
            InitializeComponent();
            this.SetStyle(
                       ControlStyles.UserPaint |
                       ControlStyles.ResizeRedraw |
                       ControlStyles.SupportsTransparentBackColor |
                       ControlStyles.AllPaintingInWmPaint |
                       ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            // The agent flag from IMHelper decides the selector's mode here and the operator text
            // below. Later ConnectStateChanged and ShowTypeChanged handling checks
            // JiHuaApp.Cache.HasDlUser instead.
            if (IMHelper.HasDlUser)
            {
                showType.SetSimple();
            }
            else
            {
                showType.SetNoDlUser();
            }
            showType.IsShowAbout = false;
            
            this.showType.ShowTypeExitApp += new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeChangedHandler(showType_ShowTypeExitApp);
            this.showType.ShowTypeChanged += new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeChangedHandler(showType_ShowTypeChanged);

            // These handlers attach to IM.App, which outlives this control. Dispose removes the
            // same four with matching delegates, and delegate equality on target and method makes
            // each removal find its handler.
            IM.App.ConnectStateChanged += new EventHandler<ConnectStateChangedEventArgs>(App_ConnectStateChanged);
            IM.App.ShowTypeChanged += new EventHandler<NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs>(App_ShowTypeChanged);
            IM.App.MyIMLoginInfoChanged += new EventHandler(App_MyIMLoginInfoChanged);
            IM.App.RoomInfoChanged += new EventHandler(App_RoomInfoChanged);
            this.selfFaceImage.ImageClick += new SelfFaceImage.EventHandler(selfFaceImage_ImageClick);
            
            // The first fill happens on Load, when the window handle exists, so the BeginInvoke in
            // UpdateData has a handle to post to.
            this.Load += new System.EventHandler(UCConsoleUserInfo_Load);
            this.panel.OperatorImage = Suit.UICommon.Properties.Resources.buy24_24;
            // Agents get the top-up text, expired users get the buy text, and everyone else gets
            // an empty text.
            this.panel.OperatorText =  IMHelper.HasDlUser ? "充值" : JiHuaApp.Cache.UserInfo.IsExpire ? "购买" : "";
            this.panel.OperatorClick += new EventHandler<EventArgs>(panel_OperatorClick);
        }

        public void SetImage(Image image)
        {
            this.selfFaceImage.SetImage(image);
        }
        void panel_OperatorClick(object sender, EventArgs e)
        {
            // Any failure opening BuyUrl is ignored, so the click then does nothing visible.
            try
            {
                HttpRequestUtility.OpenUrl(ConfigurationSettings.AppSettings["BuyUrl"]);
            }
            catch
            {
            }
        }
        void selfFaceImage_ImageClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Room, login-info and Load refreshes all pass true. The offline branch of UpdateData runs
        /// only when a caller passes false.
        /// </summary>
        void App_RoomInfoChanged(object sender, EventArgs e)
        {
            this.UpdateData(true);
        }

        void UCConsoleUserInfo_Load(object sender, EventArgs e)
        {
            this.UpdateData(true);
        }

        void App_MyIMLoginInfoChanged(object sender, EventArgs e)
        {
            this.UpdateData(true);
        }

        /// <summary>
        /// 更新数据动作接口
        /// </summary>
        public event UpdateUserInfoAction UpdateDataAction;
        /// <summary>
        /// Returns before any label changes, because the work is queued. Several events in quick
        /// succession queue several fills, and each one rereads the current IM.App and cache state
        /// when it runs, not the state at the time of the call.
        /// </summary>
        internal void UpdateData(bool dataFromIm = true)
        {
            // BeginInvoke runs the update on the UI thread, so IM.App events raised on other
            // threads can still touch the labels. The control's handle must exist by then.
            this.BeginInvoke(new GJAction(() =>
            {
                if (UpdateDataAction != null)
                {
                    // A subscriber to UpdateDataAction replaces the whole default fill. None of
                    // the code below runs.
                    UpdateDataAction(this.panel, this.lbMyR,  this.lbEmail, this.lbQQ, this.lbSex);
                }
                else
                {
                    
                    // Without cached user info nothing is updated, and the labels keep whatever
                    // they showed before.
                    if (JiHuaApp.Cache.UserInfo == null)
                    {
                        return;
                    }
                        
                    // Example: if Auth.RealUserName is an empty string, the caption uses
                    // JiHuaApp.Cache.UserName, such as "abc", giving "abc的个人信息".
                    string userName = "";
                    // The real name from Auth is preferred, and the cached user name is used when
                    // it is absent or empty.
                    if (IM.App.Auth != null && !string.IsNullOrEmpty(IM.App.Auth.RealUserName))
                        userName = IM.App.Auth.RealUserName;
                    else
                    {
                        userName = JiHuaApp.Cache.UserName;
                        
                    }
                    this.panel.Text = string.Format("{0}的个人信息", userName);
                    // Refreshes the tier label on every fill, so a change of
                    // JiHuaApp.Cache.UserType shows up at the next event.
                    SetVersionInfo();

                    // This clears the buy or top-up text chosen in the constructor.
                    if (JiHuaApp.Cache.UserType == "Expire")
                    {
                        this.panel.OperatorText = "";
                    }
                    if (!JiHuaApp.Cache.UserInfo.IsExpire)
                    {
                        this.keyMyInfo.ValueText = JiHuaApp.Cache.UserInfo.ExpireDays;
                    }
                    else
                    {
                        this.keyMyInfo.ValueText = "已到期";
                    }
                    // Room data comes after the user's own expiry, so when a room exists its value
                    // replaces the one set just above.
                    if (IM.App.Room != null)
                    {
                        if (!IM.App.Room.IsExpire)
                        {
                            // An empty ExpireDays on an unexpired room shows the permanent label
                            // rather than a blank.
                            this.keyMyInfo.ValueText = string.IsNullOrEmpty(IM.App.Room.ExpireDays) ? "永久" : IM.App.Room.ExpireDays;

                        }
                        else
                        {
                            this.keyMyInfo.ValueText = "已到期";
                        }
                        // A room registered on or before the fixed cutoff date leaves
                        // keyRoomHasUserd with whatever value it already had.
                        if (IM.App.Room.RegisterTime > new DateTime(2014, 9, 1))
                        {
                            // TimeSpan.Days drops the partial day and 1 is added. A room
                            // registered the same day shows 1, and one registered 3 days 5 hours
                            // ago shows 4.
                            this.keyRoomHasUserd.ValueText = Convert.ToString((DateTime.Now - IM.App.Room.RegisterTime).Days + 1);
                        }
                    }
                    // IM user info wins where it is set. A missing sex falls back to the "not
                    // filled" text, while e-mail and QQ fall back to the cached values.
                    this.lbSex.Text = IM.App.UserInfo != null && IM.App.UserInfo.Sex != null ? IM.App.UserInfo.Sex : "未填写";
                    // E-mail and QQ never fall back to a placeholder in the online path. When
                    // IM.App has none, the cached value is used as is.
                    this.lbEmail.Text = IM.App.UserInfo != null && IM.App.UserInfo.Email != null ? IM.App.UserInfo.Email : JiHuaApp.Cache.UserInfo.Email;
                    this.lbQQ.Text = IM.App.UserInfo != null && IM.App.UserInfo.QQ !=null ? IM.App.UserInfo.QQ : JiHuaApp.Cache.UserInfo.QQ;
                    // The offline view rewrites name, tier, expiry, sex, e-mail and QQ from the
                    // local cache only, overriding the IM values set above.
                    if (!dataFromIm)
                    {
                        // The caption gains the 【离线】 suffix so the offline view can be told apart.
                        // Room data is not reapplied here, so keyRoomHasUserd keeps its online
                        // value.
                        userName = JiHuaApp.Cache.UserName;
                        this.panel.Text = string.Format("{0}的个人信息【离线】", userName);
                        SetVersionInfo();
                        if (JiHuaApp.Cache.UserInfo != null && !JiHuaApp.Cache.UserInfo.IsExpire)
                        {
                            this.keyMyInfo.ValueText = JiHuaApp.Cache.UserInfo.ExpireDays;
                        }
                        else
                        {
                            this.keyMyInfo.ValueText = "已到期";
                        }

                        this.lbSex.Text = JiHuaApp.Cache.UserInfo != null && JiHuaApp.Cache.UserInfo.Sex != null ? JiHuaApp.Cache.UserInfo.Sex : "未填写";
                        this.lbEmail.Text = JiHuaApp.Cache.UserInfo != null && JiHuaApp.Cache.UserInfo.Email != null ? JiHuaApp.Cache.UserInfo.Email : "";
                        this.lbQQ.Text = JiHuaApp.Cache.UserInfo != null && JiHuaApp.Cache.UserInfo.QQ != null ? JiHuaApp.Cache.UserInfo.QQ : "";
                    }

                }
               
            }));
        }

        /// <summary>
        /// Maps JiHuaApp.Cache.UserType to the tier text in lbMyR, with one chain for agents and
        /// one for everyone else. Example: a non-agent with UserType "Vip" gets VIP用户, while
        /// "Expire" gets 会议室用户.
        /// </summary>
        private void SetVersionInfo()
        {
            if (IMHelper.HasDlUser)
            {
                // Any other UserType, including null, falls through to the last label of each
                // chain.
                lbMyR.Text = JiHuaApp.Cache.UserType == "FreeDl" ? "免费代理用户" : JiHuaApp.Cache.UserType == "Dl" ? "普通代理用户" : "旗舰代理用户";
            }
            else
            {
                lbMyR.Text = JiHuaApp.Cache.UserType == "FreeNonDl" ? "免费用户" : JiHuaApp.Cache.UserType == "Vip" ? "VIP用户" : "会议室用户";
            }
        }
        void App_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            // Raised on the network thread: handled on the UI thread.
            if (InvokeRequired)
            {
                // Re-posts the same handler with the same arguments, so the logic below always
                // runs on the UI thread.
                BeginInvoke(new EventHandler<ConnectStateChangedEventArgs>(App_ConnectStateChanged), sender, e);
                return;
            }
            // On a lost connection this forces the Exit state once, with the banned-login message.
            // It is skipped when the selector is already at Exit.
            if (!e.Connected && showType.State != NorlaNex.Suit.IM.Core.Enmu.ShowType.Exit && JiHuaApp.Cache.HasDlUser)
            {
                // Goes through App_ShowTypeChanged rather than setting State directly, so the
                // handler detach, the differs-and-agent check and the reminder logic all apply.
                // The call runs synchronously because this code is already on the UI thread.
                App_ShowTypeChanged(sender, new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs(NorlaNex.Suit.IM.Core.Enmu.ShowType.Exit, "您已被禁止登录，请与管理员联系！"));
            }
        }

        /// <summary>
        /// Applies a presence state pushed by IM.App, or by App_ConnectStateChanged, to the
        /// selector without echoing it back.
        /// </summary>
        void App_ShowTypeChanged(object sender, NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs>(App_ShowTypeChanged), sender, e);
                return;
            }
            // Detached while State is set below, so a change that came from IM.App is not
            // forwarded back to IM.App.OnShowTypeChanged if setting State raises ShowTypeChanged.
            // The handler is reattached at the end, leaving exactly one subscription.
            this.showType.ShowTypeChanged -= new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeChangedHandler(showType_ShowTypeChanged);
            // The state is only copied when it differs and the cache marks an agent user.
            // Otherwise nothing changes apart from the re-subscription.
            if (showType.State != e.ShowType && JiHuaApp.Cache.HasDlUser)
            {
                showType.State = e.ShowType;
                // For one specific product code, entering Exit also shows a reminder that stays
                // for 5000 ms, matching the five seconds in its text.
                if (Norlanex.JiHua.Common.JiHuaApp.Cache.ProductCode == "KSKJ318100" && showType.State == NorlaNex.Suit.IM.Core.Enmu.ShowType.Exit)
                {
                    CommonHelper.ShowRemindMessage("在挂起之前请您先保存资料或者灵机选号等内容，该窗体将在5秒后销毁!临时关闭操作无法销毁该窗体。", 5000);
                }
            }
            this.showType.ShowTypeChanged += new NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeChangedHandler(showType_ShowTypeChanged);
        }

        /// <summary>
        /// Forwards selector changes to IM.App with this control as sender. Every other subscriber
        /// learns of the change this way.
        /// </summary>
        void showType_ShowTypeChanged(object sender, NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs e)
        {
            IM.App.OnShowTypeChanged(this, e);
        }

        /// <summary>
        /// The selector's exit action closes JiHuaApp.Cache.MainForm, which takes this control down
        /// with it.
        /// </summary>
        void showType_ShowTypeExitApp(object sender, NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs e)
        {
            // Exiting from the selector closes the main form, not just this control.
            JiHuaApp.Cache.MainForm.Close();
        }

        private void keyctianshu_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unsubscribing matters here. Otherwise IM.App keeps this control alive and its later
        /// events would call BeginInvoke on a disposed control, which throws
        /// InvalidOperationException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                IM.App.ConnectStateChanged -= new EventHandler<ConnectStateChangedEventArgs>(App_ConnectStateChanged);
                IM.App.ShowTypeChanged -= new EventHandler<NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs>(App_ShowTypeChanged);
                IM.App.MyIMLoginInfoChanged -= new EventHandler(App_MyIMLoginInfoChanged);
                IM.App.RoomInfoChanged -= new EventHandler(App_RoomInfoChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The panel docks to fill the 420 by 85 control and hosts every child
        /// control. The selector is built with IsShowAbout true, and the constructor then turns
        /// that off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel = new Norlanex.Suit.Controls.BSEForms.Panel();
            this.lbEmail = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbQQ = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.keyRoomShengyu = new Norlanex.Suit.Controls.KeywordControl();
            this.keyRoomHasUserd = new Norlanex.Suit.Controls.KeywordControl();
            this.keyMyInfo = new Norlanex.Suit.Controls.KeywordControl();
            this.border1 = new Norlanex.Suit.Controls.Border();
            this.lbEmailTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbQQTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbSex = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.selfFaceImage = new NorlaNex.Suit.IM.Controls.SelfFaceImage();
            this.lbMyR = new System.Windows.Forms.Label();
            this.showType = new NorlaNex.Suit.IM.Core.Controls.ShowType();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AssociatedSplitter = null;
            this.panel.BackColor = System.Drawing.Color.Transparent;
            this.panel.CaptionHeight = 27;
            this.panel.Controls.Add(this.lbEmail);
            this.panel.Controls.Add(this.lbQQ);
            this.panel.Controls.Add(this.keyRoomShengyu);
            this.panel.Controls.Add(this.keyRoomHasUserd);
            this.panel.Controls.Add(this.keyMyInfo);
            this.panel.Controls.Add(this.border1);
            this.panel.Controls.Add(this.lbEmailTitle);
            this.panel.Controls.Add(this.lbQQTitle);
            this.panel.Controls.Add(this.lbSex);
            this.panel.Controls.Add(this.selfFaceImage);
            this.panel.Controls.Add(this.lbMyR);
            this.panel.Controls.Add(this.showType);
            this.panel.CustomColors.BorderColor = System.Drawing.Color.FromArgb(184, 184, 184);
            this.panel.CustomColors.CaptionCloseIcon = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CaptionExpandIcon = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CaptionGradientBegin = System.Drawing.Color.FromArgb(252, 252, 252);
            this.panel.CustomColors.CaptionGradientEnd = System.Drawing.SystemColors.ButtonFace;
            this.panel.CustomColors.CaptionGradientMiddle = System.Drawing.Color.FromArgb(248, 248, 248);
            this.panel.CustomColors.CaptionSelectedGradientBegin = System.Drawing.Color.FromArgb(194, 224, 255);
            this.panel.CustomColors.CaptionSelectedGradientEnd = System.Drawing.Color.FromArgb(194, 224, 255);
            this.panel.CustomColors.CaptionText = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.CollapsedCaptionText = System.Drawing.SystemColors.ControlText;
            this.panel.CustomColors.ContentGradientBegin = System.Drawing.SystemColors.ButtonFace;
            this.panel.CustomColors.ContentGradientEnd = System.Drawing.Color.FromArgb(252, 252, 252);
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
            this.panel.PanelStyle = Norlanex.Suit.Controls.BSEForms.PanelStyle.Default;
            this.panel.ShowTitleButtomLine = true;
            this.panel.Size = new System.Drawing.Size(420, 85);
            this.panel.TabIndex = 0;
            this.panel.TitleButtomLineWidth = 0;
            this.panel.TitleButtonLineColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panel.ToolTipTextCloseIcon = null;
            this.panel.ToolTipTextExpandIconPanelCollapsed = null;
            this.panel.ToolTipTextExpandIconPanelExpanded = null;
            // 
            // lbEmail
            // 
            this.lbEmail.AutoSize = true;
            this.lbEmail.FixedSize = false;
            this.lbEmail.IsPaintingByControl = true;
            this.lbEmail.LineDistance = 5;
            this.lbEmail.Location = new System.Drawing.Point(275, 60);
            this.lbEmail.Name = "lbEmail";
            this.lbEmail.Size = new System.Drawing.Size(89, 12);
            this.lbEmail.TabIndex = 33;
            // 
            // lbQQ
            // 
            this.lbQQ.AutoSize = true;
            this.lbQQ.FixedSize = false;
            this.lbQQ.IsPaintingByControl = true;
            this.lbQQ.LineDistance = 5;
            this.lbQQ.Location = new System.Drawing.Point(256, 38);
            this.lbQQ.Name = "lbQQ";
            this.lbQQ.Size = new System.Drawing.Size(53, 12);
            this.lbQQ.TabIndex = 32;
            // 
            // keyRoomShengyu
            // 
            this.keyRoomShengyu.BackColor = System.Drawing.Color.Transparent;
            this.keyRoomShengyu.DanWeiForeColor = System.Drawing.SystemColors.ControlDark;
            this.keyRoomShengyu.DanWeiVisible = true;
            this.keyRoomShengyu.Location = new System.Drawing.Point(275, 90);
            this.keyRoomShengyu.Name = "keyRoomShengyu";
            this.keyRoomShengyu.Radius = 45;
            this.keyRoomShengyu.RoundBackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.keyRoomShengyu.Size = new System.Drawing.Size(95, 45);
            this.keyRoomShengyu.TabIndex = 37;
            this.keyRoomShengyu.TitleForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.keyRoomShengyu.ValueForeColor = System.Drawing.Color.DarkOrange;
            this.keyRoomShengyu.Visible = false;
            // 
            // keyRoomHasUserd
            // 
            this.keyRoomHasUserd.BackColor = System.Drawing.Color.Transparent;
            this.keyRoomHasUserd.DanWeiForeColor = System.Drawing.SystemColors.ControlDark;
            this.keyRoomHasUserd.DanWeiVisible = true;
            this.keyRoomHasUserd.Location = new System.Drawing.Point(156, 90);
            this.keyRoomHasUserd.Name = "keyRoomHasUserd";
            this.keyRoomHasUserd.Radius = 45;
            this.keyRoomHasUserd.RoundBackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.keyRoomHasUserd.Size = new System.Drawing.Size(95, 45);
            this.keyRoomHasUserd.TabIndex = 36;
            this.keyRoomHasUserd.TitleForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.keyRoomHasUserd.ValueForeColor = System.Drawing.Color.DarkOrange;
            this.keyRoomHasUserd.Visible = false;
            // 
            // keyMyInfo
            // 
            this.keyMyInfo.BackColor = System.Drawing.Color.Transparent;
            this.keyMyInfo.DanWeiForeColor = System.Drawing.SystemColors.ControlDark;
            this.keyMyInfo.DanWeiVisible = true;
            this.keyMyInfo.Location = new System.Drawing.Point(37, 90);
            this.keyMyInfo.Name = "keyMyInfo";
            this.keyMyInfo.Radius = 45;
            this.keyMyInfo.RoundBackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.keyMyInfo.Size = new System.Drawing.Size(95, 45);
            this.keyMyInfo.TabIndex = 35;
            this.keyMyInfo.TitleForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.keyMyInfo.ValueForeColor = System.Drawing.Color.DarkOrange;
            this.keyMyInfo.Visible = false;
            this.keyMyInfo.Load += new System.EventHandler(this.keyctianshu_Load);
            // 
            // border1
            // 
            this.border1.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.border1.Dock = System.Windows.Forms.DockStyle.None;
            this.border1.InnerColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.border1.Location = new System.Drawing.Point(21, 84);
            this.border1.Name = "border1";
            this.border1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.border1.OuterColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.border1.Size = new System.Drawing.Size(360, 2);
            this.border1.TabIndex = 34;
            this.border1.Visible = false;
            // 
            // lbEmailTitle
            // 
            this.lbEmailTitle.AutoSize = true;
            this.lbEmailTitle.FixedSize = false;
            this.lbEmailTitle.IsPaintingByControl = true;
            this.lbEmailTitle.LineDistance = 5;
            this.lbEmailTitle.Location = new System.Drawing.Point(229, 60);
            this.lbEmailTitle.Name = "lbEmailTitle";
            this.lbEmailTitle.Size = new System.Drawing.Size(47, 12);
            this.lbEmailTitle.TabIndex = 31;
            // 
            // lbQQTitle
            // 
            this.lbQQTitle.AutoSize = true;
            this.lbQQTitle.FixedSize = false;
            this.lbQQTitle.IsPaintingByControl = true;
            this.lbQQTitle.LineDistance = 5;
            this.lbQQTitle.Location = new System.Drawing.Point(229, 38);
            this.lbQQTitle.Name = "lbQQTitle";
            this.lbQQTitle.Size = new System.Drawing.Size(29, 12);
            this.lbQQTitle.TabIndex = 30;
            // 
            // lbSex
            // 
            this.lbSex.AutoSize = true;
            this.lbSex.FixedSize = false;
            this.lbSex.IsPaintingByControl = true;
            this.lbSex.LineDistance = 5;
            this.lbSex.Location = new System.Drawing.Point(72, 60);
            this.lbSex.Name = "lbSex";
            this.lbSex.Size = new System.Drawing.Size(17, 12);
            this.lbSex.TabIndex = 29;
            // 
            // selfFaceImage
            // 
            this.selfFaceImage.BackColor = System.Drawing.Color.Transparent;
            this.selfFaceImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selfFaceImage.Location = new System.Drawing.Point(21, 36);
            this.selfFaceImage.Name = "selfFaceImage";
            this.selfFaceImage.Size = new System.Drawing.Size(42, 40);
            this.selfFaceImage.TabIndex = 28;
            // 
            // lbMyR
            // 
            this.lbMyR.AutoSize = true;
            this.lbMyR.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbMyR.Location = new System.Drawing.Point(108, 60);
            this.lbMyR.Name = "lbMyR";
            this.lbMyR.Size = new System.Drawing.Size(41, 12);
            this.lbMyR.TabIndex = 26;
            this.lbMyR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // showType
            // 
            this.showType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.showType.IsShowAbout = true;
            this.showType.IsShowOffline = true;
            this.showType.Location = new System.Drawing.Point(67, 34);
            this.showType.Name = "showType";
            this.showType.Size = new System.Drawing.Size(86, 25);
            this.showType.State = NorlaNex.Suit.IM.Core.Enmu.ShowType.None;
            this.showType.TabIndex = 27;
            // 
            // UCConsoleUserInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.Controls.Add(this.panel);
            this.Name = "UCConsoleUserInfo";
            this.Size = new System.Drawing.Size(420, 85);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

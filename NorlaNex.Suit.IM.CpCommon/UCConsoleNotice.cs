/*
 * Shows the current room's notice in a rich text box inside a captioned panel. The constructor
 * subscribes to three app events. Room-info changes and completed notice changes both copy the
 * room's notice into the box, and a disconnect falls back to the cached notice. The panel's
 * operator button opens a message box built from the cached BName. Dispose detaches the same three
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norlanex.Suit.Controls.BSEForms;
using Norlanex.Suit.Utilities;
using Norlanex.JiHua.Common;
using NorlaNex.Suit.UICommon;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM.CpCommon
{
    public class UCConsoleNotice : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Norlanex.Suit.Controls.BSEForms.Panel panel;
        private NorlaNex.Suit.IM.Core.MyExtRichTextBox txtNotice;

        public UCConsoleNotice()
        {
            InitializeComponent();
            // Double buffering with all painting in WM_PAINT keeps redraws from flickering;
            // UpdateStyles applies the new styles at once.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
            
            IM.App.RoomInfoChanged += new EventHandler(App_RoomInfoChanged);
            // When a room already exists, run the handler once so the box is filled without
            // waiting for a change; it ignores its arguments, so nulls are fine.
            if (IM.App.Room != null)
                App_RoomInfoChanged(null, null);
            // The caption's operator button is left empty by InitializeComponent, so its icon,
            // label and click handler are set here.
            panel.OperatorImage = NorlaNex.Suit.UICommon.Properties.Resources.icon_Msg_24x24;
            panel.OperatorText = "查看公告";
            panel.OperatorClick += new EventHandler<EventArgs>(panel_OperatorClick);

            IM.App.ChangeRoomNoticeComplated += new IM.IMSimpleActionEventHandler(App_ChangeRoomNoticeComplated);
            IM.App.ConnectStateChanged += new EventHandler<NorlaNex.Suit.IM.Core.Net.TCP.ConnectStateChangedEventArgs>(App_ConnectStateChanged);
        }

        void App_ConnectStateChanged(object sender, NorlaNex.Suit.IM.Core.Net.TCP.ConnectStateChangedEventArgs e)
        {
            // The cached notice is only a fallback: it is used when the link drops, the box is
            // empty and the cache has text, so a shown notice is never overwritten.
            if (!e.Connected && string.IsNullOrEmpty(txtNotice.Text) && !string.IsNullOrEmpty(JiHuaApp.Cache.UserInfo.RoomNotice))
            {
                txtNotice.Text = JiHuaApp.Cache.UserInfo.RoomNotice;
            }
        }

        /// <summary>
        /// The action argument is ignored, and the text always comes from the app's current room
        /// notice.
        /// </summary>
        void App_ChangeRoomNoticeComplated(NorlaNex.Suit.IM.Core.Protocol.IMSimpleActionInfo action)
        {
            txtNotice.Text = IM.App.Room.Notice;
        }

        void panel_OperatorClick(object sender, EventArgs e)
        {
            // BName from the cache fills the {0} slot, and this message is kept when
            // IMHelper.HasDlUser is true.
            string msg = string.Format("【管理】{0}按指引设置，才能在诸多方案中稳赢。", JiHuaApp.Cache.BName);
            // The second message replaces the default only when IMHelper.HasDlUser is false.
            if (!IMHelper.HasDlUser)
            {
                msg = string.Format("{0}，严格按老师正确的方案执行，按老师的指引避免出现漏球漏集数的情况！想喜提白摩西这种情况就不要按指引做！", JiHuaApp.Cache.BName);
            }
            // FindForm gives the form that holds this control as the owner of the message box.
            MessageBoxHelper.Provider.MessageOK(this.FindForm(), msg, "公告");
        }

        void App_RoomInfoChanged(object sender, EventArgs e)
        {
            if (IM.App.Room != null)
                txtNotice.Text = IM.App.Room.Notice;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Delegate removal matches on target and method, so fresh delegate instances detach
            // the earlier handlers. Without this step the app's events would keep a reference to
            // this control and keep calling it after disposal.
            if (disposing)
            {
                IM.App.RoomInfoChanged -= new EventHandler(App_RoomInfoChanged);
                IM.App.ChangeRoomNoticeComplated -= new IM.IMSimpleActionEventHandler(App_ChangeRoomNoticeComplated);
                IM.App.ConnectStateChanged -= new EventHandler<NorlaNex.Suit.IM.Core.Net.TCP.ConnectStateChangedEventArgs>(App_ConnectStateChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is added to the panel and the panel to this control, and both fill their
        /// parent. The result is a notice area under a 27-pixel caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new Norlanex.Suit.Controls.BSEForms.Panel();
            this.txtNotice = new NorlaNex.Suit.IM.Core.MyExtRichTextBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AssociatedSplitter = null;
            this.panel.BackColor = System.Drawing.Color.Transparent;
            this.panel.CaptionFont = new System.Drawing.Font(StringTable.NativeLoader.DecryptString(12260), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel.CaptionHeight = 27;
            this.panel.Controls.Add(this.txtNotice);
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
            this.panel.Size = new System.Drawing.Size(200, 145);
            this.panel.TabIndex = 0;
            this.panel.Text = StringTable.NativeLoader.DecryptString(12282);
            this.panel.TitleButtomLineWidth = 0;
            this.panel.TitleButtonLineColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panel.ToolTipTextCloseIcon = null;
            this.panel.ToolTipTextExpandIconPanelCollapsed = null;
            this.panel.ToolTipTextExpandIconPanelExpanded = null;
            // 
            // txtNotice
            // 
            this.txtNotice.ActiveBorderColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.txtNotice.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtNotice.BorderColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.txtNotice.DetectUrls = false;
            this.txtNotice.DisabledBorderColor = System.Drawing.Color.Transparent;
            this.txtNotice.DisabledBorderWidth = 0;
            this.txtNotice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotice.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txtNotice.LineNumberWidth = 20;
            this.txtNotice.Location = new System.Drawing.Point(1, 28);
            this.txtNotice.Margin = new System.Windows.Forms.Padding(0);
            this.txtNotice.Name = "txtNotice";
            this.txtNotice.Size = new System.Drawing.Size(198, 116);
            this.txtNotice.TabIndex = 5;
            this.txtNotice.Text = "";
            // 
            // UCConsoleNotice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightYellow;
            this.Controls.Add(this.panel);
            this.Name = "UCConsoleNotice";
            this.Size = new System.Drawing.Size(200, 145);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

using Norlanex.JiHua.Common;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Lottery.DataAccess;
using NorlaNex.Suit.IM;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
namespace NorlaNex.Suit.IM.CpCommon
{
    partial class UCPlanHallManagerItem
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.labelEx4 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtOther = new Norlanex.Suit.Controls.TextBoxEx();
            this.labelOtherChoseTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.btnReplace = new Norlanex.Suit.Controls.ButtonEx();
            this.txtReplace = new Norlanex.Suit.Controls.TextBoxEx();
            this.txtSouce = new Norlanex.Suit.Controls.TextBoxEx();
            this.labelEx1 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx2 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtWarnMessage = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.lbWarnMessage = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtSplit = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbSplit = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtPlanResult = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.panelPlans = new Norlanex.Suit.Controls.FlowLayoutPanelEx();
            this.lbAllPlanTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbHang = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtOnceDisplayNumber = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbOnceNumber = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.menuHall = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmPublish = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExcute = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.lbMemberTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallMember = new Norlanex.Suit.Controls.PanelEx();
            this.treeViewMember = new Norlanex.Suit.Controls.TreeViewEx();
            this.lbHallcaption = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallcaption = new Norlanex.Suit.Controls.PanelEx();
            this.richTextBox = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.chkAutoPublish = new Norlanex.Suit.Controls.CheckBoxEx();
            this.rbtnAfterOpen = new Norlanex.Suit.Controls.RadioButtonEx();
            this.rbtnShiFenZhong = new Norlanex.Suit.Controls.RadioButtonEx();
            this.rbtnWuFenzhong = new Norlanex.Suit.Controls.RadioButtonEx();
            this.chkAutoClose = new Norlanex.Suit.Controls.CheckBoxEx();
            this.txtAutoCloseTime = new Norlanex.Suit.Controls.TextBoxEx();
            this.txtAutoOpenTime = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbZhi = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbRemind = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmAddMember = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsDeleteMember = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHall.SuspendLayout();
            this.panelHallMember.SuspendLayout();
            this.panelHallcaption.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelEx4
            // 
            this.labelEx4.AutoSize = true;
            this.labelEx4.BackColor = System.Drawing.Color.Transparent;
            this.labelEx4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx4.FixedSize = false;
            this.labelEx4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.labelEx4.IsPaintingByControl = true;
            this.labelEx4.LineDistance = 5;
            this.labelEx4.Location = new System.Drawing.Point(315, 91);
            this.labelEx4.Name = "labelEx4";
            this.labelEx4.Size = new System.Drawing.Size(17, 12);
            this.labelEx4.TabIndex = 91;
            this.labelEx4.Text = "期";
            // 
            // txtOther
            // 
            this.txtOther.DisabledImage = null;
            this.txtOther.HoverImage = null;
            this.txtOther.Image = null;
            this.txtOther.Location = new System.Drawing.Point(265, 87);
            this.txtOther.MouseDownImage = null;
            this.txtOther.Name = "txtOther";
            this.txtOther.PlaceHolder = "";
            this.txtOther.Size = new System.Drawing.Size(44, 21);
            this.txtOther.TabIndex = 90;
            this.txtOther.Text = "70";
            // 
            // labelOtherChoseTitle
            // 
            this.labelOtherChoseTitle.AutoSize = true;
            this.labelOtherChoseTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelOtherChoseTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelOtherChoseTitle.FixedSize = false;
            this.labelOtherChoseTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.labelOtherChoseTitle.IsPaintingByControl = true;
            this.labelOtherChoseTitle.LineDistance = 5;
            this.labelOtherChoseTitle.Location = new System.Drawing.Point(244, 91);
            this.labelOtherChoseTitle.Name = "labelOtherChoseTitle";
            this.labelOtherChoseTitle.Size = new System.Drawing.Size(17, 12);
            this.labelOtherChoseTitle.TabIndex = 89;
            this.labelOtherChoseTitle.Text = "倒期";
            // 
            // btnReplace
            // 
            this.btnReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReplace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnReplace.ImageHeight = 0;
            this.btnReplace.ImageOffSet = 10;
            this.btnReplace.IsListBoxItemAutoSize = true;
            this.btnReplace.IsPaintTextWhenAway = false;
            this.btnReplace.Location = new System.Drawing.Point(602, 527);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.RenderStyle = ((Norlanex.Suit.Controls.ControlRenderStyle)(((Norlanex.Suit.Controls.ControlRenderStyle.ThemeBlue | Norlanex.Suit.Controls.ControlRenderStyle.Light) 
            | Norlanex.Suit.Controls.ControlRenderStyle.Normal)));
            this.btnReplace.Size = new System.Drawing.Size(66, 26);
            this.btnReplace.TabIndex = 88;
            this.btnReplace.Text = "全替换";
            this.btnReplace.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // txtReplace
            // 
            this.txtReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReplace.DisabledImage = null;
            this.txtReplace.HoverImage = null;
            this.txtReplace.Image = null;
            this.txtReplace.Location = new System.Drawing.Point(602, 508);
            this.txtReplace.MouseDownImage = null;
            this.txtReplace.Name = "txtReplace";
            this.txtReplace.PlaceHolder = "";
            this.txtReplace.Size = new System.Drawing.Size(130, 18);
            this.txtReplace.TabIndex = 87;
            // 
            // txtSouce
            // 
            this.txtSouce.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSouce.DisabledImage = null;
            this.txtSouce.HoverImage = null;
            this.txtSouce.Image = null;
            this.txtSouce.Location = new System.Drawing.Point(602, 487);
            this.txtSouce.MouseDownImage = null;
            this.txtSouce.Name = "txtSouce";
            this.txtSouce.PlaceHolder = "";
            this.txtSouce.Size = new System.Drawing.Size(130, 18);
            this.txtSouce.TabIndex = 86;
            // 
            // labelEx1
            // 
            this.labelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEx1.AutoSize = true;
            this.labelEx1.BackColor = System.Drawing.Color.Transparent;
            this.labelEx1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx1.FixedSize = false;
            this.labelEx1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.labelEx1.IsPaintingByControl = true;
            this.labelEx1.LineDistance = 5;
            this.labelEx1.Location = new System.Drawing.Point(549, 511);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(51, 12);
            this.labelEx1.TabIndex = 85;
            this.labelEx1.Text = "替换为：";
            // 
            // labelEx2
            // 
            this.labelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEx2.AutoSize = true;
            this.labelEx2.BackColor = System.Drawing.Color.Transparent;
            this.labelEx2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx2.FixedSize = false;
            this.labelEx2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.labelEx2.IsPaintingByControl = true;
            this.labelEx2.LineDistance = 5;
            this.labelEx2.Location = new System.Drawing.Point(558, 487);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(38, 12);
            this.labelEx2.TabIndex = 84;
            this.labelEx2.Text = "源字符：";
            // 
            // txtWarnMessage
            // 
            this.txtWarnMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWarnMessage.DetectUrls = false;
            this.txtWarnMessage.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.txtWarnMessage.Location = new System.Drawing.Point(75, 513);
            this.txtWarnMessage.Name = "txtWarnMessage";
            this.txtWarnMessage.SelectionLineHeight = 16;
            this.txtWarnMessage.Size = new System.Drawing.Size(448, 33);
            this.txtWarnMessage.TabIndex = 83;
            this.txtWarnMessage.Text = "";
            // 
            // lbWarnMessage
            // 
            this.lbWarnMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbWarnMessage.AutoSize = true;
            this.lbWarnMessage.BackColor = System.Drawing.Color.Transparent;
            this.lbWarnMessage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWarnMessage.FixedSize = false;
            this.lbWarnMessage.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbWarnMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbWarnMessage.IsPaintingByControl = true;
            this.lbWarnMessage.LineDistance = 5;
            this.lbWarnMessage.Location = new System.Drawing.Point(22, 522);
            this.lbWarnMessage.Name = "lbWarnMessage";
            this.lbWarnMessage.Size = new System.Drawing.Size(51, 12);
            this.lbWarnMessage.TabIndex = 82;
            this.lbWarnMessage.Text = "预警信息";
            // 
            // txtSplit
            // 
            this.txtSplit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSplit.DisabledImage = null;
            this.txtSplit.HoverImage = null;
            this.txtSplit.Image = null;
            this.txtSplit.Location = new System.Drawing.Point(75, 489);
            this.txtSplit.MouseDownImage = null;
            this.txtSplit.Name = "txtSplit";
            this.txtSplit.PlaceHolder = "";
            this.txtSplit.Size = new System.Drawing.Size(448, 18);
            this.txtSplit.TabIndex = 81;
            this.txtSplit.Text = "---------------------------------";
            // 
            // lbSplit
            // 
            this.lbSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSplit.AutoSize = true;
            this.lbSplit.BackColor = System.Drawing.Color.Transparent;
            this.lbSplit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSplit.FixedSize = false;
            this.lbSplit.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSplit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbSplit.IsPaintingByControl = true;
            this.lbSplit.LineDistance = 5;
            this.lbSplit.Location = new System.Drawing.Point(22, 491);
            this.lbSplit.Name = "lbSplit";
            this.lbSplit.Size = new System.Drawing.Size(51, 12);
            this.lbSplit.TabIndex = 80;
            this.lbSplit.Text = "分割字符";
            // 
            // txtPlanResult
            // 
            this.txtPlanResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPlanResult.DetectUrls = false;
            this.txtPlanResult.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.txtPlanResult.Location = new System.Drawing.Point(22, 115);
            this.txtPlanResult.Name = "txtPlanResult";
            this.txtPlanResult.SelectionLineHeight = 20;
            this.txtPlanResult.Size = new System.Drawing.Size(525, 368);
            this.txtPlanResult.TabIndex = 79;
            this.txtPlanResult.Text = "";
            // 
            // panelPlans
            // 
            this.panelPlans.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPlans.BackColor = System.Drawing.Color.Transparent;
            this.panelPlans.Location = new System.Drawing.Point(97, 29);
            this.panelPlans.Name = "panelPlans";
            this.panelPlans.Size = new System.Drawing.Size(631, 53);
            this.panelPlans.TabIndex = 78;
            // 
            // lbAllPlanTitle
            // 
            this.lbAllPlanTitle.AutoSize = true;
            this.lbAllPlanTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbAllPlanTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbAllPlanTitle.FixedSize = false;
            this.lbAllPlanTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbAllPlanTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbAllPlanTitle.IsPaintingByControl = true;
            this.lbAllPlanTitle.LineDistance = 5;
            this.lbAllPlanTitle.Location = new System.Drawing.Point(27, 35);
            this.lbAllPlanTitle.Name = "lbAllPlanTitle";
            this.lbAllPlanTitle.Size = new System.Drawing.Size(77, 12);
            this.lbAllPlanTitle.TabIndex = 77;
            this.lbAllPlanTitle.Text = "所有计划名称";
            // 
            // lbHang
            // 
            this.lbHang.AutoSize = true;
            this.lbHang.BackColor = System.Drawing.Color.Transparent;
            this.lbHang.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbHang.FixedSize = false;
            this.lbHang.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbHang.IsPaintingByControl = true;
            this.lbHang.LineDistance = 5;
            this.lbHang.Location = new System.Drawing.Point(524, 91);
            this.lbHang.Name = "lbHang";
            this.lbHang.Size = new System.Drawing.Size(18, 12);
            this.lbHang.TabIndex = 76;
            this.lbHang.Text = "行";
            // 
            // txtOnceDisplayNumber
            // 
            this.txtOnceDisplayNumber.DisabledImage = null;
            this.txtOnceDisplayNumber.HoverImage = null;
            this.txtOnceDisplayNumber.Image = null;
            this.txtOnceDisplayNumber.Location = new System.Drawing.Point(484, 87);
            this.txtOnceDisplayNumber.MouseDownImage = null;
            this.txtOnceDisplayNumber.Name = "txtOnceDisplayNumber";
            this.txtOnceDisplayNumber.PlaceHolder = "";
            this.txtOnceDisplayNumber.Size = new System.Drawing.Size(34, 21);
            this.txtOnceDisplayNumber.TabIndex = 75;
            this.txtOnceDisplayNumber.Text = "10";
            // 
            // lbOnceNumber
            // 
            this.lbOnceNumber.AutoSize = true;
            this.lbOnceNumber.BackColor = System.Drawing.Color.Transparent;
            this.lbOnceNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbOnceNumber.FixedSize = false;
            this.lbOnceNumber.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbOnceNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbOnceNumber.IsPaintingByControl = true;
            this.lbOnceNumber.LineDistance = 5;
            this.lbOnceNumber.Location = new System.Drawing.Point(390, 91);
            this.lbOnceNumber.Name = "lbOnceNumber";
            this.lbOnceNumber.Size = new System.Drawing.Size(90, 12);
            this.lbOnceNumber.TabIndex = 74;
            this.lbOnceNumber.Text = "每次发出行数：";
            // 
            // menuHall
            // 
            this.menuHall.Dock = System.Windows.Forms.DockStyle.None;
            this.menuHall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPublish,
            this.tsmExcute,
            this.tsmSave});
            this.menuHall.Location = new System.Drawing.Point(25, 85);
            this.menuHall.Name = "menuHall";
            this.menuHall.Size = new System.Drawing.Size(212, 25);
            this.menuHall.TabIndex = 73;
            this.menuHall.Text = "menuHall";
            // 
            // tsmPublish
            // 
            this.tsmPublish.Name = "tsmPublish";
            this.tsmPublish.Size = new System.Drawing.Size(68, 21);
            this.tsmPublish.Text = "发布计划";
            this.tsmPublish.Click += new System.EventHandler(this.tsmPublish_Click);
            // 
            // tsmExcute
            // 
            this.tsmExcute.Name = "tsmExcute";
            this.tsmExcute.Size = new System.Drawing.Size(68, 21);
            this.tsmExcute.Text = "执行计划";
            this.tsmExcute.Click += new System.EventHandler(this.tsmExcute_Click);
            // 
            // tsmSave
            // 
            this.tsmSave.Name = "tsmSave";
            this.tsmSave.Size = new System.Drawing.Size(68, 21);
            this.tsmSave.Text = "保存参数";
            this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
            // 
            // lbMemberTitle
            // 
            this.lbMemberTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMemberTitle.AutoSize = true;
            this.lbMemberTitle.FixedSize = false;
            this.lbMemberTitle.IsPaintingByControl = true;
            this.lbMemberTitle.LineDistance = 5;
            this.lbMemberTitle.Location = new System.Drawing.Point(555, 224);
            this.lbMemberTitle.Name = "lbMemberTitle";
            this.lbMemberTitle.Size = new System.Drawing.Size(77, 12);
            this.lbMemberTitle.TabIndex = 72;
            this.lbMemberTitle.Text = "房间成员名单";
            // 
            // panelHallMember
            // 
            this.panelHallMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelHallMember.AutoScroll = true;
            this.panelHallMember.BackColor = System.Drawing.Color.Transparent;
            this.panelHallMember.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelHallMember.BorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelHallMember.Controls.Add(this.treeViewMember);
            this.panelHallMember.FixedWidth = 0;
            this.panelHallMember.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.IsHasFixedWidth = false;
            this.panelHallMember.IsPaintByControl = false;
            this.panelHallMember.IsVertical = true;
            this.panelHallMember.Location = new System.Drawing.Point(553, 264);
            this.panelHallMember.Name = "panelHallMember";
            this.panelHallMember.Radius = 0;
            this.panelHallMember.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallMember.Size = new System.Drawing.Size(179, 219);
            this.panelHallMember.TabIndex = 71;
            // 
            // treeViewMember
            // 
            this.treeViewMember.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.treeViewMember.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeViewMember.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMember.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeViewMember.HotTracking = true;
            this.treeViewMember.ItemHeight = 25;
            this.treeViewMember.Location = new System.Drawing.Point(0, 0);
            this.treeViewMember.Name = "treeViewMember";
            this.treeViewMember.Size = new System.Drawing.Size(179, 219);
            this.treeViewMember.TabIndex = 1;
            // 
            // lbHallcaption
            // 
            this.lbHallcaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbHallcaption.AutoSize = true;
            this.lbHallcaption.FixedSize = false;
            this.lbHallcaption.IsPaintingByControl = true;
            this.lbHallcaption.LineDistance = 5;
            this.lbHallcaption.Location = new System.Drawing.Point(557, 91);
            this.lbHallcaption.Name = "lbHallcaption";
            this.lbHallcaption.Size = new System.Drawing.Size(77, 12);
            this.lbHallcaption.TabIndex = 70;
            this.lbHallcaption.Text = "房间标题设置";
            // 
            // panelHallcaption
            // 
            this.panelHallcaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelHallcaption.AutoScroll = true;
            this.panelHallcaption.BackColor = System.Drawing.Color.Transparent;
            this.panelHallcaption.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelHallcaption.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelHallcaption.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelHallcaption.BorderColor = System.Drawing.Color.Empty;
            this.panelHallcaption.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelHallcaption.Controls.Add(this.richTextBox);
            this.panelHallcaption.FixedWidth = 0;
            this.panelHallcaption.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelHallcaption.IsHasFixedWidth = false;
            this.panelHallcaption.IsPaintByControl = false;
            this.panelHallcaption.IsVertical = true;
            this.panelHallcaption.Location = new System.Drawing.Point(553, 115);
            this.panelHallcaption.Name = "panelHallcaption";
            this.panelHallcaption.Radius = 0;
            this.panelHallcaption.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallcaption.Size = new System.Drawing.Size(179, 107);
            this.panelHallcaption.TabIndex = 69;
            // 
            // richTextBox
            // 
            this.richTextBox.DetectUrls = false;
            this.richTextBox.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 0);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(179, 107);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            // 
            // chkAutoPublish
            // 
            this.chkAutoPublish.AutoSize = true;
            this.chkAutoPublish.Checked = true;
            this.chkAutoPublish.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoPublish.CloseBoxSize = new System.Drawing.Size(20, 20);
            this.chkAutoPublish.Location = new System.Drawing.Point(21, 5);
            this.chkAutoPublish.Name = "chkAutoPublish";
            this.chkAutoPublish.Size = new System.Drawing.Size(72, 16);
            this.chkAutoPublish.TabIndex = 92;
            this.chkAutoPublish.Text = "定时刷新";
            this.chkAutoPublish.UseVisualStyleBackColor = true;
            // 
            // rbtnAfterOpen
            // 
            this.rbtnAfterOpen.AutoSize = true;
            this.rbtnAfterOpen.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(206)))), ((int)(((byte)(224)))));
            this.rbtnAfterOpen.Location = new System.Drawing.Point(92, 5);
            this.rbtnAfterOpen.MouseEnterBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(205)))), ((int)(((byte)(254)))));
            this.rbtnAfterOpen.Name = "rbtnAfterOpen";
            this.rbtnAfterOpen.SelectedDotColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(144)))), ((int)(((byte)(7)))));
            this.rbtnAfterOpen.Size = new System.Drawing.Size(59, 16);
            this.rbtnAfterOpen.TabIndex = 93;
            this.rbtnAfterOpen.TabStop = true;
            this.rbtnAfterOpen.Text = "开盘后";
            this.rbtnAfterOpen.UseVisualStyleBackColor = true;
            // 
            // rbtnShiFenZhong
            // 
            this.rbtnShiFenZhong.AutoSize = true;
            this.rbtnShiFenZhong.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(206)))), ((int)(((byte)(224)))));
            this.rbtnShiFenZhong.Location = new System.Drawing.Point(155, 5);
            this.rbtnShiFenZhong.MouseEnterBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(205)))), ((int)(((byte)(254)))));
            this.rbtnShiFenZhong.Name = "rbtnShiFenZhong";
            this.rbtnShiFenZhong.SelectedDotColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(144)))), ((int)(((byte)(7)))));
            this.rbtnShiFenZhong.Size = new System.Drawing.Size(59, 16);
            this.rbtnShiFenZhong.TabIndex = 94;
            this.rbtnShiFenZhong.TabStop = true;
            this.rbtnShiFenZhong.Text = "十分钟";
            this.rbtnShiFenZhong.UseVisualStyleBackColor = true;
            // 
            // rbtnWuFenzhong
            // 
            this.rbtnWuFenzhong.AutoSize = true;
            this.rbtnWuFenzhong.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(206)))), ((int)(((byte)(224)))));
            this.rbtnWuFenzhong.Location = new System.Drawing.Point(219, 5);
            this.rbtnWuFenzhong.MouseEnterBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(205)))), ((int)(((byte)(254)))));
            this.rbtnWuFenzhong.Name = "rbtnWuFenzhong";
            this.rbtnWuFenzhong.SelectedDotColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(144)))), ((int)(((byte)(7)))));
            this.rbtnWuFenzhong.Size = new System.Drawing.Size(59, 16);
            this.rbtnWuFenzhong.TabIndex = 95;
            this.rbtnWuFenzhong.TabStop = true;
            this.rbtnWuFenzhong.Text = "五分钟";
            this.rbtnWuFenzhong.UseVisualStyleBackColor = true;
            // 
            // chkAutoClose
            // 
            this.chkAutoClose.AutoSize = true;
            this.chkAutoClose.Checked = true;
            this.chkAutoClose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoClose.CloseBoxSize = new System.Drawing.Size(20, 20);
            this.chkAutoClose.ForeColor = System.Drawing.Color.Black;
            this.chkAutoClose.Location = new System.Drawing.Point(569, 7);
            this.chkAutoClose.Name = "chkAutoClose";
            this.chkAutoClose.Size = new System.Drawing.Size(72, 16);
            this.chkAutoClose.TabIndex = 96;
            this.chkAutoClose.Text = "自动截停";
            this.chkAutoClose.UseVisualStyleBackColor = true;
            this.chkAutoClose.Visible = false;
            // 
            // txtAutoCloseTime
            // 
            this.txtAutoCloseTime.DisabledImage = null;
            this.txtAutoCloseTime.HoverImage = null;
            this.txtAutoCloseTime.Image = null;
            this.txtAutoCloseTime.Location = new System.Drawing.Point(740, 5);
            this.txtAutoCloseTime.MouseDownImage = null;
            this.txtAutoCloseTime.Name = "txtAutoCloseTime";
            this.txtAutoCloseTime.PlaceHolder = "";
            this.txtAutoCloseTime.Size = new System.Drawing.Size(60, 20);
            this.txtAutoCloseTime.TabIndex = 97;
            this.txtAutoCloseTime.Text = "09:00";
            this.txtAutoCloseTime.Visible = false;
            // 
            // txtAutoOpenTime
            // 
            this.txtAutoOpenTime.DisabledImage = null;
            this.txtAutoOpenTime.HoverImage = null;
            this.txtAutoOpenTime.Image = null;
            this.txtAutoOpenTime.Location = new System.Drawing.Point(651, 5);
            this.txtAutoOpenTime.MouseDownImage = null;
            this.txtAutoOpenTime.Name = "txtAutoOpenTime";
            this.txtAutoOpenTime.PlaceHolder = "";
            this.txtAutoOpenTime.Size = new System.Drawing.Size(60, 20);
            this.txtAutoOpenTime.TabIndex = 98;
            this.txtAutoOpenTime.Text = "09:00";
            this.txtAutoOpenTime.Visible = false;
            // 
            // lbZhi
            // 
            this.lbZhi.AutoSize = true;
            this.lbZhi.FixedSize = false;
            this.lbZhi.IsPaintingByControl = true;
            this.lbZhi.LineDistance = 5;
            this.lbZhi.Location = new System.Drawing.Point(717, 9);
            this.lbZhi.Name = "lbZhi";
            this.lbZhi.Size = new System.Drawing.Size(17, 12);
            this.lbZhi.TabIndex = 99;
            this.lbZhi.Text = "至";
            this.lbZhi.Visible = false;
            // 
            // lbRemind
            // 
            this.lbRemind.AutoSize = true;
            this.lbRemind.BackColor = System.Drawing.Color.Transparent;
            this.lbRemind.FixedSize = false;
            this.lbRemind.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbRemind.IsPaintingByControl = true;
            this.lbRemind.LineDistance = 5;
            this.lbRemind.Location = new System.Drawing.Point(290, 8);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(257, 12);
            this.lbRemind.TabIndex = 100;
            this.lbRemind.Text = "提示：为了保证预警信息准确，请只选择下单期数相同的计划";
            this.lbRemind.Click += new System.EventHandler(this.lbRemind_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddMember,
            this.tmsDeleteMember});
            this.menuStrip.Location = new System.Drawing.Point(554, 238);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(96, 25);
            this.menuStrip.TabIndex = 101;
            this.menuStrip.Text = "menuStrip";
            // 
            // tsmAddMember
            // 
            this.tsmAddMember.Name = "tsmAddMember";
            this.tsmAddMember.Size = new System.Drawing.Size(44, 21);
            this.tsmAddMember.Text = "添加";
            this.tsmAddMember.Click += new System.EventHandler(this.tsmAddMember_Click);
            // 
            // tmsDeleteMember
            // 
            this.tmsDeleteMember.Name = "tmsDeleteMember";
            this.tmsDeleteMember.Size = new System.Drawing.Size(44, 21);
            this.tmsDeleteMember.Text = "删除";
            this.tmsDeleteMember.Click += new System.EventHandler(this.tmsDeleteMember_Click);
            // 
            // UCPlanHallManagerItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.lbZhi);
            this.Controls.Add(this.txtAutoOpenTime);
            this.Controls.Add(this.txtAutoCloseTime);
            this.Controls.Add(this.chkAutoClose);
            this.Controls.Add(this.rbtnWuFenzhong);
            this.Controls.Add(this.rbtnShiFenZhong);
            this.Controls.Add(this.rbtnAfterOpen);
            this.Controls.Add(this.chkAutoPublish);
            this.Controls.Add(this.labelEx4);
            this.Controls.Add(this.txtOther);
            this.Controls.Add(this.labelOtherChoseTitle);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.txtReplace);
            this.Controls.Add(this.txtSouce);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.txtWarnMessage);
            this.Controls.Add(this.lbWarnMessage);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.lbSplit);
            this.Controls.Add(this.txtPlanResult);
            this.Controls.Add(this.panelPlans);
            this.Controls.Add(this.lbAllPlanTitle);
            this.Controls.Add(this.lbHang);
            this.Controls.Add(this.txtOnceDisplayNumber);
            this.Controls.Add(this.lbOnceNumber);
            this.Controls.Add(this.menuHall);
            this.Controls.Add(this.lbMemberTitle);
            this.Controls.Add(this.panelHallMember);
            this.Controls.Add(this.lbHallcaption);
            this.Controls.Add(this.panelHallcaption);
            this.Name = "UCPlanHallManagerItem";
            this.Size = new System.Drawing.Size(750, 552);
            this.menuHall.ResumeLayout(false);
            this.menuHall.PerformLayout();
            this.panelHallMember.ResumeLayout(false);
            this.panelHallcaption.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private LabelEx labelEx4;
        private TextBoxEx txtOther;
        private LabelEx labelOtherChoseTitle;
        private ButtonEx btnReplace;
        private TextBoxEx txtReplace;
        private TextBoxEx txtSouce;
        private LabelEx labelEx1;
        private LabelEx labelEx2;
        private RichTextBoxEx txtWarnMessage;
        private LabelEx lbWarnMessage;
        private TextBoxEx txtSplit;
        private LabelEx lbSplit;
        private RichTextBoxEx txtPlanResult;
        private FlowLayoutPanelEx panelPlans;
        private Norlanex.Suit.Controls.LabelEx lbAllPlanTitle;
        private LabelEx lbHang;
        private TextBoxEx txtOnceDisplayNumber;
        private LabelEx lbOnceNumber;
        private MenuStripEx menuHall;
        private ToolStripMenuItem tsmExcute;
        private ToolStripMenuItem tsmPublish;
        private ToolStripMenuItem tsmSave;
        private LabelEx lbMemberTitle;
        private PanelEx panelHallMember;
        private TreeViewEx treeViewMember;
        private LabelEx lbHallcaption;
        private PanelEx panelHallcaption;
        private RichTextBoxEx richTextBox;
        private CheckBoxEx chkAutoPublish;
        private RadioButtonEx rbtnAfterOpen;
        private RadioButtonEx rbtnShiFenZhong;
        private RadioButtonEx rbtnWuFenzhong;
        private CheckBoxEx chkAutoClose;
        private TextBoxEx txtAutoCloseTime;
        private TextBoxEx txtAutoOpenTime;
        private LabelEx lbZhi;
        private LabelEx lbRemind;
        private MenuStripEx menuStrip;
        private ToolStripMenuItem tsmAddMember;
        private ToolStripMenuItem tmsDeleteMember;
    }
}

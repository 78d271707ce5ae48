namespace NorlaNex.Suit.IM.CpCommon
{
    partial class FormPublishPlan
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPublishPlan));
            this.btnReplace = new Norlanex.Suit.Controls.ButtonEx();
            this.txtReplace = new Norlanex.Suit.Controls.TextBoxEx();
            this.txtSouce = new Norlanex.Suit.Controls.TextBoxEx();
            this.labelEx1 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx2 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtSend = new NorlaNex.Suit.IM.Core.MyExtRichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemPaset = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemSelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPublish = new Norlanex.Suit.Controls.ButtonEx();
            this.labelEx4 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbRemind = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbRemindOne = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx5 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsButSetFont = new System.Windows.Forms.ToolStripButton();
            this.tsButColor = new System.Windows.Forms.ToolStripButton();
            this.tsButFace = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsButCaptureImageTool = new System.Windows.Forms.ToolStripButton();
            this.labelEx3 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx6 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx7 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx8 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbPlanName = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReplace
            // 
            this.btnReplace.BackColor = System.Drawing.Color.Transparent;
            this.btnReplace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnReplace.ImageHeight = 0;
            this.btnReplace.ImageOffSet = 10;
            this.btnReplace.IsListBoxItemAutoSize = true;
            this.btnReplace.IsPaintTextWhenAway = false;
            this.btnReplace.Location = new System.Drawing.Point(502, 421);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.Flat;
            this.btnReplace.Size = new System.Drawing.Size(66, 26);
            this.btnReplace.TabIndex = 4;
            this.btnReplace.Text = "替换";
            this.btnReplace.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnReplace.UseVisualStyleBackColor = false;
            // 
            // txtReplace
            // 
            this.txtReplace.DisabledImage = null;
            this.txtReplace.HoverImage = null;
            this.txtReplace.Image = null;
            this.txtReplace.Location = new System.Drawing.Point(502, 384);
            this.txtReplace.MouseDownImage = null;
            this.txtReplace.Name = "txtReplace";
            this.txtReplace.PlaceHolder = "";
            this.txtReplace.Size = new System.Drawing.Size(171, 26);
            this.txtReplace.TabIndex = 3;
            // 
            // txtSouce
            // 
            this.txtSouce.DisabledImage = null;
            this.txtSouce.HoverImage = null;
            this.txtSouce.Image = null;
            this.txtSouce.Location = new System.Drawing.Point(502, 351);
            this.txtSouce.MouseDownImage = null;
            this.txtSouce.Name = "txtSouce";
            this.txtSouce.PlaceHolder = "";
            this.txtSouce.Size = new System.Drawing.Size(171, 26);
            this.txtSouce.TabIndex = 2;
            // 
            // labelEx1
            // 
            this.labelEx1.AutoSize = true;
            this.labelEx1.BackColor = System.Drawing.Color.Transparent;
            this.labelEx1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx1.FixedSize = false;
            this.labelEx1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.labelEx1.IsPaintingByControl = true;
            this.labelEx1.LineDistance = 5;
            this.labelEx1.Location = new System.Drawing.Point(449, 391);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(51, 12);
            this.labelEx1.TabIndex = 85;
            this.labelEx1.Text = "替换为：";
            // 
            // labelEx2
            // 
            this.labelEx2.AutoSize = true;
            this.labelEx2.BackColor = System.Drawing.Color.Transparent;
            this.labelEx2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx2.FixedSize = false;
            this.labelEx2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.labelEx2.IsPaintingByControl = true;
            this.labelEx2.LineDistance = 5;
            this.labelEx2.Location = new System.Drawing.Point(448, 358);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(52, 12);
            this.labelEx2.TabIndex = 84;
            this.labelEx2.Text = "被替换：";
            // 
            // txtSend
            // 
            this.txtSend.ActiveBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtSend.BackColor = System.Drawing.SystemColors.Window;
            this.txtSend.ContextMenuStrip = this.contextMenuStrip1;
            this.txtSend.DetectUrls = false;
            this.txtSend.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.txtSend.HotTrack = false;
            this.txtSend.Location = new System.Drawing.Point(17, 56);
            this.txtSend.Margin = new System.Windows.Forms.Padding(0);
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(418, 405);
            this.txtSend.TabIndex = 1;
            this.txtSend.Text = "";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemCopy,
            this.MenuItemPaset,
            this.MenuItemCut,
            this.MenuItemDel,
            this.toolStripMenuItem1,
            this.MenuItemSelAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(118, 120);
            // 
            // MenuItemCopy
            // 
            this.MenuItemCopy.Name = "MenuItemCopy";
            this.MenuItemCopy.Size = new System.Drawing.Size(117, 22);
            this.MenuItemCopy.Text = "复制";
            // 
            // MenuItemPaset
            // 
            this.MenuItemPaset.Name = "MenuItemPaset";
            this.MenuItemPaset.Size = new System.Drawing.Size(117, 22);
            this.MenuItemPaset.Text = "粘贴";
            // 
            // MenuItemCut
            // 
            this.MenuItemCut.Name = "MenuItemCut";
            this.MenuItemCut.Size = new System.Drawing.Size(117, 22);
            this.MenuItemCut.Text = "剪切";
            // 
            // MenuItemDel
            // 
            this.MenuItemDel.Name = "MenuItemDel";
            this.MenuItemDel.Size = new System.Drawing.Size(117, 22);
            this.MenuItemDel.Text = "删除";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(114, 6);
            // 
            // MenuItemSelAll
            // 
            this.MenuItemSelAll.Name = "MenuItemSelAll";
            this.MenuItemSelAll.Size = new System.Drawing.Size(117, 22);
            this.MenuItemSelAll.Text = "全选";
            // 
            // btnPublish
            // 
            this.btnPublish.BackColor = System.Drawing.Color.Transparent;
            this.btnPublish.BaseColor = System.Drawing.Color.OrangeRed;
            this.btnPublish.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPublish.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPublish.ForeColor = System.Drawing.Color.White;
            this.btnPublish.ImageHeight = 0;
            this.btnPublish.ImageOffSet = 10;
            this.btnPublish.IsListBoxItemAutoSize = true;
            this.btnPublish.IsPaintTextWhenAway = false;
            this.btnPublish.Location = new System.Drawing.Point(303, 469);
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.Default;
            this.btnPublish.Size = new System.Drawing.Size(132, 40);
            this.btnPublish.TabIndex = 5;
            this.btnPublish.Text = "发布";
            this.btnPublish.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnPublish.UseVisualStyleBackColor = false;
            this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
            // 
            // labelEx4
            // 
            this.labelEx4.AutoSize = true;
            this.labelEx4.BackColor = System.Drawing.Color.Transparent;
            this.labelEx4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelEx4.FixedSize = false;
            this.labelEx4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.labelEx4.IsPaintingByControl = true;
            this.labelEx4.LineDistance = 5;
            this.labelEx4.Location = new System.Drawing.Point(444, 330);
            this.labelEx4.Name = "labelEx4";
            this.labelEx4.Size = new System.Drawing.Size(137, 12);
            this.labelEx4.TabIndex = 93;
            this.labelEx4.Text = "批量替换方案中的文字";
            // 
            // lbRemind
            // 
            this.lbRemind.AutoSize = true;
            this.lbRemind.BackColor = System.Drawing.Color.Transparent;
            this.lbRemind.FixedSize = false;
            this.lbRemind.IsPaintingByControl = true;
            this.lbRemind.LineDistance = 5;
            this.lbRemind.Location = new System.Drawing.Point(451, 141);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(113, 12);
            this.lbRemind.TabIndex = 94;
            this.lbRemind.Text = "温馨提示：";
            // 
            // lbRemindOne
            // 
            this.lbRemindOne.AutoSize = true;
            this.lbRemindOne.BackColor = System.Drawing.Color.Transparent;
            this.lbRemindOne.FixedSize = false;
            this.lbRemindOne.IsPaintingByControl = true;
            this.lbRemindOne.LineDistance = 5;
            this.lbRemindOne.Location = new System.Drawing.Point(453, 166);
            this.lbRemindOne.Name = "lbRemindOne";
            this.lbRemindOne.Size = new System.Drawing.Size(215, 12);
            this.lbRemindOne.TabIndex = 95;
            this.lbRemindOne.Text = "1、可在左侧编辑方案内容";
            // 
            // labelEx5
            // 
            this.labelEx5.AutoSize = true;
            this.labelEx5.BackColor = System.Drawing.Color.Transparent;
            this.labelEx5.FixedSize = false;
            this.labelEx5.IsPaintingByControl = true;
            this.labelEx5.LineDistance = 5;
            this.labelEx5.Location = new System.Drawing.Point(454, 196);
            this.labelEx5.Name = "labelEx5";
            this.labelEx5.Size = new System.Drawing.Size(215, 12);
            this.labelEx5.TabIndex = 96;
            this.labelEx5.Text = "2、可设置方案的字体和颜色";
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsButSetFont,
            this.tsButColor,
            this.tsButFace,
            this.tsButCaptureImageTool});
            this.toolStrip2.Location = new System.Drawing.Point(19, 32);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(49, 25);
            this.toolStrip2.TabIndex = 97;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsButSetFont
            // 
            this.tsButSetFont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsButSetFont.Image = ((System.Drawing.Image)(resources.GetObject("tsButSetFont.Image")));
            this.tsButSetFont.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButSetFont.Name = "tsButSetFont";
            this.tsButSetFont.Size = new System.Drawing.Size(23, 22);
            this.tsButSetFont.Text = "字体";
            // 
            // tsButColor
            // 
            this.tsButColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsButColor.Image = ((System.Drawing.Image)(resources.GetObject("tsButColor.Image")));
            this.tsButColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButColor.Name = "tsButColor";
            this.tsButColor.Size = new System.Drawing.Size(23, 22);
            this.tsButColor.Text = "颜色";
            // 
            // tsButFace
            // 
            this.tsButFace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsButFace.Image = ((System.Drawing.Image)(resources.GetObject("tsButFace.Image")));
            this.tsButFace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButFace.Name = "tsButFace";
            this.tsButFace.ShowDropDownArrow = false;
            this.tsButFace.Size = new System.Drawing.Size(20, 20);
            this.tsButFace.Text = "表情";
            this.tsButFace.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButFace.Visible = false;
            // 
            // tsButCaptureImageTool
            // 
            this.tsButCaptureImageTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsButCaptureImageTool.Image = ((System.Drawing.Image)(resources.GetObject("tsButCaptureImageTool.Image")));
            this.tsButCaptureImageTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButCaptureImageTool.Name = "tsButCaptureImageTool";
            this.tsButCaptureImageTool.Size = new System.Drawing.Size(23, 22);
            this.tsButCaptureImageTool.Text = "截图";
            this.tsButCaptureImageTool.Visible = false;
            // 
            // labelEx3
            // 
            this.labelEx3.AutoSize = true;
            this.labelEx3.BackColor = System.Drawing.Color.Transparent;
            this.labelEx3.FixedSize = false;
            this.labelEx3.IsPaintingByControl = true;
            this.labelEx3.LineDistance = 5;
            this.labelEx3.Location = new System.Drawing.Point(454, 222);
            this.labelEx3.Name = "labelEx3";
            this.labelEx3.Size = new System.Drawing.Size(143, 12);
            this.labelEx3.TabIndex = 98;
            this.labelEx3.Text = "3、可批量替换方案文字";
            // 
            // labelEx6
            // 
            this.labelEx6.AutoSize = true;
            this.labelEx6.BackColor = System.Drawing.Color.Transparent;
            this.labelEx6.FixedSize = false;
            this.labelEx6.IsPaintingByControl = true;
            this.labelEx6.LineDistance = 5;
            this.labelEx6.Location = new System.Drawing.Point(454, 247);
            this.labelEx6.Name = "labelEx6";
            this.labelEx6.Size = new System.Drawing.Size(131, 12);
            this.labelEx6.TabIndex = 99;
            this.labelEx6.Text = "4、内容不能为空";
            // 
            // labelEx7
            // 
            this.labelEx7.AutoSize = true;
            this.labelEx7.BackColor = System.Drawing.Color.Transparent;
            this.labelEx7.FixedSize = false;
            this.labelEx7.IsPaintingByControl = true;
            this.labelEx7.LineDistance = 5;
            this.labelEx7.Location = new System.Drawing.Point(472, 267);
            this.labelEx7.Name = "labelEx7";
            this.labelEx7.Size = new System.Drawing.Size(161, 12);
            this.labelEx7.TabIndex = 100;
            this.labelEx7.Text = "编辑完成后点击发布";
            // 
            // labelEx8
            // 
            this.labelEx8.AutoSize = true;
            this.labelEx8.BackColor = System.Drawing.Color.Transparent;
            this.labelEx8.FixedSize = false;
            this.labelEx8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx8.IsPaintingByControl = true;
            this.labelEx8.LineDistance = 5;
            this.labelEx8.Location = new System.Drawing.Point(452, 68);
            this.labelEx8.Name = "labelEx8";
            this.labelEx8.Size = new System.Drawing.Size(65, 12);
            this.labelEx8.TabIndex = 101;
            this.labelEx8.Text = "当前大厅：";
            // 
            // lbPlanName
            // 
            this.lbPlanName.AutoSize = true;
            this.lbPlanName.BackColor = System.Drawing.Color.Transparent;
            this.lbPlanName.FixedSize = false;
            this.lbPlanName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPlanName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbPlanName.IsPaintingByControl = true;
            this.lbPlanName.LineDistance = 5;
            this.lbPlanName.Location = new System.Drawing.Point(451, 93);
            this.lbPlanName.Name = "lbPlanName";
            this.lbPlanName.Size = new System.Drawing.Size(57, 12);
            this.lbPlanName.TabIndex = 102;
            this.lbPlanName.Text = "方案名称";
            // 
            // FormPublishPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 515);
            this.Controls.Add(this.txtSend);
            this.Controls.Add(this.lbPlanName);
            this.Controls.Add(this.labelEx8);
            this.Controls.Add(this.labelEx7);
            this.Controls.Add(this.labelEx6);
            this.Controls.Add(this.labelEx3);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.labelEx5);
            this.Controls.Add(this.lbRemindOne);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.labelEx4);
            this.Controls.Add(this.btnPublish);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.txtReplace);
            this.Controls.Add(this.txtSouce);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.labelEx2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPublishPlan";
            this.StateBarHeight = 0;
            this.StateBarType = Norlanex.Suit.Controls.StateBarType.None;
            this.Text = "发布方案";
            this.Load += new System.EventHandler(this.FormPublishPlan_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Norlanex.Suit.Controls.ButtonEx btnReplace;
        private Norlanex.Suit.Controls.TextBoxEx txtReplace;
        private Norlanex.Suit.Controls.TextBoxEx txtSouce;
        private Norlanex.Suit.Controls.LabelEx labelEx1;
        private Norlanex.Suit.Controls.LabelEx labelEx2;
        private NorlaNex.Suit.IM.Core.MyExtRichTextBox txtSend;
        private Norlanex.Suit.Controls.ButtonEx btnPublish;
        private Norlanex.Suit.Controls.LabelEx labelEx4;
        private Norlanex.Suit.Controls.LabelEx lbRemind;
        private Norlanex.Suit.Controls.LabelEx lbRemindOne;
        private Norlanex.Suit.Controls.LabelEx labelEx5;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsButSetFont;
        private System.Windows.Forms.ToolStripButton tsButColor;
        private System.Windows.Forms.ToolStripDropDownButton tsButFace;
        private System.Windows.Forms.ToolStripButton tsButCaptureImageTool;
        private Norlanex.Suit.Controls.LabelEx labelEx3;
        private Norlanex.Suit.Controls.LabelEx labelEx6;
        private Norlanex.Suit.Controls.LabelEx labelEx7;
        private Norlanex.Suit.Controls.LabelEx labelEx8;
        private Norlanex.Suit.Controls.LabelEx lbPlanName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem MenuItemPaset;
        private System.Windows.Forms.ToolStripMenuItem MenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDel;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSelAll;
    }
}

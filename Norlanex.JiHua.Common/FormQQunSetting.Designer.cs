namespace Norlanex.JiHua.Common
{
    partial class FormQQunSetting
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

        private void InitializeComponent()
        {
            this.lbQun = new System.Windows.Forms.Label();
            this.lstQun = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lbHalls = new System.Windows.Forms.Label();
            this.chkHalls = new System.Windows.Forms.CheckedListBox();
            this.lbFormat = new System.Windows.Forms.Label();
            this.pnlFormat = new System.Windows.Forms.Panel();
            this.rdoText = new System.Windows.Forms.RadioButton();
            this.rdoImage = new System.Windows.Forms.RadioButton();
            this.lbMode = new System.Windows.Forms.Label();
            this.pnlMode = new System.Windows.Forms.Panel();
            this.rdoAllToAll = new System.Windows.Forms.RadioButton();
            this.rdoOneToOne = new System.Windows.Forms.RadioButton();
            this.chkIsAutoSend = new System.Windows.Forms.CheckBox();
            this.chkIsOnlySendOpenValue = new System.Windows.Forms.CheckBox();
            this.chkIsAttachContent = new System.Windows.Forms.CheckBox();
            this.txtAttachContent = new System.Windows.Forms.TextBox();
            this.pnlAttach = new System.Windows.Forms.Panel();
            this.rdoAttachTop = new System.Windows.Forms.RadioButton();
            this.rdoAttachBottom = new System.Windows.Forms.RadioButton();
            this.lbRecordDirectory = new System.Windows.Forms.Label();
            this.txtRecordDirectory = new System.Windows.Forms.TextBox();
            this.lbRemind = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnTestSend = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlFormat.SuspendLayout();
            this.pnlMode.SuspendLayout();
            this.pnlAttach.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbQun
            // 
            this.lbQun.AutoSize = true;
            this.lbQun.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbQun.Location = new System.Drawing.Point(17, 46);
            this.lbQun.Name = "lbQun";
            this.lbQun.Size = new System.Drawing.Size(53, 12);
            this.lbQun.TabIndex = 0;
            this.lbQun.Text = "QQ群：";
            // 
            // lstQun
            // 
            this.lstQun.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstQun.FormattingEnabled = true;
            this.lstQun.ItemHeight = 16;
            this.lstQun.Location = new System.Drawing.Point(19, 66);
            this.lstQun.Name = "lstQun";
            this.lstQun.Size = new System.Drawing.Size(170, 146);
            this.lstQun.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Location = new System.Drawing.Point(19, 220);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(52, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "添加";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Location = new System.Drawing.Point(78, 220);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(52, 24);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "修改";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Location = new System.Drawing.Point(137, 220);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(52, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "删除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lbHalls
            // 
            this.lbHalls.AutoSize = true;
            this.lbHalls.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbHalls.Location = new System.Drawing.Point(210, 46);
            this.lbHalls.Name = "lbHalls";
            this.lbHalls.Size = new System.Drawing.Size(101, 12);
            this.lbHalls.TabIndex = 5;
            this.lbHalls.Text = "发送的计划厅：";
            // 
            // chkHalls
            // 
            this.chkHalls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkHalls.CheckOnClick = true;
            this.chkHalls.FormattingEnabled = true;
            this.chkHalls.Location = new System.Drawing.Point(212, 66);
            this.chkHalls.Name = "chkHalls";
            this.chkHalls.Size = new System.Drawing.Size(290, 178);
            this.chkHalls.TabIndex = 6;
            // 
            // lbFormat
            // 
            this.lbFormat.AutoSize = true;
            this.lbFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbFormat.Location = new System.Drawing.Point(17, 260);
            this.lbFormat.Name = "lbFormat";
            this.lbFormat.Size = new System.Drawing.Size(65, 12);
            this.lbFormat.TabIndex = 7;
            this.lbFormat.Text = "发送格式：";
            // 
            // pnlFormat
            // 
            this.pnlFormat.Controls.Add(this.rdoImage);
            this.pnlFormat.Controls.Add(this.rdoText);
            this.pnlFormat.Location = new System.Drawing.Point(90, 254);
            this.pnlFormat.Name = "pnlFormat";
            this.pnlFormat.Size = new System.Drawing.Size(200, 24);
            this.pnlFormat.TabIndex = 8;
            // 
            // rdoText
            // 
            this.rdoText.AutoSize = true;
            this.rdoText.Location = new System.Drawing.Point(3, 4);
            this.rdoText.Name = "rdoText";
            this.rdoText.Size = new System.Drawing.Size(47, 16);
            this.rdoText.TabIndex = 0;
            this.rdoText.Text = "文字";
            // 
            // rdoImage
            // 
            this.rdoImage.AutoSize = true;
            this.rdoImage.Location = new System.Drawing.Point(70, 4);
            this.rdoImage.Name = "rdoImage";
            this.rdoImage.Size = new System.Drawing.Size(47, 16);
            this.rdoImage.TabIndex = 1;
            this.rdoImage.Text = "图片";
            // 
            // lbMode
            // 
            this.lbMode.AutoSize = true;
            this.lbMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbMode.Location = new System.Drawing.Point(17, 288);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size(65, 12);
            this.lbMode.TabIndex = 9;
            this.lbMode.Text = "发送模式：";
            // 
            // pnlMode
            // 
            this.pnlMode.Controls.Add(this.rdoOneToOne);
            this.pnlMode.Controls.Add(this.rdoAllToAll);
            this.pnlMode.Location = new System.Drawing.Point(90, 282);
            this.pnlMode.Name = "pnlMode";
            this.pnlMode.Size = new System.Drawing.Size(412, 24);
            this.pnlMode.TabIndex = 10;
            // 
            // rdoAllToAll
            // 
            this.rdoAllToAll.AutoSize = true;
            this.rdoAllToAll.Location = new System.Drawing.Point(3, 4);
            this.rdoAllToAll.Name = "rdoAllToAll";
            this.rdoAllToAll.Size = new System.Drawing.Size(155, 16);
            this.rdoAllToAll.TabIndex = 0;
            this.rdoAllToAll.Text = "所有计划发送到每个群";
            // 
            // rdoOneToOne
            // 
            this.rdoOneToOne.AutoSize = true;
            this.rdoOneToOne.Location = new System.Drawing.Point(180, 4);
            this.rdoOneToOne.Name = "rdoOneToOne";
            this.rdoOneToOne.Size = new System.Drawing.Size(215, 16);
            this.rdoOneToOne.TabIndex = 1;
            this.rdoOneToOne.Text = "计划厅按顺序一对一发送到群";
            // 
            // chkIsAutoSend
            // 
            this.chkIsAutoSend.AutoSize = true;
            this.chkIsAutoSend.Location = new System.Drawing.Point(19, 316);
            this.chkIsAutoSend.Name = "chkIsAutoSend";
            this.chkIsAutoSend.Size = new System.Drawing.Size(108, 16);
            this.chkIsAutoSend.TabIndex = 11;
            this.chkIsAutoSend.Text = "开奖后自动发送";
            // 
            // chkIsOnlySendOpenValue
            // 
            this.chkIsOnlySendOpenValue.AutoSize = true;
            this.chkIsOnlySendOpenValue.Location = new System.Drawing.Point(180, 316);
            this.chkIsOnlySendOpenValue.Name = "chkIsOnlySendOpenValue";
            this.chkIsOnlySendOpenValue.Size = new System.Drawing.Size(96, 16);
            this.chkIsOnlySendOpenValue.TabIndex = 12;
            this.chkIsOnlySendOpenValue.Text = "只发送出号";
            // 
            // chkIsAttachContent
            // 
            this.chkIsAttachContent.AutoSize = true;
            this.chkIsAttachContent.Location = new System.Drawing.Point(19, 344);
            this.chkIsAttachContent.Name = "chkIsAttachContent";
            this.chkIsAttachContent.Size = new System.Drawing.Size(96, 16);
            this.chkIsAttachContent.TabIndex = 13;
            this.chkIsAttachContent.Text = "添加附加内容";
            // 
            // pnlAttach
            // 
            this.pnlAttach.Controls.Add(this.rdoAttachBottom);
            this.pnlAttach.Controls.Add(this.rdoAttachTop);
            this.pnlAttach.Location = new System.Drawing.Point(180, 340);
            this.pnlAttach.Name = "pnlAttach";
            this.pnlAttach.Size = new System.Drawing.Size(200, 24);
            this.pnlAttach.TabIndex = 14;
            // 
            // rdoAttachTop
            // 
            this.rdoAttachTop.AutoSize = true;
            this.rdoAttachTop.Location = new System.Drawing.Point(3, 4);
            this.rdoAttachTop.Name = "rdoAttachTop";
            this.rdoAttachTop.Size = new System.Drawing.Size(71, 16);
            this.rdoAttachTop.TabIndex = 0;
            this.rdoAttachTop.Text = "计划之前";
            // 
            // rdoAttachBottom
            // 
            this.rdoAttachBottom.AutoSize = true;
            this.rdoAttachBottom.Location = new System.Drawing.Point(90, 4);
            this.rdoAttachBottom.Name = "rdoAttachBottom";
            this.rdoAttachBottom.Size = new System.Drawing.Size(71, 16);
            this.rdoAttachBottom.TabIndex = 1;
            this.rdoAttachBottom.Text = "计划之后";
            // 
            // txtAttachContent
            // 
            this.txtAttachContent.MaxLength = 500;
            this.txtAttachContent.Multiline = true;
            this.txtAttachContent.Location = new System.Drawing.Point(19, 368);
            this.txtAttachContent.Name = "txtAttachContent";
            this.txtAttachContent.Size = new System.Drawing.Size(483, 44);
            this.txtAttachContent.TabIndex = 15;
            // 
            // lbRecordDirectory
            // 
            this.lbRecordDirectory.AutoSize = true;
            this.lbRecordDirectory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbRecordDirectory.Location = new System.Drawing.Point(17, 424);
            this.lbRecordDirectory.Name = "lbRecordDirectory";
            this.lbRecordDirectory.Size = new System.Drawing.Size(65, 12);
            this.lbRecordDirectory.TabIndex = 16;
            this.lbRecordDirectory.Text = "记录目录：";
            // 
            // txtRecordDirectory
            // 
            this.txtRecordDirectory.Location = new System.Drawing.Point(90, 420);
            this.txtRecordDirectory.Name = "txtRecordDirectory";
            this.txtRecordDirectory.Size = new System.Drawing.Size(412, 21);
            this.txtRecordDirectory.TabIndex = 17;
            // 
            // lbRemind
            // 
            this.lbRemind.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbRemind.Location = new System.Drawing.Point(17, 448);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(485, 16);
            this.lbRemind.TabIndex = 18;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.OrangeRed;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Location = new System.Drawing.Point(170, 470);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 26);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnTestSend
            // 
            this.btnTestSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTestSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTestSend.Location = new System.Drawing.Point(240, 470);
            this.btnTestSend.Name = "btnTestSend";
            this.btnTestSend.Size = new System.Drawing.Size(72, 26);
            this.btnTestSend.TabIndex = 20;
            this.btnTestSend.Text = "测试发送";
            this.btnTestSend.Click += new System.EventHandler(this.btnTestSend_Click);
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(322, 470);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(60, 26);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "关闭";
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // FormQQunSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(520, 510);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnTestSend);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.txtRecordDirectory);
            this.Controls.Add(this.lbRecordDirectory);
            this.Controls.Add(this.txtAttachContent);
            this.Controls.Add(this.pnlAttach);
            this.Controls.Add(this.chkIsAttachContent);
            this.Controls.Add(this.chkIsOnlySendOpenValue);
            this.Controls.Add(this.chkIsAutoSend);
            this.Controls.Add(this.pnlMode);
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.pnlFormat);
            this.Controls.Add(this.lbFormat);
            this.Controls.Add(this.chkHalls);
            this.Controls.Add(this.lbHalls);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstQun);
            this.Controls.Add(this.lbQun);
            this.IsHiddenBottomLine = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormQQunSetting";
            this.ShowInTaskbar = false;
            this.StateBarHeight = 0;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QQ群设置";
            this.pnlFormat.ResumeLayout(false);
            this.pnlFormat.PerformLayout();
            this.pnlMode.ResumeLayout(false);
            this.pnlMode.PerformLayout();
            this.pnlAttach.ResumeLayout(false);
            this.pnlAttach.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbQun;
        private System.Windows.Forms.ListBox lstQun;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label lbHalls;
        private System.Windows.Forms.CheckedListBox chkHalls;
        private System.Windows.Forms.Label lbFormat;
        private System.Windows.Forms.Panel pnlFormat;
        private System.Windows.Forms.RadioButton rdoText;
        private System.Windows.Forms.RadioButton rdoImage;
        private System.Windows.Forms.Label lbMode;
        private System.Windows.Forms.Panel pnlMode;
        private System.Windows.Forms.RadioButton rdoAllToAll;
        private System.Windows.Forms.RadioButton rdoOneToOne;
        private System.Windows.Forms.CheckBox chkIsAutoSend;
        private System.Windows.Forms.CheckBox chkIsOnlySendOpenValue;
        private System.Windows.Forms.CheckBox chkIsAttachContent;
        private System.Windows.Forms.TextBox txtAttachContent;
        private System.Windows.Forms.Panel pnlAttach;
        private System.Windows.Forms.RadioButton rdoAttachTop;
        private System.Windows.Forms.RadioButton rdoAttachBottom;
        private System.Windows.Forms.Label lbRecordDirectory;
        private System.Windows.Forms.TextBox txtRecordDirectory;
        private System.Windows.Forms.Label lbRemind;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnTestSend;
        private System.Windows.Forms.Button btnClose;
    }
}

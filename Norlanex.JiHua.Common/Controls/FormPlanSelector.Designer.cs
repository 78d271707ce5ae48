namespace Norlanex.JiHua.Common.Controls
{
    partial class FormPlanSelector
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
            this.lbStageInfo = new System.Windows.Forms.Label();
            this.lbChannels = new System.Windows.Forms.Label();
            this.lstChannels = new System.Windows.Forms.ListBox();
            this.lbName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lbNoteCount = new System.Windows.Forms.Label();
            this.numNoteCount = new System.Windows.Forms.NumericUpDown();
            this.lbResultNumberCount = new System.Windows.Forms.Label();
            this.numResultNumberCount = new System.Windows.Forms.NumericUpDown();
            this.lbStageRangeCount = new System.Windows.Forms.Label();
            this.numStageRangeCount = new System.Windows.Forms.NumericUpDown();
            this.lbRemind = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numNoteCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResultNumberCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStageRangeCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lbStageInfo
            // 
            this.lbStageInfo.AutoSize = true;
            this.lbStageInfo.ForeColor = System.Drawing.Color.Gray;
            this.lbStageInfo.Location = new System.Drawing.Point(17, 44);
            this.lbStageInfo.Name = "lbStageInfo";
            this.lbStageInfo.Size = new System.Drawing.Size(0, 12);
            this.lbStageInfo.TabIndex = 0;
            // 
            // lbChannels
            // 
            this.lbChannels.AutoSize = true;
            this.lbChannels.ForeColor = System.Drawing.Color.Gray;
            this.lbChannels.Location = new System.Drawing.Point(17, 68);
            this.lbChannels.Name = "lbChannels";
            this.lbChannels.Size = new System.Drawing.Size(65, 12);
            this.lbChannels.TabIndex = 1;
            this.lbChannels.Text = "计划信道：";
            // 
            // lstChannels
            // 
            this.lstChannels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstChannels.FormattingEnabled = true;
            this.lstChannels.ItemHeight = 16;
            this.lstChannels.Location = new System.Drawing.Point(19, 86);
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.Size = new System.Drawing.Size(352, 146);
            this.lstChannels.TabIndex = 2;
            this.lstChannels.SelectedIndexChanged += new System.EventHandler(this.lstChannels_SelectedIndexChanged);
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.ForeColor = System.Drawing.Color.Gray;
            this.lbName.Location = new System.Drawing.Point(17, 246);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(65, 12);
            this.lbName.TabIndex = 3;
            this.lbName.Text = "方案名称：";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(95, 242);
            this.txtName.MaxLength = 30;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(276, 21);
            this.txtName.TabIndex = 4;
            // 
            // lbNoteCount
            // 
            this.lbNoteCount.AutoSize = true;
            this.lbNoteCount.ForeColor = System.Drawing.Color.Gray;
            this.lbNoteCount.Location = new System.Drawing.Point(17, 278);
            this.lbNoteCount.Name = "lbNoteCount";
            this.lbNoteCount.Size = new System.Drawing.Size(41, 12);
            this.lbNoteCount.TabIndex = 5;
            this.lbNoteCount.Text = "注数：";
            // 
            // numNoteCount
            // 
            this.numNoteCount.Location = new System.Drawing.Point(60, 274);
            this.numNoteCount.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numNoteCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numNoteCount.Name = "numNoteCount";
            this.numNoteCount.Size = new System.Drawing.Size(55, 21);
            this.numNoteCount.TabIndex = 6;
            this.numNoteCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbResultNumberCount
            // 
            this.lbResultNumberCount.AutoSize = true;
            this.lbResultNumberCount.ForeColor = System.Drawing.Color.Gray;
            this.lbResultNumberCount.Location = new System.Drawing.Point(125, 278);
            this.lbResultNumberCount.Name = "lbResultNumberCount";
            this.lbResultNumberCount.Size = new System.Drawing.Size(65, 12);
            this.lbResultNumberCount.TabIndex = 7;
            this.lbResultNumberCount.Text = "结果个数：";
            // 
            // numResultNumberCount
            // 
            this.numResultNumberCount.Location = new System.Drawing.Point(190, 274);
            this.numResultNumberCount.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numResultNumberCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numResultNumberCount.Name = "numResultNumberCount";
            this.numResultNumberCount.Size = new System.Drawing.Size(50, 21);
            this.numResultNumberCount.TabIndex = 8;
            this.numResultNumberCount.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lbStageRangeCount
            // 
            this.lbStageRangeCount.AutoSize = true;
            this.lbStageRangeCount.ForeColor = System.Drawing.Color.Gray;
            this.lbStageRangeCount.Location = new System.Drawing.Point(252, 278);
            this.lbStageRangeCount.Name = "lbStageRangeCount";
            this.lbStageRangeCount.Size = new System.Drawing.Size(65, 12);
            this.lbStageRangeCount.TabIndex = 9;
            this.lbStageRangeCount.Text = "期数范围：";
            // 
            // numStageRangeCount
            // 
            this.numStageRangeCount.Location = new System.Drawing.Point(321, 274);
            this.numStageRangeCount.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numStageRangeCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numStageRangeCount.Name = "numStageRangeCount";
            this.numStageRangeCount.Size = new System.Drawing.Size(50, 21);
            this.numStageRangeCount.TabIndex = 10;
            this.numStageRangeCount.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // lbRemind
            // 
            this.lbRemind.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbRemind.Location = new System.Drawing.Point(17, 306);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(354, 16);
            this.lbRemind.TabIndex = 11;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.OrangeRed;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(127, 330);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 26);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(203, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 26);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            // 
            // FormPlanSelector
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(390, 370);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.numStageRangeCount);
            this.Controls.Add(this.lbStageRangeCount);
            this.Controls.Add(this.numResultNumberCount);
            this.Controls.Add(this.lbResultNumberCount);
            this.Controls.Add(this.numNoteCount);
            this.Controls.Add(this.lbNoteCount);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lstChannels);
            this.Controls.Add(this.lbChannels);
            this.Controls.Add(this.lbStageInfo);
            this.IsHiddenBottomLine = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPlanSelector";
            this.ShowInTaskbar = false;
            this.StateBarHeight = 0;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加计划";
            ((System.ComponentModel.ISupportInitialize)(this.numNoteCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResultNumberCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStageRangeCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbStageInfo;
        private System.Windows.Forms.Label lbChannels;
        private System.Windows.Forms.ListBox lstChannels;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lbNoteCount;
        private System.Windows.Forms.NumericUpDown numNoteCount;
        private System.Windows.Forms.Label lbResultNumberCount;
        private System.Windows.Forms.NumericUpDown numResultNumberCount;
        private System.Windows.Forms.Label lbStageRangeCount;
        private System.Windows.Forms.NumericUpDown numStageRangeCount;
        private System.Windows.Forms.Label lbRemind;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

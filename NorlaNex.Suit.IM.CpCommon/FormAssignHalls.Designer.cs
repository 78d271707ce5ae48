namespace NorlaNex.Suit.IM.CpCommon
{
    partial class FormAssignHalls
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
            this.lbUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lbHalls = new System.Windows.Forms.Label();
            this.chkHalls = new System.Windows.Forms.CheckedListBox();
            this.lbRemind = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.ForeColor = System.Drawing.Color.Gray;
            this.lbUserName.Location = new System.Drawing.Point(17, 50);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(65, 12);
            this.lbUserName.TabIndex = 0;
            this.lbUserName.Text = "成员用户名：";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(95, 46);
            this.txtUserName.MaxLength = 50;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(176, 21);
            this.txtUserName.TabIndex = 1;
            // 
            // lbHalls
            // 
            this.lbHalls.AutoSize = true;
            this.lbHalls.ForeColor = System.Drawing.Color.Gray;
            this.lbHalls.Location = new System.Drawing.Point(17, 80);
            this.lbHalls.Name = "lbHalls";
            this.lbHalls.Size = new System.Drawing.Size(101, 12);
            this.lbHalls.TabIndex = 2;
            this.lbHalls.Text = "可使用的计划厅：";
            // 
            // chkHalls
            // 
            this.chkHalls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkHalls.CheckOnClick = true;
            this.chkHalls.FormattingEnabled = true;
            this.chkHalls.Location = new System.Drawing.Point(19, 100);
            this.chkHalls.Name = "chkHalls";
            this.chkHalls.Size = new System.Drawing.Size(252, 162);
            this.chkHalls.TabIndex = 3;
            // 
            // lbRemind
            // 
            this.lbRemind.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbRemind.Location = new System.Drawing.Point(17, 270);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(254, 16);
            this.lbRemind.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.OrangeRed;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(77, 294);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 26);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(153, 294);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 26);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            // 
            // FormAssignHalls
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(290, 336);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.chkHalls);
            this.Controls.Add(this.lbHalls);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lbUserName);
            this.IsHiddenBottomLine = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAssignHalls";
            this.ShowInTaskbar = false;
            this.StateBarHeight = 0;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "分配计划厅";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lbHalls;
        private System.Windows.Forms.CheckedListBox chkHalls;
        private System.Windows.Forms.Label lbRemind;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

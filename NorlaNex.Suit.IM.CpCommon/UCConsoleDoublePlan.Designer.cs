namespace NorlaNex.Suit.IM.CpCommon
{
    partial class UCConsoleDoublePlan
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbPlanInfo = new System.Windows.Forms.Label();
            this.lnkSendQQ = new System.Windows.Forms.LinkLabel();
            this.dtGrid = new System.Windows.Forms.DataGridView();
            this.colFullStageNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBetMoney = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProfit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTitle.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbTitle.Location = new System.Drawing.Point(8, 8);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(69, 19);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.Text = "双盘跟单";
            // 
            // lbPlanInfo
            // 
            this.lbPlanInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPlanInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbPlanInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbPlanInfo.Location = new System.Drawing.Point(8, 34);
            this.lbPlanInfo.Name = "lbPlanInfo";
            this.lbPlanInfo.Size = new System.Drawing.Size(216, 48);
            this.lbPlanInfo.TabIndex = 1;
            // 
            // lnkSendQQ
            // 
            this.lnkSendQQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSendQQ.AutoSize = true;
            this.lnkSendQQ.BackColor = System.Drawing.Color.Transparent;
            this.lnkSendQQ.LinkColor = System.Drawing.Color.OrangeRed;
            this.lnkSendQQ.Location = new System.Drawing.Point(152, 12);
            this.lnkSendQQ.Name = "lnkSendQQ";
            this.lnkSendQQ.Size = new System.Drawing.Size(71, 12);
            this.lnkSendQQ.TabIndex = 2;
            this.lnkSendQQ.TabStop = true;
            this.lnkSendQQ.Text = "发送到QQ群";
            this.lnkSendQQ.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSendQQ_LinkClicked);
            // 
            // dtGrid
            // 
            this.dtGrid.AllowUserToAddRows = false;
            this.dtGrid.AllowUserToDeleteRows = false;
            this.dtGrid.AllowUserToResizeRows = false;
            this.dtGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.dtGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.ColumnHeadersHeight = 26;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFullStageNumber,
            this.colResult,
            this.colBetMoney,
            this.colProfit});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(233)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.Location = new System.Drawing.Point(8, 88);
            this.dtGrid.MultiSelect = false;
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersVisible = false;
            this.dtGrid.RowTemplate.Height = 22;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(216, 482);
            this.dtGrid.TabIndex = 3;
            this.dtGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGrid_CellFormatting);
            // 
            // colFullStageNumber
            // 
            this.colFullStageNumber.DataPropertyName = "FullStageNumber";
            this.colFullStageNumber.FillWeight = 130F;
            this.colFullStageNumber.HeaderText = "期号";
            this.colFullStageNumber.Name = "colFullStageNumber";
            this.colFullStageNumber.ReadOnly = true;
            this.colFullStageNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colResult
            // 
            this.colResult.DataPropertyName = "Result";
            this.colResult.FillWeight = 50F;
            this.colResult.HeaderText = "结果";
            this.colResult.Name = "colResult";
            this.colResult.ReadOnly = true;
            this.colResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colBetMoney
            // 
            this.colBetMoney.DataPropertyName = "BetMoney";
            this.colBetMoney.FillWeight = 70F;
            this.colBetMoney.HeaderText = "投注";
            this.colBetMoney.Name = "colBetMoney";
            this.colBetMoney.ReadOnly = true;
            this.colBetMoney.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colProfit
            // 
            this.colProfit.DataPropertyName = "Profit";
            this.colProfit.FillWeight = 70F;
            this.colProfit.HeaderText = "盈亏";
            this.colProfit.Name = "colProfit";
            this.colProfit.ReadOnly = true;
            this.colProfit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // UCConsoleDoublePlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.lnkSendQQ);
            this.Controls.Add(this.lbPlanInfo);
            this.Controls.Add(this.lbTitle);
            this.Name = "UCConsoleDoublePlan";
            this.Size = new System.Drawing.Size(232, 578);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbPlanInfo;
        private System.Windows.Forms.LinkLabel lnkSendQQ;
        private System.Windows.Forms.DataGridView dtGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFullStageNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBetMoney;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProfit;
    }
}

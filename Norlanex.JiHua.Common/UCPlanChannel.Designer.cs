namespace Norlanex.JiHua.Common
{
    partial class UCPlanChannel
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
            this.lbState = new System.Windows.Forms.Label();
            this.dtGrid = new System.Windows.Forms.DataGridView();
            this.colPlanChannelName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPlanComputePosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPlanComputeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPlanPlayType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNewestPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHitRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTitle.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbTitle.Location = new System.Drawing.Point(16, 12);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(69, 19);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.Text = "计划信道";
            // 
            // lbState
            // 
            this.lbState.AutoSize = true;
            this.lbState.ForeColor = System.Drawing.Color.Gray;
            this.lbState.Location = new System.Drawing.Point(110, 16);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(0, 12);
            this.lbState.TabIndex = 1;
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
            this.dtGrid.ColumnHeadersHeight = 30;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPlanChannelName,
            this.colPlanComputePosition,
            this.colPlanComputeType,
            this.colPlanPlayType,
            this.colNewestPlan,
            this.colLastResult,
            this.colHitRate});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(233)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.Location = new System.Drawing.Point(16, 40);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersVisible = false;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(990, 530);
            this.dtGrid.TabIndex = 2;
            // 
            // colPlanChannelName
            // 
            this.colPlanChannelName.DataPropertyName = "PlanChannelName";
            this.colPlanChannelName.FillWeight = 120F;
            this.colPlanChannelName.HeaderText = "信道";
            this.colPlanChannelName.Name = "colPlanChannelName";
            this.colPlanChannelName.ReadOnly = true;
            // 
            // colPlanComputePosition
            // 
            this.colPlanComputePosition.DataPropertyName = "PlanComputePosition";
            this.colPlanComputePosition.FillWeight = 60F;
            this.colPlanComputePosition.HeaderText = "位置";
            this.colPlanComputePosition.Name = "colPlanComputePosition";
            this.colPlanComputePosition.ReadOnly = true;
            // 
            // colPlanComputeType
            // 
            this.colPlanComputeType.DataPropertyName = "PlanComputeType";
            this.colPlanComputeType.FillWeight = 60F;
            this.colPlanComputeType.HeaderText = "类型";
            this.colPlanComputeType.Name = "colPlanComputeType";
            this.colPlanComputeType.ReadOnly = true;
            // 
            // colPlanPlayType
            // 
            this.colPlanPlayType.DataPropertyName = "PlanPlayType";
            this.colPlanPlayType.FillWeight = 60F;
            this.colPlanPlayType.HeaderText = "玩法";
            this.colPlanPlayType.Name = "colPlanPlayType";
            this.colPlanPlayType.ReadOnly = true;
            // 
            // colNewestPlan
            // 
            this.colNewestPlan.DataPropertyName = "NewestPlan";
            this.colNewestPlan.FillWeight = 180F;
            this.colNewestPlan.HeaderText = "最新计划";
            this.colNewestPlan.Name = "colNewestPlan";
            this.colNewestPlan.ReadOnly = true;
            // 
            // colLastResult
            // 
            this.colLastResult.DataPropertyName = "LastResult";
            this.colLastResult.FillWeight = 120F;
            this.colLastResult.HeaderText = "上期结果";
            this.colLastResult.Name = "colLastResult";
            this.colLastResult.ReadOnly = true;
            // 
            // colHitRate
            // 
            this.colHitRate.DataPropertyName = "HitRate";
            this.colHitRate.FillWeight = 60F;
            this.colHitRate.HeaderText = "命中率";
            this.colHitRate.Name = "colHitRate";
            this.colHitRate.ReadOnly = true;
            // 
            // UCPlanChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.lbState);
            this.Controls.Add(this.lbTitle);
            this.Name = "UCPlanChannel";
            this.Size = new System.Drawing.Size(1021, 580);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.DataGridView dtGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPlanChannelName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPlanComputePosition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPlanComputeType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPlanPlayType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNewestPlan;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHitRate;
    }
}

namespace Norlanex.JiHua.Common
{
    partial class UcDoublePlan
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbPlayType = new System.Windows.Forms.Label();
            this.lbPosition = new System.Windows.Forms.Label();
            this.lbNumbers = new System.Windows.Forms.Label();
            this.lbCycle = new System.Windows.Forms.Label();
            this.lbOneNoteMoney = new System.Windows.Forms.Label();
            this.lbNoteCount = new System.Windows.Forms.Label();
            this.lbPeiLv = new System.Windows.Forms.Label();
            this.cmbPlayType = new System.Windows.Forms.ComboBox();
            this.cmbPosition = new System.Windows.Forms.ComboBox();
            this.chkNumbers = new System.Windows.Forms.CheckedListBox();
            this.cmbCycle = new System.Windows.Forms.ComboBox();
            this.txtOneNoteMoney = new System.Windows.Forms.TextBox();
            this.txtNoteCount = new System.Windows.Forms.TextBox();
            this.txtPeiLv = new System.Windows.Forms.TextBox();
            this.lbCheckInfo = new System.Windows.Forms.Label();
            this.lbSummary = new System.Windows.Forms.Label();
            this.dtGrid = new System.Windows.Forms.DataGridView();
            this.ucDoubleStrategy = new Norlanex.JiHua.Common.UCDoubleStrategy();
            this.cmsGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSendQQ = new System.Windows.Forms.ToolStripMenuItem();
            this.colFullStageNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStageOpenFullValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCycleStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBetMoney = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWinMoney = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProfit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotalProfit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.cmsGrid.SuspendLayout();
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
            this.lbTitle.Text = "双盘跟单";
            // 
            // lbPlayType
            // 
            this.lbPlayType.AutoSize = true;
            this.lbPlayType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbPlayType.Location = new System.Drawing.Point(16, 48);
            this.lbPlayType.Name = "lbPlayType";
            this.lbPlayType.Size = new System.Drawing.Size(41, 12);
            this.lbPlayType.Text = "玩法：";
            // 
            // lbPosition
            // 
            this.lbPosition.AutoSize = true;
            this.lbPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbPosition.Location = new System.Drawing.Point(16, 80);
            this.lbPosition.Name = "lbPosition";
            this.lbPosition.Size = new System.Drawing.Size(41, 12);
            this.lbPosition.Text = "位置：";
            // 
            // lbNumbers
            // 
            this.lbNumbers.AutoSize = true;
            this.lbNumbers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbNumbers.Location = new System.Drawing.Point(16, 112);
            this.lbNumbers.Name = "lbNumbers";
            this.lbNumbers.Size = new System.Drawing.Size(41, 12);
            this.lbNumbers.Text = "号码：";
            // 
            // lbCycle
            // 
            this.lbCycle.AutoSize = true;
            this.lbCycle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbCycle.Location = new System.Drawing.Point(16, 238);
            this.lbCycle.Name = "lbCycle";
            this.lbCycle.Size = new System.Drawing.Size(65, 12);
            this.lbCycle.Text = "滚投周期：";
            // 
            // lbOneNoteMoney
            // 
            this.lbOneNoteMoney.AutoSize = true;
            this.lbOneNoteMoney.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbOneNoteMoney.Location = new System.Drawing.Point(16, 270);
            this.lbOneNoteMoney.Name = "lbOneNoteMoney";
            this.lbOneNoteMoney.Size = new System.Drawing.Size(65, 12);
            this.lbOneNoteMoney.Text = "单注金额：";
            // 
            // lbNoteCount
            // 
            this.lbNoteCount.AutoSize = true;
            this.lbNoteCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbNoteCount.Location = new System.Drawing.Point(170, 270);
            this.lbNoteCount.Name = "lbNoteCount";
            this.lbNoteCount.Size = new System.Drawing.Size(41, 12);
            this.lbNoteCount.Text = "注数：";
            // 
            // lbPeiLv
            // 
            this.lbPeiLv.AutoSize = true;
            this.lbPeiLv.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbPeiLv.Location = new System.Drawing.Point(270, 270);
            this.lbPeiLv.Name = "lbPeiLv";
            this.lbPeiLv.Size = new System.Drawing.Size(41, 12);
            this.lbPeiLv.Text = "赔率：";
            // 
            // cmbPlayType
            // 
            this.cmbPlayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlayType.FormattingEnabled = true;
            this.cmbPlayType.Location = new System.Drawing.Point(86, 44);
            this.cmbPlayType.Name = "cmbPlayType";
            this.cmbPlayType.Size = new System.Drawing.Size(150, 20);
            this.cmbPlayType.SelectedIndexChanged += new System.EventHandler(this.cmbPlayType_SelectedIndexChanged);
            // 
            // cmbPosition
            // 
            this.cmbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPosition.FormattingEnabled = true;
            this.cmbPosition.Location = new System.Drawing.Point(86, 76);
            this.cmbPosition.Name = "cmbPosition";
            this.cmbPosition.Size = new System.Drawing.Size(150, 20);
            this.cmbPosition.SelectedIndexChanged += new System.EventHandler(this.cmbPosition_SelectedIndexChanged);
            // 
            // chkNumbers
            // 
            this.chkNumbers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkNumbers.CheckOnClick = true;
            this.chkNumbers.ColumnWidth = 50;
            this.chkNumbers.FormattingEnabled = true;
            this.chkNumbers.Location = new System.Drawing.Point(86, 108);
            this.chkNumbers.MultiColumn = true;
            this.chkNumbers.Name = "chkNumbers";
            this.chkNumbers.Size = new System.Drawing.Size(290, 116);
            this.chkNumbers.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkNumbers_ItemCheck);
            // 
            // cmbCycle
            // 
            this.cmbCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCycle.FormattingEnabled = true;
            this.cmbCycle.Location = new System.Drawing.Point(86, 234);
            this.cmbCycle.Name = "cmbCycle";
            this.cmbCycle.Size = new System.Drawing.Size(150, 20);
            this.cmbCycle.SelectedIndexChanged += new System.EventHandler(this.cmbCycle_SelectedIndexChanged);
            // 
            // txtOneNoteMoney
            // 
            this.txtOneNoteMoney.Location = new System.Drawing.Point(86, 266);
            this.txtOneNoteMoney.Name = "txtOneNoteMoney";
            this.txtOneNoteMoney.Size = new System.Drawing.Size(70, 21);
            this.txtOneNoteMoney.TextChanged += new System.EventHandler(this.txtMoney_TextChanged);
            // 
            // txtNoteCount
            // 
            this.txtNoteCount.Location = new System.Drawing.Point(212, 266);
            this.txtNoteCount.Name = "txtNoteCount";
            this.txtNoteCount.Size = new System.Drawing.Size(50, 21);
            this.txtNoteCount.TextChanged += new System.EventHandler(this.txtMoney_TextChanged);
            // 
            // txtPeiLv
            // 
            this.txtPeiLv.Location = new System.Drawing.Point(312, 266);
            this.txtPeiLv.Name = "txtPeiLv";
            this.txtPeiLv.Size = new System.Drawing.Size(64, 21);
            this.txtPeiLv.TextChanged += new System.EventHandler(this.txtMoney_TextChanged);
            // 
            // ucDoubleStrategy
            // 
            this.ucDoubleStrategy.BackColor = System.Drawing.Color.Transparent;
            this.ucDoubleStrategy.Location = new System.Drawing.Point(0, 296);
            this.ucDoubleStrategy.Name = "ucDoubleStrategy";
            this.ucDoubleStrategy.Size = new System.Drawing.Size(400, 240);
            this.ucDoubleStrategy.UcPlan = null;
            // 
            // lbCheckInfo
            // 
            this.lbCheckInfo.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbCheckInfo.Location = new System.Drawing.Point(16, 544);
            this.lbCheckInfo.Name = "lbCheckInfo";
            this.lbCheckInfo.Size = new System.Drawing.Size(360, 16);
            // 
            // lbSummary
            // 
            this.lbSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSummary.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbSummary.Location = new System.Drawing.Point(410, 16);
            this.lbSummary.Name = "lbSummary";
            this.lbSummary.Size = new System.Drawing.Size(596, 16);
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
            this.colFullStageNumber,
            this.colStageOpenFullValue,
            this.colState,
            this.colCycleStep,
            this.colBetMoney,
            this.colResult,
            this.colWinMoney,
            this.colProfit,
            this.colTotalProfit});
            this.dtGrid.ContextMenuStrip = this.cmsGrid;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(233)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.Location = new System.Drawing.Point(410, 40);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersVisible = false;
            this.dtGrid.RowTemplate.Height = 24;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(596, 530);
            // 
            // colFullStageNumber
            // 
            this.colFullStageNumber.DataPropertyName = "FullStageNumber";
            this.colFullStageNumber.FillWeight = 90F;
            this.colFullStageNumber.HeaderText = "期号";
            this.colFullStageNumber.Name = "colFullStageNumber";
            this.colFullStageNumber.ReadOnly = true;
            this.colFullStageNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStageOpenFullValue
            // 
            this.colStageOpenFullValue.DataPropertyName = "StageOpenFullValue";
            this.colStageOpenFullValue.FillWeight = 120F;
            this.colStageOpenFullValue.HeaderText = "开奖号码";
            this.colStageOpenFullValue.Name = "colStageOpenFullValue";
            this.colStageOpenFullValue.ReadOnly = true;
            this.colStageOpenFullValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colState
            // 
            this.colState.DataPropertyName = "State";
            this.colState.FillWeight = 60F;
            this.colState.HeaderText = "状态";
            this.colState.Name = "colState";
            this.colState.ReadOnly = true;
            this.colState.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCycleStep
            // 
            this.colCycleStep.DataPropertyName = "CycleStep";
            this.colCycleStep.FillWeight = 50F;
            this.colCycleStep.HeaderText = "周期";
            this.colCycleStep.Name = "colCycleStep";
            this.colCycleStep.ReadOnly = true;
            this.colCycleStep.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colBetMoney
            // 
            this.colBetMoney.DataPropertyName = "BetMoney";
            this.colBetMoney.FillWeight = 60F;
            this.colBetMoney.HeaderText = "投注";
            this.colBetMoney.Name = "colBetMoney";
            this.colBetMoney.ReadOnly = true;
            this.colBetMoney.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            // colWinMoney
            // 
            this.colWinMoney.DataPropertyName = "WinMoney";
            this.colWinMoney.FillWeight = 60F;
            this.colWinMoney.HeaderText = "奖金";
            this.colWinMoney.Name = "colWinMoney";
            this.colWinMoney.ReadOnly = true;
            this.colWinMoney.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colProfit
            // 
            this.colProfit.DataPropertyName = "Profit";
            this.colProfit.FillWeight = 60F;
            this.colProfit.HeaderText = "盈亏";
            this.colProfit.Name = "colProfit";
            this.colProfit.ReadOnly = true;
            this.colProfit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colTotalProfit
            // 
            this.colTotalProfit.DataPropertyName = "TotalProfit";
            this.colTotalProfit.FillWeight = 70F;
            this.colTotalProfit.HeaderText = "累计盈亏";
            this.colTotalProfit.Name = "colTotalProfit";
            this.colTotalProfit.ReadOnly = true;
            this.colTotalProfit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cmsGrid
            // 
            this.cmsGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendQQ});
            this.cmsGrid.Name = "cmsGrid";
            this.cmsGrid.Size = new System.Drawing.Size(137, 26);
            // 
            // tsmSendQQ
            // 
            this.tsmSendQQ.Name = "tsmSendQQ";
            this.tsmSendQQ.Size = new System.Drawing.Size(136, 22);
            this.tsmSendQQ.Text = "发送到QQ群";
            this.tsmSendQQ.Click += new System.EventHandler(this.tsmSendQQ_Click);
            // 
            // UcDoublePlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.ContextMenuStrip = this.cmsGrid;
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.lbSummary);
            this.Controls.Add(this.lbCheckInfo);
            this.Controls.Add(this.ucDoubleStrategy);
            this.Controls.Add(this.txtPeiLv);
            this.Controls.Add(this.txtNoteCount);
            this.Controls.Add(this.txtOneNoteMoney);
            this.Controls.Add(this.cmbCycle);
            this.Controls.Add(this.chkNumbers);
            this.Controls.Add(this.cmbPosition);
            this.Controls.Add(this.cmbPlayType);
            this.Controls.Add(this.lbPeiLv);
            this.Controls.Add(this.lbNoteCount);
            this.Controls.Add(this.lbOneNoteMoney);
            this.Controls.Add(this.lbCycle);
            this.Controls.Add(this.lbNumbers);
            this.Controls.Add(this.lbPosition);
            this.Controls.Add(this.lbPlayType);
            this.Controls.Add(this.lbTitle);
            this.Name = "UcDoublePlan";
            this.Size = new System.Drawing.Size(1021, 580);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.cmsGrid.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbPlayType;
        private System.Windows.Forms.Label lbPosition;
        private System.Windows.Forms.Label lbNumbers;
        private System.Windows.Forms.Label lbCycle;
        private System.Windows.Forms.Label lbOneNoteMoney;
        private System.Windows.Forms.Label lbNoteCount;
        private System.Windows.Forms.Label lbPeiLv;
        private System.Windows.Forms.ComboBox cmbPlayType;
        private System.Windows.Forms.ComboBox cmbPosition;
        private System.Windows.Forms.CheckedListBox chkNumbers;
        private System.Windows.Forms.ComboBox cmbCycle;
        private System.Windows.Forms.TextBox txtOneNoteMoney;
        private System.Windows.Forms.TextBox txtNoteCount;
        private System.Windows.Forms.TextBox txtPeiLv;
        private System.Windows.Forms.Label lbCheckInfo;
        private System.Windows.Forms.Label lbSummary;
        private System.Windows.Forms.DataGridView dtGrid;
        private Norlanex.JiHua.Common.UCDoubleStrategy ucDoubleStrategy;
        private System.Windows.Forms.ContextMenuStrip cmsGrid;
        private System.Windows.Forms.ToolStripMenuItem tsmSendQQ;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFullStageNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStageOpenFullValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colState;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCycleStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBetMoney;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWinMoney;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProfit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotalProfit;
    }
}

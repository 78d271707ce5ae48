namespace NorlaNex.Suit.IM.CpCommon
{
    partial class UCPlanHall
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && timer != null) timer.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.colNumer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpenTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabLeft = new Norlanex.Suit.Controls.TabControlEx();
            this.tabHalls = new System.Windows.Forms.TabPage();
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmRefrsh = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewHallList = new Norlanex.Suit.Controls.TreeViewEx();
            this.tabHistory = new System.Windows.Forms.TabPage();
            this.tabControl = new Norlanex.Suit.Controls.TabControlEx();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.tabLeft.SuspendLayout();
            this.tabHalls.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.tabHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtGrid
            // 
            this.dtGrid.AllowUserToAddRows = false;
            this.dtGrid.AllowUserToDeleteRows = false;
            this.dtGrid.AllowUserToResizeRows = false;
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtGrid.CellBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.dtGrid.ColumnHeadersHeight = 30;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumer,
            this.colValue,
            this.colOpenTime});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = false;
            this.dtGrid.Location = new System.Drawing.Point(3, 3);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersVisible = false;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(216, 485);
            this.dtGrid.TabIndex = 38;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            // 
            // colNumer
            // 
            this.colNumer.DataPropertyName = "StageNumber";
            this.colNumer.HeaderText = "期号";
            this.colNumer.Name = "colNumer";
            this.colNumer.ReadOnly = true;
            this.colNumer.Width = 115;
            // 
            // colValue
            // 
            this.colValue.DataPropertyName = "OpenValue";
            this.colValue.HeaderText = "开奖号码";
            this.colValue.Name = "colValue";
            this.colValue.ReadOnly = true;
            this.colValue.Width = 85;
            // 
            // colOpenTime
            // 
            this.colOpenTime.DataPropertyName = "OpenTime";
            this.colOpenTime.HeaderText = "开奖时间";
            this.colOpenTime.Name = "colOpenTime";
            this.colOpenTime.ReadOnly = true;
            // 
            // tabLeft
            // 
            this.tabLeft.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(79)))), ((int)(((byte)(125)))));
            this.tabLeft.BackColor = System.Drawing.Color.Transparent;
            this.tabLeft.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabLeft.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabLeft.CloseBoxSize = new System.Drawing.Size(17, 17);
            this.tabLeft.Controls.Add(this.tabHalls);
            this.tabLeft.Controls.Add(this.tabHistory);
            this.tabLeft.CurrentMouseTabPage = null;
            this.tabLeft.CurrentMouseTabPageState = Norlanex.Suit.Controls.ControlMouseState.Normal;
            this.tabLeft.FirstTabPageLeft = 10;
            this.tabLeft.FuncGetCloseBoxRect = null;
            this.tabLeft.GetDisplayRectangle = null;
            this.tabLeft.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabLeft.IsHeaderBorderVisible = false;
            this.tabLeft.IsInnerBorderVisble = false;
            this.tabLeft.IsSpaceByBaseControl = false;
            this.tabLeft.Location = new System.Drawing.Point(3, 3);
            this.tabLeft.Name = "tabLeft";
            this.tabLeft.RightColseBoxOffset = new System.Drawing.Size(0, 0);
            this.tabLeft.SelectedExtTab = this.tabHalls;
            this.tabLeft.SelectedIndex = 0;
            this.tabLeft.Size = new System.Drawing.Size(224, 518);
            this.tabLeft.TabIndex = 39;
            this.tabLeft.TabPageSpace = 4;
            this.tabLeft.TabPageTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tabLeft.TabPageTextSelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tabLeft.Visible = false;
            // 
            // tabHalls
            // 
            this.tabHalls.Controls.Add(this.menuStrip);
            this.tabHalls.Controls.Add(this.treeViewHallList);
            this.tabHalls.Location = new System.Drawing.Point(1, 25);
            this.tabHalls.Name = "tabHalls";
            this.tabHalls.Padding = new System.Windows.Forms.Padding(3);
            this.tabHalls.Size = new System.Drawing.Size(222, 491);
            this.tabHalls.TabIndex = 0;
            this.tabHalls.Text = "方案大厅";
            this.tabHalls.UseVisualStyleBackColor = true;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRefrsh,
            this.tmsSearch});
            this.menuStrip.Location = new System.Drawing.Point(3, 3);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(156, 25);
            this.menuStrip.TabIndex = 42;
            this.menuStrip.Text = "menuStrip";
            // 
            // tsmRefrsh
            // 
            this.tsmRefrsh.Name = "tsmRefrsh";
            this.tsmRefrsh.Size = new System.Drawing.Size(44, 21);
            this.tsmRefrsh.Text = "刷新";
            this.tsmRefrsh.Click += new System.EventHandler(this.tsmRefrsh_Click);
            // 
            // tmsSearch
            // 
            this.tmsSearch.Name = "tmsSearch";
            this.tmsSearch.Size = new System.Drawing.Size(104, 21);
            this.tmsSearch.Text = "搜索方案大厅";
            this.tmsSearch.Click += new System.EventHandler(this.tmsSearch_Click);
            // 
            // treeViewHallList
            // 
            this.treeViewHallList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewHallList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.treeViewHallList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeViewHallList.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeViewHallList.HotTracking = true;
            this.treeViewHallList.ItemHeight = 25;
            this.treeViewHallList.Location = new System.Drawing.Point(3, 34);
            this.treeViewHallList.Name = "treeViewHallList";
            this.treeViewHallList.Size = new System.Drawing.Size(216, 454);
            this.treeViewHallList.TabIndex = 1;
            this.treeViewHallList.Visible = false;
            // 
            // tabHistory
            // 
            this.tabHistory.Controls.Add(this.dtGrid);
            this.tabHistory.Location = new System.Drawing.Point(1, 25);
            this.tabHistory.Name = "tabHistory";
            this.tabHistory.Padding = new System.Windows.Forms.Padding(3);
            this.tabHistory.Size = new System.Drawing.Size(222, 491);
            this.tabHistory.TabIndex = 1;
            this.tabHistory.Text = "历史开奖";
            this.tabHistory.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(79)))), ((int)(((byte)(125)))));
            this.tabControl.BackColor = System.Drawing.Color.Transparent;
            this.tabControl.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabControl.CloseBoxSize = new System.Drawing.Size(17, 17);
            this.tabControl.CurrentMouseTabPage = null;
            this.tabControl.CurrentMouseTabPageState = Norlanex.Suit.Controls.ControlMouseState.Normal;
            this.tabControl.FirstTabPageLeft = 10;
            this.tabControl.FuncGetCloseBoxRect = null;
            this.tabControl.GetDisplayRectangle = null;
            this.tabControl.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.tabControl.IsHeaderBorderVisible = false;
            this.tabControl.IsInnerBorderVisble = false;
            this.tabControl.IsSpaceByBaseControl = false;
            this.tabControl.Location = new System.Drawing.Point(233, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.RightColseBoxOffset = new System.Drawing.Size(0, 0);
            this.tabControl.SelectedExtTab = null;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(713, 516);
            this.tabControl.TabIndex = 40;
            this.tabControl.TabPageSpace = 4;
            this.tabControl.TabPageTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tabControl.TabPageTextSelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tabControl.Visible = false;
            // 
            // UCPlanHall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.tabLeft);
            this.Name = "UCPlanHall";
            this.Size = new System.Drawing.Size(946, 524);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.tabLeft.ResumeLayout(false);
            this.tabHalls.ResumeLayout(false);
            this.tabHalls.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.tabHistory.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx dtGrid;
        private Norlanex.Suit.Controls.TabControlEx tabLeft;
        private System.Windows.Forms.TabPage tabHalls;
        private System.Windows.Forms.TabPage tabHistory;
        private Norlanex.Suit.Controls.TreeViewEx treeViewHallList;
        private Norlanex.Suit.Controls.TabControlEx tabControl;
        private Norlanex.Suit.Controls.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmRefrsh;
        private System.Windows.Forms.ToolStripMenuItem tmsSearch;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOpenTime;
    }
}

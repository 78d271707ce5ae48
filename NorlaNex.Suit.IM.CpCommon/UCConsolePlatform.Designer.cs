namespace NorlaNex.Suit.IM.CpCommon
{
    partial class UCConsolePlatform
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
            this.ucConsoleRoomUsers = new UCConsoleRoomUsers();
            this.ucConsoleNotice = new UCConsoleNotice();
            this.ucConsoleShowPlanPanel = new UCConsoleShowPlanPanel();
            this.ucConsoleMiddlePanel = new UCConsoleMiddlePanel();
            this.ucConsoleOpenInfo = new UCConsoleOpenInfo();
            this.ucConsoleUserInfo = new UCConsoleUserInfo();
            this.SuspendLayout();
            // 
            // ucConsoleRoomUsers
            // 
            this.ucConsoleRoomUsers.BackColor = System.Drawing.Color.LightYellow;
            this.ucConsoleRoomUsers.Location = new System.Drawing.Point(821, 155);
            this.ucConsoleRoomUsers.Name = "ucConsoleRoomUsers";
            this.ucConsoleRoomUsers.Size = new System.Drawing.Size(200, 423);
            this.ucConsoleRoomUsers.TabIndex = 5;
            // 
            // ucConsoleNotice
            // 
            this.ucConsoleNotice.BackColor = System.Drawing.Color.LightYellow;
            this.ucConsoleNotice.Location = new System.Drawing.Point(821, 0);
            this.ucConsoleNotice.Name = "ucConsoleNotice";
            this.ucConsoleNotice.Size = new System.Drawing.Size(200, 155);
            this.ucConsoleNotice.TabIndex = 2;
            // 
            // ucConsoleShowPlanPanel
            // 
            this.ucConsoleShowPlanPanel.BackColor = System.Drawing.Color.FromArgb(252, 233, 231);
            this.ucConsoleShowPlanPanel.Location = new System.Drawing.Point(0, 84);
            this.ucConsoleShowPlanPanel.Name = "ucConsoleShowPlanPanel";
            this.ucConsoleShowPlanPanel.PlanChannelHallID = 0;
            this.ucConsoleShowPlanPanel.PlanChannelHallName = null;
            this.ucConsoleShowPlanPanel.Size = new System.Drawing.Size(425, 495);
            this.ucConsoleShowPlanPanel.TabIndex = 3;
            // 
            // ucConsoleMiddlePanel
            // 
            this.ucConsoleMiddlePanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.ucConsoleMiddlePanel.CurrentHall = null;
            this.ucConsoleMiddlePanel.Location = new System.Drawing.Point(423, 84);
            this.ucConsoleMiddlePanel.Name = "ucConsoleMiddlePanel";
            this.ucConsoleMiddlePanel.Size = new System.Drawing.Size(400, 500);
            this.ucConsoleMiddlePanel.TabIndex = 4;
            // 
            // ucConsoleOpenInfo
            // 
            this.ucConsoleOpenInfo.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.ucConsoleOpenInfo.Location = new System.Drawing.Point(423, 0);
            this.ucConsoleOpenInfo.Name = "ucConsoleOpenInfo";
            this.ucConsoleOpenInfo.Size = new System.Drawing.Size(400, 85);
            this.ucConsoleOpenInfo.TabIndex = 1;
            // 
            // ucConsoleUserInfo
            // 
            this.ucConsoleUserInfo.BackColor = System.Drawing.Color.FromArgb(252, 233, 231);
            this.ucConsoleUserInfo.Location = new System.Drawing.Point(0, 0);
            this.ucConsoleUserInfo.Name = "ucConsoleUserInfo";
            this.ucConsoleUserInfo.Size = new System.Drawing.Size(425, 85);
            this.ucConsoleUserInfo.TabIndex = 0;
            // 
            // UCConsolePlatform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.Controls.Add(this.ucConsoleRoomUsers);
            this.Controls.Add(this.ucConsoleNotice);
            this.Controls.Add(this.ucConsoleShowPlanPanel);
            this.Controls.Add(this.ucConsoleMiddlePanel);
            this.Controls.Add(this.ucConsoleOpenInfo);
            this.Controls.Add(this.ucConsoleUserInfo);
            this.Name = "UCConsolePlatform";
            this.Size = new System.Drawing.Size(1020, 585);
            this.ResumeLayout(false);
        }

        private UCConsoleUserInfo ucConsoleUserInfo;
        private UCConsoleOpenInfo ucConsoleOpenInfo;
        private UCConsoleNotice ucConsoleNotice;
        private UCConsoleShowPlanPanel ucConsoleShowPlanPanel;
        private UCConsoleMiddlePanel ucConsoleMiddlePanel;
        private UCConsoleRoomUsers ucConsoleRoomUsers;
    }
}

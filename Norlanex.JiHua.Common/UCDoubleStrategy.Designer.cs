using Norlanex.Suit.Controls;
namespace Norlanex.JiHua.Common
{
    partial class UCDoubleStrategy
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private LabelEx lbOpenTitle;
        private LabelEx lbPauseTitle;
        private LabelEx lbCycleTitle;
        private LabelEx lbOpenFailCountTitle;
        private CheckBoxEx chkIsPauseAfterFail;
        private CheckBoxEx chkIsPauseNotInCycle;
        private TextBoxEx txtOpenAfterFailCount;
        private LabelEx lbOpenFailCountWei;
        private UserControlButtonLineInfo planOpenType;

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
            this.lbOpenTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbPauseTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbCycleTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbOpenFailCountTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.chkIsPauseAfterFail = new Norlanex.Suit.Controls.CheckBoxEx();
            this.chkIsPauseNotInCycle = new Norlanex.Suit.Controls.CheckBoxEx();
            this.txtOpenAfterFailCount = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbOpenFailCountWei = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.SuspendLayout();
            // 
            // lbOpenTitle
            // 
            this.lbOpenTitle.AutoSize = true;
            this.lbOpenTitle.FixedSize = false;
            this.lbOpenTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbOpenTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbOpenTitle.IsPaintingByControl = true;
            this.lbOpenTitle.LineDistance = 5;
            this.lbOpenTitle.Location = new System.Drawing.Point(35, 41);
            this.lbOpenTitle.Name = "lbOpenTitle";
            this.lbOpenTitle.Size = new System.Drawing.Size(89, 12);
            this.lbOpenTitle.TabIndex = 46;
            this.lbOpenTitle.Text = "投注频率选择：";
            // 
            // lbPauseTitle
            // 
            this.lbPauseTitle.AutoSize = true;
            this.lbPauseTitle.FixedSize = false;
            this.lbPauseTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPauseTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbPauseTitle.IsPaintingByControl = true;
            this.lbPauseTitle.LineDistance = 5;
            this.lbPauseTitle.Location = new System.Drawing.Point(35, 106);
            this.lbPauseTitle.Name = "lbPauseTitle";
            this.lbPauseTitle.Size = new System.Drawing.Size(89, 12);
            this.lbPauseTitle.TabIndex = 47;
            this.lbPauseTitle.Text = "暂停投注选项：";
            // 
            // lbCycleTitle
            // 
            this.lbCycleTitle.AutoSize = true;
            this.lbCycleTitle.FixedSize = false;
            this.lbCycleTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCycleTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbCycleTitle.IsPaintingByControl = true;
            this.lbCycleTitle.LineDistance = 5;
            this.lbCycleTitle.Location = new System.Drawing.Point(35, 180);
            this.lbCycleTitle.Name = "lbCycleTitle";
            this.lbCycleTitle.Size = new System.Drawing.Size(89, 12);
            this.lbCycleTitle.TabIndex = 48;
            this.lbCycleTitle.Text = "暂停周期选项：";
            this.lbCycleTitle.Visible = false;
            // 
            // lbOpenFailCountTitle
            // 
            this.lbOpenFailCountTitle.AutoSize = true;
            this.lbOpenFailCountTitle.FixedSize = false;
            this.lbOpenFailCountTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbOpenFailCountTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbOpenFailCountTitle.IsPaintingByControl = true;
            this.lbOpenFailCountTitle.LineDistance = 5;
            this.lbOpenFailCountTitle.Location = new System.Drawing.Point(83, 69);
            this.lbOpenFailCountTitle.Name = "lbOpenFailCountTitle";
            this.lbOpenFailCountTitle.Size = new System.Drawing.Size(41, 12);
            this.lbOpenFailCountTitle.TabIndex = 49;
            this.lbOpenFailCountTitle.Text = "失败后";
            this.lbOpenFailCountTitle.Visible = false;
            // 
            // chkIsPauseAfterFail
            // 
            this.chkIsPauseAfterFail.AutoSize = true;
            this.chkIsPauseAfterFail.CloseBoxSize = new System.Drawing.Size(20, 20);
            this.chkIsPauseAfterFail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chkIsPauseAfterFail.Location = new System.Drawing.Point(38, 129);
            this.chkIsPauseAfterFail.Name = "chkIsPauseAfterFail";
            this.chkIsPauseAfterFail.Size = new System.Drawing.Size(132, 16);
            this.chkIsPauseAfterFail.TabIndex = 50;
            this.chkIsPauseAfterFail.Text = "输到输光暂停投注后";
            this.chkIsPauseAfterFail.UseVisualStyleBackColor = true;
            this.chkIsPauseAfterFail.CheckedChanged += new System.EventHandler(this.chkIsPauseAfterFail_CheckedChanged);
            // 
            // chkIsPauseNotInCycle
            // 
            this.chkIsPauseNotInCycle.AutoSize = true;
            this.chkIsPauseNotInCycle.CloseBoxSize = new System.Drawing.Size(20, 20);
            this.chkIsPauseNotInCycle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chkIsPauseNotInCycle.Location = new System.Drawing.Point(37, 206);
            this.chkIsPauseNotInCycle.Name = "chkIsPauseNotInCycle";
            this.chkIsPauseNotInCycle.Size = new System.Drawing.Size(108, 16);
            this.chkIsPauseNotInCycle.TabIndex = 51;
            this.chkIsPauseNotInCycle.Text = "不在周期内暂停";
            this.chkIsPauseNotInCycle.UseVisualStyleBackColor = true;
            this.chkIsPauseNotInCycle.Visible = false;
            this.chkIsPauseNotInCycle.CheckedChanged += new System.EventHandler(this.chkIsPauseNotInCycle_CheckedChanged);
            // 
            // txtOpenAfterFailCount
            // 
            this.txtOpenAfterFailCount.ActiveBorderColor = System.Drawing.Color.OrangeRed;
            this.txtOpenAfterFailCount.ActiveBorderWidth = 1;
            this.txtOpenAfterFailCount.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtOpenAfterFailCount.DisabledImage = null;
            this.txtOpenAfterFailCount.HoverImage = null;
            this.txtOpenAfterFailCount.Image = null;
            this.txtOpenAfterFailCount.Location = new System.Drawing.Point(124, 65);
            this.txtOpenAfterFailCount.MouseDownImage = null;
            this.txtOpenAfterFailCount.Name = "txtOpenAfterFailCount";
            this.txtOpenAfterFailCount.PlaceHolder = "";
            this.txtOpenAfterFailCount.Size = new System.Drawing.Size(40, 22);
            this.txtOpenAfterFailCount.TabIndex = 52;
            this.txtOpenAfterFailCount.Text = "5";
            this.txtOpenAfterFailCount.Visible = false;
            this.txtOpenAfterFailCount.TextChanged += new System.EventHandler(this.txtOpenAfterFailCount_TextChanged);
            // 
            // lbOpenFailCountWei
            // 
            this.lbOpenFailCountWei.AutoSize = true;
            this.lbOpenFailCountWei.FixedSize = false;
            this.lbOpenFailCountWei.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbOpenFailCountWei.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbOpenFailCountWei.IsPaintingByControl = true;
            this.lbOpenFailCountWei.LineDistance = 5;
            this.lbOpenFailCountWei.Location = new System.Drawing.Point(167, 69);
            this.lbOpenFailCountWei.Name = "lbOpenFailCountWei";
            this.lbOpenFailCountWei.Size = new System.Drawing.Size(137, 12);
            this.lbOpenFailCountWei.TabIndex = 53;
            this.lbOpenFailCountWei.Text = "期后开始投注";
            this.lbOpenFailCountWei.Visible = false;
            // 
            // UCDoubleStrategy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbOpenFailCountWei);
            this.Controls.Add(this.txtOpenAfterFailCount);
            this.Controls.Add(this.chkIsPauseNotInCycle);
            this.Controls.Add(this.chkIsPauseAfterFail);
            this.Controls.Add(this.lbOpenFailCountTitle);
            this.Controls.Add(this.lbCycleTitle);
            this.Controls.Add(this.lbPauseTitle);
            this.Controls.Add(this.lbOpenTitle);
            this.Name = "UCDoubleStrategy";
            this.Size = new System.Drawing.Size(400, 270);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

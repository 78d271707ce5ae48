using System.Windows.Forms;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 期号搜索栏：各页面的设计器只把它放在顶部（Dock = Top），没有更多的成员。
    /// </summary>
    public class UcStageSearchBar : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public UcStageSearchBar()
        {
            InitializeComponent();
        }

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
            this.SuspendLayout();
            // 
            // UcStageSearchBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.Name = "UcStageSearchBar";
            this.Size = new System.Drawing.Size(761, 40);
            this.ResumeLayout(false);

        }
    }
}

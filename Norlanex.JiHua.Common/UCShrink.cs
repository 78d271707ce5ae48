/*
 * An empty panel for the shrink module. Construction only applies the same 1021×580 light grey
 * designer layout, and Dispose frees the component container when one was created.
 */
using System.Windows.Forms;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 缩水模块（FormMain 的“缩水”按钮）：调用者只创建并停靠它，没有更多的成员。
    /// </summary>
    public class UCShrink : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public UCShrink()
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
            // UCShrink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.Name = "UCShrink";
            this.Size = new System.Drawing.Size(1021, 580);
            this.ResumeLayout(false);

        }
    }
}

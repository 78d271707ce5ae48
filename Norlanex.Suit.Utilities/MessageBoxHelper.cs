/*
 * Shows information, warning and yes/no message boxes through a single MessageBoxProvider that
 * MessageBoxHelper.Provider hands out, and carries an Icon for windows to share. All three methods
 * route through Show, which picks the MessageBox overload with or without an owner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.Suit.Utilities
{
    /// <summary>
    /// 程序的提示框：信息、警告和询问，以及各窗体共用的图标
    /// </summary>
    public class MessageBoxProvider
    {
        /// <summary>程序窗口和对话框使用的图标</summary>
        public Icon Icon { get; set; }

        /// <summary>信息提示（确定按钮）</summary>
        public void MessageOK(IWin32Window owner, string text, string caption)
        {
            Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>警告提示（确定按钮）</summary>
        public void MessageWarning(IWin32Window owner, string text, string caption)
        {
            Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>询问（是/否），返回 DialogResult.Yes 或 DialogResult.No</summary>
        public DialogResult MessageQuestion(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        private static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A null owner shows the box without a parent window; with an owner, the box is modal
            // to that window.
            if (owner == null)
                return MessageBox.Show(text, caption, buttons, icon);
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// 提示框的唯一实现；其它命名空间的 MessageBoxHelper 都指向这里
    /// </summary>
    public static class MessageBoxHelper
    {
        /// <summary>
        /// One provider serves the whole process, so an Icon set once is seen by every caller of
        /// Provider.
        /// </summary>
        private static readonly MessageBoxProvider provider = new MessageBoxProvider();

        public static MessageBoxProvider Provider
        {
            get { return provider; }
        }
    }
}

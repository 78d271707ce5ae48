/*
 * Displays and chooses the user's online presence. The label shows State as text plus icon. A
 * click rebuilds a menu from the current flags, so it always reflects the latest State,
 * SetSimple/SetNoDlUser and the IsShow* settings. Picking a presence goes through Choose, which
 * sets State and then raises ShowTypeChanged. The exit item raises only ShowTypeExitApp and leaves
 * State alone. The about item shows a message box and raises nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Properties;
using ShowTypeEnum = NorlaNex.Suit.IM.Core.Enmu.ShowType;

namespace NorlaNex.Suit.IM.Core.Controls
{
    /// <summary>
    /// 在线状态选择: shows the current presence; a click opens the menu of presences. Choosing one raises
    /// ShowTypeChanged, the exit item raises ShowTypeExitApp. Setting State only shows it (raises nothing);
    /// an unknown value shows nothing.
    /// </summary>
    public class ShowType : UserControl
    {
        public delegate void ShowTypeChangedHandler(object sender, ShowTypeEventArgs e);

        /// <summary>
        /// Carries the chosen presence to handlers; in this control Message is always "".
        /// </summary>
        public class ShowTypeEventArgs : EventArgs
        {
            public ShowTypeEventArgs(ShowTypeEnum showType, string message)
            {
                ShowType = showType;
                Message = message;
            }

            public ShowTypeEnum ShowType { get; private set; }
            public string Message { get; private set; }
        }

        private readonly Label label = new Label();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        /// <summary>
        /// Starts as None, so the label shows neither text nor icon until State is set.
        /// </summary>
        private ShowTypeEnum state = ShowTypeEnum.None;
        private bool simple;
        /// <summary>
        /// Only one of simple and noDlUser is ever true, because each setter clears the other.
        /// </summary>
        private bool noDlUser;

        public ShowType()
        {
            label.AutoSize = true;
            label.ImageAlign = ContentAlignment.MiddleLeft;
            label.TextAlign = ContentAlignment.MiddleRight;
            label.Padding = new Padding(18, 3, 12, 3);
            label.Cursor = Cursors.Hand;
            label.Click += (s, e) => ShowMenu();
            Controls.Add(label);
            AutoSize = true;
            IsShowOffline = true;
            IsShowAbout = true;
            menu.ItemClicked += menu_ItemClicked;
            UpdateLabel();
        }

        public event ShowTypeChangedHandler ShowTypeChanged;
        public event ShowTypeChangedHandler ShowTypeExitApp;

        /// <summary>The shown presence.</summary>
        public ShowTypeEnum State
        {
            get { return state; }
            // Refreshes the label only; Choose is the path that also raises ShowTypeChanged.
            set { state = value; UpdateLabel(); }
        }

        /// <summary>Show the 关于 item.</summary>
        public bool IsShowAbout { get; set; }
        /// <summary>Show the 离线 item.</summary>
        public bool IsShowOffline { get; set; }

        /// <summary>简单菜单: online, away and offline only (no busy).</summary>
        public void SetSimple()
        {
            simple = true;
            noDlUser = false;
        }

        /// <summary>No IM for this account: the menu holds only 退出.</summary>
        public void SetNoDlUser()
        {
            noDlUser = true;
            simple = false;
        }

        /// <summary>The picture of a presence.</summary>
        public Image GetItemImage(ShowTypeEnum showType)
        {
            // Presences without their own icon get the Blank 16×16 image named "showtype" followed
            // by the enum's integer value.
            switch (showType)
            {
                case ShowTypeEnum.Online: return Resources.icon_useronline16x16;
                case ShowTypeEnum.OffLine:
                case ShowTypeEnum.Exit: return Resources.icon_useroffline16x16;
                default: return Resources.Blank("showtype" + (int)showType, 16, 16);
            }
        }

        /// <summary>The text of a presence; null for a value that is none.</summary>
        public static string GetItemText(ShowTypeEnum showType)
        {
            // An undefined enum value returns null, while None returns "". UpdateLabel and callers
            // depend on this difference.
            switch (showType)
            {
                case ShowTypeEnum.Online: return "在线";
                case ShowTypeEnum.Away: return "离开";
                case ShowTypeEnum.Busy: return "忙碌";
                case ShowTypeEnum.OffLine: return "离线";
                case ShowTypeEnum.Exit: return "退出";
                case ShowTypeEnum.None: return "";
                default: return null;
            }
        }

        private void UpdateLabel()
        {
            string text = GetItemText(state);
            label.Text = text ?? "";
            // Both None and unknown values show an empty label with no icon; every other presence
            // gets its icon.
            label.Image = text == null || state == ShowTypeEnum.None ? null : GetItemImage(state);
        }

        private void ShowMenu()
        {
            // The menu is rebuilt on every click, so the check mark and the current flags are
            // always up to date.
            menu.Items.Clear();
            if (!noDlUser)
            {
                AddItem(ShowTypeEnum.Online);
                AddItem(ShowTypeEnum.Away);
                if (!simple) AddItem(ShowTypeEnum.Busy);
                if (IsShowOffline) AddItem(ShowTypeEnum.OffLine);
                // In no-IM mode the presences and their separator are left out, so only 关于 (if
                // shown) and 退出 remain.
                menu.Items.Add(new ToolStripSeparator());
            }
            if (IsShowAbout)
                menu.Items.Add(new ToolStripMenuItem("关于") { Tag = "about" });
            menu.Items.Add(new ToolStripMenuItem("退出", GetItemImage(ShowTypeEnum.Exit)) { Tag = ShowTypeEnum.Exit });
            // Opens the menu just below the control's bottom-left corner.
            menu.Show(this, new Point(0, Height));
        }

        private void AddItem(ShowTypeEnum showType)
        {
            menu.Items.Add(new ToolStripMenuItem(GetItemText(showType), GetItemImage(showType)) { Tag = showType, Checked = state == showType });
        }

        private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Calling Equals on the literal works for any tag type, including null.
            if ("about".Equals(e.ClickedItem.Tag))
            {
                MessageBox.Show(FindForm(), "IM 客户端", "关于");
                return;
            }
            // Items without an enum tag, such as the separator, are ignored.
            if (!(e.ClickedItem.Tag is ShowTypeEnum)) return;
            Choose((ShowTypeEnum)e.ClickedItem.Tag);
        }

        /// <summary>Chooses a presence as the menu does.</summary>
        public void Choose(ShowTypeEnum showType)
        {
            if (showType == ShowTypeEnum.Exit)
            {
                ShowTypeExitApp?.Invoke(this, new ShowTypeEventArgs(showType, ""));
                return;
            }
            // State is set before the event is raised, so handlers that read State already see the
            // new presence.
            State = showType;
            ShowTypeChanged?.Invoke(this, new ShowTypeEventArgs(showType, ""));
        }
    }
}

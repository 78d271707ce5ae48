using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Organization;

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// IM 主窗口 (the IM client's own window, not the planning client's FormMain). Its load signs in to the
    /// IM server with App's session and joins the user's room; the host calls FormMain_Load directly to run
    /// it hidden. When shown it lists the room and its members with their presence. Inside the host, closing it
    /// by the user hides it; otherwise closing (or disposing) it signs out.
    /// </summary>
    public class FormMain : Form
    {
        private readonly Label lbState = new Label();
        private readonly Label lbRoom = new Label();
        private readonly ListView lvUsers = new ListView();
        private readonly ImageList images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        private bool started;

        public FormMain()
        {
            Text = "聊天室";
            ClientSize = new Size(260, 420);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = App.IsRunAloneExe;
            lbState.Dock = DockStyle.Top;
            lbState.Height = 22;
            lbState.TextAlign = ContentAlignment.MiddleLeft;
            lbRoom.Dock = DockStyle.Top;
            lbRoom.Height = 22;
            lbRoom.TextAlign = ContentAlignment.MiddleLeft;
            lvUsers.Dock = DockStyle.Fill;
            lvUsers.View = View.List;
            lvUsers.SmallImageList = images;
            lvUsers.DoubleClick += (s, e) =>
            {
                if (lvUsers.SelectedItems.Count == 1)
                    App.OnShowUserVcardClick(this, new ShowUserVcardClickEventArgs((int)lvUsers.SelectedItems[0].Tag));
            };
            Controls.Add(lvUsers);
            Controls.Add(lbRoom);
            Controls.Add(lbState);
            Load += FormMain_Load;
        }

        /// <summary>连接并登录 IM, then joins the user's room (the pushes raise App's events).</summary>
        public void FormMain_Load(object sender, EventArgs e)
        {
            if (started) return;
            started = true;
            // The pushes are handled through this window's handle, also when it is never shown.
            if (!IsHandleCreated) CreateHandle();
            App.ConnectStateChanged += App_ConnectStateChanged;
            App.RoomInfoChanged += App_RoomInfoChanged;
            App.ShowTypeChanged += App_ShowTypeChanged;
            lbState.Text = "正在连接...";
            App.Start(this);
        }

        /// <summary>Inside the host the window only hides when the user closes it; the IM keeps running.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !App.IsRunAloneExe)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Stop();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Stop();
            base.Dispose(disposing);
        }

        private void Stop()
        {
            if (!started) return;
            started = false;
            App.ConnectStateChanged -= App_ConnectStateChanged;
            App.RoomInfoChanged -= App_RoomInfoChanged;
            App.ShowTypeChanged -= App_ShowTypeChanged;
            App.Stop();
        }

        private void App_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            lbState.Text = e.Connected ? string.Format("{0} 已登录", App.Auth.UserName)
                : App.Session != null && App.Session.IsForcedLogoff ? "您的账号在其他地方登录" : "未连接 " + (App.Session?.LastError ?? "");
            if (!e.Connected) lvUsers.Items.Clear();
        }

        private void App_ShowTypeChanged(object sender, Core.Controls.ShowType.ShowTypeEventArgs e)
        {
            lbState.Text = string.Format("{0} {1}", App.Auth.UserName, Core.Controls.ShowType.GetItemText(e.ShowType));
        }

        private void App_RoomInfoChanged(object sender, EventArgs e)
        {
            lvUsers.Items.Clear();
            images.Images.Clear();
            Room room = App.Room;
            if (room == null)
            {
                lbRoom.Text = "未加入团队";
                return;
            }
            lbRoom.Text = string.Format("{0}({1})", room.RoomName, room.RoomCode);
            var users = room.Users.Values.OrderBy(u => u.UserID == room.CreateUserID ? 0 : 1).ThenBy(u => u.ShowType >= Core.Enmu.ShowType.OffLine ? 1 : 0);
            foreach (exUser user in users)
            {
                ListViewItem item = new ListViewItem(user.GetDisplayName()) { Tag = user.UserID };
                Image status = App.GetUserStatusImage(user.UserName);
                if (status != null)
                {
                    images.Images.Add(status);
                    item.ImageIndex = images.Images.Count - 1;
                }
                lvUsers.Items.Add(item);
            }
        }
    }
}

/*
 * Shows either a room member's card or, when the user id is -1, an invite dialog. The card looks
 * the id up in the session's current room and shows text fields plus a status picture. The invite
 * path sends InviteUser for the typed account name and listens to the session. A refusal for
 * InviteUser shows the server's message, and success is shown once that account name appears among
 * the room's users. Both handlers are removed when the form closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// 用户名片: a room member's card (name, sex, e-mail, QQ, presence); with user id -1 it is the invite
    /// dialog, which adds an account (by name) to the user's room.
    /// </summary>
    public class FormUserVcard : Form
    {
        private readonly ImSession session;
        private readonly TextBox txtName = new TextBox();
        private readonly Label lbResult = new Label();

        public FormUserVcard(ImSession session, int userId)
        {
            this.session = session;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 160);
            if (userId == -1)
                BuildInvite();
            else
                BuildCard(userId);
        }

        private void BuildCard(int userId)
        {
            Text = "用户资料";
            exUser user = null;
            // Only members of the current room can be found; with no room, or an id that is not a
            // member, the card shows a single "not in room" line.
            if (session.Room != null) session.Room.Users.TryGetValue(userId, out user);
            string[] rows = user == null ? new[] { "该用户不在房间中" } : new[]
            {
                "名称：" + user.GetDisplayName(),
                "账号：" + user.UserName,
                "性别：" + (user.Sex ?? "未填写"),
                "邮箱：" + (user.Email ?? "未填写"),
                "QQ：" + (user.QQ ?? "未填写"),
                "状态：" + Core.Controls.ShowType.GetItemText(user.ShowType)
            };
            PictureBox status = new PictureBox { Location = new Point(12, 12), Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.CenterImage };
            if (user != null) status.Image = App.GetUserStatusImage(user.UserName);
            Label text = new Label { Location = new Point(44, 12), Size = new Size(244, 136), Text = string.Join("\r\n", rows) };
            Controls.AddRange(new Control[] { status, text });
        }

        private void BuildInvite()
        {
            Text = "邀请用户";
            Label title = new Label { Location = new Point(12, 14), AutoSize = true, Text = "用户账号：" };
            txtName.Location = new Point(80, 10);
            txtName.Width = 200;
            Button invite = new Button { Text = "邀请", Location = new Point(205, 44), Size = new Size(75, 26) };
            lbResult.Location = new Point(12, 80);
            lbResult.Size = new Size(276, 60);
            lbResult.ForeColor = Color.OrangeRed;
            invite.Click += invite_Click;
            AcceptButton = invite;
            // The handlers are added only in invite mode. OnFormClosed removes them for either
            // mode, and removing a handler that was never added has no effect.
            session.ActionRefused += session_ActionRefused;
            session.RoomInfoChanged += session_RoomInfoChanged;
            Controls.AddRange(new Control[] { title, txtName, invite, lbResult });
        }

        /// <summary>
        /// The last account name sent; session_RoomInfoChanged waits for this name to appear in the
        /// room.
        /// </summary>
        private string invited;

        private void invite_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                lbResult.Text = "请输入用户账号";
                return;
            }
            invited = name;
            // A false return means the request was not sent; otherwise the result comes later
            // through the two session handlers.
            lbResult.Text = session.InviteUser(name) ? "正在邀请..." : "邀请失败";
        }

        private void session_ActionRefused(IMSimpleActionInfo action)
        {
            if (action.Args1 == "InviteUser")
                lbResult.Text = action.GetResponseValue("memCount")["statusMessage"];
        }

        private void session_RoomInfoChanged(object sender, EventArgs e)
        {
            Room room = session.Room;
            // The match is an exact, case-sensitive comparison of UserName with the name that was
            // sent.
            if (invited != null && room != null && room.Users.Values.Any(u => u.UserName == invited))
            {
                lbResult.ForeColor = Color.Green;
                lbResult.Text = string.Format("已邀请[{0}]加入团队", invited);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            session.ActionRefused -= session_ActionRefused;
            session.RoomInfoChanged -= session_RoomInfoChanged;
            base.OnFormClosed(e);
        }
    }
}

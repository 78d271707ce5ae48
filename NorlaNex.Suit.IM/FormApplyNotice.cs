using System;
using System.Drawing;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// 申请通知: SendRoomApplyNotice sends an apply to join a room to its owner; on the owner's side this
    /// window shows each apply that arrives, with 同意 (the applicant joins the room) and 拒绝.
    /// </summary>
    public class FormApplyNotice : Form
    {
        private readonly ImSession session;
        private readonly string applyId;

        /// <summary>申请加入团队 (roomId and bossId as the search answered them).</summary>
        public static void SendRoomApplyNotice(string roomId, string bossId, string applyName, string applyImg, string content, string extra)
        {
            App.Session?.SendRoomApply(roomId, bossId, applyName, applyImg, content, extra);
        }

        /// <summary>Shows an apply that reached the room owner.</summary>
        internal static void ShowApply(ImSession session, IMSimpleActionInfo apply)
        {
            new FormApplyNotice(session, apply).Show(App.AppMainFrom);
        }

        public FormApplyNotice(ImSession session, IMSimpleActionInfo apply)
        {
            this.session = session;
            applyId = apply.Args1;
            var v = apply.GetResponseValue("Apply");
            string name, time, room;
            v.TryGetValue("applyName", out name);
            v.TryGetValue("CreateTime", out time);
            v.TryGetValue("RoomName", out room);
            Text = "申请通知";
            ClientSize = new Size(320, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label text = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(296, 90),
                Text = string.Format("{0} 申请加入团队[{1}]\r\n{2}\r\n{3}", name, room, apply.Args3, time)
            };
            Button ok = new Button { Text = "同意", Location = new Point(146, 112), Size = new Size(75, 26) };
            Button no = new Button { Text = "拒绝", Location = new Point(230, 112), Size = new Size(75, 26) };
            ok.Click += (s, e) => Answer(true);
            no.Click += (s, e) => Answer(false);
            Controls.AddRange(new Control[] { text, ok, no });
        }

        private void Answer(bool accept)
        {
            session.AnswerRoomApply(applyId, accept);
            Close();
        }
    }
}

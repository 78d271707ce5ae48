/*
 * Opens a record window in one of three kinds. "message" and "" build a read-only chat view that,
 * on Load, replays records from ChatStore for the signed-in user; "message" loads all of them and
 * "" only those for the current room's id. "apply" builds a list of room join applies. It asks the
 * session for them on Load, fills the list when RoomAppliesReceived arrives and sends 同意/拒绝
 * answers back through the session. The apply kind subscribes to session events and removes those
 * handlers when the form closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Data;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// 消息记录: kind "message" shows every chat message the user sent and received, kind "" those of the
    /// current room (both from the local chat store); kind "apply" the applies to join the rooms the user
    /// owns, as the IM server keeps them, with 同意 / 拒绝 for those still waiting.
    /// </summary>
    public class FormMessageRecord : Form
    {
        private readonly ImSession session;
        private readonly string kind;
        private readonly ListView list = new ListView();
        private readonly Label lbState = new Label();
        /// <summary>
        /// True only for the apply kind, the only kind that subscribes to session events.
        /// </summary>
        private bool hooked;

        private readonly MyExtRichTextBox txtRecord = new MyExtRichTextBox();

        /// <summary>
        /// Whether the record window of this kind can open now: applies need the IM session; chat records the
        /// right 公共类型_本地数据保存 (NoPermission is raised when refused) and the user database.
        /// </summary>
        public static bool CanOpen(string kind)
        {
            if (kind == "apply") return App.Session != null;
            // The permission check runs first; because of &&, ChatStore.IsReady is not read once
            // that check refuses.
            return App.Permission.Common.Check("公共类型_本地数据保存", kind) && ChatStore.IsReady;
        }

        public FormMessageRecord(ImSession session, string kind)
        {
            this.session = session;
            this.kind = kind;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 360);
            if (kind == "apply")
                BuildApplies();
            else
                BuildRecords();
        }

        /// <summary>The chat view of the record window.</summary>
        public MyExtRichTextBox RecordTextBox { get { return txtRecord; } }

        private void BuildRecords()
        {
            Text = kind == "message" ? "消息记录" : "聊天室消息记录";
            txtRecord.Dock = DockStyle.Fill;
            txtRecord.ReadOnly = true;
            txtRecord.BackColor = Color.White;
            Controls.Add(txtRecord);
            Load += (s, e) =>
            {
                // "message" passes null for every record; otherwise the current room's id in
                // invariant digits, or "" when there is no session or no room.
                string roomId = kind == "message" ? null : (session != null && session.Room != null ? session.Room.RoomID.ToString(CultureInfo.InvariantCulture) : "");
                // A single list is shared by every AppendMessage call during this load.
                var waiting = new System.Collections.Generic.List<MyPicture>();
                foreach (ChatRecord r in ChatStore.Load(App.Auth.UserID, roomId))
                    NorlaNex.Suit.IM.Controls.MessagePanel.AppendMessage(txtRecord, r.Message, r.IsSend, r.Title, waiting);
            };
        }

        private void BuildApplies()
        {
            Text = "申请记录";
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.Columns.Add("申请人", 100);
            list.Columns.Add("团队", 100);
            list.Columns.Add("内容", 180);
            list.Columns.Add("申请时间", 120);
            list.Columns.Add("状态", 50);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button no = new Button { Text = "拒绝", Size = new Size(75, 26) };
            Button ok = new Button { Text = "同意", Size = new Size(75, 26) };
            ok.Click += (s, e) => Answer(true);
            no.Click += (s, e) => Answer(false);
            lbState.AutoSize = true;
            lbState.ForeColor = Color.OrangeRed;
            lbState.Margin = new Padding(3, 8, 3, 3);
            // With RightToLeft flow the first control sits rightmost, giving 拒绝 on the right, 同意
            // to its left, then the status label.
            buttons.Controls.AddRange(new Control[] { no, ok, lbState });
            Controls.Add(list);
            Controls.Add(buttons);
            session.RoomAppliesReceived += session_RoomAppliesReceived;
            session.ActionRefused += session_ActionRefused;
            // A false return means the request was not sent and the status line says so; otherwise
            // the list is filled later by session_RoomAppliesReceived.
            Load += (s, e) => lbState.Text = session.GetRoomApplies() ? "" : "没有连接到聊天服务器";
            hooked = true;
        }

        private void session_RoomAppliesReceived(IMSimpleActionInfo action)
        {
            list.Items.Clear();
            // Only groups whose key starts with "A" are applies; they are listed in descending
            // ordinal order of their CreateTime text.
            foreach (var v in action.Values.Where(g => g.Key.StartsWith("A", StringComparison.Ordinal)).Select(g => g.Value)
                .OrderByDescending(v => v["CreateTime"], StringComparer.Ordinal))
            {
                // "S" shows as waiting and "Y" as accepted; any other state shows as refused.
                string state = v["State"] == "S" ? "待审核" : v["State"] == "Y" ? "已同意" : "已拒绝";
                // The row keeps its whole dictionary in Tag, so Answer can read State and ApplyID.
                ListViewItem item = new ListViewItem(new[] { v["applyName"], v["RoomName"], v["content"], v["CreateTime"], state }) { Tag = v };
                list.Items.Add(item);
            }
        }

        private void session_ActionRefused(IMSimpleActionInfo action)
        {
            if (action.Args1 == "AnswerApply")
                lbState.Text = action.GetResponseValue("memCount")["statusMessage"];
        }

        private void Answer(bool accept)
        {
            // Acts only when exactly one row is selected; otherwise the click does nothing.
            if (list.SelectedItems.Count != 1) return;
            var v = (System.Collections.Generic.Dictionary<string, string>)list.SelectedItems[0].Tag;
            // Only applies still in state "S" can be answered.
            if (v["State"] != "S")
            {
                lbState.Text = "该申请已处理";
                return;
            }
            lbState.Text = "";
            // The outcome arrives through session events: a refusal fills the status line through
            // session_ActionRefused.
            session.AnswerRoomApply(v["ApplyID"], accept);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Removing the handlers keeps the session from calling into a closed form.
            if (hooked)
            {
                session.RoomAppliesReceived -= session_RoomAppliesReceived;
                session.ActionRefused -= session_ActionRefused;
            }
            base.OnFormClosed(e);
        }
    }
}

using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM
{
    /// <summary>
    /// 消息记录: with kind "apply" the applies to join the rooms the user owns, as the IM server keeps them,
    /// with 同意 / 拒绝 for those still waiting.
    /// </summary>
    public class FormMessageRecord : Form
    {
        private readonly ImSession session;
        private readonly string kind;
        private readonly ListView list = new ListView();
        private readonly Label lbState = new Label();

        /// <summary>Whether the record window of this kind can open now.</summary>
        public static bool CanOpen(string kind)
        {
            return kind == "apply" && App.Session != null;
        }

        public FormMessageRecord(ImSession session, string kind)
        {
            this.session = session;
            this.kind = kind;
            Text = "申请记录";
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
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
            buttons.Controls.AddRange(new Control[] { no, ok, lbState });
            Controls.Add(list);
            Controls.Add(buttons);
            session.RoomAppliesReceived += session_RoomAppliesReceived;
            session.ActionRefused += session_ActionRefused;
            Load += (s, e) => lbState.Text = session.GetRoomApplies() ? "" : "没有连接到聊天服务器";
        }

        private void session_RoomAppliesReceived(IMSimpleActionInfo action)
        {
            list.Items.Clear();
            foreach (var v in action.Values.Where(g => g.Key.StartsWith("A", StringComparison.Ordinal)).Select(g => g.Value)
                .OrderByDescending(v => v["CreateTime"], StringComparer.Ordinal))
            {
                string state = v["State"] == "S" ? "待审核" : v["State"] == "Y" ? "已同意" : "已拒绝";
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
            if (list.SelectedItems.Count != 1) return;
            var v = (System.Collections.Generic.Dictionary<string, string>)list.SelectedItems[0].Tag;
            if (v["State"] != "S")
            {
                lbState.Text = "该申请已处理";
                return;
            }
            lbState.Text = "";
            session.AnswerRoomApply(v["ApplyID"], accept);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            session.RoomAppliesReceived -= session_RoomAppliesReceived;
            session.ActionRefused -= session_ActionRefused;
            base.OnFormClosed(e);
        }
    }
}

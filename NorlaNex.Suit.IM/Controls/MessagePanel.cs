using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.Security;
using Message = NorlaNex.Suit.IM.Core.Protocol.Message;

namespace NorlaNex.Suit.IM.Controls
{
    /// <summary>
    /// 聊天面板: the room's chat view above an input box with faces and pictures. SendMsg builds a Message
    /// from the input (text, font, colour, ImageInfo) and raises CreateMsgAfter; MsgToRichTextBox appends a
    /// sent or received message to the view, showing pictures it has and a waiting picture (kept in
    /// needRecPictures) for those still to be received.
    /// </summary>
    public class MessagePanel : UserControl
    {
        public delegate void CreateMsgEventHandler(object sender, Message msg);

        /// <summary>The signed-in user's id (names the pictures this panel sends).</summary>
        public int myUserID;
        /// <summary>Pictures shown as placeholders until they are received.</summary>
        public List<MyPicture> needRecPictures = new List<MyPicture>();

        private readonly MyExtRichTextBox txtRecord = new MyExtRichTextBox();
        private readonly MyExtRichTextBox txtMsg = new MyExtRichTextBox();
        private readonly ToolStrip toolBar = new ToolStrip();
        private readonly ToolStripDropDownButton btnFace = new ToolStripDropDownButton("表情");
        private readonly ToolStripButton btnPicture = new ToolStripButton("图片");
        private readonly ToolStripButton btnSend = new ToolStripButton("发送");

        public MessagePanel()
        {
            txtRecord.Dock = DockStyle.Fill;
            txtRecord.ReadOnly = true;
            txtRecord.BackColor = Color.White;
            txtRecord.DetectUrls = false;
            toolBar.Dock = DockStyle.Bottom;
            toolBar.GripStyle = ToolStripGripStyle.Hidden;
            toolBar.Items.AddRange(new ToolStripItem[] { btnFace, btnPicture, new ToolStripSeparator(), btnSend });
            btnSend.Alignment = ToolStripItemAlignment.Right;
            txtMsg.Dock = DockStyle.Bottom;
            txtMsg.Height = 70;
            txtMsg.DetectUrls = false;
            Controls.Add(txtRecord);
            Controls.Add(toolBar);
            Controls.Add(txtMsg);
            btnPicture.Click += (s, e) => ChoosePicture();
            btnSend.Click += (s, e) => SendMsg();
            txtMsg.KeyDown += txtMsg_KeyDown;
            FaceSet();
        }

        /// <summary>Raised by SendMsg with the message built from the input box.</summary>
        public event CreateMsgEventHandler CreateMsgAfter;

        /// <summary>The input box.</summary>
        public MyExtRichTextBox MsgTextBox { get { return txtMsg; } }
        /// <summary>The chat view.</summary>
        public MyExtRichTextBox RecordTextBox { get { return txtRecord; } }

        private void txtMsg_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter sends
            if (e.KeyCode == Keys.Enter && e.Control)
            {
                e.SuppressKeyPress = true;
                SendMsg();
            }
        }

        /// <summary>
        /// 刷新表情: rebuilds the face menu from Global.ImageListFace and gives the faces already shown in
        /// both boxes their images. May be called from any thread.
        /// </summary>
        public void FaceSet()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(FaceSet));
                return;
            }
            ImageList faces = Global.ImageListFace;
            btnFace.DropDownItems.Clear();
            foreach (string key in faces.Images.Keys)
            {
                ToolStripMenuItem item = new ToolStripMenuItem("", faces.Images[key]) { ToolTipText = key, ImageScaling = ToolStripItemImageScaling.None };
                item.Click += (s, e) => InsertFace(key);
                btnFace.DropDownItems.Add(item);
            }
            btnFace.Enabled = btnFace.DropDownItems.Count > 0;
            foreach (MyPicture pic in txtRecord.Pictures.Concat(txtMsg.Pictures))
                if (faces.Images.ContainsKey(pic.Name))
                    pic.Image = faces.Images[pic.Name];
        }

        private void InsertFace(string key)
        {
            txtMsg.addGifControl(key, Global.ImageListFace.Images[key], PictureBoxSizeMode.AutoSize);
            txtMsg.Focus();
        }

        private void ChoosePicture()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "图片|*.bmp;*.jpg;*.jpeg;*.png;*.gif" })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    AddPicture(Image.FromFile(dialog.FileName));
            }
        }

        /// <summary>
        /// Puts a picture in the input box: it is kept as "&lt;myUserID&gt;--&lt;md5&gt;.bmp" in the picture folder
        /// (the name the upload uses) and named by its MD5.
        /// </summary>
        public MyPicture AddPicture(Image image)
        {
            string temp = Path.Combine(Global.PictureFolder, Guid.NewGuid().ToString("N") + ".bmp");
            using (Bitmap copy = new Bitmap(image))
                copy.Save(temp, ImageFormat.Bmp);
            string md5 = Hasher.GetMD5Hash(temp);
            string file = Path.Combine(Global.PictureFolder, myUserID + "--" + md5 + ".bmp");
            if (File.Exists(file)) File.Delete(temp);
            else File.Move(temp, file);
            MyPicture pic = txtMsg.addGifControl(md5, image, PictureBoxSizeMode.AutoSize);
            pic.MD5 = md5;
            return pic;
        }

        /// <summary>The pictures of the message being sent (those with an MD5 go to the image server).</summary>
        public List<MyPicture> GetSendPicture()
        {
            return txtMsg.Pictures.ToList();
        }

        /// <summary>发送: builds the message from the input box and raises CreateMsgAfter (nothing when empty).</summary>
        public void SendMsg()
        {
            if (txtMsg.Text.Trim().Length == 0 && txtMsg.Pictures.Count == 0) return;
            Message msg = new Message();
            msg.Content = txtMsg.Text;
            msg.Font = txtMsg.Font;
            msg.Color = txtMsg.ForeColor;
            msg.ImageInfo = txtMsg.GetImageInfo();
            msg.SendTime = DateTime.Now;
            CreateMsgAfter?.Invoke(this, msg);
        }

        /// <summary>清空输入框</summary>
        public void ClearMsgTextBox()
        {
            txtMsg.Clear();
        }

        /// <summary>清空聊天记录</summary>
        public void ClearRecordMsgTextBox()
        {
            txtRecord.Clear();
            needRecPictures.Clear();
        }

        /// <summary>Appends a sent or received message to the chat view.</summary>
        public void MsgToRichTextBox(Message msg, bool isSend, string title)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => MsgToRichTextBox(msg, isSend, title)));
                return;
            }
            AppendMessage(txtRecord, msg, isSend, title, needRecPictures);
        }

        /// <summary>
        /// Appends a message to a chat view: a title line (name and time), then the text with its pictures at
        /// their places; a picture not here yet shows the waiting picture and is added to waiting.
        /// </summary>
        internal static void AppendMessage(MyExtRichTextBox txtRecord, Message msg, bool isSend, string title, List<MyPicture> waiting)
        {
            DateTime time = msg.SendTime == DateTime.MinValue ? DateTime.Now : msg.SendTime;
            int start = txtRecord.TextLength;
            txtRecord.AppendText(string.Format("{0}  {1:HH:mm:ss}\n", title, time));
            txtRecord.Select(start, txtRecord.TextLength - start);
            txtRecord.SelectionColor = isSend ? Color.SeaGreen : Color.Blue;
            txtRecord.Select(txtRecord.TextLength, 0);
            start = txtRecord.TextLength;
            string content = msg.Content ?? "";
            int last = 0;      // characters of content already shown
            int stream = 0;    // positions already shown: text characters plus pictures
            int tallest = 0;
            foreach (string part in (msg.ImageInfo ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] info = part.Split(',');
                int pos;
                if (info.Length != 2 || !int.TryParse(info[0], out pos) || pos < stream) continue;
                // pos counts the text before the picture plus one per earlier picture
                int take = Math.Min(pos - stream, content.Length - last);
                txtRecord.AppendText(content.Substring(last, take));
                last += take;
                stream = pos + 1;
                txtRecord.Select(txtRecord.TextLength, 0);
                Image image = FindImage(info[1]);
                MyPicture pic = txtRecord.addGifControl(info[1], image ?? Properties.Resources.Wait, PictureBoxSizeMode.AutoSize);
                pic.ShowImage(pic.Image, MyPicture.MaxChatSize);
                tallest = Math.Max(tallest, pic.Height);
                if (image == null) waiting.Add(pic);
            }
            txtRecord.AppendText(content.Substring(last) + "\n");
            // Pictures sit over the text: blank lines below the message make room for the tallest one.
            int lineHeight = Math.Max(1, (msg.Font ?? txtRecord.Font).Height);
            if (tallest > lineHeight)
                txtRecord.AppendText(new string('\n', (tallest - 1) / lineHeight));
            txtRecord.Select(start, txtRecord.TextLength - start);
            if (msg.Font != null) txtRecord.SelectionFont = msg.Font;
            txtRecord.SelectionColor = msg.Color;
            txtRecord.Select(txtRecord.TextLength, 0);
            txtRecord.ScrollToCaret();
        }

        /// <summary>A face by key, or a sent/received picture by MD5 from the picture folder; null when not here.</summary>
        private static Image FindImage(string name)
        {
            if (Global.ImageListFace.Images.ContainsKey(name))
                return Global.ImageListFace.Images[name];
            string file = Global.FindPicture(name);
            if (file == null) return null;
            using (Image img = Image.FromFile(file))
                return new Bitmap(img);
        }
    }
}

/*
 * Lets the user edit a plan message for one hall and then confirm it for publishing. The caller
 * must call Init first. Init sets CurrentHall and rebuilds the message's text and inline pictures
 * in txtSend from the "position,name|" entries in ImageInfo. The user can then change font and
 * colour, batch-replace text (which rebuilds the message and runs Init again), capture a
 * screenshot as a picture, or drop files, which are passed on through SendFile. Publish only
 * checks that the text is not blank and sets DialogResult.Yes, after which the caller reads
 * NewPlanResult, rebuilt from the editor on each read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Norlanex.Suit.Controls;
using Norlanex.Lottery.Entity;
using NorlaNex.Suit.IM.Core.Protocol;
using System.Drawing;
using Norlanex.Suit.Controls.Tools;
using System.IO;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Controls;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Properties;
using Norlanex.Suit.Utilities;
using Norlanex.JiHua.Common;
using NorlaNex.Suit.IM.Core.Security;
using Message = NorlaNex.Suit.IM.Core.Protocol.Message;

namespace NorlaNex.Suit.IM.CpCommon
{
    public partial class FormPublishPlan : FormEx
    {
        #region 变量
        /// <summary>
        /// Raised once for each dropped path that exists as a file, with its full path; nothing
        /// happens if no handler is attached.
        /// </summary>
        public event SendFileEventHandler SendFile;
        /// <summary>
        /// Init adds each picture shown with the Wait placeholder here; Init never clears the list,
        /// so entries build up over repeated Init calls, including every replace.
        /// </summary>
        public List<MyPicture> needRecPictures = new List<MyPicture>();
        #endregion

        #region 属性

        /// <summary> 当前大厅 </summary>
        public PlanChannelHall CurrentHall { get; set; }

        /// <summary> 原始通知 </summary>
        public Message OldPlanResult { get; set; }

        /// <summary> 新的方案 </summary>
        public Message NewPlanResult
        {
            get
            {
                // Builds a new Message from the editor on each read, so two reads give two
                // separate objects.
                return GetSendMsg();
            }
        }
        #endregion

        #region 构造器

        public FormPublishPlan()
        {
            InitializeComponent();
            // The designer wires only the Publish click and Load; every other handler is attached
            // here.
            Icon = MessageBoxHelper.Provider.Icon;
            IsHiddenBottomLine = true;
            IsProcessBrush = false;
            txtSend.KeyUp += txtSend_KeyUp;
            txtSend.KeyDown += txtSend_KeyDown;
            txtSend.DragDrop += new DragEventHandler(txtSend_DragDrop);
            txtSend.DragEnter += new DragEventHandler(txtSend_DragEnter);
            // Without AllowDrop the drag handlers below never fire.
            txtSend.AllowDrop = true;
            btnReplace.Click += new EventHandler(btnReplace_Click);
            tsButSetFont.Click += new EventHandler(tsButSetFont_Click);
            tsButColor.Click += new EventHandler(tsButColor_Click);
            tsButCaptureImageTool.Click += new EventHandler(tsButCaptureImageTool_Click);

            contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip1_ItemClicked);
            contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip1_Opening);
        }
        #endregion

        #region txtSend相关事件
        private void txtSend_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtSend.Focus();
            }
        }
        private void txtSend_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    break;
            }
        }
        private Message GetSendMsg()
        {
            Message message = new Message();
            // TrimEnd drops the trailing newline Init appends, plus any other trailing whitespace.
            message.Content = txtSend.Text.TrimEnd();
            // Font and colour come from the control as a whole, so any colour or font set on part
            // of the text is not kept in the message.
            message.Font = txtSend.Font;
            message.Color = txtSend.ForeColor;
            message.ImageInfo = txtSend.GetImageInfo();
            message.MessageType = MessageType.Normal;             
            return message;
        }
        #endregion

        #region 右键菜单事件
        private void tsButSetFont_Click(object sender, EventArgs e)
        {
            FontDialog sFontSelect = new FontDialog();
            sFontSelect.Font = txtSend.Font;
            if (sFontSelect.ShowDialog() == DialogResult.OK)
            {
                txtSend.Font = sFontSelect.Font;
            }
        }
        private void tsButColor_Click(object sender, EventArgs e)
        {
            ColorDialog sColorSelect = new ColorDialog();
            sColorSelect.Color = txtSend.ForeColor;
            if (sColorSelect.ShowDialog() == DialogResult.OK)
            {
                txtSend.ForeColor = sColorSelect.Color;
            }
        }
        #endregion

        #region contextMenuStrip1相关事件
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch (e.ClickedItem.Name)
            {
                case "MenuItemCopy":
                    // Copy, Cut and Delete act on the current selection; the Opening handler hides
                    // them when nothing is selected.
                    txtSend.Copy();
                    break;
                case "MenuItemPaset":
                    IDataObject idata = Clipboard.GetDataObject();
                    if (idata.GetDataPresent(typeof(Image)))
                    /*检测IDataObject所承载的Data是什么类型*/
                    {
                        MessageBox.Show(idata.GetType().ToString());
                        /*显示Data类型*/
                    }
                    break;
                case "MenuItemCut":
                    txtSend.Cut();
                    break;
                case "MenuItemDel":
                    txtSend.SelectedText = "";
                    break;
                case "MenuItemSelAll":
                    // The form takes focus before SelectAll selects the whole editor text.
                    Focus();
                    txtSend.SelectAll();
                    break;
            }
        }
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool isVisible = true;
            // Paste and Select All stay visible whatever the selection; only the three
            // selection-based items are hidden.
            if (txtSend.SelectedText.Length == 0) isVisible = false;
            MenuItemCopy.Visible = isVisible;
            MenuItemCut.Visible = isVisible;
            MenuItemDel.Visible = isVisible;
        }
        #endregion

        #region 截屏
        private void tsButCaptureImageTool_Click(object sender, EventArgs e)
        {
            CaptureImageTool ct = new CaptureImageTool();
            if (ct.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Image image = ct.Image;
                if (image != null)
                {
                    DirectoryInfo dic = new DirectoryInfo(JiHuaApp.Cache.UserID + "images");
                    if (!dic.Exists)
                    {
                        dic.Create();
                    }

                    // The image is first saved under a fixed temporary name so its file can be
                    // hashed; the hash then names the cached copy.
                    string path = JiHuaApp.Cache.UserID + "_images.jpg";
                    image.Save(path);

                    string md5Image = Hasher.GetMD5Hash(path);
                    // This is the same name pattern Init uses to find cached pictures, so a
                    // captured image can be reloaded from its MD5 name later.
                    string filename = JiHuaApp.Cache.UserID + "_" + md5Image + "_images.jpg";
                    if (!File.Exists(filename))
                    {
                        File.Delete(path);
                        image.Save(filename);
                    }

                    //显示截屏图片
                    txtSend.addGifControl(md5Image, image, PictureBoxSizeMode.AutoSize);

                }
            }
            // Runs whether or not a picture was taken, so the capture tool is released once the
            // dialog closes.
            ct.Dispose();
        }
        #endregion

        #region 拖拽
        private void txtSend_DragEnter(object sender, DragEventArgs e)
        {
            // Only text and file drags are accepted; for any other data the effect stays at its
            // default and the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.All;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
        }
        private void txtSend_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))//拖的是文件类型的数据
            {
                string[] filename = (string[])e.Data.GetData(DataFormats.FileDrop);//把数据取出来
                for (int i = 0; i < filename.Length; i++)
                {
                    // Directories fail FileInfo.Exists and are skipped.
                    FileInfo fInfo = new FileInfo(filename[i]);
                    if (fInfo.Exists)
                    {
                        SendFile?.Invoke(this, fInfo.FullName);
                    }
                }
            }
            else
            {
                // For text drops this handler only sets the effect: Move when editor text is
                // selected, Copy otherwise.
                if (e.Data.GetDataPresent(DataFormats.Text) && txtSend.SelectedText != "")
                {
                    e.Effect = DragDropEffects.Move;
                }
                else if (e.Data.GetDataPresent(DataFormats.Text) && txtSend.SelectedText == "")
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }
        #endregion

        #region 背景事件
        protected override void OnPaintCaptionBackground(PaintEventArgs e)
        {
            base.OnPaintCaptionBackground(e);
            // The base caption is painted first, then the normal form background is drawn over the
            // whole client rectangle with the form's radius and round style.
            UIUti.SetFormNormalBackground(ClientRectangle, this.Radius, RoundStyle, e);
        }
        #endregion

        /// <summary>
        /// Rebuilds the editor from a message. Each ImageInfo entry's position counts editor
        /// characters, where every earlier picture takes one; Content holds only the text. Example:
        /// Content "helloworld", ImageInfo "3,a|7,b|" gives hel[a]low[b]orld. hall and
        /// oldPlanResult must not be null.
        /// </summary>
        public void Init(PlanChannelHall hall, Message oldPlanResult)
        {
            CurrentHall = hall;

            lbPlanName.Text = hall.PlanChannelHallName;
            OldPlanResult = oldPlanResult;
            txtSend.Text = "";
            // The text was just cleared, so start is 0 and the later selection covers everything
            // appended.
            int start = txtSend.TextLength;

            if (oldPlanResult.ImageInfo != "")
            {
                string[] imageInfos = oldPlanResult.ImageInfo.Split('|');
                int addicount = 0;
                int picIndex = 0;
                int strIndex = 0;
                // The loop stops one short because the trailing '|' leaves an empty last element.
                for (int i = 0; i < imageInfos.Length - 1; i++)
                {
                    string[] ss = imageInfos[i].Split(',');
                    picIndex = Convert.ToInt32(ss[0]);

                    // picIndex - addicount is the number of text characters before this picture.
                    // Tracing the example: first 3 - 0 = 3 ("hel"); then addicount becomes 4 after
                    // the picture, so next 7 - 4 = 3 ("low").
                    txtSend.AppendText(oldPlanResult.Content.Substring(strIndex, picIndex - addicount));
                    txtSend.SelectionStart = txtSend.TextLength;
                    strIndex = strIndex + picIndex - addicount;
                    addicount = addicount + (picIndex - addicount);

                    Image picImage = null;
                    // The image is looked up first in the editor, then in the per-user cache file
                    // written by screen capture.
                    if (txtSend.GetPicture(ss[1]) != null)
                    {
                        picImage = txtSend.GetPicture(ss[1]).Image;
                    }
                    else
                    {
                        string filename = JiHuaApp.Cache.UserID + "_" + ss[1] + "_images.jpg";
                        if (File.Exists(filename))
                        {
                            picImage = Image.FromFile(filename);
                        }
                    }
                    // Names of 32 or more characters never fall back to a bundled GIF; shorter
                    // names load Resource/name.gif from the startup folder.
                    if (ss[1].Length < 32 && picImage == null)
                    {
                        picImage = Image.FromFile(Application.StartupPath + "/Resource/" + ss[1] + ".gif");
                    }

                    if (picImage == null)
                    {
                        // If no image was found, a waiting placeholder is shown and recorded in
                        // needRecPictures.
                        picImage = Resources.Wait;
                        MyPicture myp = txtSend.addGifControl(ss[1], picImage, PictureBoxSizeMode.AutoSize);
                        needRecPictures.Add(myp);
                    }
                    else
                    {
                        txtSend.addGifControl(ss[1], picImage, PictureBoxSizeMode.AutoSize);
                    }
                    addicount += 1;
                }
                // The remaining text after the last picture, with a newline that GetSendMsg later
                // trims.
                txtSend.AppendText(oldPlanResult.Content.Substring(strIndex, oldPlanResult.Content.Length - strIndex) + "\n");
            }
            else
            {
                txtSend.AppendText(oldPlanResult.Content + "\n");
            }
            txtSend.Select(start, txtSend.TextLength - start);
            // Font and colour are applied both to the appended range and to the control, since
            // GetSendMsg reads them back from the control.
            txtSend.SelectionFont = oldPlanResult.Font;
            txtSend.SelectionColor = oldPlanResult.Color;
            txtSend.Font = oldPlanResult.Font;
            txtSend.ForeColor = oldPlanResult.Color;

            // Moves the caret to the end with nothing selected, then scrolls it into view.
            txtSend.Select(txtSend.TextLength, 0);
            this.txtSend.ScrollToCaret();
        }

        /// <summary>
        /// 替换
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            if (StringHelper.IsEmpty(txtSend.Text)) return;

            // An empty search text is rejected here; String.Replace would throw on an empty old
            // value. An empty replacement is allowed and deletes matches.
            if (StringHelper.IsEmpty(txtSouce.Text))
            {
                CommonHelper.ShowRemindMessage("请填写被替换文字", 2000);
                return;
            }

            // Replacement works on the same message that would be published, then reloads it
            // through Init. CurrentHall must already have been set by an earlier Init. Each
            // picture keeps its place: its position becomes the length of the replaced text before
            // it, plus one for each earlier picture.
            Message message = GetSendMsg();
            string content = message.Content;
            message.Content = content.Replace(this.txtSouce.Text, this.txtReplace.Text);
            string[] imageInfos = message.ImageInfo.Split('|');
            StringBuilder imageInfo = new StringBuilder();
            for (int i = 0; i < imageInfos.Length - 1; i++)
            {
                string[] ss = imageInfos[i].Split(',');
                // ss[0] - i is the picture's index in the text alone; Math.Min keeps the substring
                // inside content. Example: content "aabaa", entry "2,p|", replacing "a" with "xx"
                // gives before "aa", now "xxxx", so the entry becomes "4,p|".
                string before = content.Substring(0, Math.Min(Convert.ToInt32(ss[0]) - i, content.Length));
                // The Min with the new content length keeps the position no further than the end
                // of the replaced text.
                int at = Math.Min(before.Replace(this.txtSouce.Text, this.txtReplace.Text).Length, message.Content.Length);
                imageInfo.Append(at + i).Append(',').Append(ss[1]).Append('|');
            }
            message.ImageInfo = imageInfo.ToString();
            Init(CurrentHall, message);
        }

        private void FormPublishPlan_Load(object sender, EventArgs e)
        {

        }

        private void btnPublish_Click(object sender, EventArgs e)
        {
            // Whitespace-only text is treated as empty.
            if (string.IsNullOrEmpty(txtSend.Text.Trim()))
            {
                CommonHelper.ShowRemindMessage("内容不能为空", 2000);
                return;
            }
            // Setting DialogResult closes a dialog shown with ShowDialog; the caller then reads
            // NewPlanResult.
            DialogResult = DialogResult.Yes;
        }
    }
}

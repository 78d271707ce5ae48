/*
 * Shows the plan halls of JiHuaApp.Cache.MyHalls in two read-only grids, one filtered by name and
 * one limited to the user's favourites, next to a chat-room tab that sends and shows room messages
 * through IM.App. UpdateAllPlanDatas and UpdateAllFavoriteDatas pack the halls three to a row into
 * HallInfo items, then rebind their grid in an action queued with BeginInvoke. The grids' mouse
 * handlers turn a cell back into its hall through allHalls, a map that only UpdateAllPlanDatas
 * fills, so that method has to run before any cell on either grid can resolve to a hall.
 * CurrentHall is the state both grids share: a click replaces it, restyles the old and new hall's
 * cells in both grids and raises CurrentHallChanged, and the menu commands act on it. LoadData and
 * the delete command send asynchronous requests through ClientService.Proxy, tag each one with its
 * own state object, and finish their work on the UI thread.
 */
using NorlaNex.Suit.BaseForm;
using Norlanex.Suit.Controls.Theme;
using NorlaNex.Suit.Core.Utility;
using NorlaNex.Suit.IM;
using NorlaNex.Suit.IM.Controls;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Enmu;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.Core.Utility;
using NorlaNex.Suit.UICommon;
using NorlaNex.Suit.UICommon.Properties;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Controls.ExtEntity;
using Norlanex.Suit.Controls.Protocol;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.CpCommon
{

    /// <summary>
    /// 个人玩家看到的一个界面的类
    /// </summary>
    public class UCConsoleMiddlePanel : UserControl
    {
        #region 成员字段
        /// <summary>
        /// Maps each hall id to its hall. Entries are added or overwritten in UpdateAllPlanDatas
        /// and never removed. getCellHall reads this map for both grids, so a favourites cell only
        /// counts as a hall once UpdateAllPlanDatas has recorded that hall.
        /// </summary>
        Dictionary<int, PlanChannelHall> allHalls = new Dictionary<int, PlanChannelHall>();
        /// <summary>
        /// A new list is built on every update, and the grid is rebound to it.
        /// </summary>
        BindingList<HallInfo> alldtHalls;
        /// <summary>
        /// Rows bound to the favourites grid. UpdateAllFavoriteDatas replaces this list each time
        /// and packs up to three halls into each HallInfo, the same way the all-plans list is
        /// packed.
        /// </summary>
        BindingList<HallInfo> alldtFavoriteHalls; 
            
        /// <summary>
        /// Backing delegate for CurrentHallChanged. It is null while nothing is subscribed, which
        /// is why each invoke site checks it first.
        /// </summary>
        EventHandler CurrentHallChangedEventHandle;

        /// <summary>
        /// Set up in the constructor around tabControl and kept in a field after its Add call.
        /// </summary>
        ExtTabControlExpesion tbExpesion;
        /// <summary>
        /// The normal pair is the look of every cell that is not highlighted. The hover pair serves
        /// both the cell under the pointer and the current hall's cell, so the two states look the
        /// same.
        /// </summary>
        Color normalBackColor;
        Color hoverBackColor;
        /// <summary>
        /// Both fonts are created once in the constructor and shared by every cell style that uses
        /// them. They differ only in weight, so a highlight never changes the row height.
        /// </summary>
        Font normalFont;
        Font hoverFont;
        #endregion

        #region 公共属性
        /// <summary>
        /// Setting this directly neither raises CurrentHallChanged nor restyles any cell.
        /// </summary>
        public PlanChannelHall CurrentHall { get; set; }
        #endregion

        #region 公共事件
        /// <summary>
        /// Raised from two paths with different arguments. Cell clicks pass the clicked grid and a
        /// DataGridViewCellMouseEventArgs, while UpdateAllPlanDatas passes this panel and
        /// EventArgs.Empty, so handlers must not assume either sender type or argument type.
        /// </summary>
        public event EventHandler CurrentHallChanged
        {
            // Subscribers are kept in CurrentHallChangedEventHandle, which the panel invokes
            // directly on cell clicks and in UpdateAllPlanDatas.
            add { CurrentHallChangedEventHandle = (EventHandler)Delegate.Combine(CurrentHallChangedEventHandle, value); }
            remove { CurrentHallChangedEventHandle = (EventHandler)Delegate.Remove(CurrentHallChangedEventHandle, value); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The designer controls are built first. The styling, brush maps, images and grid event
        /// wiring that the designer does not hold are added afterwards, so every grid handler is in
        /// place before any data is bound.
        /// </summary>
        public UCConsoleMiddlePanel()
        {
            // "#FFFBFF" is the same colour as the grids' BackgroundColor (255, 251, 255) in
            // InitializeComponent, so plain cells blend with the empty grid area.
            normalBackColor = BrushHelper.ToColor("#FFFBFF");
            hoverBackColor = BrushHelper.ToColor("#FFE0C0");
            // Same family and size as the designer's default cell font for both grids.
            normalFont = new Font("微软雅黑", 9);
            hoverFont = new Font("微软雅黑", 9, FontStyle.Bold);
            InitializeComponent();
            //解决控件闪烁问题
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                           | ControlStyles.SupportsTransparentBackColor
                           | ControlStyles.AllPaintingInWmPaint
                           | ControlStyles.OptimizedDoubleBuffer, true);
            // Under Mono a MenuStrip with a Transparent BackColor is painted black; the strips take their panel's colour.
            foreach (MenuStrip strip in new[] { menuStrip, menuStripF, menuStripR }) strip.BackColor = strip.Parent.BackColor;
            // This must come after InitializeComponent, because tabControl is null until then. The
            // ItemSize set through Owner after Add replaces the designer's 150 by 26.
            tbExpesion = new ExtTabControlExpesion(tabControl, 120, 80);
            tbExpesion.Add();
            tbExpesion.Owner.ItemSize = new Size(90, 26);
            // Applies the SetStyle flags set above.
            UpdateStyles();



            #region 全部计划
            // Every keystroke in the filter box rebuilds the all-plans grid through
            // UpdateAllPlanDatas, which also rereads MyHalls each time.
            txtPlanFilter.TextChanged += new EventHandler(txtPlanFilter_TextChanged);
            // Each map holds two colour entries. The normal map uses two near-white tones and the
            // selected map uses two orange tones.
            dtAllPlan.NormalCellBackBrushMap = new LinearGradientBrushMap("", 2, null);
            dtAllPlan.NormalCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance("白", "#FFFBFF", 1.0f, 0f));
            dtAllPlan.NormalCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance("黑", "#FCFCFC", 1.0f, 1f));

            dtAllPlan.SelectedCellBackBrushMap = new LinearGradientBrushMap("", 2, null);
            dtAllPlan.SelectedCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance("白", "#FF8000", 1.0f, 0f));
            dtAllPlan.SelectedCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance("黑", "#FFBB6F", 1.0f, 1f));

            // Both grids share the same brush map objects, so changing one map's colours changes
            // both grids.
            dtFPlan.NormalCellBackBrushMap = dtAllPlan.NormalCellBackBrushMap;
            dtFPlan.SelectedCellBackBrushMap = dtAllPlan.SelectedCellBackBrushMap;
            // Only the all-plans grid gets these handlers here. The favourites grid is wired in
            // the next block with CellMouseEnter in place of CellMouseMove.
            dtAllPlan.CellMouseClick += new DataGridViewCellMouseEventHandler(dtAllPlan_CellMouseClick);
            dtAllPlan.CellContentPaint += new EventCellContentPaintHandler(OnCellContentPaint);
            dtAllPlan.CellMouseMove += new DataGridViewCellMouseEventHandler(dtAllPlan_CellMouseMove);
            dtAllPlan.CellMouseLeave += new DataGridViewCellEventHandler(dtAllPlan_CellMouseLeave);
            #endregion

            #region 我的计划
            // The favourites grid has its own click handler. It runs the same CurrentHall swap as
            // the all-plans grid but restyles the grids in the opposite order.
            dtFPlan.CellMouseClick += new DataGridViewCellMouseEventHandler(dtFPlan_CellMouseClick);
            dtFPlan.CellContentPaint += new EventCellContentPaintHandler(OnCellContentPaint);
            dtFPlan.CellMouseEnter += new DataGridViewCellEventHandler(dtFPlan_CellMouseEnter);
            dtFPlan.CellMouseLeave += new DataGridViewCellEventHandler(dtFPlan_CellMouseLeave);
            #endregion

            // Several images are used twice because the context menu of the all-plans grid repeats
            // the favourite, add, modify and delete commands of the strips.
            tsmAddFavorite.Image = Resources.Favorite24_24;
            tmsAddPlan.Image = Resources.add24_24;
            tmsModify.Image = Resources.修改24x24;
            tsmClear.Image = Resources.clear24_24;
            tsmDeleteF.Image = Resources.delete24_24;
            tsmSendImage.Image = Resources.sendimage24_24;
            tsmFile.Image = Resources.sendfile24_24;
            tsmRoomClear.Image = Resources.clear24_24;
            tsmdtFovatite.Image = Resources.Favorite24_24;
            tsmdtadd.Image = Resources.add24_24;
            tsmdtdelete.Image = Resources.delete24_24;
            tsmdtmodify.Image = Resources.修改24x24;
            tsmRoomRecord.Image = Resources.icon_Msg_24x24;
            // Load does the IM wiring, so none of it is done while the control is only
            // constructed, for example in a designer.
            this.Load += new EventHandler(UCConsoleMiddlePanel_Load);
            // Without an IM user the chat tab is removed. Its controls still exist, and Load still
            // wires their events.
            if (!IMHelper.HasDlUser) tabControl.TabPages.Remove(tabTallkRoom);
            // Keeps the filter box against the right edge of panelFilter when the panel widens.
            // The menu strip keeps its designer position on the left.
            txtPlanFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Rows only ever fill three ids and texts, so the fourth column stays hidden.
            colAllPlanFourColumn.Visible = false;
        }

        /// <summary>
        /// 载入事件负责初始化表情控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCConsoleMiddlePanel_Load(object sender, EventArgs e)
        {
            // Face images are read after Load, on the UI thread, which owns the face list and the
            // message box.
            BeginInvoke(new MethodInvoker(LoadFace));
            // IM.App calls back into this panel to fetch the pictures the message panel needs and
            // to display finished room messages. Dispose removes these two handlers.
            IM.App.GetNeedRecPicture += new GetNeedRecPictureAction(App_GetNeedRecPicture);
            IM.App.ReciveRoomMsgComplated += new ReciveRoomMsgHandler(App_ReciveRoomMsgComplated);
            this.messagePanel.CreateMsgAfter += new Controls.MessagePanel.CreateMsgEventHandler(messagePanel_CreateMsgAfter);
            // Gives the message panel the cached user id to compare against when it handles
            // messages.
            this.messagePanel.myUserID = JiHuaApp.Cache.UserID;


        }
        /// <summary>
        /// 载入表情图片
        /// </summary>
        private void LoadFace()
        {
            // Size and transparent colour are set before any image is added, so each face is
            // stored at 24 by 24 with white treated as transparent.
            Global.ImageListFace.ImageSize = new System.Drawing.Size(24, 24);
            Global.ImageListFace.TransparentColor = System.Drawing.Color.White;
            // Faces come from a "Table" folder beside the executable. Other files in that folder
            // are ignored by the extension check below.
            string imaFacePath = Path.Combine(Application.StartupPath, "Table");
            // With no Table folder no faces are added, but FaceSet is still called.
            if (Directory.Exists(imaFacePath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(imaFacePath);
                foreach (var fileinfo in directoryInfo.GetFiles())
                {
                    // Only files whose extension is exactly ".bmp" (case-sensitive) are used. The
                    // key is "m" plus the file name with ".bmp" removed, so "12.bmp" becomes
                    // "m12".
                    if (fileinfo.Extension == ".bmp")
                    {
                        // The key is what the message panel later looks faces up by.
                        // Image.FromFile keeps each source file open for as long as the image is
                        // in use.
                        Global.ImageListFace.Images.Add("m" + fileinfo.Name.Replace(".bmp", "")
                            , Image.FromFile(fileinfo.FullName)
                            );
                    }
                }
            }
            //重新刷新放到messageTB中的表情符
            messagePanel.FaceSet();
        }

        /// <summary>
        /// Returns the message panel's own list, not a copy, so IM.App sees the list's contents at
        /// the time it calls.
        /// </summary>
        private List<MyPicture> App_GetNeedRecPicture()
        {
            return messagePanel.needRecPictures;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Leaving a cell keeps the highlight only on the current hall's cell. Every other data
        /// cell goes back to the normal look, and header cells (index -1) are ignored.
        /// </summary>
        private void dtAllPlan_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dtAllPlan.Cursor = Cursors.Default;
            // Header cells have index -1. Leaving them only resets the cursor.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallInfo info = dtAllPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info != null)
                {
                    // Resolves the cell's id through allHalls. Slots that are empty in the last
                    // row resolve to null and get the normal look.
                    PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);
                    if (hallTemp != null && hallTemp == this.CurrentHall)
                    {

                        dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = hoverBackColor;
                        dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = hoverFont;
                        dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.OrangeRed;
                        return;

                    }
                }
                // Reached for cells with no hall and for hall cells that are not the current hall.
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = normalBackColor;
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = normalFont;
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = ColorHelper.LightGrayContentColor;
            }
        }

        /// <summary>
        /// Any cell that holds a hall is highlighted and shows a hand cursor while the pointer is
        /// over it. MouseLeave undoes this unless the cell is the current hall.
        /// </summary>
        private void dtAllPlan_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The cursor is reset on every move and set back to a hand only over a hall cell, so
            // moving onto an empty slot in the same grid drops the hand straight away.
            dtAllPlan.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallInfo info = dtAllPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info == null) return;
                PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);
                // MouseMove fires many times per cell, so this style is applied again on every
                // move. It is also how the clicked cell gets its highlight, since the click
                // handlers never style the clicked cell themselves.
                if (hallTemp != null)
                {
                    dtAllPlan.Cursor = Cursors.Hand;
                    dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = hoverBackColor;
                    dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = hoverFont;
                    dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.OrangeRed;
                    return;
                }
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = normalBackColor;
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = normalFont;
                dtAllPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = ColorHelper.LightGrayContentColor;
            }
        }

        /// <summary>
        /// Same rules as the all-plans leave handler. The current hall's cell keeps the hover look
        /// and every other data cell is reset.
        /// </summary>
        private void dtFPlan_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dtFPlan.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // Both grids bind HallInfo rows, so one getCellHall serves both of them.
                HallInfo info = dtFPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info != null)
                {
                    PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);
                    if (hallTemp != null && hallTemp == this.CurrentHall)
                    {

                        dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = hoverBackColor;
                        dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = hoverFont;
                        dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.OrangeRed;
                        return;
                    }
                }
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = normalBackColor;
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = normalFont;
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = ColorHelper.LightGrayContentColor;
            }
        }

        /// <summary>
        /// The favourites grid highlights on CellMouseEnter, once per cell entered, while the
        /// all-plans grid uses CellMouseMove.
        /// </summary>
        private void dtFPlan_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            dtFPlan.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallInfo info = dtFPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info == null) return;
                PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);
                if (hallTemp != null)
                {
                    dtFPlan.Cursor = Cursors.Hand;
                    dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = hoverBackColor;
                    dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = hoverFont;
                    dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.OrangeRed;
                    return;
                }
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = normalBackColor;
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = normalFont;
                dtFPlan.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = ColorHelper.LightGrayContentColor;
            }
        }
        /// <summary>
        /// 消息转RichTextBox事件处理
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="title"></param>
        private void App_ReciveRoomMsgComplated(Core.Protocol.Message msg, string title)
        {
            // Messages from others are shown with IsSend false and the title supplied by IM.App,
            // not with this user's display name.
            MsgToRichTextBox(msg, false, title);
        }

        /// <summary>
        /// The text message is sent and echoed locally before any picture. Each picture's message
        /// is sent only from its fileTransmitted handler, so it reaches the room after the text.
        /// </summary>
        private void messagePanel_CreateMsgAfter(object sender, Core.Protocol.Message Message)
        {
            // Each check returns before ClearMsgTextBox, so a rejected message stays in the input
            // box.
            if (!CommonHelper.CheckIMPermission())
                return;

            // Temporary members of the room cannot post, even when the IM permission check passes.
            if (IM.App.Room.TemporaryUserIds.Contains(JiHuaApp.Cache.UserID))
            {
                CommonHelper.ShowRemindMessage("您是临时会员,没有此权限!");
                return;
            }

            // from and to carry the user and room ids as strings, while UserID keeps the numeric
            // id.
            Message.MessageType = MessageType.chatMessage;
            Message.from = JiHuaApp.Cache.UserID.ToString();
            Message.UserID = JiHuaApp.Cache.UserID;
            Message.to = IM.App.Room.RoomID.ToString();
            // The message goes to the group first and is then echoed locally with IsSend true,
            // under this user's own display name from the two-argument overload.
            IM.App.OnSendMsgToGroup(Message, IM.App.Room);
            MsgToRichTextBox(Message, true);
            //如果需要发图片
            List<MyPicture> pics = messagePanel.GetSendPicture();
            // A null list means there are no pictures to send. Text-only messages skip the whole
            // loop.
            if (pics != null)
                foreach (MyPicture pic in pics)
                {
                    // Only pictures whose MD5 string is exactly 32 characters are uploaded. Others
                    // are skipped without notice.
                    if (pic.MD5.Length == 32)
                    {
                        // The upload name is the user id, "--", the MD5 and ".bmp". For user 1024
                        // that is "1024--", then the 32 characters, then ".bmp".
                        string fileName = JiHuaApp.Cache.UserID + "--" + pic.MD5 + ".bmp";
                        // One client is made for each picture, and its upload name ties the file
                        // to both the sender and the MD5.
                        ImageFileClient client = new ImageFileClient(Global.ImageServerEP, fileName);
                        client.fileTransmitted += (sender1, e) =>
                        {
                            // The picture message is built inside the completion handler, so it
                            // only reaches the room once the server has the file.
                            Core.Protocol.ImageFileMsg imageFileMsg = new Core.Protocol.ImageFileMsg();
                            imageFileMsg.from = JiHuaApp.Cache.UserID.ToString();
                            imageFileMsg.to = IM.App.Room.RoomID.ToString();
                            imageFileMsg.MessageType = MessageType.chatMessage;
                            // The message carries no name. The MD5, extension and length come from
                            // the transmitted file's info.
                            imageFileMsg.Name = string.Empty;
                            // The MD5, extension and length describe the file as transmitted, so
                            // receivers can request it by that MD5.
                            imageFileMsg.MD5 = e.fileInfo.MD5;
                            imageFileMsg.Extension = e.fileInfo.Extension;
                            imageFileMsg.Length = e.fileInfo.Length;
                            IM.App.OnSendMsgToGroup(imageFileMsg, IM.App.Room);
                            (sender1 as ImageFileClient).Dispose();
                            sender1 = null;
                        };
                    }
                }
            //clear
            messagePanel.ClearMsgTextBox();
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 消息发送通知组件处理消息发送事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="IsSend"></param>
        private void MsgToRichTextBox(Core.Protocol.Message msg, bool IsSend)
        {
            // Local echoes always use this user's own display name as their title.
            string title = IM.App.UserInfo.GetDisplayName();
            this.MsgToRichTextBox(msg, IsSend, title);
        }

        /// <summary>
        /// 负责消息显示的处理
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="IsSend"></param>
        /// <param name="title"></param>
        public void MsgToRichTextBox(Core.Protocol.Message msg, bool IsSend, string title)
        {
            // All display, whether a local echo or a received message, goes through messagePanel.
            messagePanel.MsgToRichTextBox(msg, IsSend, title);
        }
        /// <summary>
        /// Maps a grid column to its id: columns 0 to 2 use FirstId, SecondId and ThirdId, and any
        /// other column looks up id 0. Returns null for an id that is not in allHalls.
        /// </summary>
        private PlanChannelHall getCellHall(HallInfo info, int colIndex)
        {
            int id = 0;
            switch (colIndex)
            {
                case 0:
                    id = info.FirstId;
                    break;
                case 1:
                    id = info.SecondId;
                    break;
                case 2:
                    id = info.ThirdId;
                    break;
                default:
                    break;
            }
            // An id missing from allHalls gives null, and every caller treats null as a cell
            // without a hall.
            if (allHalls.ContainsKey(id))
                return allHalls[id];
            return null;
        }

        private void setNormalCellStyle(DataGridViewEx dt, int columnIndex, int rowIndex)
        {
            // Clearing Selected along with the style keeps the grid's selection and the highlight
            // in step.
            dt.Rows[rowIndex].Cells[columnIndex].Selected = false;
            dt.Rows[rowIndex].Cells[columnIndex].Style.BackColor = normalBackColor;
            dt.Rows[rowIndex].Cells[columnIndex].Style.Font = normalFont;
            dt.Rows[rowIndex].Cells[columnIndex].Style.ForeColor = ColorHelper.LightGrayContentColor;
        }

        private void setSelectCellStyle(DataGridViewEx dt, int columnIndex, int rowIndex)
        {
            // The current hall's cell is both selected and highlighted, so the grid's own
            // selection colours and the hover style agree.
            dt.Rows[rowIndex].Cells[columnIndex].Selected = true;
            dt.Rows[rowIndex].Cells[columnIndex].Style.BackColor = hoverBackColor;
            dt.Rows[rowIndex].Cells[columnIndex].Style.Font = hoverFont;
            dt.Rows[rowIndex].Cells[columnIndex].Style.ForeColor = System.Drawing.Color.OrangeRed;
        }

        /// <summary>
        /// Restyles and repaints the first cell in this grid that holds the hall. It gets the
        /// selected look if it is the current hall (by reference) and the normal look otherwise.
        /// Does nothing for a null hall or for a grid not bound to a BindingList&lt;HallInfo&gt;.
        /// </summary>
        private void InvalidateCell(DataGridViewEx dt, PlanChannelHall hall)
        {
            if (hall == null) return;
            // Decided once before the scan. A hall that is still current gets the selected look,
            // which is why callers replace CurrentHall first.
            bool isNormal = !(hall == this.CurrentHall);
            BindingList<HallInfo> dts = dt.DataSource as BindingList<HallInfo>;
            if (dts == null) return;
            // Rows are scanned in order and each row checks columns 0, 1 and 2 in turn. For hall
            // id 5 in the second row's third slot, cell (2, 1) is styled and repainted and the
            // scan stops.
            for (int i = 0; i < dts.Count; i++)
            {
                if (dts[i].FirstId == hall.PlanChannelHallID)
                {
                    if (isNormal) setNormalCellStyle(dt, 0, i);
                    else
                        setSelectCellStyle(dt, 0, i);
                    // The style change alone does not repaint, so the cell is invalidated
                    // explicitly.
                    dt.InvalidateCell(0, i);
                    return;
                }
                else if (dts[i].SecondId == hall.PlanChannelHallID)
                {
                    if (isNormal) setNormalCellStyle(dt, 1, i);
                    else
                        setSelectCellStyle(dt, 1, i);
                    dt.InvalidateCell(1, i);
                    return;
                }
                else if (dts[i].ThirdId == hall.PlanChannelHallID)
                {
                    if (isNormal) setNormalCellStyle(dt, 2, i);
                    else
                        setSelectCellStyle(dt, 2, i);
                    dt.InvalidateCell(2, i);
                    return;
                }
            }
        }

        /// <summary>
        /// True only for the first cell whose id matches the current hall. Later cells with the
        /// same id count as false.
        /// </summary>
        private bool CheckIsCurrentCell(DataGridViewEx dt, int colIndex, int rowIndex)
        {
            // Nothing is current, so no cell can match.
            if (this.CurrentHall == null) return false;
            BindingList<HallInfo> dts = dt.DataSource as BindingList<HallInfo>;
            if (dts == null) return false;
            // With halls 4, 5, 6 in row 0 and the current hall id 5, only (colIndex 1, rowIndex 0)
            // returns true. The method returns as soon as any column of any row matches.
            for (int i = 0; i < dts.Count; i++)
            {
                if (dts[i].FirstId == this.CurrentHall.PlanChannelHallID)
                {
                    return colIndex == 0 && rowIndex == i;
                }
                else if (dts[i].SecondId == this.CurrentHall.PlanChannelHallID)
                {
                    return colIndex == 1 && rowIndex == i;
                }
                else if (dts[i].ThirdId == this.CurrentHall.PlanChannelHallID)
                {
                    return colIndex == 2 && rowIndex == i;
                }
            }
            return false;
        }

        private void dtAllPlan_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks are ignored, and so are clicks on empty slots, because getCellHall
            // returns null for them and CurrentHall keeps its value.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallInfo info = dtAllPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info != null)
                {
                    // A cell that holds a hall resolves to the entry stored in allHalls, so later
                    // reference comparisons against CurrentHall work.
                    PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);
                    if (hallTemp != null)
                    {
                        // CurrentHall must be reassigned before the old hall is restyled.
                        // InvalidateCell compares against CurrentHall, so the old hall only gets
                        // the normal style once it is no longer current.
                        PlanChannelHall hcurrent = this.CurrentHall;
                        this.CurrentHall = null;
                        this.CurrentHall = hallTemp;
                        // The comparison is by reference. Clicking the hall that is already
                        // current repaints nothing and raises no event.
                        if (this.CurrentHall != hcurrent)
                        {
                            // The old hall may sit in both grids, so both copies go back to the
                            // normal look. A null old hall is skipped inside InvalidateCell.
                            this.InvalidateCell(dtFPlan, hcurrent);
                            this.InvalidateCell(dtAllPlan, hcurrent);
                            // Repaints the clicked cell, which already carries the hover style
                            // from CellMouseMove and keeps it on leave because it is now current.
                            dtAllPlan.InvalidateCell(e.ColumnIndex, e.RowIndex);
                            // Listeners get the clicked grid as sender and the mouse event args.
                            // The other grid is restyled only after they have run.
                            if (CurrentHallChangedEventHandle != null)
                                CurrentHallChangedEventHandle(sender, e);
                            // The favourites copy of the new hall is selected last, after
                            // listeners have run. The all-plans copy is the clicked cell itself.
                            this.InvalidateCell(dtFPlan, this.CurrentHall);
                        }
                    }
                }
            }
        }

        private void OnCellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        /// <summary>
        /// Same steps as dtAllPlan_CellMouseClick with the two grids swapped.
        /// </summary>
        private void dtFPlan_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                HallInfo info = dtFPlan.Rows[e.RowIndex].DataBoundItem as HallInfo;
                if (info != null)
                {
                    PlanChannelHall hallTemp = getCellHall(info, e.ColumnIndex);

                    // Clicks on empty favourite slots or on halls missing from allHalls change
                    // nothing.
                    if (hallTemp != null)
                    {
                        PlanChannelHall hcurrent = this.CurrentHall;
                        this.CurrentHall = null;
                        this.CurrentHall = hallTemp;
                        if (this.CurrentHall != hcurrent)
                        {
                            // Mirrors the all-plans handler. The old hall is reset in both grids
                            // before anything else is repainted.
                            this.InvalidateCell(dtAllPlan, hcurrent);
                            this.InvalidateCell(dtFPlan, hcurrent);
                            // The clicked favourites cell already has the hover style from
                            // CellMouseEnter.
                            dtFPlan.InvalidateCell(e.ColumnIndex, e.RowIndex);
                            if (CurrentHallChangedEventHandle != null)
                                CurrentHallChangedEventHandle(sender, e);
                            // Selects the all-plans copy of the new hall, if the current filter
                            // shows it.
                            this.InvalidateCell(dtAllPlan, this.CurrentHall);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the same CurrentHall object, so the rebuild keeps the selection and raises no
        /// event.
        /// </summary>
        private void txtPlanFilter_TextChanged(object sender, EventArgs e)
        {
            UpdateAllPlanDatas(this.CurrentHall);
        }

        /// <summary>
        /// Like the filter box, this rebuilds with the current hall unchanged.
        /// </summary>
        private void checkOnlyShowRoomPlan_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAllPlanDatas(this.CurrentHall);
        }

        /// <summary>
        /// Blank or whitespace-only filter text lets every hall through. Otherwise the trimmed text
        /// must occur in the name, compared ordinally and case-sensitively.
        /// </summary>
        private bool checkFilter(PlanChannelHall hall)
        {
            // The filter " ab " becomes "ab". "xabx" passes and "XAB" fails because the match is
            // case-sensitive.
            if (!string.IsNullOrEmpty(txtPlanFilter.Text.Trim()) && hall.PlanChannelHallName.Contains(txtPlanFilter.Text.Trim()))
            {
                return true;
            }
            return string.IsNullOrEmpty(txtPlanFilter.Text.Trim());
        }

        /// <summary>
        /// The rebuilt rows are bound through Control.BeginInvoke, which needs the panel's window
        /// handle, so this must be called once the handle exists. The filter is read from
        /// txtPlanFilter at call time.
        /// </summary>
        public void UpdateAllPlanDatas(PlanChannelHall currentHall)
        {
            // Raises CurrentHallChanged with this panel as sender and EventArgs.Empty, before the
            // grid is rebuilt. The comparison is by reference, so passing the current object again
            // raises nothing.
            if (this.CurrentHall != currentHall)
            {
                this.CurrentHall = currentHall;
                if (CurrentHallChangedEventHandle != null)
                    CurrentHallChangedEventHandle(this, EventArgs.Empty);
            }
            // Holds only the halls that pass the filter, in MyHalls order. This order fixes each
            // hall's row and column.
            List<PlanChannelHall> filterHalls = new List<PlanChannelHall>();
            // MyHalls is reread on every call, so halls added to the cache show up on the next
            // rebuild.
            foreach (PlanChannelHall h in JiHuaApp.Cache.MyHalls)
            {
                if (checkFilter(h))
                {
                    filterHalls.Add(h);
                }
                // Every hall is recorded here whether or not it passes the filter, so getCellHall
                // can resolve any id on either grid. Entries are only added or overwritten here,
                // never removed.
                allHalls[h.PlanChannelHallID] = h;
            }
            alldtHalls = new BindingList<HallInfo>();
            // colIndex and rowIndex remember where the current hall lands. rowIndex stays -1 when
            // the hall is filtered out or absent, and then no cell is marked.
            int currentId = currentHall == null ? 0 : currentHall.PlanChannelHallID;
            // The column to select. It only matters once rowIndex has been set from -1.
            int colIndex = 0;
            int rowIndex = -1;
            int i = 0;
            // Packs the filtered halls three to a row: hall j goes to column j % 3 of row j / 3.
            // For 7 halls that gives rows (0,1,2), (3,4,5), (6), and the last row fills only
            // FirstId and Text1. An empty list gives no rows.
            for (int j = 0; j < filterHalls.Count || (j == 0 && filterHalls.Count > 0); j += 3)
            {
                HallInfo info = new HallInfo();
                PlanChannelHall hall = filterHalls[j];
                alldtHalls.Add(info);
                info.FirstId = hall.PlanChannelHallID;
                info.Text1 = hall.PlanChannelHallName;
                // The null check means a null current hall never matches, even though currentId is
                // then 0.
                if (currentHall != null && hall.PlanChannelHallID == currentId)
                {
                    colIndex = 0;
                    rowIndex = i;
                }
                // The second slot is filled only when another hall remains. With 4 halls, row 1
                // fills FirstId alone.
                if (j + 1 < filterHalls.Count)
                {
                    hall = filterHalls[j + 1];
                    info.SecondId = hall.PlanChannelHallID;
                    info.Text2 = hall.PlanChannelHallName;
                    if (currentHall != null && hall.PlanChannelHallID == currentId)
                    {
                        colIndex = 1;
                        rowIndex = i;
                    }
                }
                // The third slot follows the same rule. A full row holds halls j, j + 1 and j + 2.
                if (j + 2 < filterHalls.Count)
                {
                    hall = filterHalls[j + 2];
                    info.ThirdId = hall.PlanChannelHallID;
                    info.Text3 = hall.PlanChannelHallName;
                    if (currentHall != null && hall.PlanChannelHallID == currentId)
                    {
                        colIndex = 2;
                        rowIndex = i;
                    }
                }
                // i is the row number and always equals j / 3.
                i++;
            }
            // The rebuild is queued with BeginInvoke and runs later on the UI thread. It reads the
            // alldtHalls field when it runs, but colIndex and rowIndex are captured from this
            // call.
            GJAction action = () =>
            {
                //放在action外会出意外错误
                dtAllPlan.ColumnHeadersVisible = false;
                // Unbinding first drops the rows of the previous list before the new one is bound.
                dtAllPlan.DataSource = null;
                // Binding a fresh list here means row indices in the grid match indices in
                // alldtHalls, which InvalidateCell and CheckIsCurrentCell rely on.
                dtAllPlan.DataSource = alldtHalls;
                // All cells start plain. Only the current hall's cell, if it is in the list, is
                // then marked selected and highlighted.
                for (int rowIndex1 = 0; rowIndex1 < alldtHalls.Count; rowIndex1++)
                {
                    // Runs across every grid column, hidden fourth column included, so no cell
                    // keeps a highlight from the previous binding.
                    for (int columnindex = 0; columnindex < dtAllPlan.ColumnCount; columnindex++)
                    {
                        setNormalCellStyle(dtAllPlan, columnindex, rowIndex1);
                    }
                }
                // rowIndex is -1 when the current hall is not among the filtered halls.
                if (rowIndex < alldtHalls.Count && rowIndex > -1)
                {
                    // rowIndex and colIndex come from this call's packing loop, so they match the
                    // list built in the same call.
                    setSelectCellStyle(dtAllPlan, colIndex, rowIndex);
                }
            };
            // Runs after this method returns. If UpdateAllPlanDatas is called again first, the
            // earlier action binds the newer alldtHalls with its own, older indices.
            this.BeginInvoke(action);
        }

        /// <summary>
        /// Reads the favourite ids on the calling thread, packs the halls the same way as
        /// UpdateAllPlanDatas and rebinds dtFPlan through BeginInvoke. It neither fills allHalls
        /// nor raises CurrentHallChanged.
        /// </summary>
        public void UpdateAllFavoriteDatas()
        {
            List<PlanChannelHall> filterHalls = new List<PlanChannelHall>();
            // Favourite ids are read through UserHallFavoriteDal per product code and user. Rows
            // follow the order of JiHuaApp.Cache.MyHalls, not the order favourites were added, and
            // ids not in MyHalls are not shown.
            List<int> fids = new UserHallFavoriteDal().GetAllFavoriteIds(JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID);
            // Walking MyHalls rather than fids keeps the grid in cache order and drops ids the
            // cache does not hold.
            foreach (PlanChannelHall h in JiHuaApp.Cache.MyHalls)
            {
                // The lookup in the id list is linear, once for each hall in MyHalls.
                if (fids.Contains(h.PlanChannelHallID))
                {
                    filterHalls.Add(h);
                }
            }
            // A new list for each call, bound by this call's queued action.
            alldtFavoriteHalls = new BindingList<HallInfo>();
            int colIndex = 0;
            int rowIndex = -1;
            int i = 0;
            // Same packing as the all-plans grid. For 5 favourites the rows are (0, 1, 2) and (3,
            // 4).
            for (int j = 0; j < filterHalls.Count || (j == 0 && filterHalls.Count > 0); j += 3)
            {
                HallInfo info = new HallInfo();
                PlanChannelHall hall = filterHalls[j];
                alldtFavoriteHalls.Add(info);
                info.FirstId = hall.PlanChannelHallID;
                info.Text1 = hall.PlanChannelHallName;
                // CurrentHall is dereferenced for every favourite, so it must not be null whenever
                // any favourite exists. The callers shown check it first.
                if (hall.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                {
                    colIndex = 0;
                    rowIndex = i;
                }
                if (j + 1 < filterHalls.Count)
                {
                    hall = filterHalls[j + 1];
                    info.SecondId = hall.PlanChannelHallID;
                    info.Text2 = hall.PlanChannelHallName;
                    if (hall.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                    {
                        colIndex = 1;
                        rowIndex = i;
                    }
                }
                if (j + 2 < filterHalls.Count)
                {
                    hall = filterHalls[j + 2];
                    info.ThirdId = hall.PlanChannelHallID;
                    info.Text3 = hall.PlanChannelHallName;
                    if (hall.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                    {
                        colIndex = 2;
                        rowIndex = i;
                    }
                }
                i++;
            }
            // Like UpdateAllPlanDatas, all grid work is queued for the UI thread and uses this
            // call's colIndex and rowIndex.
            GJAction action = () =>
            {
                dtFPlan.ColumnHeadersVisible = false;

                dtFPlan.DataSource = null;
                // Unbinding first drops the old rows before the new list is bound.
                dtFPlan.DataSource = alldtFavoriteHalls;
                for (int rowIndex1 = 0; rowIndex1 < alldtFavoriteHalls.Count; rowIndex1++)
                {
                    for (int columnindex = 0; columnindex < dtFPlan.ColumnCount; columnindex++)
                    {
                        setNormalCellStyle(dtFPlan, columnindex, rowIndex1);
                    }
                }
                // rowIndex stays -1 when the current hall is not a favourite, and then every cell
                // stays plain.
                if (rowIndex < alldtFavoriteHalls.Count && rowIndex > -1)
                {
                    setSelectCellStyle(dtFPlan, colIndex, rowIndex);
                }
            };
            // Needs the window handle, as UpdateAllPlanDatas does.
            this.BeginInvoke(action);
        }

        private void panelFilter_Paint(object sender, PaintEventArgs e)
        {

        }

        private void dtAllPlan_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }


        /// <summary>
        /// 加入到我的收藏中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAddFavorite_Click(object sender, EventArgs e)
        {
            // All favourite commands work on CurrentHall, so one must be picked first.
            if(this.CurrentHall==null)
            {
                CommonHelper.ShowRemindMessage("请选择方案!",2000);
                return;
            }
            // Favourites are keyed by product code, user id and hall id, so the same hall can be a
            // favourite under each product.
            UserHallFavoriteDal dal = new UserHallFavoriteDal();
            // A hall already in the favourites is reported and not inserted a second time.
            if(dal.IsExists(JiHuaApp.Cache.ProductCode,JiHuaApp.Cache.UserID,this.CurrentHall.PlanChannelHallID))
            {
                CommonHelper.ShowRemindMessage(string.Format("方案 {0}已在你的收藏中!",this.CurrentHall.PlanChannelHallName), 2000);
                return;
            }
            // Insert runs only after IsExists returned false, so it never writes a second entry
            // for the same key.
            dal.Insert(JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID, this.CurrentHall.PlanChannelHallID);
            CommonHelper.ShowRemindMessage(string.Format("方案 {0}加入到我的收藏成功!", this.CurrentHall.PlanChannelHallName), 2000);
           
            // CurrentHall is known to be non-null here, which UpdateAllFavoriteDatas needs
            // whenever any favourite exists.
            UpdateAllFavoriteDatas();
        }

        private void tmsAddPlan_Click(object sender, EventArgs e)
        {
            // Adding requires a "user" account that is not expired. Modify and delete check only
            // the account type and that this user created the hall.
            if(JiHuaApp.Cache.UserType!="user"||JiHuaApp.Cache.UserInfo.IsExpire)
            {
                CommonHelper.ShowNotP("只有业务员有此权限!", true);
                return;
            }
            // A null hall opens the form for a new hall, while the modify command passes
            // CurrentHall. The form is placed at this panel's right edge.
            using (FormHallRename fhr = new FormHallRename(null))
            {
                // The offset is this panel's width, so the form opens beside the panel.
                UIUti.SetFormLocation(fhr, this, new Point(this.Width, 0));
                if (fhr.ShowDialog() == DialogResult.OK)
                {
                    // Reloads only after OK, with defaults: no progress dialog and the cached
                    // version.
                    LoadData();
                }
            }
        }

        /// <summary>
        /// With isQ true (the default) no progress dialog is shown. The version sent is the
        /// explicit one if given, else the cached hall version for the room creator, else "0".
        /// Nothing is requested when there is no room or its creator id is not positive.
        /// </summary>
        public void LoadData(bool isQ=true,string version=null)
        {
            if (IM.App.Room == null || IM.App.Room.CreateUserID <= 0)
                return;
            // The cached version is looked up for the room creator's hall data. The explicit
            // version parameter overrides it.
            VersionInfo  versionInfo=JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID,IMDataType.hall,true);
            GJAction closeAction = null;
            // With isQ false a progress dialog is shown, and closeAction is what closes it.
            if (!isQ)
                closeAction=CommonHelper.ShowProcessDialog("正在同步方案大厅...", false);
            // The proxy event is shared by every request, so each call tags its request with a
            // fresh object and ignores completions that carry another state.
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) return;
                // Unsubscribes on the first matching completion, so this handler runs only once
                // per request.
                ClientService.Proxy.GetRoomPlanHallsRequestCompleted -= handler;
                // The dialog is closed before the result is checked, so it also closes when the
                // request failed.
                if (closeAction != null)
                    CommonHelper.BeginInvoke(closeAction, true);
                // A failed result stops here, so neither the cache nor the ChatRoomPlan module
                // hears of it.
                if (!CommonHelper.CheckHttpResult(e1))
                {
                    return;
                }
                GJAction action = () =>
                {
                    // Checks the result again once on the UI thread, before the cache is touched.
                    if (!CommonHelper.CheckHttpResult(e1)) return;
                    // Caches the halls with the version the server returned, then notifies the
                    // ChatRoomPlan module.
                    JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e1.GetResult<List<PlanChannelHall>>(), e1.GetVersion());
                    // Notifies the ChatRoomPlan module, with this panel as sender, that the
                    // followed halls changed.
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.ChatRoomConsole, AppMessType.Set_Current_user, "更新我关注的方案", AppModuleEnum.ChatRoomPlan, null);
                };
                CommonHelper.BeginInvoke(action,true);
            };
            // Subscribes before the request starts, so the completion cannot fire before the
            // handler exists.
            ClientService.Proxy.GetRoomPlanHallsRequestCompleted += handler;
            // With no explicit version and no cached entry, "0" is sent.
            ClientService.Proxy.GetRoomPlanHallsAsync(state, version ?? (versionInfo == null ? "0" : versionInfo.VersionValue), false);
            
        }

        private void tmsModify_Click(object sender, EventArgs e)
        {
            // The checks run in this order, so a user of another type without a selection only
            // sees the selection reminder.
            if (this.CurrentHall == null)
            {
                CommonHelper.ShowRemindMessage("请选择方案!",2000);
                return;
            }
            // Unlike adding, this check does not look at whether the account is expired.
            if (JiHuaApp.Cache.UserType != "user") 
            {
                CommonHelper.ShowNotP("只有业务员有此权限!", true);
                return;
            }

            // Only the hall's creator may edit it. Everyone else gets a reminder naming the hall.
            if (this.CurrentHall.CreateUserID != JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage(string.Format("你没有权限对方案 {0}进行修改,不想修改方案可去“长号管理”选项卡进行解散!", this.CurrentHall.PlanChannelHallName),2000);
                return;
            }
            // The form gets CurrentHall, and the reload after OK brings back the server's copy.
            using (FormHallRename fhr = new FormHallRename(CurrentHall))
            {
                UIUti.SetFormLocation(fhr, this, new Point(this.Width, 0));
                if (fhr.ShowDialog() == DialogResult.OK)
                {
                    // The reload runs without a dialog and sends the cached version.
                    LoadData();
                }
            }
        }

        /// <summary>
        /// Removes only the selected hall. Nothing happens when no hall is selected.
        /// </summary>
        private void tsmDeleteF_Click(object sender, EventArgs e)
        {
            // A missing selection is not reported here, unlike the add and modify commands.
            if (this.CurrentHall == null)
                return;
            UserHallFavoriteDal dal = new UserHallFavoriteDal();
            // Removes the entry for this product, user and hall. The favourites grid is then
            // rebuilt from storage.
            dal.Delete(JiHuaApp.Cache.ProductCode,JiHuaApp.Cache.UserID,this.CurrentHall.PlanChannelHallID);
            UpdateAllFavoriteDatas();
        }

        /// <summary>
        /// Clears every favourite for this user and product, yet does nothing while no hall is
        /// selected.
        /// </summary>
        private void tsmClear_Click(object sender, EventArgs e)
        {
            // The selection check only gates the action. The hall itself is not used by Clear.
            if (this.CurrentHall == null)
                return;
            UserHallFavoriteDal dal = new UserHallFavoriteDal();
            // Clears all favourites for the product and user pair, then rebuilds the now empty
            // favourites grid.
            dal.Clear(JiHuaApp.Cache.ProductCode,JiHuaApp.Cache.UserID);
            UpdateAllFavoriteDatas();
        }

        private void tsmSendImage_Click(object sender, EventArgs e)
        {
        }



        private void tsmFile_Click(object sender, EventArgs e)
        {
        }

        private void tsmRoomClear_Click(object sender, EventArgs e)
        {
            // Hands the clearing of the shown record to the message panel. Nothing is sent to the
            // room.
            messagePanel.ClearRecordMsgTextBox();
        }


        private void tsmdtFovatite_Click(object sender, EventArgs e)
        {
            // The context-menu command runs the strip's handler, so both give the same reminders
            // and refresh.
            tsmAddFavorite_Click(sender, e);
        }

        private void tsmdtadd_Click(object sender, EventArgs e)
        {
            // Reaches tmsAddPlan_Click even though that strip item is hidden in the designer, so
            // this context-menu item is the visible way to add a hall.
            tmsAddPlan_Click(sender, e);
        }

        private void tsmdtmodify_Click(object sender, EventArgs e)
        {
            // Likewise the only visible way to modify, since tmsModify starts hidden.
            tmsModify_Click(sender, e);
        }

        private void tsmdtdelete_Click(object sender, EventArgs e)
        {
            // The checks run in the same order as modify: selection, account type, then creator.
            if (this.CurrentHall == null)
            {
                CommonHelper.ShowRemindMessage("请选择方案!", 2000);
                return;
            }
            // As with modify, only the account type is checked here, not expiry.
            if (JiHuaApp.Cache.UserType != "user")
            {
                CommonHelper.ShowNotP("只有业务员有此权限!", true);
                return;
            }
            // Only the creator may delete the hall.
            if (this.CurrentHall.CreateUserID != JiHuaApp.Cache.UserID)
            {
                CommonHelper.ShowRemindMessage(string.Format("你没有权限对方案 {0}进行解散操作,不想修改方案可去“长号管理”选项卡进行修改操作!", this.CurrentHall.PlanChannelHallName), 2000);
                return;
            }
            // Uses the same request tagging as LoadData. Only the completion that carries this
            // state object is handled, after which the handler unsubscribes and closes the dialog.
            // The list is reloaded only when the result passes CheckHttpResult.
            object state = new object();
            // The dialog opens before the request and is closed by the matching completion,
            // whatever its result.
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在删除方案...", false);
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state) return;
                // Removed on the first matching completion, so one delete gives one reload at
                // most.
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                CommonHelper.BeginInvoke(closeAction, true);
                GJAction action = () =>
                {
                    if (!CommonHelper.CheckHttpResult(e1)) return;
                    // The reload uses LoadData's defaults, with no second dialog and the cached
                    // version.
                    LoadData();
                };
                CommonHelper.BeginInvoke(action, true);
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // The hall object itself is sent under the service name "deleteplanchannelhall",
            // together with this call's state tag.
            ClientService.Proxy.CustomServiceAsync<PlanChannelHall>("deleteplanchannelhall",this.CurrentHall,state);
        }

        private void butSend_Click(object sender, EventArgs e)
        {
            // The button is disabled only while SendMsg runs on the UI thread.
            this.butSend.Enabled = false;
            // Runs synchronously on the UI thread. Any sending it starts inside messagePanel ends
            // up in CreateMsgAfter.
            this.messagePanel.SendMsg();
            this.butSend.Enabled = true;
        }

        private void tsmRoomRecord_Click(object sender, EventArgs e)
        {
            // Opens the room message record form with an empty string argument.
            IM.App.ShowRoomMessageRecordForm("");
        }

        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// Owns the grid's context menu, which was created with this container, so disposing
        /// components disposes it too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControlEx tabControl;
        private System.Windows.Forms.TabPage tabAllPlan;
        private System.Windows.Forms.TabPage tabMyFplan;
        private System.Windows.Forms.TabPage tabTallkRoom;
        /// <summary>
        /// Holds the message display and input box. Its CreateMsgAfter event drives sending and is
        /// wired in Load.
        /// </summary>
        private NorlaNex.Suit.IM.Controls.MessagePanel messagePanel;
        private PanelEx panelSendMsgBut;
        private ButtonEx butSend;
        private PanelEx panelFilter;
        private PanelEx panelFFilter;
        private PanelEx panelPlan;
        private TextBoxEx txtPlanFilter;
        /// <summary>
        /// Read-only, cell-select grid whose four text columns bind Text1 to Text4 of HallInfo. The
        /// constructor hides the fourth column.
        /// </summary>
        private DataGridViewEx dtAllPlan;
        private DataGridViewEx dtFPlan;
        private PanelEx panelEx1;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmAddFavorite;
        private System.Windows.Forms.ToolStripMenuItem tmsAddPlan;
        private System.Windows.Forms.ToolStripMenuItem tmsModify;
        private System.Windows.Forms.MenuStrip menuStripF;
        private System.Windows.Forms.ToolStripMenuItem tsmDeleteF;
        private System.Windows.Forms.ToolStripMenuItem tsmClear;
        private System.Windows.Forms.MenuStrip menuStripR;
        private System.Windows.Forms.ToolStripMenuItem tsmSendImage;
        private System.Windows.Forms.ToolStripMenuItem tsmFile;
        private System.Windows.Forms.ToolStripMenuItem tsmRoomClear;
        /// <summary>
        /// Attached only to the all-plans grid. Each item forwards to a strip command that works on
        /// CurrentHall.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip dtAllPlancontextMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmdtFovatite;
        private System.Windows.Forms.ToolStripMenuItem tsmdtadd;
        private System.Windows.Forms.ToolStripMenuItem tsmdtmodify;
        private System.Windows.Forms.ToolStripMenuItem tsmdtdelete;
        private System.Windows.Forms.ToolStripMenuItem tsmRoomRecord;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllPlanOneColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllPlanTwoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllPlanThridColumn;
        /// <summary>
        /// Binds Text4, which the packing loops never fill. The constructor hides it.
        /// colMyFFourColumn keeps its designer setting.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllPlanFourColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMyFOneColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMyFTwoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMyFThreeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMyFFourColumn;

        /// <summary>
        /// Disposes the designer container first, then removes the IM.App handlers. A new delegate
        /// for the same method and target matches the subscription made in Load.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Detaching keeps IM.App from calling into, or holding on to, a panel that has
                // been disposed.
                IM.App.GetNeedRecPicture -= new GetNeedRecPictureAction(App_GetNeedRecPicture);
                IM.App.ReciveRoomMsgComplated -= new ReciveRoomMsgHandler(App_ReciveRoomMsgComplated);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a docked tab control with three pages. The all-plans page has a top bar with a
        /// menu and the filter box over its grid. The favourites page has a menu bar over its grid.
        /// The chat page puts the message panel between a top menu and a bottom send button. The
        /// add and modify strip items and the send-image and send-file items start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl = new TabControlEx();
            this.tabAllPlan = new System.Windows.Forms.TabPage();
            this.panelPlan = new PanelEx();
            this.dtAllPlan = new DataGridViewEx();
            this.colAllPlanOneColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllPlanTwoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllPlanThridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllPlanFourColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtAllPlancontextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmdtFovatite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmdtadd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmdtmodify = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmdtdelete = new System.Windows.Forms.ToolStripMenuItem();
            this.panelFilter = new PanelEx();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.tsmAddFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsAddPlan = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsModify = new System.Windows.Forms.ToolStripMenuItem();
            this.txtPlanFilter = new TextBoxEx();
            this.tabMyFplan = new System.Windows.Forms.TabPage();
            this.dtFPlan = new DataGridViewEx();
            this.colMyFOneColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMyFTwoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMyFThreeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMyFFourColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelFFilter = new PanelEx();
            this.menuStripF = new System.Windows.Forms.MenuStrip();
            this.tsmDeleteF = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tabTallkRoom = new System.Windows.Forms.TabPage();
            this.messagePanel = new NorlaNex.Suit.IM.Controls.MessagePanel();
            this.panelEx1 = new PanelEx();
            this.menuStripR = new System.Windows.Forms.MenuStrip();
            this.tsmSendImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRoomRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRoomClear = new System.Windows.Forms.ToolStripMenuItem();
            this.panelSendMsgBut = new PanelEx();
            this.butSend = new ButtonEx();
            this.tabControl.SuspendLayout();
            this.tabAllPlan.SuspendLayout();
            this.panelPlan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtAllPlan)).BeginInit();
            this.dtAllPlancontextMenu.SuspendLayout();
            this.panelFilter.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.tabMyFplan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtFPlan)).BeginInit();
            this.panelFFilter.SuspendLayout();
            this.menuStripF.SuspendLayout();
            this.tabTallkRoom.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.menuStripR.SuspendLayout();
            this.panelSendMsgBut.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.AllowDrop = true;
            this.tabControl.ArrowColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.tabControl.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.tabControl.BaseColor = System.Drawing.Color.FromArgb(208, 208, 140);
            this.tabControl.BorderColor = System.Drawing.Color.FromArgb(208, 208, 140);
            this.tabControl.CloseBoxSize = new System.Drawing.Size(17, 17);
            this.tabControl.Controls.Add(this.tabAllPlan);
            this.tabControl.Controls.Add(this.tabMyFplan);
            this.tabControl.Controls.Add(this.tabTallkRoom);
            this.tabControl.CurrentMouseTabPage = null;
            this.tabControl.CurrentMouseTabPageState = ControlMouseState.Normal;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.FirstTabPageLeft = 5;
            this.tabControl.FuncGetCloseBoxRect = null;
            this.tabControl.GetDisplayRectangle = null;
            this.tabControl.HeaderBorderColor = System.Drawing.Color.FromArgb(208, 208, 140);
            this.tabControl.IsHeaderBorderVisible = false;
            this.tabControl.IsInnerBorderVisble = false;
            this.tabControl.IsSpaceByBaseControl = false;
            this.tabControl.ItemSize = new System.Drawing.Size(150, 28);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(0, 0);
            this.tabControl.RightColseBoxOffset = new System.Drawing.Size(0, 0);
            this.tabControl.SelectedExtTab = this.tabAllPlan;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(400, 420);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPageSpace = 5;
            this.tabControl.TabPageTextColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tabControl.TabPageTextSelectedColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tabControl.TabPageTop = 2;
            // 
            // tabAllPlan
            // 
            this.tabAllPlan.Controls.Add(this.panelPlan);
            this.tabAllPlan.Controls.Add(this.panelFilter);
            this.tabAllPlan.ForeColor = System.Drawing.Color.LightYellow;
            this.tabAllPlan.Location = new System.Drawing.Point(1, 31);
            this.tabAllPlan.Margin = new System.Windows.Forms.Padding(0);
            this.tabAllPlan.Name = "tabAllPlan";
            this.tabAllPlan.Size = new System.Drawing.Size(398, 387);
            this.tabAllPlan.TabIndex = 0;
            this.tabAllPlan.Text = "全部方案";
            this.tabAllPlan.UseVisualStyleBackColor = true;
            // 
            // panelPlan
            // 
            this.panelPlan.BackColor = System.Drawing.Color.Transparent;
            this.panelPlan.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelPlan.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelPlan.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelPlan.BorderColor = System.Drawing.Color.Empty;
            this.panelPlan.BorderStyle = ControlBorderStyle.None;
            this.panelPlan.Controls.Add(this.dtAllPlan);
            this.panelPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPlan.FixedWidth = 0;
            this.panelPlan.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelPlan.IsHasFixedWidth = false;
            this.panelPlan.IsPaintByControl = false;
            this.panelPlan.IsVertical = true;
            this.panelPlan.Location = new System.Drawing.Point(0, 40);
            this.panelPlan.Name = "panelPlan";
            this.panelPlan.Radius = 0;
            this.panelPlan.RoundStyle = ControlRoundStyle.None;
            this.panelPlan.Size = new System.Drawing.Size(398, 347);
            this.panelPlan.TabIndex = 1;
            // 
            // dtAllPlan
            // 
            this.dtAllPlan.AllowUserToAddRows = false;
            this.dtAllPlan.AllowUserToDeleteRows = false;
            this.dtAllPlan.AllowUserToResizeRows = false;
            this.dtAllPlan.BackgroundColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.dtAllPlan.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtAllPlan.CellBorderColor = System.Drawing.Color.FromArgb(220, 220, 220);
            this.dtAllPlan.ColumnHeadersHeight = 30;
            this.dtAllPlan.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtAllPlan.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAllPlanOneColumn,
            this.colAllPlanTwoColumn,
            this.colAllPlanThridColumn,
            this.colAllPlanFourColumn});
            this.dtAllPlan.ContextMenuStrip = this.dtAllPlancontextMenu;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.LightYellow;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtAllPlan.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtAllPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtAllPlan.EnableHeadersVisualStyles = false;
            this.dtAllPlan.IsRowIndexVisible = false;
            this.dtAllPlan.Location = new System.Drawing.Point(0, 0);
            this.dtAllPlan.Name = "dtAllPlan";
            this.dtAllPlan.ReadOnly = true;
            this.dtAllPlan.RowHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(255, 128, 0);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dtAllPlan.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dtAllPlan.RowTemplate.Height = 26;
            this.dtAllPlan.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtAllPlan.Size = new System.Drawing.Size(398, 347);
            this.dtAllPlan.TabIndex = 0;
            this.dtAllPlan.TitleBorderColor = System.Drawing.Color.FromArgb(210, 210, 210);
            this.dtAllPlan.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtAllPlan_CellContentClick);
            // 
            // colAllPlanOneColumn
            // 
            this.colAllPlanOneColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllPlanOneColumn.DataPropertyName = "Text1";
            this.colAllPlanOneColumn.HeaderText = "Text1";
            this.colAllPlanOneColumn.Name = "colAllPlanOneColumn";
            this.colAllPlanOneColumn.ReadOnly = true;
            // 
            // colAllPlanTwoColumn
            // 
            this.colAllPlanTwoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllPlanTwoColumn.DataPropertyName = "Text2";
            this.colAllPlanTwoColumn.HeaderText = "Text2";
            this.colAllPlanTwoColumn.Name = "colAllPlanTwoColumn";
            this.colAllPlanTwoColumn.ReadOnly = true;
            // 
            // colAllPlanThridColumn
            // 
            this.colAllPlanThridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllPlanThridColumn.DataPropertyName = "Text3";
            this.colAllPlanThridColumn.HeaderText = "Text3";
            this.colAllPlanThridColumn.Name = "colAllPlanThridColumn";
            this.colAllPlanThridColumn.ReadOnly = true;
            // 
            // colAllPlanFourColumn
            // 
            this.colAllPlanFourColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllPlanFourColumn.DataPropertyName = "Text4";
            this.colAllPlanFourColumn.HeaderText = "Text4";
            this.colAllPlanFourColumn.Name = "colAllPlanFourColumn";
            this.colAllPlanFourColumn.ReadOnly = true;
            // 
            // dtAllPlancontextMenu
            // 
            this.dtAllPlancontextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmdtFovatite,
            this.tsmdtadd,
            this.tsmdtmodify,
            this.tsmdtdelete});
            this.dtAllPlancontextMenu.Name = "dtAllPlancontextMenu";
            this.dtAllPlancontextMenu.Size = new System.Drawing.Size(153, 114);
            // 
            // tsmdtFovatite
            // 
            this.tsmdtFovatite.Name = "tsmdtFovatite";
            this.tsmdtFovatite.Size = new System.Drawing.Size(152, 22);
            this.tsmdtFovatite.Text = "加入收藏";
            this.tsmdtFovatite.Click += new System.EventHandler(this.tsmdtFovatite_Click);
            // 
            // tsmdtadd
            // 
            this.tsmdtadd.Name = "tsmdtadd";
            this.tsmdtadd.Size = new System.Drawing.Size(152, 22);
            this.tsmdtadd.Text = "添加方案";
            this.tsmdtadd.Click += new System.EventHandler(this.tsmdtadd_Click);
            // 
            // tsmdtmodify
            // 
            this.tsmdtmodify.Name = "tsmdtmodify";
            this.tsmdtmodify.Size = new System.Drawing.Size(152, 22);
            this.tsmdtmodify.Text = "修改方案";
            this.tsmdtmodify.Click += new System.EventHandler(this.tsmdtmodify_Click);
            // 
            // tsmdtdelete
            // 
            this.tsmdtdelete.Name = "tsmdtdelete";
            this.tsmdtdelete.Size = new System.Drawing.Size(152, 22);
            this.tsmdtdelete.Text = "删除方案";
            this.tsmdtdelete.Click += new System.EventHandler(this.tsmdtdelete_Click);
            // 
            // panelFilter
            // 
            this.panelFilter.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.panelFilter.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelFilter.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelFilter.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelFilter.BorderColor = System.Drawing.Color.Empty;
            this.panelFilter.BorderStyle = ControlBorderStyle.None;
            this.panelFilter.Controls.Add(this.menuStrip);
            this.panelFilter.Controls.Add(this.txtPlanFilter);
            this.panelFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFilter.FixedWidth = 0;
            this.panelFilter.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelFilter.IsHasFixedWidth = false;
            this.panelFilter.IsPaintByControl = false;
            this.panelFilter.IsVertical = true;
            this.panelFilter.Location = new System.Drawing.Point(0, 0);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Radius = 0;
            this.panelFilter.RoundStyle = ControlRoundStyle.None;
            this.panelFilter.Size = new System.Drawing.Size(398, 40);
            this.panelFilter.TabIndex = 0;
            this.panelFilter.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFilter_Paint);
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddFavorite,
            this.tmsAddPlan,
            this.tmsModify});
            this.menuStrip.Location = new System.Drawing.Point(2, 9);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(232, 25);
            this.menuStrip.TabIndex = 2;
            this.menuStrip.Text = "menuStrip1";
            // 
            // tsmAddFavorite
            // 
            this.tsmAddFavorite.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsmAddFavorite.Name = "tsmAddFavorite";
            this.tsmAddFavorite.Size = new System.Drawing.Size(44, 21);
            this.tsmAddFavorite.Text = "收藏";
            this.tsmAddFavorite.Click += new System.EventHandler(this.tsmAddFavorite_Click);
            // 
            // tmsAddPlan
            // 
            this.tmsAddPlan.Name = "tmsAddPlan";
            this.tmsAddPlan.Size = new System.Drawing.Size(44, 21);
            this.tmsAddPlan.Text = "添加";
            this.tmsAddPlan.Visible = false;
            this.tmsAddPlan.Click += new System.EventHandler(this.tmsAddPlan_Click);
            // 
            // tmsModify
            // 
            this.tmsModify.Name = "tmsModify";
            this.tmsModify.Size = new System.Drawing.Size(44, 21);
            this.tmsModify.Text = "修改";
            this.tmsModify.Visible = false;
            this.tmsModify.Click += new System.EventHandler(this.tmsModify_Click);
            // 
            // txtPlanFilter
            // 
            this.txtPlanFilter.DisabledImage = null;
            this.txtPlanFilter.HoverImage = null;
            this.txtPlanFilter.Image = null;
            this.txtPlanFilter.Location = new System.Drawing.Point(240, 8);
            this.txtPlanFilter.MouseDownImage = null;
            this.txtPlanFilter.Name = "txtPlanFilter";
            this.txtPlanFilter.PlaceHolder = "输入方案名称过滤";
            this.txtPlanFilter.Size = new System.Drawing.Size(150, 26);
            this.txtPlanFilter.TabIndex = 0;
            // 
            // tabMyFplan
            // 
            this.tabMyFplan.Controls.Add(this.dtFPlan);
            this.tabMyFplan.Controls.Add(this.panelFFilter);
            this.tabMyFplan.Location = new System.Drawing.Point(1, 31);
            this.tabMyFplan.Margin = new System.Windows.Forms.Padding(0);
            this.tabMyFplan.Name = "tabMyFplan";
            this.tabMyFplan.Size = new System.Drawing.Size(398, 387);
            this.tabMyFplan.TabIndex = 1;
            this.tabMyFplan.Text = "我的收藏";
            this.tabMyFplan.UseVisualStyleBackColor = true;
            // 
            // dtFPlan
            // 
            this.dtFPlan.AllowUserToAddRows = false;
            this.dtFPlan.AllowUserToDeleteRows = false;
            this.dtFPlan.AllowUserToResizeRows = false;
            this.dtFPlan.BackgroundColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.dtFPlan.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtFPlan.CellBorderColor = System.Drawing.Color.FromArgb(220, 220, 220);
            this.dtFPlan.ColumnHeadersHeight = 30;
            this.dtFPlan.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtFPlan.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMyFOneColumn,
            this.colMyFTwoColumn,
            this.colMyFThreeColumn,
            this.colMyFFourColumn});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.LightYellow;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtFPlan.DefaultCellStyle = dataGridViewCellStyle3;
            this.dtFPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtFPlan.EnableHeadersVisualStyles = false;
            this.dtFPlan.IsRowIndexVisible = false;
            this.dtFPlan.Location = new System.Drawing.Point(0, 40);
            this.dtFPlan.MultiSelect = false;
            this.dtFPlan.Name = "dtFPlan";
            this.dtFPlan.ReadOnly = true;
            this.dtFPlan.RowHeadersVisible = false;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dtFPlan.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dtFPlan.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dtFPlan.RowTemplate.Height = 26;
            this.dtFPlan.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtFPlan.Size = new System.Drawing.Size(398, 347);
            this.dtFPlan.TabIndex = 1;
            this.dtFPlan.TitleBorderColor = System.Drawing.Color.FromArgb(210, 210, 210);
            // 
            // colMyFOneColumn
            // 
            this.colMyFOneColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMyFOneColumn.DataPropertyName = "Text1";
            this.colMyFOneColumn.HeaderText = "Text1";
            this.colMyFOneColumn.Name = "colMyFOneColumn";
            this.colMyFOneColumn.ReadOnly = true;
            // 
            // colMyFTwoColumn
            // 
            this.colMyFTwoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMyFTwoColumn.DataPropertyName = "Text2";
            this.colMyFTwoColumn.HeaderText = "Text2";
            this.colMyFTwoColumn.Name = "colMyFTwoColumn";
            this.colMyFTwoColumn.ReadOnly = true;
            // 
            // colMyFThreeColumn
            // 
            this.colMyFThreeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMyFThreeColumn.DataPropertyName = "Text3";
            this.colMyFThreeColumn.HeaderText = "Text3";
            this.colMyFThreeColumn.Name = "colMyFThreeColumn";
            this.colMyFThreeColumn.ReadOnly = true;
            // 
            // colMyFFourColumn
            // 
            this.colMyFFourColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMyFFourColumn.DataPropertyName = "Text4";
            this.colMyFFourColumn.HeaderText = "Text4";
            this.colMyFFourColumn.Name = "colMyFFourColumn";
            this.colMyFFourColumn.ReadOnly = true;
            // 
            // panelFFilter
            // 
            this.panelFFilter.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.panelFFilter.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelFFilter.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelFFilter.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelFFilter.BorderColor = System.Drawing.Color.Empty;
            this.panelFFilter.BorderStyle = ControlBorderStyle.None;
            this.panelFFilter.Controls.Add(this.menuStripF);
            this.panelFFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFFilter.FixedWidth = 0;
            this.panelFFilter.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelFFilter.IsHasFixedWidth = false;
            this.panelFFilter.IsPaintByControl = false;
            this.panelFFilter.IsVertical = true;
            this.panelFFilter.Location = new System.Drawing.Point(0, 0);
            this.panelFFilter.Name = "panelFFilter";
            this.panelFFilter.Radius = 0;
            this.panelFFilter.RoundStyle = ControlRoundStyle.None;
            this.panelFFilter.Size = new System.Drawing.Size(398, 40);
            this.panelFFilter.TabIndex = 0;
            // 
            // menuStripF
            // 
            this.menuStripF.BackColor = System.Drawing.Color.Transparent;
            this.menuStripF.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStripF.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDeleteF,
            this.tsmClear});
            this.menuStripF.Location = new System.Drawing.Point(2, 9);
            this.menuStripF.Name = "menuStripF";
            this.menuStripF.Size = new System.Drawing.Size(96, 25);
            this.menuStripF.TabIndex = 3;
            this.menuStripF.Text = "menuStrip2";
            // 
            // tsmDeleteF
            // 
            this.tsmDeleteF.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsmDeleteF.Name = "tsmDeleteF";
            this.tsmDeleteF.Size = new System.Drawing.Size(44, 21);
            this.tsmDeleteF.Text = "删除";
            this.tsmDeleteF.Click += new System.EventHandler(this.tsmDeleteF_Click);
            // 
            // tsmClear
            // 
            this.tsmClear.Name = "tsmClear";
            this.tsmClear.Size = new System.Drawing.Size(44, 21);
            this.tsmClear.Text = "清空";
            this.tsmClear.Click += new System.EventHandler(this.tsmClear_Click);
            // 
            // tabTallkRoom
            // 
            this.tabTallkRoom.Controls.Add(this.messagePanel);
            this.tabTallkRoom.Controls.Add(this.panelEx1);
            this.tabTallkRoom.Controls.Add(this.panelSendMsgBut);
            this.tabTallkRoom.Location = new System.Drawing.Point(1, 31);
            this.tabTallkRoom.Margin = new System.Windows.Forms.Padding(0);
            this.tabTallkRoom.Name = "tabTallkRoom";
            this.tabTallkRoom.Size = new System.Drawing.Size(398, 387);
            this.tabTallkRoom.TabIndex = 2;
            this.tabTallkRoom.Text = "聊天室";
            this.tabTallkRoom.UseVisualStyleBackColor = true;
            // 
            // messagePanel
            // 
            this.messagePanel.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.messagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messagePanel.Location = new System.Drawing.Point(0, 40);
            this.messagePanel.Name = "messagePanel";
            this.messagePanel.Size = new System.Drawing.Size(398, 312);
            this.messagePanel.TabIndex = 52;
            // 
            // panelEx1
            // 
            this.panelEx1.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.panelEx1.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelEx1.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelEx1.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelEx1.BorderColor = System.Drawing.Color.Empty;
            this.panelEx1.BorderStyle = ControlBorderStyle.None;
            this.panelEx1.Controls.Add(this.menuStripR);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx1.FixedWidth = 0;
            this.panelEx1.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelEx1.IsHasFixedWidth = false;
            this.panelEx1.IsPaintByControl = false;
            this.panelEx1.IsVertical = true;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Radius = 0;
            this.panelEx1.RoundStyle = ControlRoundStyle.None;
            this.panelEx1.Size = new System.Drawing.Size(398, 40);
            this.panelEx1.TabIndex = 53;
            // 
            // menuStripR
            // 
            this.menuStripR.BackColor = System.Drawing.Color.Transparent;
            this.menuStripR.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStripR.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendImage,
            this.tsmFile,
            this.tsmRoomRecord,
            this.tsmRoomClear});
            this.menuStripR.Location = new System.Drawing.Point(2, 9);
            this.menuStripR.Name = "menuStripR";
            this.menuStripR.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStripR.Size = new System.Drawing.Size(144, 25);
            this.menuStripR.TabIndex = 3;
            this.menuStripR.Text = "menuStrip3";
            // 
            // tsmSendImage
            // 
            this.tsmSendImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsmSendImage.Name = "tsmSendImage";
            this.tsmSendImage.Size = new System.Drawing.Size(56, 21);
            this.tsmSendImage.Text = "发图片";
            this.tsmSendImage.Visible = false;
            this.tsmSendImage.Click += new System.EventHandler(this.tsmSendImage_Click);
            // 
            // tsmFile
            // 
            this.tsmFile.Name = "tsmFile";
            this.tsmFile.Size = new System.Drawing.Size(56, 21);
            this.tsmFile.Text = "发文件";
            this.tsmFile.Visible = false;
            this.tsmFile.Click += new System.EventHandler(this.tsmFile_Click);
            // 
            // tsmRoomRecord
            // 
            this.tsmRoomRecord.Name = "tsmRoomRecord";
            this.tsmRoomRecord.Size = new System.Drawing.Size(68, 21);
            this.tsmRoomRecord.Text = "消息记录";
            this.tsmRoomRecord.Click += new System.EventHandler(this.tsmRoomRecord_Click);
            // 
            // tsmRoomClear
            // 
            this.tsmRoomClear.Name = "tsmRoomClear";
            this.tsmRoomClear.Size = new System.Drawing.Size(68, 21);
            this.tsmRoomClear.Text = "清空记录";
            this.tsmRoomClear.Click += new System.EventHandler(this.tsmRoomClear_Click);
            // 
            // panelSendMsgBut
            // 
            this.panelSendMsgBut.BackColor = System.Drawing.Color.Transparent;
            this.panelSendMsgBut.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelSendMsgBut.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelSendMsgBut.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelSendMsgBut.BorderColor = System.Drawing.Color.Empty;
            this.panelSendMsgBut.BorderStyle = ControlBorderStyle.None;
            this.panelSendMsgBut.Controls.Add(this.butSend);
            this.panelSendMsgBut.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSendMsgBut.FixedWidth = 0;
            this.panelSendMsgBut.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelSendMsgBut.IsHasFixedWidth = false;
            this.panelSendMsgBut.IsPaintByControl = false;
            this.panelSendMsgBut.IsVertical = true;
            this.panelSendMsgBut.Location = new System.Drawing.Point(0, 352);
            this.panelSendMsgBut.Name = "panelSendMsgBut";
            this.panelSendMsgBut.Radius = 0;
            this.panelSendMsgBut.RoundStyle = ControlRoundStyle.None;
            this.panelSendMsgBut.Size = new System.Drawing.Size(398, 35);
            this.panelSendMsgBut.TabIndex = 51;
            // 
            // butSend
            // 
            this.butSend.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.butSend.ForeColor = System.Drawing.Color.FromArgb(29, 111, 168);
            this.butSend.ImageHeight = 0;
            this.butSend.ImageOffSet = 10;
            this.butSend.IsListBoxItemAutoSize = true;
            this.butSend.IsPaintBackWhenHove = true;
            this.butSend.IsPaintTextWhenAway = false;
            this.butSend.Location = new System.Drawing.Point(326, 4);
            this.butSend.Name = "butSend";
            this.butSend.RenderStyle = ControlRenderStyle.Gradient;
            this.butSend.Size = new System.Drawing.Size(70, 26);
            this.butSend.TabIndex = 0;
            this.butSend.Text = "发送";
            this.butSend.UnEnabledForeColor = System.Drawing.Color.FromArgb(194, 194, 194);
            this.butSend.UseVisualStyleBackColor = true;
            this.butSend.Click += new System.EventHandler(this.butSend_Click);
            // 
            // UCConsoleMiddlePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.Controls.Add(this.tabControl);
            this.Name = "UCConsoleMiddlePanel";
            this.Size = new System.Drawing.Size(400, 420);
            this.tabControl.ResumeLayout(false);
            this.tabAllPlan.ResumeLayout(false);
            this.panelPlan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtAllPlan)).EndInit();
            this.dtAllPlancontextMenu.ResumeLayout(false);
            this.panelFilter.ResumeLayout(false);
            this.panelFilter.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.tabMyFplan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtFPlan)).EndInit();
            this.panelFFilter.ResumeLayout(false);
            this.panelFFilter.PerformLayout();
            this.menuStripF.ResumeLayout(false);
            this.menuStripF.PerformLayout();
            this.tabTallkRoom.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.menuStripR.ResumeLayout(false);
            this.menuStripR.PerformLayout();
            this.panelSendMsgBut.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Shows the user's chat sessions in a grid, the open session's transcript and member list, and
 * sends messages or removes sessions through the service proxy. All sessions live in
 * allmessageSessions. The constructor fills it from a per-user XML file through LoadCache before
 * the first request. LoadData then reports the last DetailID held for each session, and its
 * completion handler passes the returned sessions to RefreshData. RefreshData merges new details
 * into cached sessions, appends unknown sessions, writes the list back through SaveCache and
 * rebinds the grid. Send, remove and new-session actions end with another LoadData, and a fresh
 * state object ties each service call to its own completion.
 */
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// Chat panel: the session list on the left, and the selected session's transcript, input box
    /// and member tree on the right. Messages are merged incrementally from the service into a
    /// per-user XML cache.
    /// </summary>
    public class UCMessageBox : UserControl
    {
        /// <summary>
        /// The session shown on the right. It is assigned only inside LoadMessageBoxData and set to
        /// null by the remove handler. While it is null, btnSend_Click and tsmRemove_Click stop
        /// with a notice instead of calling the service.
        /// </summary>
        MessageSession currMessageSession;
        /// <summary>
        /// The master session list, in file order followed by sessions appended by RefreshData. It
        /// is null until LoadCache runs, so LoadCache has to come before GetMaxReadIds or
        /// RefreshData. The grid only ever receives BindingList copies of it.
        /// </summary>
        List<MessageSession> allmessageSessions = null;
        /// <summary>
        /// Guards LoadData against overlapping requests. It is set just before the request and
        /// cleared by the matching completion handler. A LoadData call made while it is true is
        /// dropped, not queued.
        /// </summary>
        bool isLoading;

        string CacheDataFilePath
        {
            get
            {
                // One cache file per combination of user name, ServiceId, BID and lottery type,
                // concatenated without separators.
                return Path.Combine(Norlanex.Suit.Core.CoreCache.Instance.RootPath, string.Format("cpmessages_{0}.xml", JiHuaApp.Cache.UserName + JiHuaApp.Cache.ServiceId + JiHuaApp.Cache.BID + JiHuaApp.Cache.UserInfo.LotteryTypeID));
            }
        }

        /// <summary>
        /// Rebuilds allmessageSessions from the cache file. It reads each session's own fields,
        /// then parses its Messages and UserRefs, which are stored as nested XML strings. Element
        /// order in the file becomes list order, and GetMaxReadIds and RefreshData rely on that
        /// order when they take the last message.
        /// </summary>
        void LoadCache()
        {
            try
            {
                // Created before anything can fail. GetMaxReadIds and RefreshData then find a list
                // even when the file is missing or unreadable.
                allmessageSessions = new List<MessageSession>();
                // When the helper returns null, the list stays empty and the catch is not reached,
                // so nothing is deleted.
                XmlElement element = FileHelper.LoadXmlElementFromCacheFile(CacheDataFilePath);
                if (element != null)
                {
                    foreach (DynamicItem item in new DynamicItemList(element, "/Name", new List<string> { "name" }))
                    {
                        // The session is in the list before its nested strings are parsed. A parse
                        // failure in its Messages or UserRefs therefore keeps it with whatever
                        // details were read so far.
                        MessageSession messageSession = new MessageSession();
                        allmessageSessions.Add(messageSession);

                        // Missing fields fall back to DateTime.Now for times, 0 for IDs and "" for
                        // strings.
                        messageSession.CreateTime = item.GetValue<DateTime>("CreateTime", DateTime.Now);
                        messageSession.CreateUserID = item.GetValue<int>("CreateUserID", 0);
                        messageSession.DisplayIndex = item.GetValue<int>("DisplayIndex", 0);
                        messageSession.LotteryTypeID = item.GetValue<string>("LotteryTypeID", "");
                        messageSession.MessageSessionType = item.GetValue<string>("MessageSessionType", "");
                        messageSession.SessionID = item.GetValue<int>("SessionID", 0);
                        messageSession.SessionName = item.GetValue<string>("SessionName", "");
                        messageSession.UpdateTime = item.GetValue<DateTime>("UpdateTime", DateTime.Now);
                        messageSession.UpdateUserID = item.GetValue<int>("UpdateUserID", 0);

                        // SaveCache writes "" here for a session without messages. The loop below
                        // adds details only when the helper returns an element.
                        string messageStr = item.GetValue<string>("Messages", "");
                        // Reusing element does not disturb the outer loop, because foreach
                        // evaluated its DynamicItemList once before iterating.
                        element = FileHelper.LoadXmlElementFromCacheString(messageStr);
                        if (element != null)
                        {
                            // Details are appended in file order, which is the order SaveCache
                            // wrote them. The last element therefore stays the one GetMaxReadIds
                            // reports on the next load.
                            foreach (DynamicItem messageItem in new DynamicItemList(element, "/Name", new List<string> { "name" }))
                            {
                                MessageDetail detail = new MessageDetail();
                                detail.CreateTime = messageItem.GetValue<DateTime>("CreateTime", DateTime.Now);
                                detail.CreateUserID = messageItem.GetValue<int>("CreateUserID", 0);
                                detail.DisplayIndex = messageItem.GetValue<int>("DisplayIndex", 0);
                                detail.LotteryTypeID = messageItem.GetValue<string>("LotteryTypeID", "");
                                detail.UpdateUserID = messageItem.GetValue<int>("UpdateUserID", 0);
                                detail.DisplayName = messageItem.GetValue<string>("DisplayName", "");
                                detail.Message = messageItem.GetValue<string>("Message", "");
                                detail.MessageState = messageItem.GetValue<string>("MessageState", "");
                                detail.SenderID = messageItem.GetValue<int>("SenderID", 0);
                                detail.DetailID = messageItem.GetValue<int>("DetailID", 0);
                                detail.SessionID = messageItem.GetValue<int>("SessionID", 0);
                                messageSession.Messages.Add(detail);
                            }
                        }

                        // User refs are parsed the same way as messages. They later fill the
                        // member tree in LoadMessageBoxData, each node tagged with its
                        // MessageSessionUserRef.
                        string userRefsStr = item.GetValue<string>("UserRefs", "");
                        element = FileHelper.LoadXmlElementFromCacheString(userRefsStr);
                        if (element != null)
                        {
                            foreach (DynamicItem userRefItem in new DynamicItemList(element, "/Name", new List<string> { "name" }))
                            {
                                MessageSessionUserRef userRef = new MessageSessionUserRef();
                                userRef.CreateTime = userRefItem.GetValue<DateTime>("CreateTime", DateTime.Now);
                                userRef.CreateUserID = userRefItem.GetValue<int>("CreateUserID", 0);
                                userRef.DisplayIndex = userRefItem.GetValue<int>("DisplayIndex", 0);
                                userRef.LotteryTypeID = userRefItem.GetValue<string>("LotteryTypeID", "");
                                userRef.RefID = userRefItem.GetValue<int>("RefID", 0);
                                userRef.DisplayName = userRefItem.GetValue<string>("DisplayName", "");
                                userRef.UserState = userRefItem.GetValue<string>("UserState", "");
                                userRef.SenderID = userRefItem.GetValue<int>("SenderID", 0);
                                userRef.MaxReadDetailID = userRefItem.GetValue<int>("MaxReadDetailID", 0);
                                userRef.SessionID = userRefItem.GetValue<int>("SessionID", 0);
                                messageSession.UserRefs.Add(userRef);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any read or parse failure discards the cache file. Sessions added to the list
                // before the failure stay in memory.
                FileHelper.DeleteFile(CacheDataFilePath);
            }
        }
        /// <summary>
        /// Attaches the grid's click and custom-paint handlers, loads the cache, then starts the
        /// first load with a progress dialog. The request is asynchronous, so the grid fills later,
        /// when the completion handler reaches RefreshData.
        /// </summary>
        public UCMessageBox()
        {
            InitializeComponent();
            // OptimizedDoubleBuffer with AllPaintingInWmPaint paints through an off-screen buffer.
            // UpdateStyles applies the changed styles at once.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;

            // Both handlers are attached here rather than in InitializeComponent.
            // colMessageSession is the grid's only column, and both handlers test for it.
            dtGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(dtGrid_CellMouseClick);
            dtGrid.CellContentPaint += new Norlanex.Suit.Controls.DataGridViewExs.EventCellContentPaintHandler(dtGrid_CellContentPaint);

            // The cache is loaded before the first request, so GetMaxReadIds can report what is
            // already held locally.
            LoadCache();

            LoadData(false);

            // Attached after the initial load. From then on, each time the panel becomes visible
            // it reloads with a progress dialog.
            VisibleChanged += new EventHandler(UCMessageBox_VisibleChanged);
        }

        /// <summary>
        /// VisibleChanged fires on both hide and show, and only showing reloads. A load already in
        /// flight turns this call into a no-op through isLoading.
        /// </summary>
        void UCMessageBox_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                LoadData(false);
            }
        }

        /// <summary>
        /// Clicks on the column header (RowIndex -1) and on the row header (ColumnIndex -1) are
        /// filtered out. DataBoundItem is the MessageSession that RefreshData put into the bound
        /// BindingList.
        /// </summary>
        void dtGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && dtGrid.Columns[e.ColumnIndex] == colMessageSession)
            {
                MessageSession data = dtGrid.Rows[e.RowIndex].DataBoundItem as MessageSession;
                if (data != null)
                {
                    LoadMessageBoxData(data);
                }
            }
        }

        /// <summary>
        /// Makes data the current session and rebuilds the title, transcript, member tree and input
        /// box. A null data shows the placeholder title with empty views. When called off the UI
        /// thread the work goes through Invoke, which waits until the UI thread has run it, so on
        /// return currMessageSession already refers to data.
        /// </summary>
        void LoadMessageBoxData(MessageSession data, bool mustUpdate = false)
        {
            // currMessageSession is compared by reference. Clicking the open session again does
            // nothing unless mustUpdate is set.
            if (currMessageSession == data && !mustUpdate)
            {
                return;
            }
            GJAction action = () =>
                {
                    currMessageSession = data;
                    // The null case uses the same placeholder title the designer sets on
                    // lbMessageTitle.
                    lbMessageTitle.Text = data == null ? "暂无聊天会话" : "当前聊天对象 " + data.SessionName;
                    rtxtMessage.Text = "";
                    treeViewMember.Nodes.Clear();
                    List<int> userids = new List<int>();
                    if (data != null)
                    {
                        StringBuilder builder = new StringBuilder();
                        // Messages are written from the last element to the first, each as "name
                        // time", then the text and a blank line.
                        for (int i = data.Messages.Count - 1; i > -1; i--)
                        {
                            if (!userids.Contains(data.Messages[i].SenderID))
                            {
                                TreeNode node = new TreeNode();
                                node.Text = data.Messages[i].DisplayName;
                                node.Tag = data.Messages[i];
                                userids.Add(data.Messages[i].SenderID);
                            }
                            // Each entry is the display name, two spaces, CreateTime in the
                            // current culture's default format and CRLF, then the text and a blank
                            // line. For example, name A at time T with text "hi" gives "A  T\r\n"
                            // followed by "hi\r\n\r\n".
                            builder.Append(data.Messages[i].DisplayName).Append("  ").Append(data.Messages[i].CreateTime.ToString()).Append("\r\n");
                            builder.Append(data.Messages[i].Message).Append("\r\n\r\n");
                        }
                        // Member nodes follow the stored UserRefs order. The transcript is built
                        // only from Messages, so the tree can list members who have not written
                        // anything.
                        foreach (MessageSessionUserRef userRef in data.UserRefs)
                        {
                            TreeNode node = new TreeNode();
                            node.Text = userRef.DisplayName;
                            node.Tag = userRef;
                            treeViewMember.Nodes.Add(node);
                        }
                        rtxtMessage.Text = builder.ToString();
                        rtxtMessage.Focus();
                        // Puts the caret at the end and scrolls there, so the transcript opens on
                        // its final entry. Focus then returns to the input box.
                        rtxtMessage.Select(rtxtMessage.TextLength, 0);
                        rtxtMessage.ScrollToCaret();
                        rtxtMyMessage.Focus();
                        // This is the only place the input box is cleared, so a sent text
                        // disappears only when the reload re-renders this session.
                        rtxtMyMessage.Text = "";
                    }
                };
            // The same action serves calls from the grid click, which is already on the UI thread,
            // and calls from any other thread.
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Owner-draws each session cell on two lines: the bold name at the left and a time at the
        /// right on top, and a preview of one message below. Rows whose bound item is not a
        /// MessageSession return without Handled, so the grid paints them itself.
        /// </summary>
        void dtGrid_CellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                MessageSession data = dtGrid.Rows[e.RowIndex].DataBoundItem as MessageSession;
                if (data == null)
                {
                    return;
                }
                if (dtGrid.Columns[e.ColumnIndex] == colMessageSession)
                {
                    SizeF size = e.Graphics.MeasureString(data.SessionName, e.CellStyle.Font);
                    // Session name in bold, 20px in from the cell's left edge. The box is sized to
                    // the measured text plus 10×4px padding.
                    Rectangle rect = new Rectangle(e.CellBounds.X + 20, e.CellBounds.Y, 10 + (int)size.Width, 4 + (int)size.Height);
                    // A bold Font is created for every painted cell, and the using block releases
                    // it right after the name is drawn.
                    using (Font bold = new Font(e.CellStyle.Font, FontStyle.Bold))
                    {
                        TextRenderer.DrawText(e.Graphics, data.SessionName, bold, rect, Norlanex.Suit.Controls.ColorHelper.DeepContentColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                    }

                    // This is the session's CreateTime, not the time of its newest message.
                    // ToShortTimeString drops the date, so sessions from different days can show
                    // the same time.
                    string text = data.CreateTime.ToShortTimeString();
                    size = e.Graphics.MeasureString(text, e.CellStyle.Font);
                    // Time of day only, right-aligned with a 3px margin from the cell's right
                    // edge.
                    rect = new Rectangle(e.CellBounds.Right - 3 - (int)size.Width, e.CellBounds.Y, 4 + (int)size.Width, 4 + (int)size.Height);
                    TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, rect, Norlanex.Suit.Controls.ColorHelper.LightGrayContentColor, TextFormatFlags.EndEllipsis |  TextFormatFlags.Right | TextFormatFlags.VerticalCenter);

                    if (data.Messages.Count > 0)
                    {
                        // Second line, 15px below the top, previews Messages[0] as "name : text".
                        // It is skipped for a session with no messages.
                        rect = new Rectangle(e.CellBounds.X + 20, e.CellBounds.Y + 15, e.CellBounds.Width - 20, e.CellBounds.Height - 20);
                        // Messages[0] is the front of the list. After RefreshData inserts a new
                        // block at the front, it is the first detail of that block.
                        TextRenderer.DrawText(e.Graphics, data.Messages[0].DisplayName + " : " + data.Messages[0].Message, e.CellStyle.Font, rect, Norlanex.Suit.Controls.ColorHelper.LightGrayContentColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                    }

                    // Marks the paint as done so the grid does not also draw its own content for
                    // this column.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Requests sessions from the service with IM_GetCPMessages, sending GetMaxReadIds as the
        /// payload, and hands the result to RefreshData on the UI thread. isQ true is the quiet
        /// mode that send, remove and new-session use. false shows a progress dialog, as the
        /// constructor, VisibleChanged and the refresh menu do.
        /// </summary>
        public void LoadData(bool isQ = true)
        {
            if (isLoading)
            {
                return;
            }
            // Stays null for quiet loads (isQ true). Only a non-quiet load shows the progress
            // dialog and has to close it.
            GJAction closeAction = null;
            if (!isQ)
            {
                closeAction = CommonHelper.ShowProcessDialog("加载数据中...", false);
            }
            // A new object on every call. The handler compares it by reference, so it acts as a
            // unique token for this one request.
            object state = new object();
            // Declared before it is assigned so that the lambda can refer to itself when it
            // unsubscribes.
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                // Every request shares the proxy's single CustomServiceRequestCompleted event. The
                // per-call state object is how this handler ignores completions of other requests.
                if (e1.State != state)
                {
                    return;
                }
                // Cleared before any result check, so a failed or ignored response still allows
                // the next LoadData to run.
                isLoading = false;

                GJAction showContent = () =>
                {
                    if (!rtxtMessage.Visible)
                    {
                        rtxtMessage.Visible = true;
                    }
                    if (!panelHallMember.Visible)
                    {
                        panelHallMember.Visible = true;
                    }
                };
                // rtxtMessage and panelHallMember start hidden in the designer. They are shown
                // after the first response, whatever its outcome.
                CommonHelper.BeginInvoke(panelHallMember, showContent, true);

                // The handler unsubscribes itself. Each call adds a fresh handler, and one left
                // attached would keep reacting to later completions.
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                // The progress dialog is closed before the result checks. A failed or ignored
                // response therefore closes it too.
                if (closeAction != null)
                {
                    CommonHelper.BeginInvoke(closeAction, true);
                }
                // When CheckIgnoreResult is true, or CheckHttpResult is false, nothing is merged,
                // and the cached list, the file and the grid stay as they were.
                if (CommonHelper.CheckIgnoreResult(e1))
                {
                    return;
                }
                if (CommonHelper.CheckHttpResult(e1))
                {
                    GJAction refresh = () =>
                    {
                        // RefreshData consumes this deserialized list. Matched sessions are
                        // removed from it, and the rest move into allmessageSessions before it is
                        // cleared.
                        List<MessageSession> messageSessions = e1.GetResult<List<MessageSession>>();
                        RefreshData(messageSessions);
                    };
                    CommonHelper.BeginInvoke(refresh, true);
                }
            };
            // Subscribed before the request starts, so a completion that arrives quickly still
            // finds the handler attached.
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            isLoading = true;


            // Taken from the local cache, so the payload carries the last DetailID held for each
            // session. With an empty cache, or sessions without messages, it is "".
            string maxReadIds = GetMaxReadIds();

            // The call returns at once. The control stays usable while isLoading blocks further
            // loads until the handler runs.
            ClientService.Proxy.CustomServiceAsync<string>("IM_GetCPMessages", "", state, null, maxReadIds, false);
        }

        /// <summary>
        /// Builds the sync payload by walking allmessageSessions in list order. It needs LoadCache
        /// to have created the list first.
        /// </summary>
        string GetMaxReadIds()
        {
            List<string> sessionIds = new List<string>();
            List<string> maxIds = new List<string>();
            for (int i = 0; i < allmessageSessions.Count; i++)
            {
                if (allmessageSessions[i].Messages.Count > 0)
                {
                    sessionIds.Add(allmessageSessions[i].SessionID.ToString());
                    // The DetailID of the last element in Messages is the value reported to the
                    // service. RefreshData compares against the same element, so both places must
                    // keep that ordering rule.
                    maxIds.Add(allmessageSessions[i].Messages[allmessageSessions[i].Messages.Count - 1].DetailID.ToString());
                }
            }
            if (sessionIds.Count > 0)
            {
                // Session IDs and their IDs go in two comma lists joined by "[JH]", aligned by
                // position. For example, sessions 3 and 7 with last DetailIDs 40 and 12 give
                // "3,7[JH]40,12". Sessions without messages are left out. When no session has
                // messages the result is "".
                return string.Join(",", sessionIds.ToArray()) + "[JH]" + string.Join(",", maxIds.ToArray());
            }
            return "";
        }

        /// <summary>
        /// Merges a service result into allmessageSessions, saves the cache and rebinds the grid.
        /// Sessions are matched by SessionID with a nested scan. Each detail that passes the
        /// DetailID filter also triggers a scan of the cached messages, so the cost grows with
        /// incoming times cached sessions plus messages.
        /// </summary>
        void RefreshData(List<MessageSession> messageSessions)
        {
            // SessionIDs that gained messages or were newly added. An ID appears once for each
            // detail inserted into it, so it can occur several times.
            List<int> needUpdates = new List<int>();
            // Set only on the path without a merge, where it forces the current transcript to be
            // redrawn.
            bool isNeedUpdate = false;
            // When the caller passes the cached list itself (as the session-removal handler does),
            // there is nothing to merge; the grid is simply rebound and the current view
            // re-rendered.
            if (messageSessions != allmessageSessions)
            {
                for (int i = 0; i < messageSessions.Count; i++)
                {
                    for (int j = 0; j < allmessageSessions.Count; j++)
                    {
                        if (allmessageSessions[j].SessionID == messageSessions[i].SessionID)
                        {
                            // 0 when the cached session has no messages, so every incoming detail
                            // with a positive DetailID is accepted.
                            int currMessageDetailId = 0;
                            // Example: cached DetailIDs in order 5 then 9 give 9. Incoming details
                            // 7, 10 and 11 then yield only 10 and 11, and 7 is skipped.
                            if (allmessageSessions[j].Messages.Count > 0)
                            {
                                currMessageDetailId = allmessageSessions[j].Messages[allmessageSessions[j].Messages.Count - 1].DetailID;
                            }
                            for (int k = messageSessions[i].Messages.Count - 1; k > -1; k--)
                            {
                                MessageDetail detail = messageSessions[i].Messages[k];
                                // Only details above the cached session's last DetailID are taken,
                                // and a DetailID already present is never added twice. So repeated
                                // polls that return the same messages leave the list unchanged.
                                if (detail.DetailID > currMessageDetailId)
                                {
                                    bool isContains = false;
                                    foreach (MessageDetail cachedDetail in allmessageSessions[j].Messages)
                                    {
                                        if (cachedDetail.DetailID == detail.DetailID)
                                        {
                                            isContains = true;
                                            break;
                                        }
                                    }
                                    if (!isContains)
                                    {
                                        // The server list is walked from its end and each detail
                                        // is inserted at index 0. This keeps the incoming block in
                                        // the service's order, ahead of the cached messages. For
                                        // example, incoming [a,b,c] on cached [x] gives [a,b,c,x].
                                        allmessageSessions[j].Messages.Insert(0, detail);
                                        needUpdates.Add(allmessageSessions[j].SessionID);
                                    }
                                }
                            }
                            // A matched incoming session is dropped from the incoming list, and i
                            // is stepped back so the next entry is not skipped. Whatever is left
                            // after this loop is a session not yet cached, and it is appended
                            // whole. Only Messages are merged into a cached session; its name,
                            // times and UserRefs keep their cached values.
                            messageSessions.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
                // Sessions left over were not in the cache. They are appended in service order, so
                // they appear after all cached sessions in the grid.
                for (int i = 0; i < messageSessions.Count; i++)
                {
                    allmessageSessions.Add(messageSessions[i]);
                    needUpdates.Add(messageSessions[i].SessionID);
                }
                // This empties the caller's list, which is the service result deserialized in
                // LoadData.
                messageSessions.Clear();
            }
            else
            {
                isNeedUpdate = true;
            }
            // Runs on every refresh, even when nothing was merged, so the file always matches the
            // in-memory list.
            SaveCache();

            // dtGrid.DataSource is either null or the BindingList built below, never
            // allmessageSessions itself. This last test therefore holds on every call, and the
            // grid is rebound after each refresh even when nothing was merged.
            if (isNeedUpdate || needUpdates.Count > 0 || dtGrid.DataSource != allmessageSessions)
            {
                // When RefreshData runs off the UI thread, Invoke waits until the rebind has
                // finished before RefreshData returns.
                GJAction rebind = () =>
                {
                    // The grid is bound to a fresh BindingList copy, never to allmessageSessions
                    // directly. Clearing DataSource first forces the rows to rebuild even when the
                    // list contents look the same.
                    dtGrid.DataSource = null;
                    BindingList<MessageSession> lists = new BindingList<MessageSession>();
                    foreach (MessageSession data in allmessageSessions)
                    {
                        lists.Add(data);
                    }
                    dtGrid.DataSource = lists;
                    if (currMessageSession != null)
                    {
                        foreach (MessageSession data in allmessageSessions)
                        {
                            if (data.SessionID == currMessageSession.SessionID)
                            {
                                // The selection is kept by SessionID, not by reference, because
                                // the rebound rows are new list entries. The transcript is redrawn
                                // only if this session gained messages or a rebind was forced.
                                LoadMessageBoxData(data, needUpdates.Contains(data.SessionID) || isNeedUpdate);
                                return;
                            }
                        }
                    }
                    if (allmessageSessions != null && allmessageSessions.Count > 0)
                    {
                        // No session was selected, or it is gone (e.g. after removal), so the
                        // first session becomes current.
                        LoadMessageBoxData(allmessageSessions[0], needUpdates.Contains(allmessageSessions[0].SessionID) || isNeedUpdate);
                    }
                    else
                    {
                        // With no sessions left, the views are emptied and the title goes back to
                        // the designer's placeholder. currMessageSession is not touched here.
                        rtxtMessage.Text = "";
                        lbMessageTitle.Text = "暂无聊天会话";
                        treeViewMember.Nodes.Clear();
                    }
                };
                if (dtGrid.InvokeRequired)
                {
                    dtGrid.Invoke(rebind);
                }
                else
                {
                    rebind();
                }
            }
        }

        /// <summary>
        /// Serializes allmessageSessions to the cache file as one item per session. Each session's
        /// Messages and UserRefs are embedded as XML strings made by GetCacheStringForSave.
        /// Messages are written in their in-memory order, and LoadCache restores that order.
        /// </summary>
        void SaveCache()
        {
            try
            {
                // With no sessions left the file is deleted rather than written empty, so
                // LoadCache later starts from an empty list.
                if (allmessageSessions.Count == 0)
                {
                    FileHelper.DeleteFile(CacheDataFilePath);
                    return;
                }
                // Each item below is created from this Properties list, so every key assigned to
                // item_Session appears here. That includes Messages and UserRefs, which are filled
                // only after the nested lists are built.
                DynamicItemList dilist_Sessions = new DynamicItemList();
                dilist_Sessions.DataItemPath = "/Name";
                dilist_Sessions.Name = "name";
                dilist_Sessions.PrimaryKeys.Add("sessionid");
                dilist_Sessions.Properties.Add("sessionid");
                dilist_Sessions.Properties.Add("displayindex");
                dilist_Sessions.Properties.Add("createuserid");
                dilist_Sessions.Properties.Add("lotterytypeid");
                dilist_Sessions.Properties.Add("messagesessiontype");
                dilist_Sessions.Properties.Add("sessionname");
                dilist_Sessions.Properties.Add("updatetime");
                dilist_Sessions.Properties.Add("updateuserid");
                dilist_Sessions.Properties.Add("createtime");
                dilist_Sessions.Properties.Add("Messages");
                dilist_Sessions.Properties.Add("UserRefs");

                foreach (MessageSession session in allmessageSessions)
                {
                    DynamicItem item_Session = new DynamicItem(dilist_Sessions.Properties);
                    item_Session.Name = "name";
                    item_Session["sessionid"] = session.SessionID;
                    item_Session["displayindex"] = session.DisplayIndex;
                    item_Session["createuserid"] = session.CreateUserID;
                    item_Session["lotterytypeid"] = session.LotteryTypeID;
                    item_Session["messagesessiontype"] = session.MessageSessionType;
                    item_Session["sessionname"] = session.SessionName;
                    item_Session["updatetime"] = session.UpdateTime;
                    item_Session["updateuserid"] = session.UpdateUserID;
                    item_Session["createtime"] = session.CreateTime;
                    // The item is added before its Messages and UserRefs are set. The XML is
                    // produced only at the end from the finished items, so the later assignments
                    // are still written.
                    dilist_Sessions.Add(item_Session);

                    // A new list for each session, so each session's messages serialize on their
                    // own with detailid as the key within that session.
                    DynamicItemList dilist_Messages = new DynamicItemList();
                    dilist_Messages.DataItemPath = "/Name";
                    dilist_Messages.Name = "name";
                    dilist_Messages.PrimaryKeys.Add("detailid");
                    dilist_Messages.Properties.Add("sessionid");
                    dilist_Messages.Properties.Add("displayindex");
                    dilist_Messages.Properties.Add("createuserid");
                    dilist_Messages.Properties.Add("lotterytypeid");
                    dilist_Messages.Properties.Add("displayname");
                    dilist_Messages.Properties.Add("updateuserid");
                    dilist_Messages.Properties.Add("createtime");
                    dilist_Messages.Properties.Add("detailid");
                    dilist_Messages.Properties.Add("senderid");
                    dilist_Messages.Properties.Add("messagestate");
                    dilist_Messages.Properties.Add("message");
                    foreach (MessageDetail detail in session.Messages)
                    {
                        DynamicItem item_Message = new DynamicItem(dilist_Messages.Properties);
                        item_Message.Name = "name";
                        item_Message["sessionid"] = detail.SessionID;
                        item_Message["displayindex"] = detail.DisplayIndex;
                        item_Message["createuserid"] = detail.CreateUserID;
                        item_Message["lotterytypeid"] = detail.LotteryTypeID;
                        item_Message["displayname"] = detail.DisplayName;
                        item_Message["updateuserid"] = detail.UpdateUserID;
                        item_Message["createtime"] = detail.CreateTime;
                        item_Message["detailid"] = detail.DetailID;
                        item_Message["senderid"] = detail.SenderID;
                        item_Message["messagestate"] = detail.MessageState;
                        item_Message["message"] = detail.Message;
                        dilist_Messages.Add(item_Message);
                    }
                    // Each session's messages and user refs are stored as nested XML strings
                    // inside the session item. An empty list is stored as "".
                    item_Session["Messages"] = dilist_Messages.Count == 0 ? "" : FileHelper.GetCacheStringForSave(dilist_Messages.CreateXmlElement());

                    // User refs are serialized the same way as messages, keyed by refid, and
                    // embedded as a second nested string in the same session item.
                    DynamicItemList dilist_UserRefs = new DynamicItemList();
                    dilist_UserRefs.DataItemPath = "/Name";
                    dilist_UserRefs.Name = "name";
                    dilist_UserRefs.PrimaryKeys.Add("refid");
                    dilist_UserRefs.Properties.Add("refid");
                    dilist_UserRefs.Properties.Add("sessionid");
                    dilist_UserRefs.Properties.Add("displayindex");
                    dilist_UserRefs.Properties.Add("createuserid");
                    dilist_UserRefs.Properties.Add("lotterytypeid");
                    dilist_UserRefs.Properties.Add("displayname");
                    dilist_UserRefs.Properties.Add("isdelete");
                    dilist_UserRefs.Properties.Add("createtime");
                    dilist_UserRefs.Properties.Add("senderid");
                    dilist_UserRefs.Properties.Add("maxreaddetailid");
                    dilist_UserRefs.Properties.Add("userstate");
                    foreach (MessageSessionUserRef userRef in session.UserRefs)
                    {
                        DynamicItem item_UserRef = new DynamicItem(dilist_UserRefs.Properties);
                        item_UserRef.Name = "name";
                        item_UserRef["refid"] = userRef.RefID;
                        item_UserRef["sessionid"] = userRef.SessionID;
                        item_UserRef["displayindex"] = userRef.DisplayIndex;
                        item_UserRef["createuserid"] = userRef.CreateUserID;
                        item_UserRef["lotterytypeid"] = userRef.LotteryTypeID;
                        item_UserRef["displayname"] = userRef.DisplayName;
                        item_UserRef["isdelete"] = userRef.IsDelete;
                        item_UserRef["createtime"] = userRef.CreateTime;
                        item_UserRef["senderid"] = userRef.SenderID;
                        item_UserRef["maxreaddetailid"] = userRef.MaxReadDetailID;
                        item_UserRef["userstate"] = userRef.UserState;
                        dilist_UserRefs.Add(item_UserRef);
                    }
                    item_Session["UserRefs"] = dilist_UserRefs.Count == 0 ? "" : FileHelper.GetCacheStringForSave(dilist_UserRefs.CreateXmlElement());
                }

                // The whole file is written in one call after every session item is complete. An
                // exception before this point means no new file is written, and the catch deletes
                // the existing one.
                FileHelper.SaveXmlElementFileToCache(dilist_Sessions.CreateXmlElement(), CacheDataFilePath);
            }
            catch
            {
                // Any failure while saving discards the file. The in-memory list is kept.
                FileHelper.DeleteFile(CacheDataFilePath);
            }
        }

        /// <summary>
        /// Opens the new-session dialog for users who pass the checks below. The checks read
        /// UserType and IsExpire from JiHuaApp.Cache. A UserType other than the three named values
        /// passes the first two checks.
        /// </summary>
        void tsmAdd_Click(object sender, EventArgs e)
        {
            // The checks run in order: members, then trial accounts (Guest, Visitor), then expired
            // service. Each shows its own notice and stops.
            if (JiHuaApp.Cache.UserType == "Member")
            {
                CommonHelper.ShowNotP("对不起,该功能未向会员开放！", false);
                return;
            }
            if (JiHuaApp.Cache.UserType == "Guest" || JiHuaApp.Cache.UserType == "Visitor")
            {
                CommonHelper.ShowNotP("对不起,您使用的是体验账户,此功能仅对正式代理开放!", false);
                return;
            }
            if (JiHuaApp.Cache.UserInfo.IsExpire)
            {
                CommonHelper.ShowNotP("您的服务已过期,无权使用此功能！", false);
                return;
            }
            using (FormMessageSend form = new FormMessageSend())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // A quiet reload after the dialog reports OK, so new sessions appear without a
                    // progress dialog.
                    LoadData();
                }
            }
        }

        
        /// <summary>
        /// Manual refresh with a progress dialog. It is ignored while a load is already running.
        /// </summary>
        void tmsRefrsh_Click(object sender, EventArgs e)
        {
            LoadData(false);
        }

        /// <summary>
        /// Sends the input text to the open session through IM_SendMessage. The transcript never
        /// shows the text locally. It appears only after the reload that follows a successful send.
        /// </summary>
        void btnSend_Click(object sender, EventArgs e)
        {
            if (currMessageSession == null)
            {
                CommonHelper.SetUnCheckMessage(lbRemind, "请选择聊天对象");
                return;
            }
            // The text must pass CheckLength against 500 before anything is sent.
            if (!CommonHelper.CheckLength("留言内容", rtxtMyMessage.Text, 500, lbRemind, true))
            {
                return;
            }

            // As in LoadData, this state object ties the shared completion event to this one send.
            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;

            handler = (sender1, e1) =>
            {
                if (e1.State != state)
                {
                    return;
                }

                // Unsubscribed before the result check. A failed send also detaches the handler,
                // and rtxtMyMessage keeps its text for another try.
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;

                // If a load is still running when the send completes, isLoading turns the reload
                // below into a no-op.
                if (CommonHelper.CheckHttpResult(e1))
                {
                    // A quiet reload with no progress dialog. It brings back the sent message and,
                    // through the mustUpdate path, redraws and clears the input box.
                    LoadData();
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;

            MessageDetail detail = new MessageDetail();
            detail.SessionID = currMessageSession.SessionID;
            detail.SenderID = JiHuaApp.Cache.UserID;
            // Only the session, sender and text are sent. The remaining fields of the detail are
            // left for the service to fill.
            detail.Message = rtxtMyMessage.Text;

            ClientService.Proxy.CustomServiceAsync<MessageDetail>("IM_SendMessage", detail, state, null, null, false);

        }

        /// <summary>
        /// Asks the service to remove the open session, sending its SessionID as a string. On
        /// success it drops the session locally and reloads.
        /// </summary>
        void tsmRemove_Click(object sender, EventArgs e)
        {
            if (currMessageSession == null)
            {
                CommonHelper.ShowRemindMessage("请选择您要删除的会话！", 2000);
                return;
            }

            object state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = (sender1, e1) =>
            {
                if (e1.State != state)
                {
                    return;
                }

                ClientService.Proxy.CustomServiceRequestCompleted -= handler;

                if (CommonHelper.CheckHttpResult(e1))
                {
                    // The session is removed locally and the selection cleared before the cached
                    // list itself goes to RefreshData. That rebinds and picks the first remaining
                    // session without waiting for the service.
                    if (allmessageSessions.Contains(currMessageSession))
                    {
                        allmessageSessions.Remove(currMessageSession);
                        currMessageSession = null;
                        RefreshData(allmessageSessions);
                    }
                    // Reloads afterwards so any change from the service is merged in.
                    LoadData();
                }
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;

            ClientService.Proxy.CustomServiceAsync<string>("IM_RemoveMessageSession", currMessageSession.SessionID.ToString(), state, null, null, false);
        }

        void UCMessageBox_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer's components container, then lets the base class dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The session grid sits on the left, the transcript, input box and send
        /// button in the middle, and the member panel on the right. The menu strip above the grid
        /// carries the new, remove and refresh items wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCMessageBox));
            this.lbRemind = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbMemberTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallMember = new Norlanex.Suit.Controls.PanelEx();
            this.treeViewMember = new Norlanex.Suit.Controls.TreeViewEx();
            this.btnSend = new Norlanex.Suit.Controls.ButtonEx();
            this.labelEx1 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.rtxtMyMessage = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.lbMessageTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.rtxtMessage = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsRefrsh = new System.Windows.Forms.ToolStripMenuItem();
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.colMessageSession = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pageControl = new Norlanex.Suit.Controls.PageControlEx();
            this.operateButton = new Norlanex.Suit.Controls.OperateButtonEx();
            this.operateButtonEx1 = new Norlanex.Suit.Controls.OperateButtonEx();
            this.ucStageSearchBar1 = new Norlanex.JiHua.Common.UcStageSearchBar();
            this.panelHallMember.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lbRemind
            // 
            this.lbRemind.AutoSize = true;
            this.lbRemind.FixedSize = false;
            this.lbRemind.IsPaintingByControl = true;
            this.lbRemind.LineDistance = 5;
            this.lbRemind.Location = new System.Drawing.Point(220, 498);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(0, 12);
            this.lbRemind.TabIndex = 62;
            // 
            // lbMemberTitle
            // 
            this.lbMemberTitle.AutoSize = true;
            this.lbMemberTitle.FixedSize = false;
            this.lbMemberTitle.IsPaintingByControl = true;
            this.lbMemberTitle.LineDistance = 5;
            this.lbMemberTitle.Location = new System.Drawing.Point(765, 35);
            this.lbMemberTitle.Name = "lbMemberTitle";
            this.lbMemberTitle.Size = new System.Drawing.Size(65, 12);
            this.lbMemberTitle.TabIndex = 61;
            this.lbMemberTitle.Text = "会话成员：";
            // 
            // panelHallMember
            // 
            this.panelHallMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelHallMember.AutoScroll = true;
            this.panelHallMember.BackColor = System.Drawing.Color.Transparent;
            this.panelHallMember.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelHallMember.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelHallMember.BorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelHallMember.Controls.Add(this.treeViewMember);
            this.panelHallMember.FixedWidth = 0;
            this.panelHallMember.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelHallMember.IsHasFixedWidth = false;
            this.panelHallMember.IsPaintByControl = false;
            this.panelHallMember.IsVertical = true;
            this.panelHallMember.Location = new System.Drawing.Point(763, 54);
            this.panelHallMember.Name = "panelHallMember";
            this.panelHallMember.Radius = 0;
            this.panelHallMember.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallMember.Size = new System.Drawing.Size(179, 462);
            this.panelHallMember.TabIndex = 60;
            this.panelHallMember.Visible = false;
            // 
            // treeViewMember
            // 
            this.treeViewMember.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.treeViewMember.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeViewMember.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMember.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeViewMember.HotTracking = true;
            this.treeViewMember.ItemHeight = 25;
            this.treeViewMember.Location = new System.Drawing.Point(0, 0);
            this.treeViewMember.Name = "treeViewMember";
            this.treeViewMember.Size = new System.Drawing.Size(179, 462);
            this.treeViewMember.TabIndex = 1;
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSend.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnSend.ImageHeight = 0;
            this.btnSend.ImageOffSet = 10;
            this.btnSend.IsListBoxItemAutoSize = true;
            this.btnSend.IsPaintTextWhenAway = false;
            this.btnSend.Location = new System.Drawing.Point(682, 490);
            this.btnSend.Name = "btnSend";
            this.btnSend.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.Office;
            this.btnSend.Size = new System.Drawing.Size(75, 26);
            this.btnSend.TabIndex = 45;
            this.btnSend.Text = "发送";
            this.btnSend.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // labelEx1
            // 
            this.labelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelEx1.AutoSize = true;
            this.labelEx1.FixedSize = false;
            this.labelEx1.IsPaintingByControl = true;
            this.labelEx1.LineDistance = 5;
            this.labelEx1.Location = new System.Drawing.Point(219, 404);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(65, 12);
            this.labelEx1.TabIndex = 44;
            this.labelEx1.Text = "留言内容：";
            // 
            // rtxtMyMessage
            // 
            this.rtxtMyMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rtxtMyMessage.DetectUrls = false;
            this.rtxtMyMessage.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.rtxtMyMessage.Location = new System.Drawing.Point(218, 420);
            this.rtxtMyMessage.Name = "rtxtMyMessage";
            this.rtxtMyMessage.Size = new System.Drawing.Size(539, 64);
            this.rtxtMyMessage.TabIndex = 43;
            this.rtxtMyMessage.Text = "";
            // 
            // lbMessageTitle
            // 
            this.lbMessageTitle.AutoSize = true;
            this.lbMessageTitle.FixedSize = false;
            this.lbMessageTitle.IsPaintingByControl = true;
            this.lbMessageTitle.LineDistance = 5;
            this.lbMessageTitle.Location = new System.Drawing.Point(216, 35);
            this.lbMessageTitle.Name = "lbMessageTitle";
            this.lbMessageTitle.Size = new System.Drawing.Size(65, 12);
            this.lbMessageTitle.TabIndex = 42;
            this.lbMessageTitle.Text = "暂无聊天会话";
            // 
            // rtxtMessage
            // 
            this.rtxtMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.rtxtMessage.DetectUrls = false;
            this.rtxtMessage.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.rtxtMessage.Location = new System.Drawing.Point(218, 52);
            this.rtxtMessage.Name = "rtxtMessage";
            this.rtxtMessage.ReadOnly = true;
            this.rtxtMessage.Size = new System.Drawing.Size(539, 349);
            this.rtxtMessage.TabIndex = 41;
            this.rtxtMessage.Text = "";
            this.rtxtMessage.Visible = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAdd,
            this.tsmRemove,
            this.tmsRefrsh});
            this.menuStrip.Location = new System.Drawing.Point(0, 4);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(140, 25);
            this.menuStrip.TabIndex = 40;
            this.menuStrip.Text = "menuStrip1";
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(44, 21);
            this.tsmAdd.Text = "新建";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmRemove
            // 
            this.tsmRemove.Name = "tsmRemove";
            this.tsmRemove.Size = new System.Drawing.Size(44, 21);
            this.tsmRemove.Text = "删除";
            this.tsmRemove.Click += new System.EventHandler(this.tsmRemove_Click);
            // 
            // tmsRefrsh
            // 
            this.tmsRefrsh.Name = "tmsRefrsh";
            this.tmsRefrsh.Size = new System.Drawing.Size(44, 21);
            this.tmsRefrsh.Text = "刷新";
            this.tmsRefrsh.Click += new System.EventHandler(this.tmsRefrsh_Click);
            // 
            // dtGrid
            // 
            this.dtGrid.AllowUserToAddRows = false;
            this.dtGrid.AllowUserToDeleteRows = false;
            this.dtGrid.AllowUserToResizeRows = false;
            this.dtGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtGrid.CellBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.dtGrid.ColumnHeadersHeight = 30;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMessageSession});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = false;
            this.dtGrid.Location = new System.Drawing.Point(0, 32);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            this.dtGrid.RowHeadersWidth = 4;
            this.dtGrid.RowTemplate.Height = 50;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(207, 492);
            this.dtGrid.TabIndex = 39;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            // 
            // colMessageSession
            // 
            this.colMessageSession.HeaderText = "聊天会话";
            this.colMessageSession.Name = "colMessageSession";
            this.colMessageSession.ReadOnly = true;
            this.colMessageSession.Width = 200;
            // 
            // pageControl
            // 
            this.pageControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pageControl.BackColor1 = System.Drawing.Color.Transparent;
            this.pageControl.BackColor2 = System.Drawing.Color.Transparent;
            this.pageControl.Location = new System.Drawing.Point(1426, 862);
            this.pageControl.MaxShowPageButtonCount = 10;
            this.pageControl.Name = "pageControl";
            this.pageControl.OnePageCount = 50;
            this.pageControl.PageForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(191)))));
            this.pageControl.RightSpace = 20;
            this.pageControl.Size = new System.Drawing.Size(333, 45);
            this.pageControl.TabIndex = 12;
            // 
            // operateButton
            // 
            this.operateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.operateButton.BackColor = System.Drawing.Color.Transparent;
            this.operateButton.BackgroundColor1 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundColor2 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundColor3 = System.Drawing.Color.Empty;
            this.operateButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("operateButton.BackgroundImage")));
            this.operateButton.BorderColor = System.Drawing.Color.Empty;
            this.operateButton.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.operateButton.FixedWidth = 0;
            this.operateButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.operateButton.IsHasFixedWidth = false;
            this.operateButton.IsPaintByControl = false;
            this.operateButton.IsVertical = true;
            this.operateButton.Location = new System.Drawing.Point(1426, 39);
            this.operateButton.Name = "operateButton";
            this.operateButton.Radius = 0;
            this.operateButton.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.operateButton.Size = new System.Drawing.Size(313, 45);
            this.operateButton.TabIndex = 11;
            // 
            // operateButtonEx1
            // 
            this.operateButtonEx1.BackColor = System.Drawing.Color.Transparent;
            this.operateButtonEx1.BackgroundColor1 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BackgroundColor2 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BackgroundColor3 = System.Drawing.Color.Empty;
            this.operateButtonEx1.BorderColor = System.Drawing.Color.Empty;
            this.operateButtonEx1.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.operateButtonEx1.FixedWidth = 0;
            this.operateButtonEx1.InnerBorderColor = System.Drawing.Color.Empty;
            this.operateButtonEx1.IsHasFixedWidth = false;
            this.operateButtonEx1.IsPaintByControl = false;
            this.operateButtonEx1.IsVertical = true;
            this.operateButtonEx1.Location = new System.Drawing.Point(0, 0);
            this.operateButtonEx1.Name = "operateButtonEx1";
            this.operateButtonEx1.Radius = 0;
            this.operateButtonEx1.Size = new System.Drawing.Size(200, 45);
            this.operateButtonEx1.TabIndex = 0;
            // 
            // ucStageSearchBar1
            // 
            this.ucStageSearchBar1.BackColor = System.Drawing.Color.Transparent;
            this.ucStageSearchBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucStageSearchBar1.Location = new System.Drawing.Point(0, 0);
            this.ucStageSearchBar1.Name = "ucStageSearchBar1";
            this.ucStageSearchBar1.Parent = null;
            this.ucStageSearchBar1.Size = new System.Drawing.Size(761, 40);
            this.ucStageSearchBar1.TabIndex = 0;
            // 
            // UCMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.lbMemberTitle);
            this.Controls.Add(this.panelHallMember);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.rtxtMyMessage);
            this.Controls.Add(this.lbMessageTitle);
            this.Controls.Add(this.rtxtMessage);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.pageControl);
            this.Controls.Add(this.operateButton);
            this.Name = "UCMessageBox";
            this.Size = new System.Drawing.Size(946, 524);
            this.Load += new System.EventHandler(this.UCMessageBox_Load);
            this.panelHallMember.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container passed to the LabelEx constructors in InitializeComponent and disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Norlanex.Suit.Controls.OperateButtonEx operateButtonEx1;
        private Norlanex.Suit.Controls.OperateButtonEx operateButton;
        private Norlanex.Suit.Controls.PageControlEx pageControl;
        private Norlanex.JiHua.Common.UcStageSearchBar ucStageSearchBar1;
        /// <summary>
        /// Session list. Each RefreshData rebind replaces its DataSource with a new BindingList.
        /// </summary>
        private Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx dtGrid;
        private Norlanex.Suit.Controls.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmAdd;
        private System.Windows.Forms.ToolStripMenuItem tmsRefrsh;
        /// <summary>
        /// Read-only transcript. LoadMessageBoxData rebuilds it whole and scrolls it to the end.
        /// </summary>
        private Norlanex.Suit.Controls.RichTextBoxEx rtxtMessage;
        private Norlanex.Suit.Controls.LabelEx lbMessageTitle;
        /// <summary>
        /// Input box. btnSend_Click sends its text after CheckLength against 500, and
        /// LoadMessageBoxData clears it.
        /// </summary>
        private Norlanex.Suit.Controls.RichTextBoxEx rtxtMyMessage;
        private Norlanex.Suit.Controls.LabelEx labelEx1;
        private Norlanex.Suit.Controls.ButtonEx btnSend;
        private Norlanex.Suit.Controls.LabelEx lbMemberTitle;
        /// <summary>
        /// Holds treeViewMember. It is hidden until the first LoadData response arrives.
        /// </summary>
        private Norlanex.Suit.Controls.PanelEx panelHallMember;
        private Norlanex.Suit.Controls.TreeViewEx treeViewMember;
        /// <summary>
        /// Target for the notices that btnSend_Click shows through SetUnCheckMessage and
        /// CheckLength.
        /// </summary>
        private Norlanex.Suit.Controls.LabelEx lbRemind;
        private System.Windows.Forms.ToolStripMenuItem tsmRemove;
        /// <summary>
        /// The grid's only column. The click and paint handlers act only on cells of this column.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colMessageSession;
    }
}

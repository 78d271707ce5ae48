/*
 * Shows the current user's own plan halls in a tree and opens each selected hall in a tab that
 * hosts a UCPlanHallManagerItem. It also keeps today's publish counts in a per-user XML cache
 * file. On Load, LoadCache restores the counters. Then either LoadData requests the halls from the
 * server, updates the cache and calls RefreshData, or RefreshData rebuilds the tree straight from
 * the cache. For a Host user who has not expired, RefreshData also starts or stops the 5- and
 * 10-minute thread-pool timers that call AutoPublish. AutoPublish and the static PublishByMyself
 * build plan text through UCPlanHallManagerItem.ComputePlan for halls that have checked refs and
 * raise the static MyselfPublishCompleted event, while RecordPublish updates the counters under a
 * static lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.Theme;
using Norlanex.Suit.Core;
using NorlaNex.Suit.IM.Core.Organization;
using Norlanex.Suit.Resources;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Helpers;
using System.Xml;
using Norlanex.JiHua.Common.ClientService;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// Left-hand tree of the current user's plan halls, with one tab per opened hall. It also keeps
    /// today's publish counters and runs the two auto-publish timers.
    /// </summary>
    public class UCPlanHallManager:UserControl
    {
        /// <summary>
        /// 计划厅树形控件中使用的系统状态图片key
        /// </summary>
        public const string SystemStateImageKey = "SystemStateImageKey";

        /// <summary>
        /// Holds the hall of the last clicked tree node. RefreshData swaps it for the freshly
        /// loaded instance with the same ID and sets it to null when the tree is empty, and delete
        /// and modify act on whatever it holds.
        /// </summary>
        private PlanChannelHall CurrentHall = null;

        private string nextUnOpenStageNumber = string.Empty;

        /// <summary>
        /// Created in the constructor around tabControl and added immediately, before any tab page
        /// exists.
        /// </summary>
        private ExtTabControlExpesion tbExpesion;

        /// <summary>
        /// Only the lock branch and the expiry branch in RefreshData clear this. A normal Host
        /// refresh leaves it true.
        /// </summary>
        private bool isFirstLoad = true;

        /// <summary>
        /// Set by StartFive and cleared by StopFive, so it tracks whether fiveMinuteTimer is live.
        /// </summary>
        private bool isFiveMinuteOpen = false;

        /// <summary>
        /// Set by StartTen and cleared by StopTen, so it tracks whether tenMinuteTimer is live.
        /// </summary>
        private bool isTenMinuteOpen = false;

        /// <summary>
        /// Created in StartFive and disposed and nulled in StopFive, which Dispose also calls.
        /// </summary>
        private System.Threading.Timer fiveMinuteTimer;

        /// <summary>
        /// Created in StartTen and disposed and nulled in StopTen, which Dispose also calls.
        /// </summary>
        private System.Threading.Timer tenMinuteTimer;

        /// <summary>
        /// 总发布次数
        /// </summary>
        private int sumPublishCount = 0;

        /// <summary>
        /// 自动发布次数
        /// </summary>
        private int autoPublishCount = 0;

        /// <summary>
        /// 手动发布次数
        /// </summary>
        private int manualPublishCount = 0;


        /// <summary>
        /// Static, so recording is serialised across every instance, not only within one panel.
        /// </summary>
        private static readonly object recordLock = new object();

        /// <summary>
        /// 计划发布完毕后
        /// </summary>
        public static event EventHandler<PublishEventArgs> MyselfPublishCompleted;

        /// <summary>
        /// Order matters here: the designer controls must exist before they are wrapped, resized or
        /// wired. The Load handler is added last, so data loading waits until the control is first
        /// shown.
        /// </summary>
        public UCPlanHallManager()
        {
            // Creates every child control that the lines below and the rest of the class use.
            InitializeComponent();
            tbExpesion = new ExtTabControlExpesion(tabControl, 120, 80);
            tbExpesion.Add();
            // Replaces the designer's 17x17 close box and zero offset with a 20x20 box inset by 2
            // pixels.
            tabControl.CloseBoxSize = new Size(20, 20);
            tabControl.RightColseBoxOffset = new Size(2, 2);
            // The closing handler can ask whether to save an edited hall before its tab goes away.
            tabControl.TabPageClosing += new TabPageClosingEventHandler(tabControl_TabPageClosing);
            // Only Agent users get the add/modify/delete menu. For everyone else the menu is
            // hidden and the tree is stretched up into the space it leaves.
            if (JiHuaApp.Cache.UserType == EnumUserType.Agent)
            {
                // The double-click handler is wired for Agent users only.
                treeViewHallList.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(OnNodeMouseDoubleClick);
            }
            else
            {
                // Moving the top up by the menu height and growing the height by the same amount
                // keeps the bottom edge fixed. For example, top 33 and height 453 with a 25-pixel
                // menu become top 8 and height 478.
                treeViewHallList.Top = treeViewHallList.Top - menuStrip.Height;
                treeViewHallList.Height = treeViewHallList.Height + menuStrip.Height;
                menuStrip.Visible = false;
            }
            // Registered under SystemStateImageKey so nodes can refer to the icon by that key.
            treeViewHallList.NodeImageList.Add(SystemStateImageKey, ResourceImage16x16.icon_treeViewIsSystem);
            treeViewHallList.TreeViewNodePainting += new EventHandler<TreeViewNodePaintingEventArgs>(OnTreeViewNodePainting);
            panelTreeContainer.BackColor = ControlColorFactory.BackColor;
            // Besides the paint styles, this also wires NodeMouseClick, so clicking a node opens
            // or switches tabs.
            SetStyles();
            BackColor = ControlColorFactory.BackColor;
            // LoadCache and the first data load run in this handler, not in the constructor.
            Load += new EventHandler(UCPlanHallManager_Load);
        }

        /// <summary>
        /// The counters are restored before the tree loads, so the labels show today's figures from
        /// the start.
        /// </summary>
        private void UCPlanHallManager_Load(object sender, EventArgs e)
        {
            // Today's publish counts saved by an earlier run go on from where they were.
            LoadCache();
            // An empty cache triggers a server load with a progress dialog. Otherwise the tree is
            // rebuilt from the cache without a request.
            if (JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0)
                LoadData(false);
            else
                RefreshData();
            // Only user ID 1 sees the robot/manual breakdown. Other users see the total and their
            // mail address in place of the default text.
            if (JiHuaApp.Cache.UserID != 1)
            {
                // These are the robot and manual labels with their captions. Only the total stays
                // visible.
                labelEx4.Visible = false;
                lbAutoPublishCount.Visible = false;
                labelEx3.Visible = false;
                labelEx7.Visible = false;
                lbManualPublishCount.Visible = false;
                labelEx6.Visible = false;
                lbPlanTitleLast.Text = JiHuaApp.Cache.UserInfo.Mail;
            }
        }

        /// <summary>
        /// 缓存的计划发布记录数据文件地址
        /// </summary>
        private string CacheDataFilePath
        {
            get
            {
                // One file per user, service, BID and lottery type. For example, UserName "bob",
                // ServiceId 3, BID 7 and LotteryTypeID 5 give "PlanPublishRecordbob375.xml".
                return Path.Combine(CoreCache.Instance.RootPath, string.Format("PlanPublishRecord{0}.xml", JiHuaApp.Cache.UserName + JiHuaApp.Cache.ServiceId + JiHuaApp.Cache.BID + JiHuaApp.Cache.UserInfo.LotteryTypeID));
            }
        }

        /// <summary>
        /// 缓存发布记录
        /// </summary>
        private void LoadCache()
        {
            // The label writes are inside the try as well, so any failure in this block deletes
            // the cache file.
            try
            {
                // When no element comes back, nothing is restored and the counters keep their
                // current values.
                XmlElement xe = FileHelper.LoadXmlElementFromCacheFile(CacheDataFilePath);
                if (xe != null)
                {
                    DynamicItem item = DynamicItem.GetDynamicItem(xe);
                    // A missing PublishTime yields DateTime.MinValue (year 1), which never matches
                    // today, so the counters stay at zero.
                    DateTime cacheDate = item.GetValue<DateTime>("PublishTime", DateTime.MinValue);
                    // Counters are restored only when the saved PublishTime falls on today's date.
                    // A file from an earlier day leaves them at zero, so the counts restart each
                    // day.
                    if (cacheDate.Year == DateTime.Now.Year)
                    {
                        if (cacheDate.Month == DateTime.Now.Month)
                        {
                            if (cacheDate.Day == DateTime.Now.Day)
                            {
                                // Each key falls back to 0 on its own, so a file that lacks one
                                // count restores the others.
                                sumPublishCount = item.GetValue<int>("SumPublishCount", 0);
                                autoPublishCount = item.GetValue<int>("AutoPublishCount", 0);
                                manualPublishCount = item.GetValue<int>("ManualPublishCount", 0);
                            }
                        }
                    }
                }
                // The labels are written even when nothing was restored, so they always match the
                // fields.
                lbSumPublishCount.Text = sumPublishCount.ToString();
                lbAutoPublishCount.Text = autoPublishCount.ToString();
                lbManualPublishCount.Text = manualPublishCount.ToString();
            }
            catch
            {
                // A file that cannot be read or parsed is removed, so the next load starts from
                // zero instead of failing again.
                FileHelper.DeleteFile(CacheDataFilePath);
            }
        }

        /// <summary>
        /// 记录发布
        /// </summary>
        /// <param name="isManual">手动发布为true 自动为false</param>
        public void RecordPublish(bool isManual)
        {
            // An expired Host records nothing: no counter change, no file write, no label update.
            if (JiHuaApp.Cache.UserType == EnumUserType.Host && JiHuaApp.Cache.UserInfo.IsExpire)
            {
                // Returning here also skips SaveCache, so the file keeps its previous counts.
                return;
            }
            // Auto publishing runs on thread-pool timer threads while manual publishing may run on
            // the UI thread. Increment and save happen as one step under the lock; the labels
            // follow on the UI thread.
            lock (recordLock)
            {
                // Exactly one of the two detail counters changes per call, and the total changes
                // every time. For example, auto 3, manual 2 and sum 5 become 3, 3 and 6 after a
                // manual publish.
                if (isManual)
                {
                    manualPublishCount++;
                }
                else
                {
                    autoPublishCount++;
                }
                sumPublishCount++;
                // The save stays inside the lock so two writes to the cache file never interleave.
                SaveCache();
                // The action reads the fields when it runs, not when it is created. A delayed
                // BeginInvoke can therefore show counts that a later RecordPublish has already
                // raised.
                GJAction action = new GJAction(() =>
                {
                    lbAutoPublishCount.Text = autoPublishCount.ToString();
                    lbSumPublishCount.Text = sumPublishCount.ToString();
                    lbManualPublishCount.Text = manualPublishCount.ToString();
                });
                // Calls from timer threads post the label update to the UI thread without waiting
                // under the lock, which a manual publish on the UI thread may be waiting for.
                if (lbManualPublishCount.InvokeRequired)
                {
                    lbManualPublishCount.BeginInvoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        /// <summary>
        /// 缓存计划发布记录
        /// </summary>
        private void SaveCache()
        {
            // The only caller is RecordPublish, inside recordLock, so the counters cannot change
            // while they are serialised.
            try
            {
                // The key list fixes which values the element carries. LoadCache reads the same
                // four names back.
                DynamicItem item = new DynamicItem(new List<string> { "PublishTime", "SumPublishCount", "AutoPublishCount", "ManualPublishCount" })
                {
                    Name = "CacheRecord"
                };
                // LoadCache compares this timestamp with today to decide whether the counts still
                // apply.
                item["PublishTime"] = DateTime.Now;
                item["SumPublishCount"] = sumPublishCount;
                item["AutoPublishCount"] = autoPublishCount;
                item["ManualPublishCount"] = manualPublishCount;
                // Each save replaces the whole file with the latest totals.
                FileHelper.SaveXmlElementFileToCache(item.CreateXmlElement(), CacheDataFilePath);
            }
            catch
            {
                // When the save fails the file is removed. The in-memory counts stay, and a later
                // successful save rewrites the file.
                FileHelper.DeleteFile(CacheDataFilePath);
            }
        }

        /// <summary>
        /// 按计划厅进行发布
        /// </summary>
        /// <param name="idList">计划厅id</param>
        public static void PublishByMyself(List<int> idList, string planPublishStrategy)
        {
            // Any exception is logged and the event is not raised for this call.
            try
            {
                // With no subscriber nothing is computed, because the results would have no
                // receiver.
                if (MyselfPublishCompleted == null)
                {
                    return;
                }
                List<PlanChannelHallRecord> records = new List<PlanChannelHallRecord>();
                // Only halls with a matching strategy and at least one checked ref come back.
                // idList can narrow this set further.
                List<PlanChannelHall> halls = GetCanAutoPublishHalls(planPublishStrategy);
                // A null or empty idList means every eligible hall for the strategy.
                if (idList == null)
                {
                    idList = new List<int>();
                }
                // isAll is fixed before the loop. Ids appended below do not turn the call into a
                // filtered one.
                bool isAll = idList.Count == 0;
                foreach (PlanChannelHall hall in halls)
                {
                    if (isAll || idList.Contains(hall.PlanChannelHallID))
                    {
                        List<PlanChannelHallRef> refs = new List<PlanChannelHallRef>();
                        foreach (PlanChannelHallRef item in hall.PlanRefs)
                        {
                            if (item.IsCheck == "Y")
                            {
                                refs.Add(item);
                            }
                        }
                        if (refs.Count == 0)
                        {
                            continue;
                        }
                        StringBuilder builder = new StringBuilder();
                        StringBuilder sbJustPlanResult = new StringBuilder();
                        // builder receives the text that becomes RecordContent, with the hall's
                        // LastStageCount passed through.
                        UCPlanHallManagerItem.ComputePlan(hall, refs, builder, sbJustPlanResult, hall.LastStageCount, true, false);
                        // A hall whose computed plan text is empty is skipped. It gets no record,
                        // and in the all-halls case no id either.
                        if (builder.Length == 0)
                        {
                            continue;
                        }
                        // In the all-halls case HallIds ends up listing only the halls that
                        // produced a record. A caller-supplied list is passed back unchanged.
                        if (isAll)
                        {
                            idList.Add(hall.PlanChannelHallID);
                        }
                        // Appends the label, the hall's separator and its remind message in
                        // parentheses. For example, separator "|" and message "ok" end the text
                        // with "发布号码:|(ok)".
                        builder.Append("发布号码:").Append(hall.PlanSeparator).Append("(").Append(hall.PlanRemindMessage).Append(")");
                        // Each record carries the hall's creator and lottery type, and the current
                        // time as CreateTime.
                        records.Add(new PlanChannelHallRecord { CreateTime = DateTime.Now, CreateUserID = hall.CreateUserID, PlanChannelHallID = hall.PlanChannelHallID, LotteryTypeID = hall.LotteryTypeID, RecordContent = builder.ToString() });
                    }
                }
                // The sender is null because this method is static. AutoPublish passes the
                // instance instead.
                MyselfPublishCompleted(null, new PublishEventArgs { IsAll = isAll, HallIds = idList, Records = records });
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed run leaves no trace for subscribers.
                CommonHelper.WriteClientTxtErrLog("计划厅自动发布异常,错误信息如下:", ex);
            }
        }

        /// <summary>
        /// 自动发布
        /// </summary>
        public void AutoPublish(string planPublishStrategy)
        {
            // Runs on a timer thread-pool thread, reading the shared hall cache without going
            // through the UI thread.
            try
            {
                // No subscriber means no work and no event for this tick.
                if (MyselfPublishCompleted == null)
                {
                    return;
                }
                List<PlanChannelHallRecord> records = new List<PlanChannelHallRecord>();
                // The same eligibility filter as PublishByMyself, here for the timer's own
                // strategy.
                List<PlanChannelHall> halls = GetCanAutoPublishHalls(planPublishStrategy);
                List<int> idList = new List<int>();
                foreach (PlanChannelHall hall in halls)
                {
                    List<PlanChannelHallRef> refs = new List<PlanChannelHallRef>();
                    foreach (PlanChannelHallRef item in hall.PlanRefs)
                    {
                        if (item.IsCheck == "Y")
                        {
                            refs.Add(item);
                        }
                    }
                    if (refs.Count == 0)
                    {
                        continue;
                    }
                    StringBuilder builder = new StringBuilder();
                    StringBuilder sbJustPlanResult = new StringBuilder();
                    // Unlike PublishByMyself, a record and an id are added here even when
                    // ComputePlan leaves the builder empty, and no suffix is appended.
                    UCPlanHallManagerItem.ComputePlan(hall, refs, builder, sbJustPlanResult, hall.LastStageCount, true, false);
                    // RecordContent is the raw ComputePlan text for the hall.
                    records.Add(new PlanChannelHallRecord { CreateTime = DateTime.Now, CreateUserID = hall.CreateUserID, PlanChannelHallID = hall.PlanChannelHallID, LotteryTypeID = hall.LotteryTypeID, RecordContent = builder.ToString() });
                    idList.Add(hall.PlanChannelHallID);
                }
                // Always reported as IsAll, because timer publishing covers every eligible hall.
                MyselfPublishCompleted(this, new PublishEventArgs { IsAll = true, HallIds = idList, Records = records });
            }
            catch (Exception ex)
            {
                // Logged only. The timer keeps running and tries again on the next period.
                CommonHelper.WriteClientTxtErrLog("计划厅自动发布异常,错误信息如下:", ex);
            }
        }

        /// <summary>
        /// 获取可用于自动发布的计划厅
        /// </summary>
        /// <param name="planPublishStrategy">发布策略</param>
        public static List<PlanChannelHall> GetCanAutoPublishHalls(string planPublishStrategy)
        {
            // Unlike RefreshData, this does not filter by creator, so any cached hall of the room
            // can qualify. The result keeps the order of MyHalls.
            List<PlanChannelHall> halls = new List<PlanChannelHall>();
            for (int i = 0; i < JiHuaApp.Cache.MyHalls.Count; i++)
            {
                PlanChannelHall hall = JiHuaApp.Cache.MyHalls[i];
                // Any value other than "N" passes, so an unset flag counts as enabled. The strategy must match the caller's string exactly, such
                // as "5" or "10".
                if (hall.IsOpenAutoPublish != "N" && hall.PlanPublishStrategy == planPublishStrategy)//运行开启自动发布 并且满足发布策略的才可以发布
                {
                    // Stops at the first ref with IsCheck "Y". One checked ref is enough to make
                    // the hall eligible.
                    bool hasAutoPlan = false;
                    foreach (PlanChannelHallRef hallRef in hall.PlanRefs)
                    {
                        if (hallRef.IsCheck == "Y")
                        {
                            hasAutoPlan = true;
                            break;
                        }
                    }
                    if (hasAutoPlan)
                    {
                        halls.Add(hall);
                    }
                }
            }
            // A new list each call, so callers may change it without touching the cache.
            return halls;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData(bool isQ = true)
        {
            // Without a room or a positive creator ID there is nothing to request, and the tree
            // keeps its current content.
            if (IM.App.Room == null || IM.App.Room.CreateUserID <= 0)
            {
                // No request is sent and no dialog is shown.
                return;
            }
            // The cached version for the room creator's "MyHalls" is sent with the request. An
            // empty string is sent when none is cached.
            VersionInfo version = JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID, "MyHalls", true);
            // A fresh object used only for its identity, so the handler can recognise its own
            // reply.
            object state = new object();

            // Stays null when isQ is true, and the handler then skips closing a dialog.
            GJAction closeAction = null;
            // The progress dialog is shown only when isQ is false.
            if (!isQ)
            {
                closeAction = CommonHelper.ShowProcessDialog("正在加载计划厅数据,请稍候...", false);
            }
            // Declared before assignment so the lambda can refer to itself when it unsubscribes.
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            ClientService.Proxy.GetRoomPlanHallsRequestCompleted += (handler = (sender1, e1) =>
            {
                // The completion event is shared by every caller of GetRoomPlanHallsAsync. Only
                // the response carrying this call's own state object is handled.
                if (e1.State != state)
                {
                    return;
                }
                // The handler unsubscribes on its first match, so it runs once and does not pile
                // up across reloads.
                ClientService.Proxy.GetRoomPlanHallsRequestCompleted -= handler; //取消加载事件
                if (closeAction != null)
                {
                    // The dialog is closed before the result is checked, so it also closes on
                    // failure.
                    CommonHelper.BeginInvoke(closeAction);
                }
                // The result is checked here to decide whether to post any UI work, and checked
                // again inside the posted action.
                if (CommonHelper.CheckHttpResult(e1, checkInfo: false))
                {
                    GJAction action = new GJAction(() =>
                    {
                        if (!CommonHelper.CheckHttpResult(e1, checkInfo: false))
                        {
                            return;
                        }
                        // The cache is updated first, so the history-plan message and RefreshData
                        // both see the new halls.
                        JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e1.GetResult<List<PlanChannelHall>>(), e1.GetVersion());
                        JiHuaApp.Cache.SendMessage(this, AppModuleEnum.Plan, AppMessType.Plan_RefreshHistoryPlan, "计划生成", AppModuleEnum.Room, null);
                        RefreshData();
                    });
                    CommonHelper.BeginInvoke(action);
                }
            });
            // The request is sent only after the handler is subscribed, so even a fast reply is
            // caught.
            ClientService.Proxy.GetRoomPlanHallsAsync(state, version == null ? "" : version.VersionValue);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // The whole rebuild is posted with BeginInvoke, so RefreshData may be called from any
            // thread.
            GJAction action = new GJAction(() =>
            {
                // The tree is cleared and rebuilt in full from the cache on every refresh.
                treeViewHallList.Nodes.Clear();
                TreeNode selectedNode = null;
                foreach (PlanChannelHall hall in JiHuaApp.Cache.MyHalls)
                {
                    // Only halls created by the current user are listed, even though the cache
                    // holds the room's halls.
                    if (hall.CreateUserID != JiHuaApp.Cache.UserID)
                    {
                        continue;
                    }
                    TreeNode node = new TreeNode();
                    // Shows the name with the ID in brackets, for example "Alpha(12)".
                    node.Text = string.Format("{0}({1})", hall.PlanChannelHallName, hall.PlanChannelHallID);
                    // The hall stored in Tag is what the click handler casts back to open its tab.
                    node.Tag = hall;
                    //初始已打开的thabpage
                    foreach (TabPage tab in tabControl.TabPages)
                    {
                        // Tabs that are already open are re-initialised with the freshly loaded
                        // hall object.
                        if (tab.Controls.Count > 0 && tab.Controls[0] is UCPlanHallManagerItem && ((tab.Controls[0]) as UCPlanHallManagerItem).CurrentHall.PlanChannelHallID == hall.PlanChannelHallID)
                        {
                            (tab.Controls[0] as UCPlanHallManagerItem).Init(hall);
                        }
                    }
                    // The previous selection is kept by ID, and CurrentHall is swapped to the new
                    // instance with that ID.
                    if (CurrentHall != null && CurrentHall.PlanChannelHallID == hall.PlanChannelHallID)
                    {
                        CurrentHall = hall;
                        selectedNode = node;
                    }
                    treeViewHallList.Nodes.Add(node);
                }
                treeViewHallList.ExpandAll();
                if (!treeViewHallList.Visible)
                {
                    // The tree starts hidden in the designer, and the first refresh reveals it.
                    treeViewHallList.Visible = true;
                }
                if (treeViewHallList.Nodes.Count > 0)
                {
                    selectedNode = selectedNode == null ? treeViewHallList.Nodes[0] : selectedNode;
                    // The click is simulated so the selected hall's tab opens or comes to the
                    // front. If the previous hall is gone, the first node is used.
                    treeViewHallList_NodeMouseClick(treeViewHallList, new TreeNodeMouseClickEventArgs(selectedNode, MouseButtons.Left, 1, 0, 0));
                    treeViewHallList.SelectedNode = selectedNode;
                }
                else
                {
                    treeViewHallList.Nodes.Clear();
                    // With no hall selected, delete returns at once and modify shows its reminder.
                    CurrentHall = null;
                    // The empty-list label is created once and reused on later empty refreshes.
                    if (lbEmptyRemind == null)
                    {
                        lbEmptyRemind = new LabelEx();
                        panelContent.Controls.Add(lbEmptyRemind);
                        lbEmptyRemind.Font = new Font(lbEmptyRemind.Font.FontFamily, 16, FontStyle.Bold);
                        lbEmptyRemind.ForeColor = ColorMap.GetInstance(ColorDefine.BackGround_Tome100_Text_Transparent).Value;
                        lbEmptyRemind.Text = "没有计划厅可供当前用户使用";
                        using (Graphics g = this.CreateGraphics())
                        {
                            // Adds 20 pixels of padding to the measured text width. For example,
                            // text measuring 280 gives a width of 300.
                            lbEmptyRemind.Width = 20 + (int)g.MeasureString(lbEmptyRemind.Text, lbEmptyRemind.Font).Width;
                            // The label is centred horizontally and placed 100 px above the
                            // vertical middle. For example, a panel 835 wide and a label 300 wide
                            // give x = 267.
                            lbEmptyRemind.Location = new Point((panelContent.Width - lbEmptyRemind.Width) / 2, panelContent.Height / 2 - 100);
                        }
                    }
                    // The label is shown on each refresh that finds no halls.
                    lbEmptyRemind.Visible = true;
                }
                // isFirstLoad makes the lock notice and the expiry notice appear only once. Later
                // refreshes skip both branches.
                if (isFirstLoad && (JiHuaApp.Cache.UserType == EnumUserType.None || JiHuaApp.Cache.UserType == EnumUserType.Guest))
                {
                    // Shown for local-trial users (None or Guest) on the first refresh only.
                    CommonHelper.ShowNotP("本地试用无法使用功能!");
                    if (lbEmptyRemind == null)
                    {
                        // This branch can create the label without adding it to panelContent.
                        // SetNotPRemind receives it together with this control.
                        lbEmptyRemind = new LabelEx();
                    }
                    CommonHelper.SetNotPRemind(this, lbEmptyRemind, "当前界面已锁定,请使用" + JiHuaApp.Cache.getClientTypeName() + "登录后使用!");
                    // Disabling the whole control also disables the tree, the tabs and the menu
                    // inside it.
                    this.Enabled = false;
                    isFirstLoad = false;
                }
                else if (isFirstLoad && JiHuaApp.Cache.UserInfo.IsExpire)
                {
                    // The expiry branch runs only when the trial branch did not match.
                    this.Enabled = false;
                    CommonHelper.ShowNotP("您的软件已到期,请联系管理员续费!");
                    isFirstLoad = false;
                }
                else if (JiHuaApp.Cache.UserType == EnumUserType.Host && !JiHuaApp.Cache.UserInfo.IsExpire)//进行自动发布的 只能 是普通用户 host用户
                {
                    // Each strategy has its own timer. It runs while at least one hall qualifies
                    // and is stopped when none do, so every refresh re-evaluates both.
                    List<PlanChannelHall> fiveMinuteHalls = GetCanAutoPublishHalls("5");
                    if (fiveMinuteHalls.Count > 0)
                    {
                        // While the timer is already running, this call does nothing.
                        StartFive();
                    }
                    else
                    {
                        StopFive();
                    }
                    List<PlanChannelHall> tenMinuteHalls = GetCanAutoPublishHalls("10");
                    if (tenMinuteHalls.Count > 0)
                    {
                        StartTen();
                    }
                    else
                    {
                        StopTen();
                    }

                }
                // The tree panel starts hidden in the designer, so it appears only once a refresh
                // has run.
                if (!panelTreeContainer.Visible)
                {
                    panelTreeContainer.Visible = true;
                }
            });
            // RefreshData itself returns before the rebuild has happened.
            CommonHelper.BeginInvoke(action);
        }

        /// <summary>
        /// 开启5分钟自动发布
        /// </summary>
        private void StartFive()
        {
            // The flag stops a second timer from being created. Repeated refreshes neither restart
            // the timer nor reset its period.
            if (isFiveMinuteOpen == false)
            {
                // Each timer gets its own state object, and its callback ignores any tick carrying
                // a different one.
                Object state = new object();
                TimerCallback tcb = (timerState) =>
                {
                    if (timerState != state)
                        return;
                    // A tick with a lost session is skipped, but the timer keeps running and tries
                    // again on the next period.
                    if (JiHuaApp.Cache.IsUserLostSession)
                        return;
                    // Raises MyselfPublishCompleted on this pool thread with this instance as the
                    // sender.
                    AutoPublish("5");
                };
                // Due time 0 publishes immediately on start, then every 300 000 ms (5 minutes), on
                // a thread-pool thread.
                fiveMinuteTimer = new System.Threading.Timer(tcb, state, 0, 1000 * 300);
                // Set after the timer exists, so the next StartFive skips creation.
                isFiveMinuteOpen = true;
            }
        }

        /// <summary>
        /// 关闭5分钟自动发布
        /// </summary>
        private void StopFive()
        {
            // The flag is cleared first, so a later StartFive creates a new timer even when none
            // existed.
            isFiveMinuteOpen = false;
            if (fiveMinuteTimer != null)
            {
                // Disposing stops further ticks, but a callback that is already running may still
                // finish.
                fiveMinuteTimer.Dispose();
                fiveMinuteTimer = null;
            }
        }

        /// <summary>
        /// 开启10分钟自动发布
        /// </summary>
        private void StartTen()
        {
            if (isTenMinuteOpen == false)
            {
                // A private state object, matched in the callback the same way as the five-minute
                // timer.
                Object state = new object();
                TimerCallback tcb = (timerState) =>
                {
                    if (timerState != state)
                        return;
                    if (JiHuaApp.Cache.IsUserLostSession)
                        return;
                    // Called with strategy "10", so only halls set to that strategy are published.
                    AutoPublish("10");
                };
                // Due time 0 publishes immediately, then every 600 000 ms (10 minutes).
                tenMinuteTimer = new System.Threading.Timer(tcb, state, 0, 1000 * 600);
                isTenMinuteOpen = true;
            }
        }

        /// <summary>
        /// 关闭10分钟自动发布
        /// </summary>
        private void StopTen()
        {
            // The flag is cleared before the null check, as in StopFive.
            isTenMinuteOpen = false;
            if (tenMinuteTimer != null)
            {
                tenMinuteTimer.Dispose();
                tenMinuteTimer = null;
            }
        }

        private void OnTreeViewNodePainting(object sender, TreeViewNodePaintingEventArgs e)
        {
        }

        private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }

        /// <summary>
        /// Wired only for Agent users in the constructor.
        /// </summary>
        private void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        private void SetStyles()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws the control
            // through an off-screen buffer to reduce flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            this.DoubleBuffered = true;

            // RefreshData calls this same handler directly to simulate a click on the chosen node.
            treeViewHallList.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeViewHallList_NodeMouseClick);
        }

        /// <summary>
        /// 关闭选项卡之前判断
        /// </summary>
        private void tabControl_TabPageClosing(object sender, ClosingTabPageEventArgs e)
        {
            if (e.ClosingTabPage.Controls[0] is UCPlanHallManagerItem)
            {
                // Its hash codes compare the state captured when the hall was loaded with its
                // current edits.
                UCPlanHallManagerItem item = (e.ClosingTabPage.Controls[0]) as UCPlanHallManagerItem;
                // Unsaved edits are detected by comparing hash codes. Answering No discards them,
                // and the tab closes either way.
                if (item.OldEntityHashCode != item.GetNewHashCode())
                {
                    if (MessageBoxHelper.Provider.MessageQuestion(FindForm(), string.Format("计划厅{0}基础资料做了修改，是否保存?", item.CurrentHall.PlanChannelHallName), "注意") == DialogResult.Yes)
                    {
                        // Saves through the static Save with the tab's hall. The tab is closed
                        // afterwards regardless of the outcome.
                        UCPlanHallManagerItem.Save(item.CurrentHall);
                    }
                }
            }
        }

        /// <summary>
        /// 左侧树状菜单点击事件
        /// </summary>
        private void treeViewHallList_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            // Nodes without a PlanChannelHall tag are ignored.
            if (e.Node.Tag is PlanChannelHall)
            {
                // CurrentHall changes even when an open tab is only brought to the front.
                CurrentHall = e.Node.Tag as PlanChannelHall;
                //如果存在则进行切换
                foreach (TabPage tab in tabControl.TabPages)
                {
                    if (tab.Controls.Count > 0 && (tab.Controls[0]) is UCPlanHallManagerItem && (tabControl.TabPages[tabControl.TabPages.IndexOf(tab)].Controls[0]) is UCPlanHallManagerItem)
                    {
                        // Open tabs are matched by hall ID, not by object, so a refreshed instance
                        // still finds its tab.
                        if ((tab.Controls[0] as UCPlanHallManagerItem).CurrentHall.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                        {
                            tabControl.SelectedExtTab = tab;
                            return;
                        }
                    }
                }
                // The tab limit applies only to new tabs. Switching to an already open hall is
                // still allowed at the limit.
                if (tabControl.TabPages.Count >= JiHuaApp.Cache.MaxOpenTabPageCount)
                {
                    CommonHelper.ShowRemindMessage(string.Format("最大只能打开【{0}】个标签页，请先关闭其他标签页！", JiHuaApp.Cache.MaxOpenTabPageCount), 2000);
                    return;
                }
                UCPlanHallManagerItem itemUC = new UCPlanHallManagerItem();
                itemUC.Dock = DockStyle.Fill;
                // Init loads the hall into the new item before it is placed in a tab.
                itemUC.Init(CurrentHall);
                TabPageEx page = new TabPageEx();
                page.Controls.Add(itemUC);
                page.ToolTipText = CurrentHall.PlanChannelHallName;
                page.Text = CurrentHall.PlanChannelHallName;
                // The name is the fixed prefix followed by the hash code of the hall name, and
                // VisibleCloseBoxTabPage is keyed by this name.
                page.Name = "UCPlanHallManagerItem" + CurrentHall.PlanChannelHallName.GetHashCode().ToString();
                tabControl.TabPages.Add(page);
                // Registering the page name makes its close box visible.
                tabControl.VisibleCloseBoxTabPages.Add(new VisibleCloseBoxTabPage(page.Name));
                tabControl.SelectedExtTab = page;
                if (!tabControl.Visible)
                {
                    // The tab control is hidden in the designer until the first tab opens.
                    tabControl.Visible = true;
                }
            }

        }

        /// <summary>
        /// 新增一个计划厅
        /// </summary>
        private void tsmAdd_Click(object sender, EventArgs e)
        {
            // Passing null asks the dialog for a new hall rather than an edit.
            using (FormHallRename frm = new FormHallRename(null))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The default isQ of true reloads without a progress dialog.
                    LoadData();
                }
            }
        }

        /// <summary>
        /// 删除计划厅
        /// </summary>
        private void tmsDelete_Click(object sender, EventArgs e)
        {
            // Delete does nothing when no hall is selected. There is no confirmation prompt.
            if (CurrentHall == null)
            {
                return;
            }
            object state = new object();
            // The progress dialog opens before the request and stays up until the reply arrives.
            GJAction closeAction = CommonHelper.ShowProcessDialog("正在处理请稍候...", false);
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            ClientService.Proxy.CustomServiceRequestCompleted += (handler = (sender1, e1) =>
            {
                if (e1.State != state)
                {
                    return;
                }
                ClientService.Proxy.CustomServiceRequestCompleted -= handler; //取消加载事件
                // The process dialog is closed whatever the result.
                CommonHelper.BeginInvoke(closeAction);
                GJAction action = new GJAction(() =>
                {
                    // On failure, no tab is removed and the tree is not reloaded.
                    if (CommonHelper.CheckHttpResult(e1, checkInfo: false))
                    {
                        for (int i = 0; i < tabControl.TabPages.Count; i++)
                        {
                            TabPage tab = tabControl.TabPages[i];
                            // Compares against CurrentHall as it is when the reply is handled.
                            if (tab.Controls.Count > 0 && (tab.Controls[0]) is UCPlanHallManagerItem && (( tab.Controls[0]) as UCPlanHallManagerItem).CurrentHall.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                            {
                                // Only the first matching tab is removed before the tree reloads
                                // from the server.
                                tabControl.TabPages.Remove(tab);
                                break;
                            }
                        }
                        // The reload drops the deleted hall from the tree and picks a new
                        // selection.
                        LoadData();
                    }
                });
                CommonHelper.BeginInvoke(action);
            });
            // state identifies this request among all CustomServiceRequestCompleted events.
            ClientService.Proxy.CustomServiceAsync<PlanChannelHall>(JiHuaBusiness.CGConfiguration.CustomIntface_DelPlanChannelHall, CurrentHall, state);
        }

        private void tsmModify_Click(object sender, EventArgs e)
        {
            if (CurrentHall == null)
            {
                CommonHelper.ShowRemindMessage("请先选中要修改的计划厅再操作!", 2000);
                return;
            }
            // The dialog receives the selected hall to edit.
            using (FormHallRename frm = new FormHallRename(CurrentHall))
            {
                // The tree reloads only when the dialog returns OK, and the reload picks up the
                // edited hall from the server.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    LoadData();
                }
            }
        }

        private void tsmRefrsh_Click(object sender, EventArgs e)
        {
            // Reloads without a progress dialog. The menu item is hidden in the designer.
            LoadData();
        }

        /// <summary>
        /// Stopping both timers ends the periodic ticks that would otherwise keep calling
        /// AutoPublish after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) this.components.Dispose();
            if (disposing)
            {
                StopFive();
                StopTen();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Not created in InitializeComponent. RefreshData creates it the first time it is needed.
        /// </summary>
        private Norlanex.Suit.Controls.LabelEx lbEmptyRemind;
        private System.ComponentModel.IContainer components;
        private Norlanex.Suit.Controls.OperateButtonEx operateButtonEx1;
        private Norlanex.Suit.Controls.OperateButtonEx operateButton;
        private Norlanex.Suit.Controls.PageControlEx pageControl;
        private Norlanex.Suit.Controls.PanelEx panelTreeContainer;
        private Norlanex.Suit.Controls.TreeViewEx treeViewHallList;
        private Norlanex.Suit.Controls.PanelEx panelContent;
        private Norlanex.Suit.Controls.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmAdd;
        private System.Windows.Forms.ToolStripMenuItem tmsDelete;
        private Norlanex.JiHua.Common.UcStageSearchBar ucStageSearchBar1;
        private Norlanex.Suit.Controls.TabControlEx tabControl;
        private System.Windows.Forms.ToolStripMenuItem tsmModify;
        private System.Windows.Forms.ToolStripMenuItem tsmRefrsh;
        private Norlanex.Suit.Controls.LabelEx lbTtile;
        private Norlanex.Suit.Controls.LabelEx labelEx1;
        private Norlanex.Suit.Controls.LabelEx lbSumPublishCount;
        private Norlanex.Suit.Controls.LabelEx lbPlanTitleLast;
        private Norlanex.Suit.Controls.LabelEx lbHallResultTitle;
        private Norlanex.Suit.Controls.LabelEx lbAutoPublishCount;
        private Norlanex.Suit.Controls.LabelEx labelEx3;
        private Norlanex.Suit.Controls.LabelEx labelEx4;
        private Norlanex.Suit.Controls.LabelEx lbManualPublishCount;
        private Norlanex.Suit.Controls.LabelEx labelEx6;
        private Norlanex.Suit.Controls.LabelEx labelEx7;

        /// <summary>
        /// Builds the layout. tabControl, panelTreeContainer, treeViewHallList and the refresh item
        /// start hidden, and the code above reveals them once data or tabs exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPlanHallManager));
            this.panelContent = new Norlanex.Suit.Controls.PanelEx();
            this.tabControl = new Norlanex.Suit.Controls.TabControlEx();
            this.panelTreeContainer = new Norlanex.Suit.Controls.PanelEx();
            this.treeViewHallList = new Norlanex.Suit.Controls.TreeViewEx();
            this.menuStrip = new Norlanex.Suit.Controls.MenuStripEx();
            this.tsmAdd = new ToolStripMenuItem();
            this.tsmModify = new ToolStripMenuItem();
            this.tmsDelete = new ToolStripMenuItem();
            this.tsmRefrsh = new ToolStripMenuItem();
            this.pageControl = new Norlanex.Suit.Controls.PageControlEx();
            this.operateButtonEx1 = new Norlanex.Suit.Controls.OperateButtonEx();
            this.operateButton = new Norlanex.Suit.Controls.OperateButtonEx();
            this.lbTtile = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx1 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbSumPublishCount = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbPlanTitleLast = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbHallResultTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbAutoPublishCount = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx3 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx4 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbManualPublishCount = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx6 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.labelEx7 = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.ucStageSearchBar1 = new Norlanex.JiHua.Common.UcStageSearchBar();
            this.panelContent.SuspendLayout();
            this.panelTreeContainer.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelContent.BackColor = System.Drawing.Color.Transparent;
            this.panelContent.BackgroundColor1 = System.Drawing.Color.WhiteSmoke;
            this.panelContent.BackgroundColor2 = System.Drawing.Color.FromArgb(250, 250, 250);
            this.panelContent.BackgroundColor3 = System.Drawing.Color.FromArgb(250, 250, 250);
            this.panelContent.BorderColor = System.Drawing.Color.Empty;
            this.panelContent.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelContent.Controls.Add(this.tabControl);
            this.panelContent.FixedWidth = 0;
            this.panelContent.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelContent.IsHasFixedWidth = false;
            this.panelContent.IsPaintByControl = false;
            this.panelContent.IsVertical = true;
            this.panelContent.Location = new System.Drawing.Point(183, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Radius = 0;
            this.panelContent.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelContent.Size = new System.Drawing.Size(835, 583);
            this.panelContent.TabIndex = 27;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.tabControl.ArrowColor = System.Drawing.Color.FromArgb(0, 79, 125);
            this.tabControl.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.tabControl.BaseColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.tabControl.BorderColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.tabControl.CloseBoxSize = new System.Drawing.Size(17, 17);
            this.tabControl.CurrentMouseTabPage = null;
            this.tabControl.CurrentMouseTabPageState = Norlanex.Suit.Controls.ControlMouseState.None;
            this.tabControl.FirstTabPageLeft = 10;
            this.tabControl.FuncGetCloseBoxRect = null;
            this.tabControl.GetDisplayRectangle = null;
            this.tabControl.HeaderBorderColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.tabControl.IsHeaderBorderVisible = false;
            this.tabControl.IsInnerBorderVisble = false;
            this.tabControl.IsSpaceByBaseControl = false;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.RightColseBoxOffset = new System.Drawing.Size(0, 0);
            this.tabControl.SelectedExtTab = null;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(829, 577);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPageSpace = 4;
            this.tabControl.TabPageTextColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tabControl.TabPageTextSelectedColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tabControl.TabPageTop = 0;
            this.tabControl.Visible = false;
            // 
            // panelTreeContainer
            // 
            this.panelTreeContainer.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)));
            this.panelTreeContainer.BackColor = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panelTreeContainer.BackgroundColor1 = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panelTreeContainer.BackgroundColor2 = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panelTreeContainer.BackgroundColor3 = System.Drawing.Color.FromArgb(240, 240, 204);
            this.panelTreeContainer.BorderColor = System.Drawing.Color.Empty;
            this.panelTreeContainer.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelTreeContainer.Controls.Add(this.treeViewHallList);
            this.panelTreeContainer.Controls.Add(this.menuStrip);
            this.panelTreeContainer.FixedWidth = 0;
            this.panelTreeContainer.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelTreeContainer.IsHasFixedWidth = false;
            this.panelTreeContainer.IsPaintByControl = false;
            this.panelTreeContainer.IsVertical = true;
            this.panelTreeContainer.Location = new System.Drawing.Point(0, 23);
            this.panelTreeContainer.Name = "panelTreeContainer";
            this.panelTreeContainer.Radius = 0;
            this.panelTreeContainer.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelTreeContainer.Size = new System.Drawing.Size(180, 489);
            this.panelTreeContainer.TabIndex = 13;
            this.panelTreeContainer.Visible = false;
            // 
            // treeViewHallList
            // 
            this.treeViewHallList.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)));
            this.treeViewHallList.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.treeViewHallList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeViewHallList.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeViewHallList.HotTracking = true;
            this.treeViewHallList.ItemHeight = 25;
            this.treeViewHallList.Location = new System.Drawing.Point(3, 33);
            this.treeViewHallList.Name = "treeViewHallList";
            this.treeViewHallList.Size = new System.Drawing.Size(174, 453);
            this.treeViewHallList.TabIndex = 0;
            this.treeViewHallList.Visible = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.tsmAdd,
            this.tsmModify,
            this.tmsDelete,
            this.tsmRefrsh});
            this.menuStrip.Location = new System.Drawing.Point(0, 5);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(140, 25);
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStripEx1";
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(44, 21);
            this.tsmAdd.Text = "新增";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmModify
            // 
            this.tsmModify.Name = "tsmModify";
            this.tsmModify.Size = new System.Drawing.Size(44, 21);
            this.tsmModify.Text = "修改";
            this.tsmModify.Click += new System.EventHandler(this.tsmModify_Click);
            // 
            // tmsDelete
            // 
            this.tmsDelete.Name = "tmsDelete";
            this.tmsDelete.Size = new System.Drawing.Size(44, 21);
            this.tmsDelete.Text = "删除";
            this.tmsDelete.Click += new System.EventHandler(this.tmsDelete_Click);
            // 
            // tsmRefrsh
            // 
            this.tsmRefrsh.Name = "tsmRefrsh";
            this.tsmRefrsh.Size = new System.Drawing.Size(44, 21);
            this.tsmRefrsh.Text = "刷新";
            this.tsmRefrsh.Visible = false;
            this.tsmRefrsh.Click += new System.EventHandler(this.tsmRefrsh_Click);
            // 
            // pageControl
            // 
            this.pageControl.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pageControl.BackColor1 = System.Drawing.Color.Transparent;
            this.pageControl.BackColor2 = System.Drawing.Color.Transparent;
            this.pageControl.Location = new System.Drawing.Point(1500, 923);
            this.pageControl.MaxShowPageButtonCount = 10;
            this.pageControl.Name = "pageControl";
            this.pageControl.OnePageCount = 50;
            this.pageControl.PageForeColor = System.Drawing.Color.FromArgb(191, 191, 191);
            this.pageControl.RightSpace = 20;
            this.pageControl.Size = new System.Drawing.Size(333, 45);
            this.pageControl.TabIndex = 12;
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
            // operateButton
            // 
            this.operateButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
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
            this.operateButton.Location = new System.Drawing.Point(1500, 39);
            this.operateButton.Name = "operateButton";
            this.operateButton.Radius = 0;
            this.operateButton.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.operateButton.Size = new System.Drawing.Size(313, 45);
            this.operateButton.TabIndex = 11;
            // 
            // lbTtile
            // 
            this.lbTtile.AutoSize = true;
            this.lbTtile.FixedSize = false;
            this.lbTtile.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTtile.ForeColor = System.Drawing.Color.Black;
            this.lbTtile.IsPaintingByControl = true;
            this.lbTtile.LineDistance = 5;
            this.lbTtile.Location = new System.Drawing.Point(3, 7);
            this.lbTtile.Name = "lbTtile";
            this.lbTtile.Size = new System.Drawing.Size(96, 12);
            this.lbTtile.TabIndex = 28;
            this.lbTtile.Text = "计划厅选择:";
            // 
            // labelEx1
            // 
            this.labelEx1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEx1.AutoSize = true;
            this.labelEx1.FixedSize = false;
            this.labelEx1.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEx1.ForeColor = System.Drawing.Color.Black;
            this.labelEx1.IsPaintingByControl = true;
            this.labelEx1.LineDistance = 5;
            this.labelEx1.Location = new System.Drawing.Point(1, 519);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(109, 12);
            this.labelEx1.TabIndex = 29;
            this.labelEx1.Text = "机器发布计划统计";
            // 
            // lbSumPublishCount
            // 
            this.lbSumPublishCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lbSumPublishCount.AutoSize = true;
            this.lbSumPublishCount.FixedSize = false;
            this.lbSumPublishCount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSumPublishCount.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lbSumPublishCount.IsPaintingByControl = true;
            this.lbSumPublishCount.LineDistance = 5;
            this.lbSumPublishCount.Location = new System.Drawing.Point(70, 538);
            this.lbSumPublishCount.Name = "lbSumPublishCount";
            this.lbSumPublishCount.Size = new System.Drawing.Size(15, 14);
            this.lbSumPublishCount.TabIndex = 65;
            this.lbSumPublishCount.Text = "0";
            // 
            // lbPlanTitleLast
            // 
            this.lbPlanTitleLast.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lbPlanTitleLast.AutoSize = true;
            this.lbPlanTitleLast.FixedSize = false;
            this.lbPlanTitleLast.IsPaintingByControl = true;
            this.lbPlanTitleLast.LineDistance = 5;
            this.lbPlanTitleLast.Location = new System.Drawing.Point(87, 539);
            this.lbPlanTitleLast.Name = "lbPlanTitleLast";
            this.lbPlanTitleLast.Size = new System.Drawing.Size(77, 12);
            this.lbPlanTitleLast.TabIndex = 64;
            this.lbPlanTitleLast.Text = "用户:权限请联系管理员";
            // 
            // lbHallResultTitle
            // 
            this.lbHallResultTitle.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lbHallResultTitle.AutoSize = true;
            this.lbHallResultTitle.FixedSize = false;
            this.lbHallResultTitle.IsPaintingByControl = true;
            this.lbHallResultTitle.LineDistance = 5;
            this.lbHallResultTitle.Location = new System.Drawing.Point(3, 539);
            this.lbHallResultTitle.Name = "lbHallResultTitle";
            this.lbHallResultTitle.Size = new System.Drawing.Size(65, 12);
            this.lbHallResultTitle.TabIndex = 63;
            this.lbHallResultTitle.Text = "当前用户：";
            // 
            // lbAutoPublishCount
            // 
            this.lbAutoPublishCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lbAutoPublishCount.AutoSize = true;
            this.lbAutoPublishCount.FixedSize = false;
            this.lbAutoPublishCount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbAutoPublishCount.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lbAutoPublishCount.IsPaintingByControl = true;
            this.lbAutoPublishCount.LineDistance = 5;
            this.lbAutoPublishCount.Location = new System.Drawing.Point(33, 561);
            this.lbAutoPublishCount.Name = "lbAutoPublishCount";
            this.lbAutoPublishCount.Size = new System.Drawing.Size(15, 14);
            this.lbAutoPublishCount.TabIndex = 68;
            this.lbAutoPublishCount.Text = "0";
            // 
            // labelEx3
            // 
            this.labelEx3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEx3.AutoSize = true;
            this.labelEx3.FixedSize = false;
            this.labelEx3.IsPaintingByControl = true;
            this.labelEx3.LineDistance = 5;
            this.labelEx3.Location = new System.Drawing.Point(51, 562);
            this.labelEx3.Name = "labelEx3";
            this.labelEx3.Size = new System.Drawing.Size(17, 12);
            this.labelEx3.TabIndex = 67;
            this.labelEx3.Text = "次 ";
            // 
            // labelEx4
            // 
            this.labelEx4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEx4.AutoSize = true;
            this.labelEx4.FixedSize = false;
            this.labelEx4.IsPaintingByControl = true;
            this.labelEx4.LineDistance = 5;
            this.labelEx4.Location = new System.Drawing.Point(3, 562);
            this.labelEx4.Name = "labelEx4";
            this.labelEx4.Size = new System.Drawing.Size(29, 12);
            this.labelEx4.TabIndex = 66;
            this.labelEx4.Text = "机器人：";
            // 
            // lbManualPublishCount
            // 
            this.lbManualPublishCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lbManualPublishCount.AutoSize = true;
            this.lbManualPublishCount.FixedSize = false;
            this.lbManualPublishCount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbManualPublishCount.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lbManualPublishCount.IsPaintingByControl = true;
            this.lbManualPublishCount.LineDistance = 5;
            this.lbManualPublishCount.Location = new System.Drawing.Point(111, 560);
            this.lbManualPublishCount.Name = "lbManualPublishCount";
            this.lbManualPublishCount.Size = new System.Drawing.Size(15, 14);
            this.lbManualPublishCount.TabIndex = 71;
            this.lbManualPublishCount.Text = "0";
            // 
            // labelEx6
            // 
            this.labelEx6.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEx6.AutoSize = true;
            this.labelEx6.FixedSize = false;
            this.labelEx6.IsPaintingByControl = true;
            this.labelEx6.LineDistance = 5;
            this.labelEx6.Location = new System.Drawing.Point(129, 561);
            this.labelEx6.Name = "labelEx6";
            this.labelEx6.Size = new System.Drawing.Size(23, 12);
            this.labelEx6.TabIndex = 70;
            this.labelEx6.Text = "次 ";
            // 
            // labelEx7
            // 
            this.labelEx7.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEx7.AutoSize = true;
            this.labelEx7.BackColor = System.Drawing.Color.Transparent;
            this.labelEx7.FixedSize = false;
            this.labelEx7.IsPaintingByControl = true;
            this.labelEx7.LineDistance = 5;
            this.labelEx7.Location = new System.Drawing.Point(72, 561);
            this.labelEx7.Name = "labelEx7";
            this.labelEx7.Size = new System.Drawing.Size(35, 12);
            this.labelEx7.TabIndex = 69;
            this.labelEx7.Text = "人工：";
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
            // UCPlanHallManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
            this.Controls.Add(this.lbManualPublishCount);
            this.Controls.Add(this.labelEx6);
            this.Controls.Add(this.labelEx7);
            this.Controls.Add(this.lbAutoPublishCount);
            this.Controls.Add(this.labelEx3);
            this.Controls.Add(this.labelEx4);
            this.Controls.Add(this.lbSumPublishCount);
            this.Controls.Add(this.lbPlanTitleLast);
            this.Controls.Add(this.lbHallResultTitle);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.lbTtile);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTreeContainer);
            this.Controls.Add(this.pageControl);
            this.Controls.Add(this.operateButton);
            this.Name = "UCPlanHallManager";
            this.Size = new System.Drawing.Size(1020, 585);
            this.panelContent.ResumeLayout(false);
            this.panelTreeContainer.ResumeLayout(false);
            this.panelTreeContainer.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

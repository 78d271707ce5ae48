/*
 * Shows the plan halls in a side tree and opens each clicked hall as a closable tab on the right,
 * next to a grid of past draw results. On load it uses the cached hall list (fetching it when
 * empty), then asks the proxy for the room's halls; the reply updates the cache, rebuilds the tree
 * and starts a 30-second timer. Each tick, and each newly opened tab, requests the newest records
 * for every open hall tab and hands them to the matching tabs on the UI thread. The tree and tab
 * reconciliation in doUpdateHalls relies on the three persistent group nodes and on
 * JiHuaApp.Cache.MyHalls as the single hall list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Norlanex.JiHua.Common;
using NorlaNex.Suit.IM;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Utilities;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Controls.Theme;

namespace NorlaNex.Suit.IM.CpCommon
{
    public partial class UCPlanHall : UserControl
    {
        /// <summary>
        /// Hall of the tree node clicked last; it is set before a tab is looked up or created for
        /// it.
        /// </summary>
        private PlanChannelHall CurrentHall = null;

        private Dictionary<int, List<PlanChannelHallRecord>> records = new Dictionary<int, List<PlanChannelHallRecord>>();
        ExtTabControlExpesion tbExpesion;

        /// <summary>
        /// Token passed as state with the hall-list request, so the shared proxy's completion event
        /// can be matched to this control's request.
        /// </summary>
        object objState = new object();

        private System.Threading.Timer timer;

        /// <summary>
        /// Backing list for dtGrid; it is refilled in place by UpdateHistoryData and rebound to the
        /// grid.
        /// </summary>
        private BindingList<PlanComputeStage> data;

        /// <summary>
        /// The three group nodes live for the control's lifetime so that each refresh can reconcile
        /// their children instead of rebuilding the tree.
        /// </summary>
        private TreeNode myNode = new TreeNode();
        private TreeNode zjNode = new TreeNode();
        private TreeNode sysNode = new TreeNode();

        public UCPlanHall()
        {
            InitializeComponent();

            this.BackColor = ControlColorFactory.BackColor;

            data = new BindingList<PlanComputeStage>();
            SetStyles();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            treeViewHallList.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeViewHallList_NodeMouseClick);
            this.Load += new EventHandler(UCPlanHall_Load);
        }
        /// <summary>
        /// 关闭右上角的关闭方块，否则滚动到最后一个 标签页的关闭方块 移动，画在 右上角的关闭方块上，所以影响出现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UCPlanHall_Load(object sender, EventArgs e)
        {
            // The numeric arguments are passed through unchanged; the extension object is attached
            // to tabControl here, after the control has loaded.
            tbExpesion = new ExtTabControlExpesion(this.tabControl, 120, 80);
            tbExpesion.Add();

            this.tabControl.CloseBoxSize = new Size(20, 20);
            this.tabControl.RightColseBoxOffset = new Size(2, 2);

            // MyHalls is fetched only when the cache is null or empty, so an already populated
            // cache is shown at once without a request.
            if (JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0)
            {
                JiHuaApp.Cache.MyHalls = JiHuaBusiness.Cache.GetMyHalls(JiHuaApp.Cache.UserID, false);
            }

            // The tree is built only when there is at least one hall; with none, the reply handler
            // later calls UpdateHalls itself.
            if (JiHuaApp.Cache.MyHalls != null && JiHuaApp.Cache.MyHalls.Count > 0)
            {
                UpdateHalls();
            }

            if (IM.App.Room != null && IM.App.Room.CreateUserID > 0)
            {
                // When no version is cached, "0" is sent as the version below.
                var versionInfo = JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID, "ChannelHalls", true);

                ClientService.Proxy.GetRoomPlanHallsRequestCompleted += Proxy_GetPlanHallsRequestCompleted;
                // Set before the hall request is started, and only when one is. It is cleared in
                // Proxy_GetPlanHallsRequestCompleted, and while set the refresh menu on the halls
                // tab only shows a reminder.
                isLoading = true;
                ClientService.Proxy.GetRoomPlanHallsAsync(this.objState, versionInfo == null ? "0" : versionInfo.VersionValue, false);
            }

            // History is filled whether or not any hall request was started.
            UpdateHistoryData();


            JiHuaApp.Cache.SendMessage(this, AppModuleEnum.SoftwareUpgrade, AppMessType.Reset, "购彩大厅加载完成", AppModuleEnum.CaiPiaoBasic, null);
        }

        /// <summary>
        /// 设置控件的样式，抑制控件抖动
        /// </summary>
        private void SetStyles()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
        }

        public void UpdateHistoryData()
        {
            // Any exception from the copy is logged rather than thrown to the caller.
            try
            {
                if (JiHuaApp.Cache.HistoryStages != null)
                {
                    // Invoke blocks the calling thread until the copy is done on the UI thread;
                    // both branches run the same copy under JiHuaApp.historylock.
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            lock (JiHuaApp.historylock)
                            {

                                // The grid is unbound before clearing and rebound after filling,
                                // so it never sees the list half-filled; a null HistoryStages
                                // leaves the grid untouched.
                                dtGrid.DataSource = null;
                                data.Clear();
                                foreach (var item in JiHuaApp.Cache.HistoryStages)
                                {
                                    data.Add(item);
                                }
                                dtGrid.DataSource = data;

                            }
                        });
                    }
                    else
                    {
                        lock (JiHuaApp.historylock)
                        {
                            dtGrid.DataSource = null;
                            data.Clear();
                            foreach (var item in JiHuaApp.Cache.HistoryStages)
                            {
                                data.Add(item);
                            }
                            dtGrid.DataSource = data;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.WriteClientTxtErrLog("刷新历史期数据 出现异常", ex);
            }
        }

        /// <summary>
        /// Callable from any thread; the rebuild itself always runs on the UI thread.
        /// </summary>
        public void UpdateHalls()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    doUpdateHalls();
                });
                return;
            }

            doUpdateHalls();
        }

        /// <summary>
        /// Created on the first rebuild that leaves the tree empty, then only shown or hidden on
        /// later rebuilds.
        /// </summary>
        LabelEx lbEmptyRemind;
        private void doUpdateHalls()
        {
            if (lbEmptyRemind != null)
            {
                lbEmptyRemind.Visible = false;
            }

            if (!tabLeft.Visible)
            {
                CommonHelper.DelayVisible(tabLeft, 0.3);
            }

            myNode.Text = "我建立的大厅";
            zjNode.Text = "专家建立的大厅";
            sysNode.Text = "系统大厅";

            TreeNode selectNode = null;

            // A duplicate PlanChannelHallID in MyHalls makes Add throw here.
            Dictionary<int, PlanChannelHall> halls = new Dictionary<int, PlanChannelHall>();
            foreach (PlanChannelHall item in JiHuaApp.Cache.MyHalls)
            {
                halls.Add(item.PlanChannelHallID, item);
            }

            // The "my halls" group is only reconciled for a common manager; for other users its
            // existing children are not checked against the dictionary.
            if (JiHuaApp.Cache.UserType == UserTypeDefine.USER_TYPE_COMMON_MANAGER)
            {
                UpdateNode(myNode, halls);
            }
            // After UpdateNode, the dictionary holds only halls that have no node yet, so the loop
            // below creates nodes just for new halls.
            UpdateNode(zjNode, halls);
            UpdateNode(sysNode, halls);

            foreach (PlanChannelHall item in halls.Values)
            {
                // Halls created by the current user are skipped here only for an expert.
                if (item.CreateUserID == JiHuaApp.Cache.UserID && JiHuaApp.Cache.UserType == UserTypeDefine.USER_TYPE_EXPERT)
                {
                    continue;
                }
                TreeNode node = new TreeNode();
                node.Text = string.Format("{0}({1})",
                    item.PlanChannelHallName, item.PlanChannelHallID);

                node.Tag = item;

                // The first newly created node is remembered so it can be opened automatically at
                // the end.
                if (selectNode == null)
                {
                    selectNode = node;
                }

                // System halls go to sysNode; other halls go to myNode when created by the current
                // user as a common manager or common user, and otherwise to zjNode.
                if (item.PlanChannelHallType == PlanChannelHallType.Channel_Type_System_Hall)
                {
                    sysNode.Nodes.Add(node);
                }
                else
                {
                    if (item.CreateUserID == JiHuaApp.Cache.UserID)
                    {
                        if (JiHuaApp.Cache.UserType == UserTypeDefine.USER_TYPE_COMMON_MANAGER || JiHuaApp.Cache.UserType == UserTypeDefine.USER_TYPE_COMMON_USER)
                        {
                            myNode.Nodes.Add(node);
                        }
                    }
                    else
                    {
                        zjNode.Nodes.Add(node);
                    }
                }
            }

            // A group is attached only while it has children and detached when it becomes empty; a
            // group re-attached later is appended after the others.
            if (sysNode.Nodes.Count > 0 && !treeViewHallList.Nodes.Contains(sysNode))
            {
                this.treeViewHallList.Nodes.Add(sysNode);
            }
            
            else if (sysNode.Nodes.Count == 0 && treeViewHallList.Nodes.Contains(sysNode))
            {
                this.treeViewHallList.Nodes.Remove(sysNode);
            }


            if (zjNode.Nodes.Count > 0 && !treeViewHallList.Nodes.Contains(zjNode))
            {
                this.treeViewHallList.Nodes.Add(zjNode);
            }
            
            else if (zjNode.Nodes.Count == 0 && treeViewHallList.Nodes.Contains(zjNode))
            {
                this.treeViewHallList.Nodes.Remove(zjNode);
            }
            

            if (myNode.Nodes.Count > 0 && !treeViewHallList.Nodes.Contains(myNode))
            {
                this.treeViewHallList.Nodes.Add(myNode);
            }
            
            else if (myNode.Nodes.Count == 0 && treeViewHallList.Nodes.Contains(myNode))
            {
                this.treeViewHallList.Nodes.Remove(myNode);
            }

            if (!treeViewHallList.Visible)
            {
                treeViewHallList.ExpandAll();
                CommonHelper.DelayVisible(treeViewHallList, 0.3);
            }

            // With no groups left the reminder label is shown. Example: a 946 x 524 control and a
            // 400-pixel label give x = (946 - 400) / 2 + 100 = 373 and y = (524 - 100) / 2 = 212.
            if (treeViewHallList.Nodes.Count == 0)
            {
                if (lbEmptyRemind == null)
                {
                    lbEmptyRemind = new LabelEx();
                    this.Controls.Add(lbEmptyRemind);
                    lbEmptyRemind.Font = new Font(lbEmptyRemind.Font.FontFamily, 16, FontStyle.Bold);
                    lbEmptyRemind.ForeColor = ColorMap.GetInstance("Red-36", "", 1, 0).Value;
                    lbEmptyRemind.Text = "您还没有购蛋大厅，请到发蛋大厅申请。";

                    using (Graphics g = this.CreateGraphics())
                    {
                        lbEmptyRemind.Width = 20 + (int)g.MeasureString(lbEmptyRemind.Text, lbEmptyRemind.Font).Width;
                        lbEmptyRemind.Location = new Point((this.Width - lbEmptyRemind.Width) / 2 + 100, (this.Height - 100) / 2);
                    }

                }

                lbEmptyRemind.Visible = true;
            }

            // The dictionary is refilled because UpdateNode removed entries from it; the tab check
            // below needs every current hall.
            halls.Clear();
            foreach (PlanChannelHall item in JiHuaApp.Cache.MyHalls)
            {
                halls.Add(item.PlanChannelHallID, item);
            }

            var selectedIsClose = true;

            var sb = new StringBuilder();


            // Each open hall tab is re-initialised with its current hall data, or removed if its
            // hall is no longer listed; i-- keeps the next tab from being skipped after a removal.
            for (int i = 0; i < this.tabControl.TabPages.Count; i++)
            {
                TabPage tabPage = this.tabControl.TabPages[i];
                if (tabPage.Controls.Count > 0 && tabPage.Controls[0] is UCPlanHallItem)
                {

                    //检查方案大厅是否已经被创建者移除了
                    var hallItem = tabPage.Controls[0] as UCPlanHallItem;
                    if (halls.ContainsKey(hallItem.PlanChannelHallID))
                    {
                        hallItem.Init(halls[hallItem.PlanChannelHallID]);
                    }
                    else
                    {                        
                        // If the tab being removed is the selected one, the automatic opening of a
                        // new hall below is suppressed.
                        if (ReferenceEquals(tabPage, this.tabControl.SelectedExtTab))
                            selectedIsClose = false;

                        if (sb.Length != 0)
                            sb.Append("、");

                        sb.Append(hallItem.PlanChannelHallName).Append("(").Append(hallItem.PlanChannelHallID).Append(")");
                        this.tabControl.TabPages.Remove(tabPage);
                        i--;
                    }
                }
            }

            // The removed halls are reported together, for example "A(12)、B(7)".
            if (sb.Length != 0)
            {
                CommonHelper.ShowRemindMessage("指定的方案大厅：" + sb.ToString() + "被其创建者关闭。", 2000);
            }

            // Opening the first new hall reuses the click handler, which selects an existing tab
            // for it or creates one.
            if (selectNode != null && selectedIsClose)
            {
                treeViewHallList_NodeMouseClick(treeViewHallList, new TreeNodeMouseClickEventArgs(selectNode,
                MouseButtons.Left, 1, 0, 0));
            }

        }

        

        /// <summary>
        /// Reconciles one group: nodes whose hall is still present get fresh text and Tag and their
        /// hall is taken out of the dictionary, so it is not added twice; nodes whose hall is gone
        /// are removed, with i-- so the next node is not skipped.
        /// </summary>
        private void UpdateNode(TreeNode parentNode, Dictionary<int, PlanChannelHall> halls)
        {
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                TreeNode node = parentNode.Nodes[i];
                PlanChannelHall item = (PlanChannelHall)node.Tag;

                if (halls.ContainsKey(item.PlanChannelHallID))
                {
                    PlanChannelHall hall = halls[item.PlanChannelHallID];
                    var text = string.Format("{0}({1})",
                    hall.PlanChannelHallName, hall.PlanChannelHallID);
                    // The text is only assigned when it changed, so unchanged nodes are not
                    // rewritten.
                    if (node.Text != text)
                    {
                        node.Text = text;
                    }
                    node.Tag = hall;
                    halls.Remove(item.PlanChannelHallID);
                }
                else
                {
                    parentNode.Nodes.Remove(node);
                    i--;
                }
            }
        }

        #region 抓取大厅的数据



        /// <summary>
        /// Raised by the shared proxy for every hall request; replies whose state is not objState
        /// belong to other requests and are ignored.
        /// </summary>
        void Proxy_GetPlanHallsRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            //区分被打断的状态
            if (e.State != objState)
                return;

            // Cleared as soon as this request's reply arrives, even if the result check below
            // fails.
            isLoading = false;

            GJAction callUpdateHalls = delegate()
                {
                    // A failed result stops the update, so the cache, tree and timer stay as they
                    // were.
                    if (!CommonHelper.CheckHttpResult(e, this, true))
                    {
                        return;
                    }

                    JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e.GetResult<List<PlanChannelHall>>(), e.GetVersion());
                    UpdateHalls();

                    // The timer is created at most once, only when halls exist; it first fires
                    // after 30 seconds and then every 30 seconds.
                    if (JiHuaApp.Cache.MyHalls.Count > 0 && timer == null)
                    {
                        timer = new System.Threading.Timer(this.timer_Tick, null, 30000, 30000);
                    }

                    //为了解决刚加载 没有展示 出期次的 问题
                    this.timer_Tick(sender);

                };

            CommonHelper.BeginInvoke(callUpdateHalls, true);

        }

        #endregion

        #region 大厅方案的抓取

        /// <summary>
        /// Runs on a thread-pool thread when called by the timer; while the session is lost no
        /// records are requested.
        /// </summary>
        private void timer_Tick(object sender)
        {
            if (JiHuaApp.Cache.IsUserLostSession)
            {
                return;
            }

            // The open tabs are read on the UI thread; the timer ticks on a pool thread.
            CommonHelper.BeginInvoke(this, LoadRecord, true);
        }

        /// <summary>
        /// 装载方案信息
        /// </summary>
        public void LoadRecord()
        {
            // Only halls with an open tab are queried; with no open tabs nothing is sent.
            List<String> openhallids = GetOpenHallIds();

            if (openhallids.Count > 0)
            {
                LoadRecordData(openhallids);
            }
        }

        /// <summary>
        /// 获得当前页面中已经打开的方案大厅
        /// </summary>
        public List<String> GetOpenHallIds()
        {
            // IDs are read through GetHallID, one per tab whose first control is a UCPlanHallItem;
            // other tabs are ignored.
            List<String> openhallids = new List<string>();
            foreach (TabPage item in this.tabControl.TabPages)
            {
                if (item.Controls.Count > 0 && item.Controls[0] is UCPlanHallItem)
                {
                    openhallids.Add(((UCPlanHallItem)item.Controls[0]).GetHallID());
                }
            }
            return openhallids;
        }

        private void treeViewHallList_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Group nodes have no PlanChannelHall in Tag, so clicks on them do nothing.
            if (e.Node.Tag is PlanChannelHall)
            {
                CurrentHall = e.Node.Tag as PlanChannelHall;
                // A hall that already has a tab is only selected, so each hall has at most one
                // tab.
                foreach (TabPage item in this.tabControl.TabPages)
                {
                    if (item.Controls.Count > 0 && item.Controls[0] is UCPlanHallItem)
                    {
                        if (((UCPlanHallItem)item.Controls[0]).PlanChannelHallID == CurrentHall.PlanChannelHallID)
                        {
                            tabControl.SelectedExtTab = item;
                            return;
                        }
                    }
                }

                // The limit counts every tab page, not only hall tabs.
                if (this.tabControl.TabPages.Count >= JiHuaApp.Cache.MaxOpenTabPageCount)
                {
                    CommonHelper.ShowRemindMessage(string.Format("你最多只能同时打开{0}个方案大厅页面", JiHuaApp.Cache.MaxOpenTabPageCount), 2000);
                    return;
                }
                UCPlanHallItem hallItem = new UCPlanHallItem();
                hallItem.Dock = DockStyle.Fill;
                TabPageEx tabPage = new TabPageEx();
                tabPage.Controls.Add(hallItem);

                tabPage.ToolTipText = CurrentHall.PlanChannelHallName;
                tabPage.Text = CurrentHall.PlanChannelHallName;
                // The page name is derived from the hall name's hash and is the key under which
                // the close box is enabled just below.
                tabPage.Name = "pph" + CurrentHall.PlanChannelHallName.GetHashCode().ToString();
                this.tabControl.TabPages.Add(tabPage);
                tabControl.VisibleCloseBoxTabPages.Add(new VisibleCloseBoxTabPage(tabPage.Name));
                this.tabControl.SelectedExtTab = tabPage;
                
                // The tab is added and selected before Init is given the hall.
                hallItem.Init(CurrentHall);
                
                // This requests records for every open hall, including the new one.
                LoadRecord();

                if (!tabControl.Visible)
                {
                    CommonHelper.DelayVisible(tabControl, 0.3);
                }
            }
        }






        #endregion

        #region 装载大厅最新的方案信息
        private void LoadRecordData(List<String>  hallids)
        {
            // A fresh state object per request lets the handler recognise its own reply among all
            // CustomServiceRequestCompleted events.
            var state = new object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = delegate(object sender1, JiHuaHttpRequestResultEventArgs e1)
                        {
                            if (e1.State != state)
                                return;

                            // The handler unsubscribes itself once its own reply arrives, so each
                            // request leaves no handler behind after completing.
                            ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                            if (CommonHelper.CheckHttpResult(e1, null, false))
                            {
                                GJAction callback = delegate()
                                                        {
                                                            // Records are handed over on the UI thread; an empty
                                                            // result list changes nothing.
                                                            var records = e1.GetResult<List<PlanChannelHallRecord>>();
                                                            if (records.Count > 0)
                                                            {
                                                                RefreshRecords(hallids, records);
                                                            }
                                                        };

                                CommonHelper.BeginInvoke(callback, true);
                            }
                        };


            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // IDs are sent comma-joined, for example ["12", "7"] becomes "12,7".
            ClientService.Proxy.CustomServiceAsync<string>("GetRoomPlanHallNewestRecords", string.Join(",", hallids.ToArray()), state, null, null, false);

        }
        /// <summary>
        /// 刷新记录
        /// </summary>
        /// <param name="records">记录集合</param>
        public void RefreshRecords(List<String> hallids, List<PlanChannelHallRecord> records)
        {
            if (records.Count > 0)
            {
                // Only tabs that were part of the request and are still open are collected, so a
                // tab closed while the request ran receives nothing.
                Dictionary<String, UCPlanHallItem> requestedHallItems = new Dictionary<String, UCPlanHallItem>(); 
                UCPlanHallItem uc = null;
                foreach (TabPage item in this.tabControl.TabPages)
                {
                    if (item.Controls.Count > 0 && item.Controls[0] is UCPlanHallItem)
                    {
                        uc = item.Controls[0] as UCPlanHallItem;
                        if (hallids.Contains(uc.PlanChannelHallID.ToString()))
                        {
                            requestedHallItems.Add(uc.PlanChannelHallID.ToString(), uc);
                        }
                    }
                }
                
                List<PlanChannelHallRecord> hallRecords;
                // Records are grouped per hall by comparing IDs as strings. Example: records for
                // halls 12, 12 and 7 give the tab for 12 two records and the tab for 7 one; a tab
                // with no matching record is not called.
                foreach (string hallid in requestedHallItems.Keys)
                {
                    hallRecords = new List<PlanChannelHallRecord>();
                    foreach (var item in records)
                    {
                        if (item.PlanChannelHallID.ToString() == hallid)
                        {
                            hallRecords.Add(item);
                        }
                    }
                    
                    if(hallRecords.Count > 0)
                        requestedHallItems[hallid].SetNewRecords(hallRecords, false);
                }

            }
        }
        #endregion

        /// <summary>
        /// Set true only in UCPlanHall_Load when a hall request starts, and false when that
        /// request's reply arrives.
        /// </summary>
        private bool isLoading = false;
        private void tsmRefrsh_Click(object sender, EventArgs e)
        {
            // On the halls tab the refresh is refused with a reminder while the hall request is
            // pending; otherwise a reset message is sent, with an extra argument only for the
            // halls tab.
            if (tabLeft.SelectedExtTab == tabHalls)
            {
                if (isLoading)
                {
                    CommonHelper.ShowRemindMessage("数据努力加载中，请稍后再刷新...", 2000);
                }
                else
                {
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.SoftwareUpgrade, AppMessType.Reset, "刷新大厅时重置", AppModuleEnum.CaiPiaoBasic, "倒数");
                }

            }
            else
            {
                JiHuaApp.Cache.SendMessage(this, AppModuleEnum.SoftwareUpgrade, AppMessType.Reset, "刷新历史时重置", AppModuleEnum.CaiPiaoBasic, null);
            }
        }

        private void tmsSearch_Click(object sender, EventArgs e)
        {
            // The search form is shown modally and disposed when it closes.
            using (FormHallSearch f = new FormHallSearch())
            {
                f.ShowDialog();
            }
        }
    }
}

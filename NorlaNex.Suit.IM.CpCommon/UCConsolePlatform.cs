/*
 * Hosts the plan-console screen: it lays out the child panels, keeps the hall chosen in the middle
 * panel as CurrentHall, and turns halls from the shared JiHuaApp.Cache into published plan
 * records. PublishByMyself and AutoPublish both pick halls through GetCanAutoPublishHalls, run
 * UCPlanHallManagerItem.ComputePlan on each hall's checked refs, and hand the records to
 * subscribers of the static MyselfPublishCompleted event. RefreshData, run after the Load event or
 * a server reload in LoadData, decides for Member users whether the five- and ten-minute timers
 * run AutoPublish. UpdateHistoryData copies the draw history, refreshes the current hall and
 * triggers an automatic QQ group send through SendPlanToQQun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Unities;
using System.Threading;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.CpCommon;
using Norlanex.Suit.Utilities.Controls;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    ///  微视界面
    /// </summary>
    public partial class UCConsolePlatform : UserControl
    {
        /// <summary>
        /// Cleared by the first RefreshData for an Owner, Admin or expired user, which then returns
        /// before the timer step; later refreshes skip that early exit.
        /// </summary>
        private bool isFirstLoad = true;
        /// <summary>
        /// 方案频道
        /// </summary>
        private PlanChannelHall CurrentHall = null;
        /// <summary>
        /// Set by StartFive and cleared by StopFive, so repeated refreshes do not create a second
        /// five-minute timer while one is running.
        /// </summary>
        private bool isFiveMinuteOpen;
        private bool isTenMinuteOpen;
        /// <summary>
        /// Thread-pool timers, so their callbacks and the AutoPublish calls they make run off the
        /// UI thread.
        /// </summary>
        private System.Threading.Timer fiveMinuteTimer;
        private System.Threading.Timer tenMinuteTimer;
        /// <summary>
        /// Created only when IMHelper.HasDlUser is false; otherwise it stays null and
        /// UpdateDoublePlanInfo does nothing.
        /// </summary>
        private UCConsoleDoublePlan ucDoublePlan;
        /// <summary>
        /// Guards against reentry while the setting dialog is open, since its TestSend handler can
        /// reach ShowQQunSettingForm again through SendPlanToQQun.
        /// </summary>
        private bool isQQunSettingFormShow;
        /// <summary>
        /// 创建自己发布完成方案事件
        /// </summary>
        public static event EventHandler<PublishEventArgs> MyselfPublishCompleted;

        /// <summary>
        /// 创建自己发布完成方案
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="planPublishStrategy"></param>
        public static void PublishByMyself(List<int> idList, String planPublishStrategy)
        {
            // Any exception is written to the client log and swallowed, so callers never see a
            // failure.
            try
            {
                // With no subscribers the method returns before computing any plan.
                if (MyselfPublishCompleted == null)
                    return;
                List<PlanChannelHallRecord> records = new List<PlanChannelHallRecord>();
                List<PlanChannelHall> halls = GetCanAutoPublishHalls(planPublishStrategy);
                // A null list is treated like an empty one, which means publish every eligible
                // hall.
                if (idList == null)
                    idList = new List<int>();
                // Example: an empty list gives isAll true, and each hall that produces content has
                // its id appended. A list {7} considers only hall 7 and leaves the list unchanged.
                bool isAll = idList.Count == 0;
                foreach (var item in halls)
                {
                    if (isAll || idList.Contains(item.PlanChannelHallID))
                    {
                        var selRefs = new List<PlanChannelHallRef>();
                        foreach (var r in item.PlanRefs)
                        {
                            if (r.IsCheck == "Y")
                                selRefs.Add(r);
                        }

                        // Halls from GetCanAutoPublishHalls already have a checked ref, so this
                        // check only repeats that rule.
                        if (selRefs.Count == 0)
                            continue;

                        StringBuilder shareContent = new StringBuilder();
                        StringBuilder ftContent = new StringBuilder();

                        // ComputePlan fills both builders, but only ftContent is published here.
                        UCPlanHallManagerItem.ComputePlan(item, selRefs, ftContent, shareContent, item.LastStageCount, true, false);

                        // A hall with no computed content is skipped and, in the all case, its id
                        // is not added.
                        if (ftContent.Length == 0)
                            continue;

                        // The list object passed in is appended to, so in the all case the event's
                        // HallIds holds only the halls that were published.
                        if (isAll)
                            idList.Add(item.PlanChannelHallID);

                        // Produces "content | separator<br>remind | " from the hall's own
                        // separator and reminder text.
                        ftContent.Append(" | ").Append(item.PlanSeparator).Append("<br>").Append(item.PlanRemindMessage).Append(" | ");

                        records.Add(new PlanChannelHallRecord()
                        {
                            CreateTime = DateTime.Now,
                            CreateUserID = item.CreateUserID,
                            PlanChannelHallID = item.PlanChannelHallID,
                            LotteryTypeID = item.LotteryTypeID,
                            RecordContent = ftContent.ToString() //插入内容格式化
                        });
                    }
                }

                // Sender is null because the method is static.
                MyselfPublishCompleted(null, new PublishEventArgs() { IsAll = isAll, HallIds = idList, Records = records, });
            }
            catch (Exception ex)
            {
                CommonHelper.WriteClientTxtErrLog("创建公式发布时出错", ex);
            }
        }

        /// <summary>
        /// Builds the halls eligible for one publish run. A hall is kept only if it is not
        /// published automatically (IsOpenAutoPublish "Y"), its PlanPublishStrategy is null or
        /// equals the requested strategy ("5" or "10"), and at least one of its PlanRefs has
        /// IsCheck "Y".
        /// </summary>
        private static List<PlanChannelHall> GetCanAutoPublishHalls(String planPublishStrategy)
        {
            List<PlanChannelHall> halls = new List<PlanChannelHall>();
            // Result order follows the order of JiHuaApp.Cache.MyHalls.
            for (int i = 0; i < JiHuaApp.Cache.MyHalls.Count; i++)
            {
                PlanChannelHall item = JiHuaApp.Cache.MyHalls[i];
                if (item.IsOpenAutoPublish == "Y")
                    continue;

                // A hall with a null strategy matches every request, so it is picked by both the
                // "5" and the "10" runs.
                if (item.PlanPublishStrategy != null && item.PlanPublishStrategy != planPublishStrategy)
                    continue;

                //有勾选频道时
                bool isCheck = false;
                foreach (var r in item.PlanRefs)
                {
                    if (r.IsCheck == "Y")
                    {
                        isCheck = true;
                        break;
                    }
                }
                if (!isCheck)
                    continue;
                halls.Add(item);
            }

            return halls;
        }

        public UCConsolePlatform()
        {
            InitializeComponent();
            // Double-buffered user painting; UpdateStyles applies the flags at once.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();//设置窗体样式 避免偶发性窗体闪烁
            // Replaces the designer colours of the control and four panels with #FDFDFD; the
            // middle panel and open-info panel keep their designer colours.
            this.BackColor = (Color)new ColorConverter().ConvertFromString("#FDFDFD");
            this.ucConsoleShowPlanPanel.BackColor = this.BackColor;
            this.ucConsoleRoomUsers.BackColor = this.BackColor;
            this.ucConsoleUserInfo.BackColor = this.BackColor;
            this.ucConsoleNotice.BackColor = this.BackColor;
            // Keeps CurrentHall in step with the hall picked in the middle panel.
            this.ucConsoleMiddlePanel.CurrentHallChanged += new EventHandler(ucConsoleMiddlePanel_CurrentHallChanged);
            this.Load += new EventHandler(UCConsolePlatform_Load);

            // Without a DL user, one double-plan panel covers the notice and room-users column.
            // Example from the designer sizes: notice at (821,0), 200x155, gives a panel at
            // (789,0) of 232x578 (155+423). The open-info and middle panels shrink from 400 to
            // 368.
            if (!IMHelper.HasDlUser)
            {
                int newWidth = 32;
                this.ucDoublePlan = new UCConsoleDoublePlan();
                this.ucDoublePlan.Location = new Point(this.ucConsoleNotice.Location.X - newWidth, this.ucConsoleNotice.Location.Y);
                this.ucDoublePlan.Size = new Size(this.ucConsoleNotice.Width + newWidth, ucConsoleNotice.Height + ucConsoleRoomUsers.Height);
                this.ucConsoleOpenInfo.Width -= newWidth;
                this.ucConsoleMiddlePanel.Width -= newWidth;
                this.Controls.Add(this.ucDoublePlan);
                this.ucDoublePlan.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);

                this.ucConsoleNotice.Visible = false;
                this.ucConsoleRoomUsers.Visible = false;
            }
            // Widens the left column by 30 and moves the two middle panels right by 30. If the
            // double-plan branch also ran, the middle panel ends at 400-32-30 = 338 wide.
            if (JiHuaApp.Cache.LotteryCode == "D3" || JiHuaApp.Cache.ProductCode == "JHMessenger")
            {
                int newWidth = 30;
                this.ucConsoleUserInfo.Width += newWidth;
                this.ucConsoleShowPlanPanel.Width += newWidth;
                this.ucConsoleMiddlePanel.Width -= newWidth;
                this.ucConsoleMiddlePanel.Left += newWidth;
                this.ucConsoleOpenInfo.Width -= newWidth;
                this.ucConsoleOpenInfo.Left += newWidth;
            }
        }

        internal void UpdateDoublePlanInfo(DoublePlan plan,BindingList<DoublePlanRowData> dataList)
        {
            if (this.ucDoublePlan == null) return;
            this.ucDoublePlan.UpdatePlanInfo(plan, dataList);
        }

        void ucConsoleMiddlePanel_CurrentHallChanged(object sender, EventArgs e)
        {
            // Copies the middle panel's hall first, because UpdateHallAndResult reads CurrentHall.
            this.CurrentHall = this.ucConsoleMiddlePanel.CurrentHall;
            UpdateHallAndResult();
        }

        /// <summary>
        /// Shows the current hall and publishes it alone under the ten-minute ("10") strategy.
        /// Because a one-element id list is passed, IsAll is false.
        /// </summary>
        internal void UpdateHallAndResult()
        {
            // Nothing is shown or published until a hall is selected.
            if (this.CurrentHall == null)
                return;
            this.ucConsoleShowPlanPanel.UpdatePlanChannelHall(this.CurrentHall);

            List<Int32> hallIds = new List<Int32>();
            hallIds.Add(this.CurrentHall.PlanChannelHallID);
            PublishByMyself(hallIds, "10");
        }

        /// <summary>
        /// 发送信息到Q群
        /// </summary>
        /// <param name="isAuto"></param>
        internal void SendPlanToQQun(Boolean isAuto, Boolean fromSettingForm = false)
        {
            // Only System and Owner user types may send to QQ groups.
            if (JiHuaApp.Cache.UserType != "System" && JiHuaApp.Cache.UserType != "Owner")
                return;

            // The stored setting is looked up by the MD5 of the setting name, the product code and
            // the user id.
            QQunGroupSetting setting = new QQunGroupSettingDal().SingleOrDefaultByName(StringEncry.MD5Encry(FormQQunSetting.SettingName), JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID);
            // A missing or incomplete setting opens the setting form only for a manual call not
            // made from that form; automatic runs and calls from the form return silently.
            if (setting == null || setting.QQunInfoList == null || setting.QQunInfoList.Count == 0 || String.IsNullOrEmpty(setting.SendPlanList))
            {
                if (!isAuto && !fromSettingForm)
                    ShowQQunSettingForm();

                return;
            }
            // Automatic sends also need IsAutoSend "Y".
            if (isAuto && setting.IsAutoSend != "Y")
                return;
            // Hall names may be separated by commas or semicolons, and empty entries are dropped.
            // Example: "A,B;;C" gives three names.
            var halls = setting.SendPlanList.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var selectHalls = new List<String>();
            foreach (var hall in halls)
            {
                selectHalls.Add(hall);
            }
            // Mode "B" needs exactly one QQ group entry per selected hall name. A mismatch asks
            // the user to resave and sends nothing.
            if ((setting.SendPlanMode ?? "").Contains("B") && selectHalls.Count != setting.QQunInfoList.Count)
            {
                if (MessageBoxHelper.Provider.MessageQuestion(this.FindForm(), "请先保存您调整后的QQ群设置", "温馨提示") == DialogResult.Yes)
                    ShowQQunSettingForm();
                return;
            }
            foreach (var h in JiHuaApp.Cache.MyHalls)
            {
                // Halls are matched by name, not id, against the saved list.
                if (!selectHalls.Contains(h.PlanChannelHallName))
                    continue;

                var selRefs = new List<PlanChannelHallRef>();
                foreach (var r in h.PlanRefs)
                {
                    if (r.IsCheck == "Y")
                        selRefs.Add(r);
                }
                if (selRefs.Count == 0)
                    continue;

                StringBuilder shareContent = new StringBuilder();
                StringBuilder ftContent = new StringBuilder();

                UCPlanHallManagerItem.ComputePlan(h, selRefs, ftContent, shareContent, h.LastStageCount, true, false);

                if (ftContent.Length == 0)
                    continue;

                // Adds the plan suffix word to the title only when the hall name does not already
                // contain it.
                var title = h.PlanChannelHallName + (h.PlanChannelHallName.Contains("计划") ? "" : "计划");
                // IsOnlySendOpenValue "Y" sends the shorter shareContent instead of the full
                // ftContent.
                var text = title + "<br>" + (setting.IsOnlySendOpenValue == "Y" ? shareContent.ToString() : ftContent.ToString());
                if (setting.IsAttachContent == "Y" && !String.IsNullOrEmpty(setting.AttachContent))
                {
                    // Position "B" appends the extra text after the plan; any other value puts it
                    // in front.
                    if (setting.AttachContentPosition == "B")
                    {
                        text = text + "<br>" + setting.AttachContent;
                    }
                    else
                    {
                        text = setting.AttachContent + "<br>" + text;
                    }
                }
                // Text format "T" sends the text and skips image rendering for this hall.
                if (setting.SendFormat == "T")
                {
                    // Mode "A" sends each hall to the group at the same position. Example: list
                    // "H1,H2" and hall H2 use QQunInfoList[1].
                    if ((setting.SendPlanMode ?? "").Contains("A"))
                    {
                        QQunGroupSetting newSetting = new QQunGroupSetting()
                        {
                            RecordDirectory = setting.RecordDirectory,
                            QQunInfoList = new List<QQunInfo>() { setting.QQunInfoList[selectHalls.IndexOf(h.PlanChannelHallName)] }
                        };
                        DoublePlanHelper.Instance.SendPlanTextToQQun(newSetting, text);
                    }
                    else
                        DoublePlanHelper.Instance.SendPlanTextToQQun(setting, text);
                    continue;
                }

                // The small bitmap exists only to get a Graphics for measuring. Text is wrapped to
                // at most 420 pixels wide.
                Bitmap measureImage = new Bitmap(20, 20);
                Graphics g = Graphics.FromImage(measureImage);

                SizeF shareContentSize = g.MeasureString(text, this.Font, 420);

                // The extra 20 pixels of width give the 10-pixel left offset used when drawing; 1
                // pixel is added to the height.
                Bitmap shareImage = new Bitmap((int)shareContentSize.Width + 20, (int)shareContentSize.Height + 1);
                using (Graphics sg = Graphics.FromImage(shareImage))
                {
                    sg.Clear(Color.LightYellow);
                    Rectangle tr = new Rectangle(10, 0, shareImage.Width, shareImage.Height);
                    TextRenderer.DrawText(sg, text, this.Font, tr, SystemColors.ControlDarkDark, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                }

                // Puts the image on the clipboard with copy enabled, retrying up to 3 times 100 ms
                // apart.
                System.Windows.Forms.Clipboard.SetDataObject(shareImage, true, 3, 100);

                if ((setting.SendPlanMode ?? "").Contains("A"))
                    DoublePlanHelper.Instance.SendPlanImageToQQun(new QQunGroupSetting()
                    {
                        RecordDirectory = setting.RecordDirectory,
                        QQunInfoList = new List<QQunInfo>() { setting.QQunInfoList[selectHalls.IndexOf(h.PlanChannelHallName)] }
                    }, shareImage);
                else
                    DoublePlanHelper.Instance.SendPlanImageToQQun(setting, shareImage);

                // The measuring graphics, measuring bitmap and image are disposed only after the
                // send call returns.
                g.Dispose();
                g = null;
                measureImage.Dispose();
                measureImage = null;
                shareImage.Dispose();
            }
        }

        internal void ShowQQunSettingForm()
        {
            if (isQQunSettingFormShow)
                return;
            // Hall names become the form's items; with no halls the parameterless form is used.
            var items = new List<ItemModel>();
            if (JiHuaApp.Cache.MyHalls != null)
            {
                foreach (var hall in JiHuaApp.Cache.MyHalls)
                {
                    items.Add(new ItemModel() { Title = hall.PlanChannelHallName });
                }
            }
            // The using block disposes the form after the modal dialog closes.
            using (FormQQunSetting frm = items.Count > 0 ? new FormQQunSetting(items, "F") : new FormQQunSetting())
            {
                frm.TestSend += new EventHandler(frm_TestSend);
                // The flag stays true for as long as ShowDialog blocks.
                isQQunSettingFormShow = true;
                frm.ShowDialog();
                isQQunSettingFormShow = false;
            }
        }

        void frm_TestSend(object sender, EventArgs e)
        {
            // A test send behaves like a manual send, so an incomplete setting can try to reopen
            // the form, which the guard flag prevents.
            SendPlanToQQun(false);
        }

        void UCConsolePlatform_Load(object sender, EventArgs e)
        {
            // History is applied first so the open-info panel and current hall are filled before
            // the halls refresh.
            if (JiHuaApp.Cache.HistoryStages != null && JiHuaApp.Cache.HistoryStages.Count > 0)
                this.UpdateHistoryData();

            // With an empty hall cache the halls are fetched from the server with a progress
            // dialog; otherwise the cached halls are shown directly.
            if (JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0)//频道不能空否则闪
                LoadData(false);
            else
                RefreshData();
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        /// <param name="isQ"></param>
        public void LoadData(Boolean isQ = true)
        {
            // Needs a room with a positive creator id, since halls are cached and versioned per
            // creator.
            if (IM.App.Room == null || IM.App.Room.CreateUserID <= 0)
                return;
            VersionInfo lastVersion = JiHuaBusiness.Cache.GetVersionInfoFromCache(IM.App.Room.CreateUserID, "PlanChannelHall", true);
            GJAction closeAction = null;
            // The progress dialog appears only when isQ is false; the default true loads quietly.
            if (!isQ)
                closeAction = CommonHelper.ShowProcessDialog("正在载入方案频道,请稍候...", false);
            // The completion event is shared by all requests, so the handler compares this token
            // by reference to act only on its own reply.
            Object state = new Object();

            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = delegate (object sender1, JiHuaHttpRequestResultEventArgs e1)
            {
                if (e1.State != state)
                    return;
                // Unsubscribing before checking the result makes the handler run once, even when
                // the request fails.
                ClientService.Proxy.GetRoomPlanHallsRequestCompleted -= handler;
                // The dialog is closed whether or not the request succeeded.
                if (closeAction != null)
                    CommonHelper.BeginInvoke(closeAction, true);
                if (!CommonHelper.CheckHttpResult(e1))
                    return;
                GJAction action = delegate ()
                {
                    if (!CommonHelper.CheckHttpResult(e1))
                        return;
                    // Stores the new halls and version, tells the Account module to refresh its
                    // button, then redraws from the updated cache.
                    JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e1.GetResult<List<PlanChannelHall>>(), e1.GetVersion());
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.Account, AppMessType.Ret, "RefreshButton", AppModuleEnum.Common, null);
                    this.RefreshData();
                };
                CommonHelper.BeginInvoke(action, true);
            };

            ClientService.Proxy.GetRoomPlanHallsRequestCompleted += handler;
            // Sends the cached version value, or a fixed earliest value when nothing is cached
            // yet.
            ClientService.Proxy.GetRoomPlanHallsAsync(state, lastVersion == null ? "1753-1-1" : lastVersion.VersionValue, false);
        }

        /// <summary>
        /// Copy of the cached history stages filled by UpdateHistoryData under
        /// JiHuaApp.historylock.
        /// </summary>
        private BindingList<PlanComputeStage> data = new BindingList<PlanComputeStage>();

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Queued through CommonHelper.BeginInvoke, so the refresh runs after the caller
            // returns.
            CommonHelper.BeginInvoke(delegate ()
            {
                // Swaps CurrentHall for the object with the same id in the refreshed cache. If
                // that hall is gone, the old object is kept.
                foreach (var hall in JiHuaApp.Cache.MyHalls)
                {
                    if (CurrentHall != null && CurrentHall.PlanChannelHallID == hall.PlanChannelHallID)
                        CurrentHall = hall;
                }
                // With no selection, the first cached hall becomes current.
                if (CurrentHall == null && JiHuaApp.Cache.MyHalls.Count > 0)
                    CurrentHall = JiHuaApp.Cache.MyHalls[0];

                this.ucConsoleMiddlePanel.UpdateAllPlanDatas(CurrentHall);
                this.ucConsoleMiddlePanel.UpdateAllFavoriteDatas();

                if (isFirstLoad && (JiHuaApp.Cache.UserType == "Owner" || JiHuaApp.Cache.UserType == "Admin"))
                {
                    isFirstLoad = false;
                    return;
                }
                if (isFirstLoad && JiHuaApp.Cache.UserInfo.IsExpire)
                {
                    isFirstLoad = false;
                    return;
                }

                // Only non-expired Members run the timers. Each timer starts when some hall is
                // eligible for its strategy and stops otherwise.
                if (JiHuaApp.Cache.UserType == "Member" && !JiHuaApp.Cache.UserInfo.IsExpire)
                {
                    var fiveHalls = GetCanAutoPublishHalls("5");
                    if (fiveHalls.Count > 0)
                        StartFive();
                    else
                        StopFive();

                    var tenHalls = GetCanAutoPublishHalls("10");
                    if (tenHalls.Count > 0)
                        StartTen();
                    else
                        StopTen();
                }
            }, true);
        }

        void StartFive()
        {
            if (!isFiveMinuteOpen)
            {
                isFiveMinuteOpen = true;
                // Each start gets a new token. The Timer returns it as the callback state, and
                // only a matching state runs AutoPublish.
                Object stage = new Object();
                var callBack = new TimerCallback(stageobj =>//这里通过参数传递回来的 stage 别处创建的 stage
                {
                    if (stageobj != stage)
                        return;
                    // Publishing is skipped while the session is lost; the timer keeps running.
                    if (JiHuaApp.Cache.IsUserLostSession)
                        return;

                    this.AutoPublish("5");
                });

                //每 5 分钟执行
                this.fiveMinuteTimer = new System.Threading.Timer(callBack, stage, 0, 5 * 1000 * 60);
            }
        }

        void StopFive()
        {
            // Clearing the flag lets the next StartFive create a new timer.
            isFiveMinuteOpen = false;
            if (this.fiveMinuteTimer != null)
            {
                this.fiveMinuteTimer.Dispose();
                this.fiveMinuteTimer = null;
            }
        }

        void StartTen()
        {

            if (!isTenMinuteOpen)//10分钟自动发布方案
            {
                isTenMinuteOpen = true;
                Object stage = new Object();
                var callBack = new TimerCallback(stageobj =>//这里通过参数传递回来的 stage 别处创建的 stage
                {
                    if (stageobj != stage)
                        return;
                    if (JiHuaApp.Cache.IsUserLostSession)
                        return;

                    this.AutoPublish("10");
                });

                //每 10 分钟执行
                this.tenMinuteTimer = new System.Threading.Timer(callBack, stage, 0, 10 * 1000 * 60);
            }
        }

        void StopTen()
        {
            isTenMinuteOpen = false;
            if (this.tenMinuteTimer != null)
            {
                this.tenMinuteTimer.Dispose();
                this.tenMinuteTimer = null;
            }
        }

        /// <summary>
        /// 自动发布
        /// </summary>
        public void AutoPublish(String planPublishStrategy)
        {
            // Unlike PublishByMyself, this publishes every eligible hall with a checked ref. It
            // keeps halls with empty content, adds no separator or reminder, and raises the event
            // with this as sender and IsAll true.
            try
            {
                if (MyselfPublishCompleted == null)
                    return;
                List<PlanChannelHallRecord> records = new List<PlanChannelHallRecord>();
                List<PlanChannelHall> halls = GetCanAutoPublishHalls(planPublishStrategy);
                List<Int32> hallIds = new List<Int32>();
                foreach (var item in halls)
                {
                    var selRefs = new List<PlanChannelHallRef>();
                    foreach (var r in item.PlanRefs)
                    {
                        if (r.IsCheck == "Y")
                            selRefs.Add(r);
                    }

                    if (selRefs.Count == 0)
                        continue;

                    StringBuilder shareContent = new StringBuilder();
                    StringBuilder ftContent = new StringBuilder();

                    UCPlanHallManagerItem.ComputePlan(item, selRefs, ftContent, shareContent, item.LastStageCount, true, false);

                    records.Add(new PlanChannelHallRecord()
                    {
                        CreateTime = DateTime.Now,
                        CreateUserID = item.CreateUserID,
                        PlanChannelHallID = item.PlanChannelHallID,
                        LotteryTypeID = item.LotteryTypeID,
                        RecordContent = ftContent.ToString()
                    });
                    hallIds.Add(item.PlanChannelHallID);
                }

                MyselfPublishCompleted(this, new PublishEventArgs() { IsAll = true, HallIds = hallIds, Records = records, });
            }
            catch (Exception ex)
            {
                CommonHelper.WriteClientTxtErrLog("创建公式发布时出错", ex);
            }
        }

        /// <summary>
        /// 刷新消息
        /// </summary>
        /// <param name="hallids"></param>
        /// <param name="records"></param>
        public void RefreshRecords(List<String> hallids, List<PlanChannelHallRecord> records)
        {

            // Only records for the current hall are passed on. If none match, SetNewRecords gets
            // an empty list.
            if (records.Count > 0 && CurrentHall != null)
            {
                var hallRecords = new List<PlanChannelHallRecord>();
                foreach (var item in records)
                {
                    if (item.PlanChannelHallID == CurrentHall.PlanChannelHallID)
                        hallRecords.Add(item);
                }
                this.ucConsoleShowPlanPanel.SetNewRecords(CurrentHall, hallRecords, false);
            }
        }

        /// <summary>
        /// 更新方案频道选择
        /// </summary>
        public void UpdateHalls()
        {
            // Invoke waits until the update has run on the UI thread.
            if (this.InvokeRequired)
                this.Invoke(new GJAction(doUpdateHalls));
            else
                doUpdateHalls();
        }

        /// <summary>
        /// 执行数据方案
        /// </summary>
        private void doUpdateHalls()
        {

        }

        /// <summary>
        /// 载入消息数据
        /// </summary>
        private void LoadRecordData(List<String> hallids)
        {
            // Same token pattern as LoadData, on the shared CustomServiceRequestCompleted event.
            Object state = new Object();
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            handler = delegate (object sender1, JiHuaHttpRequestResultEventArgs e1)
            {
                if (e1.State != state)
                    return;
                ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                if (!CommonHelper.CheckHttpResult(e1))
                    return;
                GJAction action = delegate ()
                {
                    var result = e1.GetResult<List<PlanChannelHallRecord>>();
                    // An empty result leaves the shown records unchanged.
                    if (result.Count > 0)
                        RefreshRecords(hallids, result);
                };
                CommonHelper.BeginInvoke(action, true);
            };
            ClientService.Proxy.CustomServiceRequestCompleted += handler;
            // Example: ids {"3","8"} become "3,8".
            string parameter = String.Join(",", hallids.ToArray());
            ClientService.Proxy.CustomServiceAsync<String>("GetPlanHallLastRecords", parameter, state);
        }

        /// <summary>
        /// 获取消息
        /// </summary>
        public void LoadRecord()
        {
            var ids = GetOpenHallIds();
            // GetOpenHallIds holds at most the current hall, so no request is made before a hall
            // is selected.
            if (ids.Count > 0)
                LoadRecordData(ids);
        }

        /// <summary>
        /// 获取开启的方案频道
        /// </summary>
        /// <returns></returns>
        public List<String> GetOpenHallIds()
        {
            var ids = new List<String>();
            if (CurrentHall != null)
                ids.Add(CurrentHall.PlanChannelHallID.ToString());
            return ids;
        }

        /// <summary>
        /// 更新历史纪录显示
        /// </summary>
        public void UpdateHistoryData()
        {
            try
            {
                if (JiHuaApp.Cache.HistoryStages != null)
                {
                    Action work = delegate()
                    {
                        // The lock is held only while copying the shared history; the publish and
                        // send calls run after it is released.
                        lock (JiHuaApp.historylock)
                        {
                            data.Clear();
                            foreach (var item in JiHuaApp.Cache.HistoryStages)
                            {
                                data.Add(item);
                            }
                            if (data.Count > 0)
                            {
                                // The first history entry seeds the open-info panel.
                                this.ucConsoleOpenInfo.InitLastStage(data[0]);
                            }
                        }
                        this.UpdateHallAndResult();
                        // Every history update tries an automatic send, which returns early unless
                        // the user type and setting allow it.
                        this.SendPlanToQQun(true);
                    };
                    // Invoke runs the work synchronously on the UI thread and passes its
                    // exceptions back to the catch below.
                    if (this.InvokeRequired)
                        this.Invoke(work);
                    else
                        work();
                }
            }
            catch (Exception ex)
            {
                CommonHelper.WriteClientTxtErrLog("失败", ex);
            }
        }

        /// <summary>
        /// 载入方案频道的具体数据
        /// </summary>
        /// <param name="version"></param>
        public void LoadHallDatas(String version)
        {
            // Passes the version straight to the middle panel's loader.
            this.ucConsoleMiddlePanel.LoadData(version: version);
        }
    }
}

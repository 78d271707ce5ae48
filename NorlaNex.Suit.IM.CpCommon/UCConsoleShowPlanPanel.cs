/*
 * Shows the latest plan record for the selected plan hall in a rich text box, lets room owners
 * publish new plan content, and keeps a per-user, per-hall XML cache file holding the last record,
 * the highest record ID seen and a daily read count. Records arrive three ways: from the cache
 * file when the hall changes (LoadCache), from a publish-completed notification raised by IM.App,
 * and through UpdatePlanChannelHall. All three end in SetNewRecords, which trims Records to the
 * newest entry, merges new records, counts new reads, rewrites the cache file and calls UpdateText
 * to render. Rendering decodes Base64 Message content with inline images where possible and
 * otherwise falls back to plain text kept in preText. The IM.App event handlers attached in the
 * constructor are detached in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core;
using Norlanex.Lottery.Entity;
using System.Drawing;
using NorlaNex.Suit.IM.Core.Protocol;
using System.Xml;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Helpers;
using Norlanex.Suit.Controls;
using NorlaNex.Suit.IM.Properties;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Core;
using Norlanex.JiHua.Common;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// The control's parent may be a UCConsolePlatform, which it asks to refresh when the show type
    /// changes; the caption panel's operator button starts publishing.
    /// </summary>
    public class UCConsoleShowPlanPanel : UserControl
    {
        public UCConsoleShowPlanPanel()
        {
            InitializeComponent();

            // Double buffering with all painting done in WM_PAINT reduces flicker; UpdateStyles
            // applies the changed flags at once.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.Load += UCConsoleShowPlanPanel_Load;
            this.Records = new List<PlanChannelHallRecord>();
            panel.OperatorImage = ImageReader.QQSetImage;
            panel.OperatorText = "发布";
            panel.OperatorClick += panel_OperatorClick;
            // Both handlers are attached to IM.App and removed again in Dispose, so any change
            // here needs the matching change there.
            IM.App.PublishPlanComplated += new IM.IMSimpleActionEventHandler(App_PublishPlanComplated);
            IM.App.ShowTypeChanged += new EventHandler<NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs>(App_ShowTypeChanged);
        }

        void App_ShowTypeChanged(object sender, NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs e)
        {
            // Acts only when placed directly inside a UCConsolePlatform; in any other parent the
            // event is ignored.
            UCConsolePlatform platform = this.Parent as UCConsolePlatform;
            if (platform != null)
            {
                platform.UpdateHallAndResult();
            }
        }
        void App_PublishPlanComplated(IMSimpleActionInfo action)
        {
            // Args1 carries the room code, so notifications for other rooms, or arriving when no
            // room is open, are dropped; Args2 is the hall ID and Args3 the published content.
            if (IM.App.Room != null && IM.App.Room.RoomCode == action.Args1)
            {
                // Missing CreateTime or CreateUserID keys, or values that do not parse, throw out
                // of this handler. RecordID is not assigned here; SetNewRecords accepts any record
                // whose RecordID is 0 regardless of MaxRecordId.
                Dictionary<string, string> dicValue = action.GetResponseValue("Plan");
                PlanChannelHallRecord record = new PlanChannelHallRecord();
                record.CreateTime = DateTime.Parse(dicValue["CreateTime"]);
                record.CreateUserID = int.Parse(dicValue["CreateUserID"]);
                record.LotteryTypeID = JiHuaApp.Cache.ProductCode;
                record.PlanChannelHallID = int.Parse(action.Args2);
                record.RecordContent = action.Args3;
                // Stored per hall ID so UpdatePlanChannelHall can show this record again when the
                // hall is selected later.
                roomplanresults[record.PlanChannelHallID] = record;
                // Content that parses as a protocol Message is kept as Base64 of its UTF-8 bytes,
                // the form SetPlanResultText and GetSendMsg decode; plain text stays as it is.
                NorlaNex.Suit.IM.Core.Protocol.Message msg = Factory.CreateInstanceObject(record.RecordContent) as NorlaNex.Suit.IM.Core.Protocol.Message;
                if (msg != null)
                {
                    //如果以消息对象字符串发送则转码一下
                    byte[] info = Encoding.UTF8.GetBytes(record.RecordContent);
                    record.RecordContent = Convert.ToBase64String(info, Base64FormattingOptions.None);
                }

                // Redisplays only when the published hall is the one on screen; fromCache false
                // lets the read counter advance.
                if (currentHall != null && currentHall.PlanChannelHallID == record.PlanChannelHallID)
                {
                    this.SetNewRecords(this.currentHall, new List<PlanChannelHallRecord>() { record }, false);
                }
            }
        }
        /// <summary>
        /// Builds the message the publish dialog starts from: the last displayed content if preText
        /// decodes from Base64 into a Message, otherwise a text Message built from what the text
        /// box shows now.
        /// </summary>
        private NorlaNex.Suit.IM.Core.Protocol.Message GetSendMsg()
        {
            try
            {
                string info = Encoding.UTF8.GetString(Convert.FromBase64String(preText));
                object ret = Factory.CreateInstanceObject(info);
                NorlaNex.Suit.IM.Core.Protocol.Message msg = ret as NorlaNex.Suit.IM.Core.Protocol.Message;
                if (msg != null)
                {
                    return msg;
                }
            }
            catch { }

            // Reached when preText does not decode into a Message; any exception from decoding was
            // swallowed above.
            NorlaNex.Suit.IM.Core.Protocol.Message message = new NorlaNex.Suit.IM.Core.Protocol.Message();

            //不带换行符
            message.Content = this.txtPlanResult.Text.TrimEnd();
            // Font, colour and image positions come from the text box so formatting and inline
            // images carry into the new message.
            message.Font = this.txtPlanResult.Font;
            message.Color = this.txtPlanResult.ForeColor;
            message.ImageInfo = this.txtPlanResult.GetImageInfo();
            message.MessageType = NorlaNex.Suit.IM.Core.Enmu.MessageType.TextMessage;
            return message;
        }
        /// <summary>
        /// The checks run in order, and the first failure shows a notice and stops: a hall must be
        /// selected, CheckIMPermission must pass, the user must have UserType "1" or be a
        /// sub-manager, must own the room or be a sub-manager, and the room owner must also own the
        /// hall.
        /// </summary>
        private void panel_OperatorClick(object sender, EventArgs e)
        {
            // A settings label on the button opens the group settings dialog over the user's own
            // halls instead of publishing; the constructor sets the publish label.
            if (panel.OperatorText.Contains("设置"))
            {
                List<Norlanex.Suit.Utilities.Entities.ItemModel> items = new List<Norlanex.Suit.Utilities.Entities.ItemModel>();
                foreach (var item in JiHuaApp.Cache.MyHalls)
                {
                    items.Add(new Norlanex.Suit.Utilities.Entities.ItemModel() { Title = item.PlanChannelHallName });
                }
                using (var qunSet = new FormQQunSetting(items))
                {
                    qunSet.ShowDialog();
                }
                return;
            }

            if (this.currentHall == null)
            {
                CommonHelper.ShowRemindMessage("您当前没有选中计划房", 2000);
                return;
            }
            if (!CommonHelper.CheckIMPermission(true, false, true, true))
            {
                return;
            }
            else if (JiHuaApp.Cache.UserType != "1" && !IM.App.Room.SubManagerUserIds.Contains(JiHuaApp.Cache.UserID))
            {
                CommonHelper.ShowNotP("只有群主或管理员才有权限发布计划!", true);
                return;
            }
            else if (IM.App.Room.CreateUserID != JiHuaApp.Cache.UserID && !IM.App.Room.SubManagerUserIds.Contains(JiHuaApp.Cache.UserID))
            {
                CommonHelper.ShowRemindMessage("您不是该群主，不能发布计划!", 2000);
                return;
            }

            if (IM.App.Room.CreateUserID != currentHall.CreateUserID)
            {
                CommonHelper.ShowRemindMessage(string.Format("[{0}] 内容只有店主才能发布！", this.currentHall.PlanChannelHallName), 2000);
                return;
            }
            // Publishing is asynchronous; the result comes back through App_PublishPlanComplated,
            // which is what updates this panel.
            using (FormPublishPlan win = new FormPublishPlan())
            {
                UIUti.SetFormLocation(win, this.panel, new Point(0, 0));
                // The dialog is seeded with the current hall and the message from GetSendMsg, so
                // it opens with what is on screen.
                win.Init(currentHall, GetSendMsg());
                if (win.ShowDialog() == DialogResult.Yes)
                {
                    IM.App.PublishPlanAsync(Factory.CreateXMLMsg(win.NewPlanResult), this.currentHall.PlanChannelHallID.ToString());
                }
            }
        }
        void UCConsoleShowPlanPanel_Load(object sender, EventArgs e)
        {
            // The text box is docked inside the panel, so copying the control's BackColor makes
            // the text area match its background.
            this.txtPlanResult.BackColor = this.BackColor;
        }
        /// <summary>
        /// 加载缓存数据
        /// </summary>
        private void LoadCache()
        {
            // Any exception while reading resets cacheItem through ClearCacheItem and deletes the
            // cache file. Records is emptied first, so after a failed read the hall shows no
            // records.
            try
            {
                this.Records.Clear();
                List<PlanChannelHallRecord> newRecords = new List<PlanChannelHallRecord>();
                // No file means this hall has no cache yet; ClearCacheItem then builds an empty
                // item below.
                XmlElement ele = FileHelper.LoadXmlElementFromCacheFile(CacheDataFilePath);
                if (ele != null)
                {
                    this.cacheItem = DynamicItem.GetDynamicItem(ele);
                    // Defaults to now, so a file without a readable LastCacheDate counts as
                    // written today and its history is kept.
                    DateTime oldCacheDate = DateTime.Now;
                    // Missing properties are added so the item keeps the same four properties that
                    // ClearCacheItem creates.
                    if (this.cacheItem.Properties.Contains("ReadCount"))
                    {
                        // TodayReadCount is taken from the file only when the property exists;
                        // otherwise the field keeps its current value.
                        this.cacheItem.TryGetValue<int>("ReadCount", out this.TodayReadCount);
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("ReadCount");
                    }
                    if (this.cacheItem.Properties.Contains("LastCacheDate"))
                    {
                        //如果超过当前日期则无条件失效
                        if (!this.cacheItem.TryGetValue<DateTime>("LastCacheDate", out oldCacheDate))
                        {
                            oldCacheDate = DateTime.Now;
                            this.cacheItem.KeyValues["LastCacheDate"] = DateTime.Now;
                        }
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("LastCacheDate");
                        this.cacheItem.KeyValues["LastCacheDate"] = DateTime.Now;
                    }
                    if (this.cacheItem.Properties.Contains("MaxRecordId"))
                    {
                        // MaxRecordId is read even when the day has changed, so IDs seen on
                        // earlier days still block older records.
                        this.cacheItem.TryGetValue<int>("MaxRecordId", out this.MaxRecordId);
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("MaxRecordId");
                    }

                    string xmlPlans = null;
                    if (this.cacheItem.Properties.Contains("History"))
                    {
                        this.cacheItem.TryGetValue<string>("History", out xmlPlans);
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("History");
                    }
                    // A cache from another calendar day resets ReadCount and LastCacheDate and
                    // drops the stored history, leaving Records empty. E.g. a file saved at 23:50
                    // and opened at 00:10 is discarded; one saved at 08:00 and opened at 22:00 the
                    // same day is loaded.
                    if (DateTime.Now.Year != oldCacheDate.Year
                        || DateTime.Now.Month != oldCacheDate.Month
                        || DateTime.Now.Day != oldCacheDate.Day
                        )
                    {
                        this.cacheItem.KeyValues["LastCacheDate"] = DateTime.Now;
                        this.cacheItem.KeyValues["ReadCount"] = 0;
                        this.TodayReadCount = 0;
                    }
                    else if (!string.IsNullOrEmpty(xmlPlans))
                    {
                        XmlElement xmlEle = FileHelper.LoadXmlElementFromCacheString(xmlPlans);
                        // History holds a nested Plans XML document of Plan items; entries sharing
                        // a RecordID are loaded once, the first one winning.
                        DynamicItemList planList = new DynamicItemList(xmlEle, "Plans", new List<string>() { "Plan" }, false);
                        List<int> cacheIds = new List<int>();
                        foreach (DynamicItem item in planList)
                        {
                            PlanChannelHallRecord record = new PlanChannelHallRecord();
                            record.RecordID = item.GetValue<int>("RecordID", 0);
                            if (!cacheIds.Contains(record.RecordID))
                            {
                                cacheIds.Add(record.RecordID);
                                record.RecordContent = item.GetStringValue("RecordContent");
                                record.PlanChannelHallID = item.GetValue<int>("PlanChannelHallID", 0);
                                record.CreateTime = item.GetValue<DateTime>("CreateTime", DateTime.Now);
                                record.CreateUserID = item.GetValue<int>("CreateUserID", 0);
                                newRecords.Add(record);
                            }
                        }
                    }
                }
                else
                {
                    // A missing file gets an empty item with the four properties and a fresh list
                    // schema.
                    this.ClearCacheItem();
                }
                this.cacheItem.Name = "RoomPlanHallResultCache";
                // Passing a null hall keeps SetNewRecords from calling LoadCache again, and
                // fromCache true keeps cached records from raising TodayReadCount.
                if (newRecords.Count > 0)
                {
                    //提示更新
                    this.SetNewRecords(null, newRecords, true);
                    // The main message center receives the hall ID with the first cached record's
                    // CreateTime, or DateTime.MinValue when nothing was cached.
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainMessageCenter, AppMessType.Plan, "显示缓存", AppModuleEnum.MainMessageCenter,
                        new KeyValuePair<int, DateTime>(this.PlanChannelHallID, newRecords[0].CreateTime));
                }
                else
                {
                    //提示更新
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.MainMessageCenter, AppMessType.Plan, "显示缓存",
                    AppModuleEnum.MainMessageCenter,
                        new KeyValuePair<int, DateTime>(this.PlanChannelHallID, DateTime.MinValue));
                }
            }
            catch
            {
                this.ClearCacheItem();
                FileHelper.DeleteFile(CacheDataFilePath);
            }
        }

        /// <summary>
        /// Resets cacheItem to the four properties LoadCache expects and rebuilds list, the schema
        /// SetNewRecords uses to serialize Records, with RecordID as primary key. MaxRecordId
        /// starts as an empty string and is overwritten with the int field on the next
        /// SetNewRecords.
        /// </summary>
        private void ClearCacheItem()
        {
            this.cacheItem = new DynamicItem();

            this.cacheItem.Name = "RoomPlanHallResultCache";
            this.cacheItem.Properties.Add("ReadCount");
            this.cacheItem.Properties.Add("MaxRecordId");
            this.cacheItem.Properties.Add("History");
            this.cacheItem.Properties.Add("LastCacheDate");
            this.cacheItem.KeyValues["LastCacheDate"] = DateTime.Now;
            this.cacheItem.KeyValues["ReadCount"] = 0;
            cacheItem["MaxRecordId"] = "";

            this.list = new DynamicItemList();
            this.list.Name = "Plans";
            this.list.DataItemPath = "Plan";
            this.list.PrimaryKeys.Add("RecordID");
            this.list.Properties.Add("RecordID");
            this.list.Properties.Add("RecordContent");
            this.list.Properties.Add("PlanChannelHallID");
            this.list.Properties.Add("CreateTime");
            this.list.Properties.Add("CreateUserID");
        }
        public string PlanChannelHallName { get; set; }
        public int PlanChannelHallID { get; set; }
        /// <summary>
        /// The file name is the user name, service ID, BID, lottery type ID and hall ID run
        /// together, followed by PlanResult.xml, under the core cache root; e.g. hall 12 gives a
        /// name ending in 12PlanResult.xml. Each user and hall therefore gets its own file.
        /// </summary>
        private string CacheDataFilePath
        {
            get
            {
                return Path.Combine(CoreCache.Instance.RootPath, string.Format("{0}PlanResult.xml",
                    JiHuaApp.Cache.UserName + JiHuaApp.Cache.ServiceId + JiHuaApp.Cache.BID + JiHuaApp.Cache.UserInfo.LotteryTypeID +
                    this.PlanChannelHallID));
            }
        }
        /// <summary>
        /// Null until LoadCache runs; UpdatePlanChannelHall uses that null to tell that no cache
        /// has been loaded yet.
        /// </summary>
        private DynamicItem cacheItem = null;
        private bool IsShowLast = false;
        /// <summary>
        /// Public; SetNewRecords trims it to the newest record before merging, so after that method
        /// it holds at most one entry.
        /// </summary>
        public List<PlanChannelHallRecord> Records;
        /// <summary>
        /// Highest non-zero RecordID accepted so far; records with a lower or equal non-zero ID are
        /// ignored.
        /// </summary>
        public int MaxRecordId = 0;
        /// <summary>
        /// Number of live records shown today; persisted as ReadCount and reset when the cache date
        /// changes.
        /// </summary>
        public int TodayReadCount = 0;
        private PlanChannelHall currentHall = null;
        /// <summary>
        /// Last published record per hall ID, filled by App_PublishPlanComplated and read by
        /// UpdatePlanChannelHall.
        /// </summary>
        private Dictionary<int, PlanChannelHallRecord> roomplanresults = new Dictionary<int, PlanChannelHallRecord>();
        /// <summary>
        /// 包含一条记录
        /// </summary>
        private DynamicItemList list = new DynamicItemList();
        /// <summary>
        /// Static, so it serializes SetNewRecords across every instance of this control, not only
        /// this one.
        /// </summary>
        private static readonly object setLock = new object();
        /// <summary>
        /// Collects pictures inserted with the Wait placeholder because no image was found locally.
        /// </summary>
        public List<MyPicture> needRecPictures = new List<MyPicture>();
        /// <summary>
        /// Content last shown for the current hall, either Base64 Message data or plain text; it is
        /// the fallback when nothing new can be shown and the starting point of a new publish.
        /// </summary>
        private string preText = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private Norlanex.Suit.Controls.BSEForms.Panel panel;
        private MyExtRichTextBox txtPlanResult;

        /// <summary>
        /// A hall with a record published in this session shows that record, with fromCache true so
        /// the read counter does not move. Otherwise the display is cleared and SetNewRecords with
        /// an empty list switches hall and loads its cache; before any cache has been loaded, the
        /// call only clears the display.
        /// </summary>
        public void UpdatePlanChannelHall(PlanChannelHall hall)
        {
            if (hall != null && roomplanresults.ContainsKey(hall.PlanChannelHallID))
            {
                this.SetNewRecords(hall, new List<PlanChannelHallRecord>() { roomplanresults[hall.PlanChannelHallID] }, true);
            }
            else
            {
                this.preText = string.Empty;
                this.txtPlanResult.Text = "";
                if (this.cacheItem == null)
                {
                    return;
                }
                this.SetNewRecords(hall, new List<PlanChannelHallRecord>(), false);
            }

        }
        /// <summary>
        /// Central update path: switching to a different non-null hall first reloads its cache,
        /// then inside CommonHelper.Invoke and under setLock it trims Records, merges newRecords,
        /// saves the cache and redraws.
        /// </summary>
        public void SetNewRecords(PlanChannelHall hall, List<PlanChannelHallRecord> newRecords, bool fromCache)
        {
            // A null hall keeps the current one; LoadCache relies on this when it calls back with
            // cached records.
            if (hall != null && hall != this.currentHall)
            {
                this.currentHall = hall;
                this.PlanChannelHallID = hall.PlanChannelHallID;
                this.PlanChannelHallName = hall.PlanChannelHallName;
                this.LoadCache();
            }
            CommonHelper.Invoke(new Norlanex.Suit.Utilities.GJAction(delegate()
            {
                this.panel.Text = "在线参谋-" + (PlanChannelHallName ?? "") + "[双击群标题折叠]";

                lock (setLock)
                {

                    //如果是会员则把旧的结果删除，只显示最新的一条
                    PlanChannelHallRecord newest = null;
                    // Keeps the record with the highest RecordID, where a kept record with ID 0 is
                    // replaced by the next one. E.g. IDs 5, 0, 9 keep 9; IDs 0, 3 keep 3; IDs 7, 0
                    // keep 7.
                    if (this.Records.Count > 1)
                    {
                        //把最新的那个保留
                        newest = this.Records[0];
                        for (int i = 1; i < this.Records.Count; i++)
                        {
                            if (newest.RecordID < this.Records[i].RecordID || newest.RecordID == 0)
                            {
                                newest = this.Records[i];
                            }
                        }
                        this.Records.Clear();
                        this.Records.Add(newest);
                    }
                    //如果是会员并且存在历史记录则不提示
                    bool noNotice = JiHuaApp.Cache.UserType == "DLUSER" && this.Records.Count > 0;
                    foreach (PlanChannelHallRecord record in newRecords)
                    {
                        // A record is accepted if its ID is above MaxRecordId or its ID is 0. E.g.
                        // with MaxRecordId 10, IDs 11 and 0 pass, while 10 and 4 are skipped.
                        if (this.MaxRecordId < record.RecordID || record.RecordID == 0)//为0表示可能是后台发起的通知
                        {
                            if (record.RecordID != 0)
                            {
                                this.MaxRecordId = record.RecordID;
                            }

                            if (!fromCache && !noNotice)
                            {
                                // newest is non-null only when Records held more than one entry
                                // before the trim. With zero or one prior record, every
                                // accepted live record raises TodayReadCount. With more than
                                // one, MaxRecordId already equals a non-zero record.RecordID
                                // here, so only an ID 0 record whose CreateTime IsBigTime than
                                // newest's raises it.
                                if (newest == null || this.MaxRecordId < record.RecordID
                                    || (newest != null && record.RecordID == 0
                                    && CommonHelper.IsBigTime(record.CreateTime, newest.CreateTime)))
                                {

                                    //当recordid大于maxrecordid，才增加一个proCount
                                    //只有是缓存的数据或者从网络获取到的数据要大于最大记录ＩＤ才增加计数
                                    this.TodayReadCount++;
                                }
                            }
                            //会员版只保留最新记录
                            if (this.Records.Count == 1)
                            {
                                // Records holds at most one entry here, so each accepted record
                                // replaces it, and after the loop only the last accepted record
                                // remains.
                                this.Records[0] = record;
                            }
                            else
                            {
                                this.Records.Add(record);
                            }
                        }
                    }
                    // The counters and date are written even when nothing was accepted, so each
                    // call refreshes LastCacheDate in memory.
                    this.cacheItem["MaxRecordId"] = this.MaxRecordId;
                    this.cacheItem["ReadCount"] = this.TodayReadCount;
                    this.cacheItem["LastCacheDate"] = DateTime.Now;
                    try
                    {
                        // Rebuilds the serialized list from Records, skipping repeated RecordIDs.
                        this.list.DataItemPath = "Plan";
                        this.list.Clear();
                        List<int> ids = new List<int>();
                        foreach (PlanChannelHallRecord record in this.Records)
                        {
                            DynamicItem item = new DynamicItem(this.list.Properties);
                            item.Name = "Plan";
                            item["RecordID"] = record.RecordID;
                            if (!ids.Contains(record.RecordID))
                            {
                                ids.Add(record.RecordID);
                                item["RecordContent"] = record.RecordContent;
                                item["PlanChannelHallID"] = record.PlanChannelHallID;
                                item["CreateTime"] = record.CreateTime;
                                item["CreateUserID"] = record.CreateUserID;
                                this.list.Add(item);
                            }
                        }
                        // An empty list only blanks History in memory. The file is written only
                        // when the first record has content, so an empty result leaves the old
                        // file on disk.
                        if (this.list.Count == 0)
                        {
                            this.cacheItem["History"] = "";
                        }
                        else if (this.list[0].GetStringValue("RecordContent") != "")
                        {
                            this.cacheItem["History"] = FileHelper.GetCacheStringForSave(this.list.CreateXmlElement());
                            XmlElement ele = this.cacheItem.CreateXmlElement();
                            FileHelper.SaveXmlElementFileToCache(ele, this.CacheDataFilePath);
                        }

                    }
                    catch
                    {
                        // A failed build or save deletes the cache file, so the next LoadCache
                        // starts empty.
                        FileHelper.DeleteFile(this.CacheDataFilePath);
                    }
                    // Runs while still inside the lock, after Records is final.
                    this.UpdateText();
                }
            }), this);
        }
        /// <summary>
        /// Redraws the text box from Records: a permission message when the user lacks access,
        /// preText when there are no records, a single record through SetPlanResultText, or several
        /// records joined with separators. An empty result falls back to preText.
        /// </summary>
        private void UpdateText()
        {
            this.txtPlanResult.Text = "";

            if (JiHuaApp.Cache.UserType != "DLUSER")
            {
                string permissionMessage = CommonHelper.GetCheckIMPermissionMessage(false, true, true);
                // Users other than DLUSER see the permission message instead of the plan, unless
                // the hall's CreateUserID is 1.
                if (!string.IsNullOrEmpty(permissionMessage) && this.currentHall.CreateUserID != 1)
                {
                    this.txtPlanResult.Text = permissionMessage;
                    return;
                }

            }
            if (this.Records.Count == 0)
            {
                // Always true here because the text was cleared above, so with no records the last
                // shown content stays visible.
                if (this.txtPlanResult.Text == "")
                {
                    CommonHelper.LogDebug("UpdateText", string.Format("由于[{0}]的推送没有获取成功才显示旧的数据", PlanChannelHallName));
                    this.txtPlanResult.Text = this.preText;
                }
                return;
            }

            // This path leaves decoding and the visitor prompt to SetPlanResultText, which reads
            // preText.
            if (IsShowLast || this.Records.Count == 1)
            {
                //会员只显示最新记录
                this.preText = this.Records[this.Records.Count - 1].RecordContent;
                this.SetPlanResultText();
            }
            else
            {
                string newStr = "";
                // E.g. records A, B, C build A, a separator and B, all with spaces turned into
                // &nbsp;, then a separator and C as they are.
                for (int i = 0; i < this.Records.Count - 1; i++)
                {
                    if (newStr == "")
                    {
                        newStr = this.Records[i].RecordContent;
                    }
                    else
                    {
                        newStr += "\r\n<label style='color:red'>--------以下是最新计划--------</label>\r\n";
                        newStr += this.Records[i].RecordContent;
                    }
                }
                // Only the earlier records have spaces turned into &nbsp;. The newest record is
                // appended as is, after a separator label.
                newStr = newStr.Replace(" ", "&nbsp;");
                newStr += "\r\n<label style='color:red'>--------以下是最新计划--------</label>\r\n";
                newStr += this.Records[this.Records.Count - 1].RecordContent;
                this.txtPlanResult.Text = newStr;
                // preText keeps the joined text so later empty redraws and GetSendMsg reuse it.
                this.preText = this.txtPlanResult.Text;
            }
            if (this.txtPlanResult.Text == "")
            {
                CommonHelper.LogDebug("UpdateText", string.Format("由于[{0}]从数据库读取文本为空，只能继续显示旧的数据", PlanChannelHallName));
                this.txtPlanResult.Text = this.preText;
            }
        }
        /// <summary>
        /// Shows text as it is, or, when CommonHelper.CanShowRoomPlan is false, prefixed with a
        /// visitor prompt linking to registration when HasDlUser is set and to the payment page
        /// otherwise. The prompt is then coloured OrangeRed in the text box's font and the caret
        /// moved to the start.
        /// </summary>
        private void SetPlanResultText(string text)
        {
            string planBuyUrl = null;
            if (!CommonHelper.CanShowRoomPlan())
            {
                if (JiHuaApp.Cache.HasDlUser)
                {
                    planBuyUrl = @"您现在是游客身份，去<a href='" + CommonHelper.GetCommonUrl("adduserregist", new Dictionary<string, string>(), JiHuaApp.Cache.FullParentId) + @"' target='_blank' style='text-decoration:underline;color:blue;font-weight:600'>申请成为会员</a>，查看此计划全部开奖历史记录。";
                }
                else
                {
                    planBuyUrl = @"您现在是游客身份，去<a href='" + CommonHelper.GetCommonUrl("showpaymentvideo", new Dictionary<string, string>(), "606") + @"' target='_blank' style='text-decoration:underline;color:blue;font-weight:600'>购买会员</a>，查看此计划全部开奖历史记录";
                }
            }
            if (planBuyUrl == null)
            {
                this.txtPlanResult.Text = text;
            }
            else
            {
                this.txtPlanResult.Text = planBuyUrl + text;
                this.txtPlanResult.Select(0, planBuyUrl.Length - 3);
                this.txtPlanResult.SelectionFont = this.txtPlanResult.Font;
                this.txtPlanResult.SelectionColor = Color.OrangeRed;
                this.txtPlanResult.Select(0, 0);
                this.txtPlanResult.ScrollToCaret();
            }
        }
        /// <summary>
        /// Renders preText: if it is Base64 of a serialized Message, the content is written with
        /// its inline images, font and colour; if decoding fails or yields no Message, preText goes
        /// through the other overload as plain text.
        /// </summary>
        private void SetPlanResultText()
        {

            object ret = null;
            try
            {
                string info = Encoding.UTF8.GetString(Convert.FromBase64String(preText));
                ret = Factory.CreateInstanceObject(info);
            }
            catch
            {
                this.SetPlanResultText(this.preText);
                return;
            }
            if (ret is NorlaNex.Suit.IM.Core.Protocol.Message)
            {
                NorlaNex.Suit.IM.Core.Protocol.Message msg = ret as NorlaNex.Suit.IM.Core.Protocol.Message;

                this.txtPlanResult.Text = "";
                int oldLength = this.txtPlanResult.TextLength;
                if (msg.ImageInfo != "")
                {
                    #region 处理图片
                    // ImageInfo is pos,name entries joined by '|'; the loop stops one short of the
                    // split length, so the piece after the last '|' is not read as an entry. pos
                    // counts each earlier image as one character. E.g. content abcdef with
                    // ImageInfo 2,x|5,y| gives ab, image x, cd, image y, ef: after x, last is 2
                    // and hasAddLength 3, so Substring(2, 5-3) appends cd.
                    string[] imageInfos = msg.ImageInfo.Split('|');
                    int hasAddLength = 0;
                    int index = 0;
                    int last = 0;
                    for (int i = 0; i < imageInfos.Length - 1; i++)
                    {
                        string[] infos = imageInfos[i].Split(',');
                        index = Convert.ToInt32(infos[0]);
                        this.txtPlanResult.AppendText(msg.Content.Substring(last, index - hasAddLength));
                        this.txtPlanResult.SelectionStart = this.txtPlanResult.TextLength;
                        last = last + index - hasAddLength;
                        hasAddLength = hasAddLength + index - hasAddLength;
                        Image image = null;
                        // The lookup order is a picture already in the text box with that name,
                        // then UserID\name.gif relative to the working directory, then name.gif in
                        // the application folder for names shorter than 32 characters.
                        if (this.txtPlanResult.GetPicture(infos[1]) != null)
                        {
                            image = this.txtPlanResult.GetPicture(infos[1]).Image;
                        }
                        else
                        {
                            string fileName = JiHuaApp.Cache.UserID.ToString() + @"\" + infos[1] + @".gif";
                            if (File.Exists(fileName))
                            {
                                image = Image.FromFile(fileName);
                            }
                        }
                        if (infos[1].Length < 32 && image == null)
                        {
                            string defaultFileName = Application.StartupPath + @"\" + infos[1] + ".gif";
                            if (File.Exists(defaultFileName))
                            {
                                image = Image.FromFile(defaultFileName);
                            }
                        }

                        // When no image was found, the Wait placeholder is inserted and the
                        // picture is kept in needRecPictures.
                        if (image == null)
                        {
                            image = Resources.Wait;

                            MyPicture pic = this.txtPlanResult.addGifControl(infos[1], image, PictureBoxSizeMode.AutoSize);
                            this.needRecPictures.Add(pic);
                        }
                        else//使用缓存中的图片
                        {
                            this.txtPlanResult.addGifControl(infos[1], image, PictureBoxSizeMode.AutoSize);
                        }
                        hasAddLength++;
                    }
                    this.txtPlanResult.AppendText(msg.Content.Substring(last, msg.Content.Length - last) + "\r\n");
                    #endregion
                }
                else
                {
                    this.txtPlanResult.AppendText(msg.Content + "\r\n");
                }
                // oldLength is 0 because the text was just cleared, so the font and colour apply
                // to the whole message; the caret then moves to the end.
                this.txtPlanResult.Select(oldLength, this.txtPlanResult.TextLength - oldLength);
                this.txtPlanResult.SelectionFont = msg.Font;
                this.txtPlanResult.SelectionColor = msg.Color;
                this.txtPlanResult.Select(this.txtPlanResult.TextLength, 0);
                this.txtPlanResult.ScrollToCaret();
            }
            else
            {
                this.SetPlanResultText(this.preText);
            }
        }

        /// <summary>
        /// Besides the designer components, detaches the IM.App handlers added in the constructor;
        /// removal with a new delegate works because delegates compare by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                IM.App.PublishPlanComplated -= new IM.IMSimpleActionEventHandler(App_PublishPlanComplated);
                IM.App.ShowTypeChanged -= new EventHandler<NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs>(App_ShowTypeChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the caption panel fills the control and the rich text box fills the
        /// panel below its caption, which SetNewRecords retitles with the hall name.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new Norlanex.Suit.Controls.BSEForms.Panel();
            this.txtPlanResult = new MyExtRichTextBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AssociatedSplitter = null;
            this.panel.BackColor = Color.Transparent;
            this.panel.CaptionFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.panel.CaptionHeight = 27;
            this.panel.Controls.Add(this.txtPlanResult);
            this.panel.CustomColors.BorderColor = Color.FromArgb(184, 184, 184);
            this.panel.CustomColors.CaptionCloseIcon = SystemColors.ControlText;
            this.panel.CustomColors.CaptionExpandIcon = SystemColors.ControlText;
            this.panel.CustomColors.CaptionGradientBegin = Color.FromArgb(252, 252, 252);
            this.panel.CustomColors.CaptionGradientEnd = SystemColors.ButtonFace;
            this.panel.CustomColors.CaptionGradientMiddle = Color.FromArgb(248, 248, 248);
            this.panel.CustomColors.CaptionSelectedGradientBegin = Color.FromArgb(194, 224, 255);
            this.panel.CustomColors.CaptionSelectedGradientEnd = Color.FromArgb(194, 224, 255);
            this.panel.CustomColors.CaptionText = SystemColors.ControlText;
            this.panel.CustomColors.CollapsedCaptionText = SystemColors.ControlText;
            this.panel.CustomColors.ContentGradientBegin = SystemColors.ButtonFace;
            this.panel.CustomColors.ContentGradientEnd = Color.FromArgb(252, 252, 252);
            this.panel.CustomColors.InnerBorderColor = SystemColors.Window;
            this.panel.Dock = DockStyle.Fill;
            this.panel.ForeColor = SystemColors.ControlText;
            this.panel.Image = null;
            this.panel.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panel.Location = new Point(0, 0);
            this.panel.MinimumSize = new Size(27, 27);
            this.panel.Name = "panel";
            this.panel.OperatorImage = null;
            this.panel.OperatorText = "";
            this.panel.PanelStyle = Norlanex.Suit.Controls.BSEForms.PanelStyle.Default;
            this.panel.ShowCloseIcon = true;
            this.panel.ShowExpandIcon = true;
            this.panel.ShowTitleButtomLine = true;
            this.panel.ShowXPanderPanelProfessionalStyle = true;
            this.panel.Size = new Size(420, 420);
            this.panel.TabIndex = 0;
            this.panel.Text = "在线参谋";
            this.panel.TitleButtomLineWidth = 0;
            this.panel.TitleButtonLineColor = Color.FromArgb(240, 240, 204);
            this.panel.ToolTipTextCloseIcon = null;
            this.panel.ToolTipTextExpandIconPanelCollapsed = null;
            this.panel.ToolTipTextExpandIconPanelExpanded = null;
            // 
            // txtPlanResult
            // 
            this.txtPlanResult.ActiveBorderColor = Color.FromArgb(240, 240, 204);
            this.txtPlanResult.BorderColor = Color.FromArgb(240, 240, 204);
            this.txtPlanResult.DetectUrls = false;
            this.txtPlanResult.DisabledBorderColor = Color.FromArgb(240, 240, 204);
            this.txtPlanResult.Dock = DockStyle.Fill;
            this.txtPlanResult.ForeColor = Color.FromArgb(90, 90, 90);
            this.txtPlanResult.Location = new Point(1, 28);
            this.txtPlanResult.Margin = new Padding(0);
            this.txtPlanResult.Name = "txtPlanResult";
            this.txtPlanResult.Size = new Size(418, 391);
            this.txtPlanResult.TabIndex = 0;
            this.txtPlanResult.Text = "";
            // 
            // UCConsoleShowPlanPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(252, 233, 231);
            this.Controls.Add(this.panel);
            this.Name = "UCConsoleShowPlanPanel";
            this.Size = new Size(420, 420);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

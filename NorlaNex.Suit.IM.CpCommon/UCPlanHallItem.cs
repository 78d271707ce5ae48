/*
 * Shows one plan hall as a user control: the hall notice and member tree on the right, and the
 * latest plan record text with today's read count and time on the left. Init fills these from a
 * PlanChannelHall and then calls LoadCache. LoadCache reads a per-user, per-hall XML cache file
 * into cacheItem and, if the file was written today, passes the saved records to SetNewRecords
 * with fromCache set. SetNewRecords is also the entry point for fresh records: through
 * CommonHelper.Invoke it filters them against MaxRecordId, updates TodayReadCount, saves the cache
 * and calls UpdateText to render. Init must run before SetNewRecords, because only LoadCache or
 * ClearCacheItem create cacheItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Norlanex.JiHua.Common;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Core;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Helpers;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Utilities;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// Records, MaxRecordId and TodayReadCount are public fields. Of the methods shown, only
    /// SetNewRecords adds to Records, and only LoadCache clears it outright.
    /// </summary>
    public class UCPlanHallItem : UserControl
    {
        public int PlanChannelHallID { get; set; }
        public string PlanChannelHallName { get; set; }
        /// <summary>
        /// Holds the record or records to display. LoadCache clears it before restoring, and
        /// SetNewRecords leaves it with at most one entry.
        /// </summary>
        public List<PlanChannelHallRecord> Records;

        /// <summary>
        /// Highest non-zero RecordID accepted so far, saved as MaxReadID. Unlike TodayReadCount, it
        /// is not reset when the cache is from an earlier day, so SetNewRecords keeps rejecting IDs
        /// at or below yesterday's maximum.
        /// </summary>
        public int MaxRecordId;
        /// <summary>
        /// Shown in lbPlanCount and saved under TodayReadCount. LoadCache sets it back to 0 when
        /// the cache date is not today.
        /// </summary>
        public int TodayReadCount;
        /// <summary>
        /// For example, parts ab, 1, 2 and 3 with hall 4 give PlanChannelHallItem_ab1234.cache
        /// under the core cache root.
        /// </summary>
        string CacheDataFilePath
        {
            get
            {
                // There is one cache file per user, ServiceId, BID, lottery type and hall. The
                // parts are joined with no separator.
                return Path.Combine(Norlanex.Suit.Core.CoreCache.Instance.RootPath, string.Format("PlanChannelHallItem_{0}.cache", 
                    Norlanex.JiHua.Common.JiHuaApp.Cache.UserName + 
                    Norlanex.JiHua.Common.JiHuaApp.Cache.ServiceId + 
                    Norlanex.JiHua.Common.JiHuaApp.Cache.BID +
                    Norlanex.JiHua.Common.JiHuaApp.Cache.UserInfo.LotteryTypeID +
                    this.PlanChannelHallID));
            }
        }
        /// <summary>
        /// Root item written to the cache file, with keys MaxReadID, ReadCountDate, TodayReadCount
        /// and PlanRecordListCache. It stays null until LoadCache runs, and SetNewRecords writes to
        /// it outside its try block.
        /// </summary>
        DynamicItem cacheItem = null;
        /// <summary>
        /// Row list that SetNewRecords rebuilds from Records and serialises into the
        /// PlanRecordListCache string. Its name, path, key and columns are set only in
        /// ClearCacheItem.
        /// </summary>
        DynamicItemList list = new DynamicItemList();
        /// <summary>
        /// The lock is static, so SetNewRecords is serialised across every hall item, not just this
        /// one.
        /// </summary>
        static readonly object setLock = new object();
        /// <summary>
        /// Last text UpdateText put in txtPlanResult from records. It is shown again when a later
        /// pass would leave the box empty.
        /// </summary>
        string preText = string.Empty;

        /// <summary>
        /// Defaults to true because the designer checks rbShowLastTimePlan. Both radio buttons are
        /// created hidden in InitializeComponent.
        /// </summary>
        public bool IsShowLast
        {
            get
            {
                return rbShowLastTimePlan.Checked;
            }
            set
            {
                // Both handlers are detached so that setting Checked below does not call back into
                // this setter. They are reattached only after UpdateText.
                rbShowAllPlan.CheckedChanged -= rbShowAllPlan_CheckedChanged;
                rbShowLastTimePlan.CheckedChanged -= rbShowLastTimePlan_CheckedChanged;

                // Both buttons are set explicitly so the pair agrees whichever value is given.
                rbShowLastTimePlan.Checked = value;
                rbShowAllPlan.Checked = !value;
                // UpdateText reads IsShowLast, which already returns the new value at this point.
                UpdateText();

                rbShowAllPlan.CheckedChanged += rbShowAllPlan_CheckedChanged;
                rbShowLastTimePlan.CheckedChanged += rbShowLastTimePlan_CheckedChanged;
            }
        }

        /// <summary>
        /// The handlers are attached only after InitializeComponent, so the designer's Checked =
        /// true on rbShowLastTimePlan does not run them.
        /// </summary>
        public UCPlanHallItem()
        {
            InitializeComponent();
            Records = new List<PlanChannelHallRecord>();
            SetStyles();
            // Replaces the designer text "12" until Init or UpdateText sets a real count.
            this.lbPlanCount.Text = "";
            this.rbShowAllPlan.CheckedChanged += rbShowAllPlan_CheckedChanged;
            this.rbShowLastTimePlan.CheckedChanged += rbShowLastTimePlan_CheckedChanged;
        }

        public string GetHallID()
        {
            return this.PlanChannelHallID.ToString();
        }

        /// <summary>
        /// Copies the hall's ID, name, proclamation and members into the controls, then loads this
        /// hall's cache. The user-type checks at the end run after LoadCache has started the record
        /// display.
        /// </summary>
        public void Init(PlanChannelHall hall)
        {
            this.PlanChannelHallID = hall.PlanChannelHallID;
            // A system hall has no member list. Its notice panel takes the result box's height and
            // is anchored to stretch vertically.
            this.lbMemberTitle.Visible = hall.PlanChannelHallType != PlanChannelHallType.SystemHall;
            this.panelHallMember.Visible = hall.PlanChannelHallType != PlanChannelHallType.SystemHall;
            if (hall.PlanChannelHallType == PlanChannelHallType.SystemHall)
            {
                // Both panels start at y 23, so copying the height of 380 makes the caption panel
                // end level with the result box.
                this.panelHallcaption.Height = this.txtPlanResult.Height;
                this.panelHallcaption.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            }
            PlanChannelHallName = hall.PlanChannelHallName;
            this.richTextBox.Text = hall.HallProclamation;
            // Cleared first so a repeated Init does not add the members twice.
            this.treeViewMember.Nodes.Clear();
            foreach (var userRef in hall.UserRefs)
            {
                TreeNode node = new TreeNode();
                // DisplayName falls back to the member's UserName only when it is null; an empty
                // DisplayName is kept.
                node.Text = userRef.DisplayName != null ? userRef.DisplayName : userRef.User.UserName;
                // The tag keeps the whole user reference, not just its display text.
                node.Tag = userRef;
                this.treeViewMember.Nodes.Add(node);
            }
            this.treeViewMember.ExpandAll();
            // Must run after PlanChannelHallID is set above, because the cache file path includes
            // the hall ID.
            LoadCache();
            // A "游客" user with HasDlUser gets an empty count and result. A user without HasDlUser
            // who is not an expired or invalid guest sees "0".
            if (JiHuaApp.Cache.HasDlUser && JiHuaApp.Cache.UserType == "游客")
            {
                lbPlanCount.Text = "";
                txtPlanResult.Text = "";
            }
            else if (!JiHuaApp.Cache.HasDlUser && JiHuaApp.Cache.UserType != "已失效游客" && JiHuaApp.Cache.UserType != "已过期游客")
            {
                lbPlanCount.Text = "0";
                txtPlanResult.Text = "";
            }
        }

        /// <summary>
        /// Rebuilds cacheItem from the cache file and adds any of the four keys that are missing,
        /// so the later writes in SetNewRecords find them. It then restores today's records and
        /// sends a LoadCachePlanChannelHall message. Any exception discards the cache item, row
        /// schema and file.
        /// </summary>
        private void LoadCache()
        {
            try
            {
                // Cleared up front so a reload does not keep records from an earlier load.
                Records.Clear();
                List<PlanChannelHallRecord> cacheRecords = new List<PlanChannelHallRecord>();
                // A null result is handled by ClearCacheItem in the else branch below.
                XmlElement cacheElement = Norlanex.Suit.Utilities.Helpers.FileHelper.LoadXmlElementFromCacheFile(this.CacheDataFilePath);
                if (cacheElement != null)
                {
                    this.cacheItem = DynamicItem.GetDynamicItem(cacheElement);
                    // This stays at now when ReadCountDate is absent or unreadable, so such a
                    // cache is treated as today's.
                    DateTime cacheDate = DateTime.Now;
                    if (this.cacheItem.Properties.Contains("TodayReadCount"))
                    {
                        this.cacheItem.TryGetValue<int>("TodayReadCount", out this.TodayReadCount);
                    }
                    else
                    {
                        // The property is added without a value, so TodayReadCount keeps whatever
                        // value it already held.
                        this.cacheItem.Properties.Add("TodayReadCount");//设置今日已读为0
                    }
                    if (this.cacheItem.Properties.Contains("ReadCountDate"))
                    {
                        if (!this.cacheItem.TryGetValue<DateTime>("ReadCountDate", out cacheDate))
                        {
                            // An unreadable date is replaced with now, both here and in the item,
                            // so the check below treats the cache as today's.
                            cacheDate = DateTime.Now;
                            this.cacheItem.KeyValues["ReadCountDate"] = DateTime.Now;//更新一个新的今日已读日期
                        }
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("ReadCountDate");//新建日期
                        this.cacheItem.KeyValues["ReadCountDate"] = DateTime.Now;//更新一个新的今日已读日期
                    }
                    if (this.cacheItem.Properties.Contains("MaxReadID"))
                    {
                        // MaxRecordId is read here whenever a file is loaded, even when the date
                        // check below drops the records.
                        this.cacheItem.TryGetValue<int>("MaxReadID", out this.MaxRecordId);
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("MaxReadID");//记录最大ID
                    }
                    string strRecordsCache = null;
                    if (this.cacheItem.Properties.Contains("PlanRecordListCache"))
                    {
                        this.cacheItem.TryGetValue<string>("PlanRecordListCache", out strRecordsCache);
                    }
                    else
                    {
                        this.cacheItem.Properties.Add("PlanRecordListCache");//方案项集合缓存
                    }

                    DateTime now = DateTime.Now;
                    // The cached records are restored only if the cache was written today.
                    // Otherwise the list is dropped and today's count starts again at 0. A missing
                    // date counts as today, because cacheDate defaults to now.
                    if (now.Year == cacheDate.Year && now.Month == cacheDate.Month && DateTime.Now.Day == cacheDate.Day)//是同一天
                    {
                        // An empty or absent record string restores nothing, but the counters read
                        // above are kept.
                        if (!string.IsNullOrEmpty(strRecordsCache))
                        {
                            XmlElement recordsCache = Norlanex.Suit.Utilities.Helpers.FileHelper.LoadXmlElementFromCacheString(strRecordsCache);
                            // Rows with a repeated RecordID are skipped; the first one read is
                            // kept.
                            DynamicItemList itemList = new DynamicItemList(recordsCache, "row", new List<string>() { "row" }, false);
                            List<int> cacheRecordIds = new List<int>();
                            foreach (var item in itemList)
                            {
                                var planRecord = new PlanChannelHallRecord();
                                // A row without a readable RecordID takes the fallback 0 passed
                                // here, so several such rows collapse to the first.
                                planRecord.RecordID = item.GetValue<int>("RecordID", 0);
                                if (!cacheRecordIds.Contains(planRecord.RecordID))
                                {
                                    cacheRecordIds.Add(planRecord.RecordID);
                                    planRecord.RecordContent = item.GetStringValue("RecordContent");
                                    planRecord.PlanChannelHallID = item.GetValue<int>("PlanChannelHallID", 0);
                                    // A missing CreateTime falls back to the moment of loading.
                                    planRecord.CreateTime = item.GetValue<DateTime>("CreateTime", DateTime.Now);
                                    planRecord.CreateUserID = item.GetValue<int>("CreateUserID", 0);
                                    cacheRecords.Add(planRecord);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.cacheItem.KeyValues["ReadCountDate"] = DateTime.Now;//更新今日已读日期为今天
                        this.cacheItem.KeyValues["TodayReadCount"] = 0;//更新今日已读为0
                        // The field is reset as well as the item, because it was already loaded
                        // from the item above.
                        this.TodayReadCount = 0;
                    }
                }
                else
                {
                    // There is no cache file yet. This builds an empty cache item and resets the
                    // record list schema.
                    ClearCacheItem();
                }
                // Both branches above leave cacheItem set, so the name applies to whichever item
                // was built.
                cacheItem.Name = "PlanChannelHallItem";
                // Other modules are told the CreateTime of the first cached record, or
                // DateTime.MinValue when nothing was restored.
                if (cacheRecords.Count > 0)
                {
                    // fromCache is true, so these records bypass the MaxRecordId filter and add
                    // nothing to TodayReadCount.
                    this.SetNewRecords(cacheRecords, true);
                    // cacheRecords[0] is the first row in file order. Because SetNewRecords saves
                    // at most one row, this is normally the single saved record.
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.CpInformation2, AppMessType.Begin, "LoadCachePlanChannelHall", AppModuleEnum.CpInformation2, new KeyValuePair<int, DateTime>(this.PlanChannelHallID, cacheRecords[0].CreateTime));
                }
                else
                {
                    JiHuaApp.Cache.SendMessage(this, AppModuleEnum.CpInformation2, AppMessType.Begin, "LoadCachePlanChannelHall", AppModuleEnum.CpInformation2, new KeyValuePair<int, DateTime>(this.PlanChannelHallID, DateTime.MinValue));
                }
            }
            catch
            {
                // The counters read before the failure keep their values; only the cache item, row
                // schema and file are reset.
                ClearCacheItem();
                Norlanex.Suit.Utilities.Helpers.FileHelper.DeleteFile(this.CacheDataFilePath); //清除
            }
        }
        //清理CacheItem
        private void ClearCacheItem()
        {
            // Builds an empty cache item with all four keys and resets list to the row schema that
            // LoadCache parses back: rows named row, keyed by RecordID. The item's TodayReadCount
            // becomes 0, but the TodayReadCount and MaxRecordId fields keep their values.
            this.cacheItem = new DynamicItem();
            this.cacheItem.Name = "PlanChannelHallItem";
            this.cacheItem.Properties.Add("MaxReadID");
            this.cacheItem.Properties.Add("ReadCountDate");
            this.cacheItem.Properties.Add("TodayReadCount");
            this.cacheItem.Properties.Add("PlanRecordListCache");
            this.cacheItem.KeyValues["ReadCountDate"] = DateTime.Now;
            this.cacheItem.KeyValues["TodayReadCount"] = 0;
            // An empty string makes LoadCache skip record restoring on the next load.
            this.cacheItem["PlanRecordListCache"] = "";

            this.list = new DynamicItemList();
            this.list.Name = "row";
            // SetNewRecords sets the same path again before every save.
            this.list.DataItemPath = "PlanRecordList";
            this.list.PrimaryKeys.Add("RecordID");
            this.list.Properties.Add("RecordID");
            this.list.Properties.Add("RecordContent");
            this.list.Properties.Add("PlanChannelHallID");
            this.list.Properties.Add("CreateTime");
            this.list.Properties.Add("CreateUserID");
        }

        /// <summary>
        /// Maps this button's state to IsShowLast: checked means show only the newest record.
        /// </summary>
        private void rbShowLastTimePlan_CheckedChanged(object sender, EventArgs e)
        {
            rbShowAllPlan.CheckedChanged -= rbShowAllPlan_CheckedChanged;
            rbShowLastTimePlan.CheckedChanged -= rbShowLastTimePlan_CheckedChanged;

            // Both handlers are detached while the setter runs; the setter also reassigns Checked
            // on both buttons.
            IsShowLast = (sender as RadioButtonEx).Checked;

            rbShowAllPlan.CheckedChanged += rbShowAllPlan_CheckedChanged;
            rbShowLastTimePlan.CheckedChanged += rbShowLastTimePlan_CheckedChanged;
        }

        private void rbShowAllPlan_CheckedChanged(object sender, EventArgs e)
        {
            rbShowAllPlan.CheckedChanged -= rbShowAllPlan_CheckedChanged;
            rbShowLastTimePlan.CheckedChanged -= rbShowLastTimePlan_CheckedChanged;

            // A checked rbShowAllPlan means IsShowLast is false, so either handler reaches the
            // same value.
            IsShowLast = !(sender as RadioButtonEx).Checked;

            rbShowAllPlan.CheckedChanged += rbShowAllPlan_CheckedChanged;
            rbShowLastTimePlan.CheckedChanged += rbShowLastTimePlan_CheckedChanged;
        }

        private void SetStyles()
        {
            // Double buffering plus AllPaintingInWmPaint keeps the owner-drawn children from
            // flickering on resize.
            SetStyle(ControlStyles.UserPaint
                       | ControlStyles.ResizeRedraw
                       | ControlStyles.AllPaintingInWmPaint
                       | ControlStyles.OptimizedDoubleBuffer, true);
            // Applies the style bits set above to the already created control.
            this.UpdateStyles();
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// fromCache marks records restored by LoadCache. Records with it set skip the MaxRecordId
        /// filter and never raise TodayReadCount. The body writes to cacheItem, so LoadCache must
        /// have run first.
        /// </summary>
        public void SetNewRecords(List<PlanChannelHallRecord> newRecords, bool fromCache)
        {
            // The lock sits inside the action, so it guards the body wherever CommonHelper.Invoke
            // runs it. UpdateText is called while the lock is held.
            GJAction action = new GJAction(() =>
            {
                lock (setLock)
                {
                    PlanChannelHallRecord maxRecord = null;
                    // With two or more records, the list is collapsed to the one with the highest
                    // RecordID. A current maximum whose RecordID is 0 is always displaced by the
                    // next record.
                    if (this.Records.Count > 1)
                    {
                        // Example: IDs 3, 0, 7 collapse to [7]; IDs 0, 2, 1 collapse to [2],
                        // because the initial 0 is displaced by 2 and 1 is not larger.
                        maxRecord = this.Records[0];
                        for (var i = 1; i < this.Records.Count; i++)
                        {
                            if (maxRecord.RecordID < this.Records[i].RecordID || maxRecord.RecordID == 0)
                            {
                                maxRecord = this.Records[i];
                            }
                        }
                        this.Records.Clear();
                        this.Records.Add(maxRecord);
                    }

                    // A "游客" user who already has a record ignores all new records, but the
                    // counters below are still written back to the cache.
                    if (!(Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "游客" && this.Records.Count > 0))
                    {
                        foreach (var record in newRecords)
                        {
                            // Only records newer than MaxRecordId are accepted, and the cached
                            // ones (MaxRecordId was read with them). RecordID 0 is always
                            // accepted but never stored as the maximum.
                            if (this.MaxRecordId < record.RecordID || record.RecordID == 0 || fromCache)
                            {
                                if (record.RecordID != 0)
                                {
                                    this.MaxRecordId = record.RecordID;
                                }
                                // Records loaded from the cache never add to today's count; they
                                // were counted when they first arrived.
                                if (!fromCache)
                                {
                                    // maxRecord is set only when Records held two or more entries
                                    // on entry. MaxRecordId has just been set to a non-zero
                                    // record's own ID, so for such a record the count rises only
                                    // when maxRecord is null. Example: Records empty, MaxRecordId
                                    // 4, new IDs 5 and 6. Both pass, TodayReadCount rises by 2,
                                    // Records ends as [6] and MaxRecordId is 6.
                                    if (maxRecord == null || this.MaxRecordId < record.RecordID || (maxRecord != null && record.RecordID == 0 && CommonHelper.IsBigTime(record.CreateTime, maxRecord.CreateTime)))
                                    {
                                        this.TodayReadCount++;
                                    }
                                }
                                // Records never grows past one entry here: an empty list gets the
                                // first accepted record appended, and every later one overwrites
                                // slot 0. The last accepted record in newRecords order wins.
                                if (this.Records.Count == 1)
                                {
                                    this.Records[0] = record;
                                }
                                else
                                {
                                    this.Records.Add(record);
                                }

                            }
                        }
                    }

                    // These are written on every call, even when no record was accepted.
                    // ReadCountDate is moved to now, which keeps a reloaded cache on today's date.
                    this.cacheItem["MaxReadID"] = this.MaxRecordId;
                    this.cacheItem["TodayReadCount"] = this.TodayReadCount;
                    this.cacheItem["ReadCountDate"] = DateTime.Now;

                    try
                    {
                        // The list is cleared on each call, so the saved rows come from the
                        // current Records alone.
                        this.list.DataItemPath = "PlanRecordList";
                        this.list.Clear();
                        List<int> recordIds = new List<int>();
                        foreach (var record in this.Records)
                        {
                            // Each row gets the column set that ClearCacheItem defined on
                            // list.Properties.
                            var item = new DynamicItem(this.list.Properties);
                            item.Name = "row";
                            item["RecordID"] = record.RecordID;
                            // A duplicate RecordID still gets an item built, but only its first
                            // occurrence is added to the list.
                            if (!recordIds.Contains(record.RecordID))
                            {
                                recordIds.Add(record.RecordID);
                                item["RecordContent"] = record.RecordContent;
                                item["PlanChannelHallID"] = record.PlanChannelHallID;
                                item["CreateTime"] = record.CreateTime;
                                item["CreateUserID"] = record.CreateUserID;
                                this.list.Add(item);
                            }

                        }
                        // An empty list clears the cached string but does not rewrite the file.
                        if (this.list.Count == 0)
                        {
                            this.cacheItem["PlanRecordListCache"] = "";
                        }
                        else if (this.list[0].GetStringValue("RecordID") != "")
                        {
                            // The row list is nested in cacheItem as a string, which LoadCache
                            // turns back into XML with LoadXmlElementFromCacheString.
                            this.cacheItem["PlanRecordListCache"] = Norlanex.Suit.Utilities.Helpers.FileHelper.GetCacheStringForSave(this.list.CreateXmlElement());
                            var e = this.cacheItem.CreateXmlElement();
                            Norlanex.Suit.Utilities.Helpers.FileHelper.SaveXmlElementFileToCache(e, this.CacheDataFilePath);
                        }
                    }
                    catch
                    {
                        // A failed save removes the file, so the next LoadCache does not read the
                        // old contents.
                        Norlanex.Suit.Utilities.Helpers.FileHelper.DeleteFile(this.CacheDataFilePath);
                    }
                    // Runs even after a failed save, so the display still follows Records.
                    this.UpdateText();
                }
            });
            // The whole body, including the lock, runs inside the action handed to
            // CommonHelper.Invoke with this control.
            Norlanex.JiHua.Common.CommonHelper.Invoke(action, this);
            return;

        }

        /// <summary>
        /// Renders Records into txtPlanResult, lbPlanCount and lbTime, and writes notices for
        /// certain guest user types.
        /// </summary>
        private void UpdateText()
        {
            // The box is cleared first so the checks below can tell when nothing was set. In that
            // case preText, the last content shown, is put back instead of leaving the box blank.
            this.txtPlanResult.Text = "";
            // This checks "已登录游客", while Init and SetNewRecords check "游客".
            if (JiHuaApp.Cache.HasDlUser && JiHuaApp.Cache.UserType == "已登录游客")
            {
                lbPlanCount.Text = "";
                txtPlanResult.Text = "方案详情只对VIP用户开放。您是游客，请在登陆后查看真实的方案内容。";
            }
            else if (!JiHuaApp.Cache.HasDlUser && JiHuaApp.Cache.UserType != "已失效游客" && JiHuaApp.Cache.UserType != "已过期游客")
            {
                lbPlanCount.Text = "0";
                txtPlanResult.Text = "&nbsp;&nbsp;&nbsp;&nbsp;方案详情只对VIP用户开放。";
            }
            // Without records, any notice set above is kept. Only an empty box falls back to
            // preText.
            if (this.Records.Count == 0)
            {
                if (this.txtPlanResult.Text == "")
                {
                    Norlanex.JiHua.Common.CommonHelper.LogDebug("UpdateText:缓存方案", "方案" + PlanChannelHallName + "景象：方案没设置，读取缓存中");
                    this.txtPlanResult.Text = preText;
                }
                return;
            }

            // When records exist, this overwrites the "0" or blank count set above.
            lbPlanCount.Text = TodayReadCount.ToString();
            // The newest record is the last one in the list. With a single record it is shown
            // whether or not "show last" is selected.
            if (this.IsShowLast || this.Records.Count == 1)
            {
                // This replaces any notice written above.
                this.txtPlanResult.Text = this.Records[this.Records.Count - 1].RecordContent;
                preText = this.txtPlanResult.Text;
                // Example: a record created on 3 February at 14:05 shows as 02-03 14:05. The other
                // branch leaves lbTime unchanged.
                this.lbTime.Text = this.Records[this.Records.Count - 1].CreateTime.ToString("MM-dd HH:mm");
            }
            else
            {
                // The older records are joined first, each after the first preceded by the "old"
                // marker. For records A, B, C the result is A, old marker, B, new marker, C. The
                // heading replace applies only to the older records, because the newest is
                // appended afterwards.
                string s = "";
                for (int i = 0; i < (this.Records.Count - 1); i++)
                {
                    if (s == "")
                    {
                        s = this.Records[i].RecordContent;
                    }
                    else
                    {
                        s += "<div style=\"color:#FF9900;font-weight:bold;\">以下为旧方案内容：</div>";
                        s += this.Records[i].RecordContent;
                    }
                }
                s = s.Replace("<b>方案帖</b>", "<b>最新方案帖</b>");
                s += "<div style=\"color:#FF0000;font-weight:bold;\">以下为新方案内容：</div>";
                s += Records[this.Records.Count - 1].RecordContent;
                this.txtPlanResult.Text = s;
                preText = this.txtPlanResult.Text;
            }
            if (this.txtPlanResult.Text == "")
            {
                Norlanex.JiHua.Common.CommonHelper.LogDebug("UpdateText:缓存方案", "方案" + PlanChannelHallName + "内容丢失，读取缓存中");
                this.txtPlanResult.Text = preText;
            }
        }

        /// <summary>
        /// Disposes the designer container, which the LabelEx controls were constructed with, and
        /// then the base control.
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
        /// The result box is anchored on all sides and stretches with the control. The notice and
        /// member panels sit on the right, anchored to the right edge. Both radio buttons start
        /// hidden, with show-last checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPlanResult = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.lbMemberTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallMember = new Norlanex.Suit.Controls.PanelEx();
            this.treeViewMember = new Norlanex.Suit.Controls.TreeViewEx();
            this.lbHallcaption = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallcaption = new Norlanex.Suit.Controls.PanelEx();
            this.richTextBox = new Norlanex.Suit.Controls.RichTextBoxEx();
            this.lbHallResultTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbPlanTitleLast = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.lbPlanCount = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.rbShowLastTimePlan = new Norlanex.Suit.Controls.RadioButtonEx();
            this.rbShowAllPlan = new Norlanex.Suit.Controls.RadioButtonEx();
            this.lbTime = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelHallMember.SuspendLayout();
            this.panelHallcaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtPlanResult
            // 
            this.txtPlanResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPlanResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.txtPlanResult.DetectUrls = false;
            this.txtPlanResult.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.txtPlanResult.Location = new System.Drawing.Point(3, 23);
            this.txtPlanResult.Name = "txtPlanResult";
            this.txtPlanResult.ReadOnly = true;
            this.txtPlanResult.SelectionLineHeight = 20;
            this.txtPlanResult.Size = new System.Drawing.Size(548, 380);
            this.txtPlanResult.TabIndex = 55;
            this.txtPlanResult.Text = "";
            // 
            // lbMemberTitle
            // 
            this.lbMemberTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMemberTitle.AutoSize = true;
            this.lbMemberTitle.FixedSize = false;
            this.lbMemberTitle.IsPaintingByControl = true;
            this.lbMemberTitle.LineDistance = 5;
            this.lbMemberTitle.Location = new System.Drawing.Point(560, 185);
            this.lbMemberTitle.Name = "lbMemberTitle";
            this.lbMemberTitle.Size = new System.Drawing.Size(77, 12);
            this.lbMemberTitle.TabIndex = 59;
            this.lbMemberTitle.Text = " 方案领取人： ";
            // 
            // panelHallMember
            // 
            this.panelHallMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.panelHallMember.Location = new System.Drawing.Point(558, 204);
            this.panelHallMember.Name = "panelHallMember";
            this.panelHallMember.Radius = 0;
            this.panelHallMember.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallMember.Size = new System.Drawing.Size(179, 199);
            this.panelHallMember.TabIndex = 58;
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
            this.treeViewMember.Size = new System.Drawing.Size(179, 199);
            this.treeViewMember.TabIndex = 1;
            // 
            // lbHallcaption
            // 
            this.lbHallcaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbHallcaption.AutoSize = true;
            this.lbHallcaption.FixedSize = false;
            this.lbHallcaption.IsPaintingByControl = true;
            this.lbHallcaption.LineDistance = 5;
            this.lbHallcaption.Location = new System.Drawing.Point(559, 6);
            this.lbHallcaption.Name = "lbHallcaption";
            this.lbHallcaption.Size = new System.Drawing.Size(77, 12);
            this.lbHallcaption.TabIndex = 57;
            this.lbHallcaption.Text = " 方案提示板： ";
            // 
            // panelHallcaption
            // 
            this.panelHallcaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelHallcaption.AutoScroll = true;
            this.panelHallcaption.BackColor = System.Drawing.Color.Transparent;
            this.panelHallcaption.BackgroundColor1 = System.Drawing.Color.Empty;
            this.panelHallcaption.BackgroundColor2 = System.Drawing.Color.Empty;
            this.panelHallcaption.BackgroundColor3 = System.Drawing.Color.Empty;
            this.panelHallcaption.BorderColor = System.Drawing.Color.Empty;
            this.panelHallcaption.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelHallcaption.Controls.Add(this.richTextBox);
            this.panelHallcaption.FixedWidth = 0;
            this.panelHallcaption.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelHallcaption.IsHasFixedWidth = false;
            this.panelHallcaption.IsPaintByControl = false;
            this.panelHallcaption.IsVertical = true;
            this.panelHallcaption.Location = new System.Drawing.Point(557, 23);
            this.panelHallcaption.Name = "panelHallcaption";
            this.panelHallcaption.Radius = 0;
            this.panelHallcaption.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelHallcaption.Size = new System.Drawing.Size(179, 147);
            this.panelHallcaption.TabIndex = 56;
            // 
            // richTextBox
            // 
            this.richTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.richTextBox.DetectUrls = false;
            this.richTextBox.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(183)))), ((int)(((byte)(190)))));
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 0);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(179, 147);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            // 
            // lbHallResultTitle
            // 
            this.lbHallResultTitle.AutoSize = true;
            this.lbHallResultTitle.FixedSize = false;
            this.lbHallResultTitle.IsPaintingByControl = true;
            this.lbHallResultTitle.LineDistance = 5;
            this.lbHallResultTitle.Location = new System.Drawing.Point(5, 5);
            this.lbHallResultTitle.Name = "lbHallResultTitle";
            this.lbHallResultTitle.Size = new System.Drawing.Size(65, 12);
            this.lbHallResultTitle.TabIndex = 60;
            this.lbHallResultTitle.Text = " 最新方案：";
            // 
            // lbPlanTitleLast
            // 
            this.lbPlanTitleLast.AutoSize = true;
            this.lbPlanTitleLast.FixedSize = false;
            this.lbPlanTitleLast.IsPaintingByControl = true;
            this.lbPlanTitleLast.LineDistance = 5;
            this.lbPlanTitleLast.Location = new System.Drawing.Point(113, 5);
            this.lbPlanTitleLast.Name = "lbPlanTitleLast";
            this.lbPlanTitleLast.Size = new System.Drawing.Size(65, 12);
            this.lbPlanTitleLast.TabIndex = 61;
            this.lbPlanTitleLast.Text = " 今天已读：";
            // 
            // lbPlanCount
            // 
            this.lbPlanCount.AutoSize = true;
            this.lbPlanCount.FixedSize = false;
            this.lbPlanCount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPlanCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lbPlanCount.IsPaintingByControl = true;
            this.lbPlanCount.LineDistance = 5;
            this.lbPlanCount.Location = new System.Drawing.Point(74, 2);
            this.lbPlanCount.Name = "lbPlanCount";
            this.lbPlanCount.Size = new System.Drawing.Size(15, 14);
            this.lbPlanCount.TabIndex = 62;
            this.lbPlanCount.Text = "12";
            // 
            // rbShowLastTimePlan
            // 
            this.rbShowLastTimePlan.AutoSize = true;
            this.rbShowLastTimePlan.Checked = true;
            this.rbShowLastTimePlan.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(206)))), ((int)(((byte)(224)))));
            this.rbShowLastTimePlan.Location = new System.Drawing.Point(405, 3);
            this.rbShowLastTimePlan.MouseEnterBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(205)))), ((int)(((byte)(254)))));
            this.rbShowLastTimePlan.Name = "rbShowLastTimePlan";
            this.rbShowLastTimePlan.SelectedDotColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(144)))), ((int)(((byte)(7)))));
            this.rbShowLastTimePlan.Size = new System.Drawing.Size(71, 16);
            this.rbShowLastTimePlan.TabIndex = 63;
            this.rbShowLastTimePlan.TabStop = true;
            this.rbShowLastTimePlan.Text = "只看最新";
            this.rbShowLastTimePlan.UseVisualStyleBackColor = true;
            this.rbShowLastTimePlan.Visible = false;
            // 
            // rbShowAllPlan
            // 
            this.rbShowAllPlan.AutoSize = true;
            this.rbShowAllPlan.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(206)))), ((int)(((byte)(224)))));
            this.rbShowAllPlan.Location = new System.Drawing.Point(482, 3);
            this.rbShowAllPlan.MouseEnterBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(205)))), ((int)(((byte)(254)))));
            this.rbShowAllPlan.Name = "rbShowAllPlan";
            this.rbShowAllPlan.SelectedDotColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(144)))), ((int)(((byte)(7)))));
            this.rbShowAllPlan.Size = new System.Drawing.Size(71, 16);
            this.rbShowAllPlan.TabIndex = 64;
            this.rbShowAllPlan.TabStop = true;
            this.rbShowAllPlan.Text = "查看全部";
            this.rbShowAllPlan.UseVisualStyleBackColor = true;
            this.rbShowAllPlan.Visible = false;
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.FixedSize = false;
            this.lbTime.IsPaintingByControl = true;
            this.lbTime.LineDistance = 5;
            this.lbTime.Location = new System.Drawing.Point(198, 6);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(0, 12);
            this.lbTime.TabIndex = 65;
            // 
            // UCPlanHallItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.rbShowAllPlan);
            this.Controls.Add(this.rbShowLastTimePlan);
            this.Controls.Add(this.lbPlanCount);
            this.Controls.Add(this.lbPlanTitleLast);
            this.Controls.Add(this.lbHallResultTitle);
            this.Controls.Add(this.lbMemberTitle);
            this.Controls.Add(this.panelHallMember);
            this.Controls.Add(this.lbHallcaption);
            this.Controls.Add(this.panelHallcaption);
            this.Controls.Add(this.txtPlanResult);
            this.Name = "UCPlanHallItem";
            this.Size = new System.Drawing.Size(750, 409);
            this.panelHallMember.ResumeLayout(false);
            this.panelHallcaption.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container passed to each LabelEx constructor and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Main plan text. UpdateText writes the newest record, the combined records or a notice
        /// here.
        /// </summary>
        private Norlanex.Suit.Controls.RichTextBoxEx txtPlanResult;
        private Norlanex.Suit.Controls.LabelEx lbMemberTitle;
        private Norlanex.Suit.Controls.PanelEx panelHallMember;
        private Norlanex.Suit.Controls.TreeViewEx treeViewMember;
        private Norlanex.Suit.Controls.LabelEx lbHallcaption;
        private Norlanex.Suit.Controls.PanelEx panelHallcaption;
        /// <summary>
        /// Shows the hall proclamation set in Init.
        /// </summary>
        private Norlanex.Suit.Controls.RichTextBoxEx richTextBox;
        private Norlanex.Suit.Controls.LabelEx lbHallResultTitle;
        private Norlanex.Suit.Controls.LabelEx lbPlanTitleLast;
        /// <summary>
        /// Today's read count, or empty or 0 for the guest user types.
        /// </summary>
        private Norlanex.Suit.Controls.LabelEx lbPlanCount;
        private Norlanex.Suit.Controls.RadioButtonEx rbShowLastTimePlan;
        private Norlanex.Suit.Controls.RadioButtonEx rbShowAllPlan;
        /// <summary>
        /// Time of the newest record, written only when a single record or show-last is displayed.
        /// </summary>
        private Norlanex.Suit.Controls.LabelEx lbTime;

    }
}

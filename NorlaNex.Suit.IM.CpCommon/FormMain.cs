/*
 * Runs the client's main window. On load it prepares the per-user SQLite database, builds the
 * left-hand module buttons, then fetches lottery history. After the first history load it starts
 * two thread-pool timers: one fetches history again and one polls the server for hall updates.
 * History replies come through the proxy's completion events and are matched by the clockState
 * token; they are merged into JiHuaApp.Cache, and then the modules already created are refreshed.
 * Module views are created when first shown and stay docked in the form, and showing one hides the
 * rest. Commands from other parts of the program arrive through the cache's ProcessMessage event
 * and are queued to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Norlanex.Suit.UICommon;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Helpers;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Core;
using Norlanex.JiHua.Common;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM;
using System.Xml;
using NorlaNex.Suit.UICommon.Properties;
using System.IO;
using Norlanex.Suit.SqliteHelper;
using Norlanex.Suit.DbCommon;
using System.Data.Common;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Utilities.Converts;
using Norlanex.Suit.Utilities.Mappings;
using Norlanex.Suit.Utilities.Security;
using Norlanex.Lottery.Entity;
using Newtonsoft.Json.Linq;
using Norlanex.Suit.Lottery.Business;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 自动跟单系统窗体控件
    /// </summary>
    public sealed class FormMain : FormEx
    {
        /// <summary>
        /// 主窗体控件
        /// </summary>
        private ImageBoxItemController moduleControlController;
        #region 预设模块的图标控件列表

        /// <summary>
        /// 主页模块按钮
        /// </summary>
        private ImageBoxItem homeBox;

        /// <summary>
        /// 方案模块按钮
        /// </summary>
        private ImageBoxItem planChannelBox;

        /// <summary>
        /// 申请处理按钮
        /// </summary>
        private ImageBoxItem applyRecordBox;

        /// <summary>
        /// 方案大厅管理按钮
        /// </summary>
        private ImageBoxItem hallManagerBox;

        /// <summary>
        /// 消息中心模块按钮
        /// </summary>
        private ImageBoxItem messageItemBox;

        /// <summary>
        /// 会员管理模块按钮
        /// </summary>
        private ImageBoxItem memberManagerBox;

        /// <summary>
        /// 参数设置模块按钮
        /// </summary>
        private ImageBoxItem settingBox;

        /// <summary>
        /// 程序管理模块按钮
        /// </summary>
        private ImageBoxItem appManagerBox;

        /// <summary>
        /// 缩量彩种模块按钮
        /// </summary>
        private ImageBoxItem shrinkBox;

        /// <summary>
        /// QQ设置模块按钮
        /// </summary>
        private ImageBoxItem qqSettingBox;

        /// <summary>
        /// 双盘跟单模块按钮
        /// </summary>
        private ImageBoxItem doublePlanBox;

        /// <summary>
        /// 开奖数据模块按钮
        /// </summary>
        private ImageBoxItem openDataBox;
        #endregion

        #region 预设模块的UserControl类型

        /// <summary>
        /// 主页模块
        /// </summary>
        internal UCConsolePlatform homeControl;

        /// <summary>
        /// 方案模块
        /// </summary>
        private UCPlanChannel planChannelControl;

        /// <summary>
        /// 方案大厅管理
        /// </summary>
        private UCPlanHallManager planHallManager;

        /// <summary>
        /// 申请处理模块
        /// </summary>
        private UCApplyRecord applyRecord;

        /// <summary>
        /// 会员管理模块
        /// </summary>
        private UCMemberManager memberManager;

        /// <summary>
        /// 消息中心模块
        /// </summary>
        private UCMessageBox messageBox;

        /// <summary>
        /// 参数设置模块
        /// </summary>
        private UCSetting ucSetting;

        /// <summary>
        /// 程序管理模块
        /// </summary>
        private UCAppManager ucAppManager;

        /// <summary>
        /// 缩量彩种模块
        /// </summary>
        private Norlanex.JiHua.Common.UCShrink ucShrink;

        /// <summary>
        /// 双盘跟单模块
        /// </summary>
        private UcDoublePlan ucDoublePlan;

        /// <summary>
        /// Retry stage for the history request. LoadHistoryData sets it to 1. A failed reply while
        /// it is 1 retries once against LoginDomainName and sets it to 2. The retry's reply sets it
        /// back to 0, and a reply arriving at 0 sets it to 1 again.
        /// </summary>
        private int invokeClockServiceCount;
        #endregion

        /// <summary>
        /// 到时服务获取最新开奖数据时的状态
        /// </summary>
        private object state;

        /// <summary>
        /// 检测登录的状态
        /// </summary>
        private object historyState;

        /// <summary>
        /// 是否正在加载历史数据
        /// </summary>
        internal bool isLoadingHistory = false;

        /// <summary>
        /// 主控制器的时钟
        /// </summary>
        private System.Threading.Timer timer;

        /// <summary>
        /// Timer that calls TimerCheckCallback every UserCheckTickTime to poll for hall updates.
        /// doAfterLoadHistoryData creates it at most once, and StopTimer disposes it.
        /// </summary>
        private System.Threading.Timer checkTimer;

        /// <summary>
        /// 改时间状态对应时间
        /// </summary>
        private object clockState;

        /// <summary>
        /// 改时间对应状态
        /// </summary>
        private object checkState;

        /// <summary>
        /// 控制是否执行了加载后 LoadAfterData
        /// </summary>
        private bool isDoAfterLoadHistoryData = false;

        /// <summary>
        /// 是否正在到时服务中
        /// </summary>
        private bool isClocking = false;

        /// <summary>
        /// 强制退出标识
        /// </summary>
        private bool isForceClose = false;

        /// <summary>
        /// 发送下线
        /// </summary>
        private bool isNeedSendLoginOffAction = true;

        /// <summary>
        /// Set when doDelayInitData starts IMHelper, so the IM part is started at most once for
        /// this form.
        /// </summary>
        private bool isShowIm = false;

        /// <summary>
        /// True from the call to PublishByMyself until UCConsolePlatform_MyselfPublishCompleted has
        /// finished its work, so a second publish request cannot overlap the first.
        /// </summary>
        private bool isMySelfPublishing = false;

        /// <summary>
        /// Publish results gathered so far, holding the latest record for each hall by
        /// PlanChannelHallID. The PublishNewRecord message is answered from it without asking the
        /// server again.
        /// </summary>
        private PublishEventArgs lastPublishEventArgs;

        /// <summary>
        /// 最新的开奖期号
        /// </summary>
        internal string lastDataId = "";

        /// <summary>
        /// 当前选中的菜单项
        /// </summary>
        private ImageBoxItem currentBoxItem = null;

        /// <summary>
        /// 开奖数据窗体实例
        /// </summary>
        private FormLotteryHistoryData frmData;

        /// <summary>
        /// 更新最新开奖数据时使用的锁
        /// </summary>
        private static readonly object pageLock = new object();

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 创建FormMain的一个实例
        /// </summary>
        public FormMain()
        {
            //--初始化需要变化元素的变量内容
            state = new object();
            // Each of these objects is a unique token. Replies and timer callbacks compare their
            // state by reference against it, and anything carrying a different object is ignored.
            historyState = new object();
            clockState = new object();
            checkState = new object();
            // Starting marker. While lastDataId still equals this value, LoadHistoryData and the
            // retry send an empty classid instead of a year-prefixed stage number.
            lastDataId = "580000";

            //--初始化系统的首个控件
            InitializeComponent();

            //设置该程序窗体的图标
            this.Icon = Norlanex.Suit.UICommon.UICache.AppIcon;

            //设置窗体的位置，居中于整个屏幕
            this.StartPosition = FormStartPosition.CenterScreen;
            
            //缓存当前程序的实例是主窗体
            Norlanex.JiHua.Common.JiHuaApp.Cache.MainForm = this;

            //禁止调整窗体大小
            CanResize = false;

            IsProcessBrush = false;

            // MyselfPublishCompleted is a static event, so this form receives publish results
            // from any console platform.
            IM.CpCommon.UCConsolePlatform.MyselfPublishCompleted += new EventHandler<PublishEventArgs>(UCConsolePlatform_MyselfPublishCompleted);

            // Commands from other modules reach AppCache_ProcessMessage, which queues each one to
            // this form's UI thread.
            Norlanex.JiHua.Common.JiHuaApp.Cache.ProcessMessage += new EventHandler<AppEventArgs>(AppCache_ProcessMessage);
            // The history reply handler listens to the proxy's general completion event, so it
            // also sees replies to every other custom request. It filters them by comparing
            // against clockState.
            Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceRequestCompleted += new EventHandler<JiHuaHttpRequestResultEventArgs>(OnClockServiceRequestCompleted);
            if (JiHuaBusiness.IsForOtherSite)
            {
                // For other sites, history is requested with GetDataByClockServiceAsync, and its
                // replies are routed to the same handler through this event.
                Norlanex.JiHua.Common.ClientService.Proxy.GetDataByClockServiceCompleted += new EventHandler<JiHuaHttpRequestResultEventArgs>(OnClockServiceRequestCompleted);
            }

            //加载是的事件
            this.Load += new EventHandler(FormMain_Load);

            // Cleared here because ReturnToLogin uses this flag to run only once.
            Norlanex.JiHua.Common.JiHuaApp.Cache.IsUserLostSession = false;

            //窗体关闭事件
            this.FormClosing += new FormClosingEventHandler(FormMain_FormClosing);

            // A forced logoff goes through App_ForceLogoff, which closes the form without asking
            // the exit question.
            IM.App.ForceLogoff += new EventHandler(App_ForceLogoff);
        }
        /// <summary>
        /// 绘制标题背景的内部反应
        /// </summary>
        /// <param name="e">当前绘制的图形事件参数</param>
        protected override void OnPaintCaptionBackground(PaintEventArgs e)
        {
            //--啥都不干
        }
        /// <summary>
        /// 到时服务完成时的事件处理
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">当前http请求的参数集合</param>
        private void OnClockServiceRequestCompleted(object sender, JiHuaHttpRequestResultEventArgs e)
        {
            // Replies to other requests arrive on this event too. Only replies carrying the
            // clockState token are history replies.
            if (e.State != clockState)
            {
                return;
            }
            // Clears the guard that doClock set, so the next timer tick or the retry below can
            // send again.
            isClocking = false;

            string verify, message, provmess;
            //判断这一次处理结果是否有异常
            if (invokeClockServiceCount == 1 && !e.Result.Success && !string.IsNullOrEmpty(Norlanex.JiHua.Common.JiHuaApp.Cache.LoginDomainName))
            {
                // The first failed reply after a LoadHistoryData call is retried once, but only
                // when a login domain is known. Stages are read again from the local cache so
                // lastDataId is current.
                invokeClockServiceCount = 2;
                if (JiHuaApp.Cache.HistoryStages == null || JiHuaApp.Cache.HistoryStages.Count == 0)
                {
                    // An empty stage cache is filled from the local store, the same way
                    // LoadHistoryData does.
                    JiHuaApp.Cache.HistoryStages = Norlanex.JiHua.Common.JiHuaBusiness.Cache.LoadHistoryStages();
                }
                if (JiHuaApp.Cache.HistoryStages.Count > 0)
                {
                    lastDataId = JiHuaApp.Cache.HistoryStages[0].FullStageNumber.ToString();
                }

                // Takes the first two digits of the current year. For example, 2024 gives "20",
                // and with lastDataId 240101 the keyword reads classid=20240101&scope= followed by
                // the lottery code.
                string yearStr = DateTime.Now.Year.ToString();
                yearStr = yearStr.Substring(0, 2);
                // The retry passes LoginDomainName as the address, while LoadHistoryData prefers
                // LoginIp. On the own-server path doClock sends only the keyword, so the address
                // arguments matter only when IsForOtherSite is true.
                doClock(string.Format("classid={0}&scope={1}", lastDataId == "580000" ? "" : yearStr + lastDataId, JiHuaApp.Cache.LotteryCode), this.clockState, JiHuaApp.Cache.LoginDomainName, JiHuaApp.Cache.SessionID, JiHuaApp.Cache.ProductCode == "jhfca" ? "" : JiHuaApp.Cache.LotteryCode, JiHuaApp.Cache.AutoDataUpdate ? "ATU" : "NOA", lastDataId);

                // Returns before the failed reply is parsed. The retry's reply comes back through
                // this same handler with the counter at 2.
                return;
            }
            else if (invokeClockServiceCount == 2)
            {
                // The retry's reply resets the counter, so that reply is not retried again, even
                // if it fails.
                invokeClockServiceCount = 0;
            }
            else if (invokeClockServiceCount == 0)
            {
                // A reply that arrives with the counter at 0 arms the retry for the next failed
                // reply.
                invokeClockServiceCount = 1;
            }

            //获取当前处理的验证码及验证完成进度文字
            e.TryGetValue("our-data-issue1", out message);
            // message supplies the warning text shown when the check value is OUT or End.
            e.TryGetValue("our-data-issue2", out provmess);

            //根据验证码的值做相应的检测
            if (e.TryGetValue("our-data-check", out verify) && !string.IsNullOrEmpty(verify))
            {
                // The check value decides the outcome. OUT and End end the session, PER carries
                // history rows, and any other value just ends the load.
                switch (verify)
                {
                    case "OUT":
                    case "End":
                        // Setting isForceClose lets the close skip the exit question. Clearing
                        // isNeedSendLoginOffAction stops FormClosing from sending the logoff
                        // request, and stopping the timers prevents any further request from going
                        // out.
                        isForceClose = true;
                        isNeedSendLoginOffAction = false;
                        StopTimer();
                        // The reply arrives on a worker thread; the warning and the exit run on the UI thread.
                        CommonHelper.BeginInvoke(this, () =>
                        {
                            MessageBoxHelper.Provider.MessageWarning(this, message, "警告");
                            ReturnToLogin();
                        }, true);
                        break;
                    case "PER":
                        if (JiHuaBusiness.IsForOtherSite)
                        {
                            // Other-site replies carry history as XML rows. Own-server replies
                            // carry it as a JSON array string under the request keyword.
                            doDjjhSuccessLotteryData(e);
                        }
                        else
                        {
                            try
                            {
                                doSuccessLotteryData(e);
                            }
                            catch
                            {
                                // A reply that cannot be read ends the load too; the proxy logs the error.
                                isLoadingHistory = false;
                                throw;
                            }
                        }
                        break;
                    default:
                        // Any other check value ends the load, so that the next tick or command
                        // can start a new one.
                        isLoadingHistory = false;
                        break;
                }

            }
            else
            {
                // So does a response without a check value (a failed request).
                isLoadingHistory = false;
            }
        }

        /// <summary>
        /// Handles an other-site history reply. Rows are read from the reply's XML body and merged
        /// into the cache, then lastDataId and the modules follow the newest stage. While
        /// homeControl is still null the merge leads into doAfterLoadHistoryData; after that it
        /// goes through InitLastStage. Exceptions are logged here and do not reach the proxy.
        /// </summary>
        private void doDjjhSuccessLotteryData(JiHuaHttpRequestResultEventArgs e)
        {
            try
            {
                XmlElement root;
                if (XmlElementHelper.TryGetXmlElement(e.Result.Data, out root))
                {
                    DynamicItemList dataList = new DynamicItemList(root, "rows", new List<string>() { "issue" }, true);
                    // An empty row list is not treated as an error. The load ends and the cache
                    // stays as it was.
                    if (dataList.Count == 0)
                    {
                        isLoadingHistory = false;
                        return;
                    }
                    // The reminder appears only for more than 50 rows: 51 rows shows it, 50 do
                    // not. The action it returns is invoked once the merge is over, whether the
                    // merge succeeds or fails.
                    GJAction reminder = dataList.Count > 50 ? CommonHelper.ShowRemindMessage("我正在下载远程的开奖数据，请稍后...", 6000) : null;
                    // UpdateHistoryStages reports whether the merge worked. On false, the load
                    // starts again from LoadHistoryData.
                    if (JiHuaApp.Cache.UpdateHistoryStages(dataList))
                    {
                        if (reminder != null)
                        {
                            reminder();
                        }
                        // Cleared before LoadHistoryData can be called below, because
                        // LoadHistoryData returns at once while this flag is set.
                        isLoadingHistory = false;
                        // If the merge left no stages, a fresh load is started instead of carrying
                        // on with an empty list.
                        if (JiHuaApp.Cache.HistoryStages == null || JiHuaApp.Cache.HistoryStages.Count == 0)
                        {
                            LoadHistoryData();
                            return;
                        }
                    }
                    else
                    {
                        if (reminder != null)
                        {
                            reminder();
                        }
                        isLoadingHistory = false;
                        LoadHistoryData();
                        return;
                    }
                    if (JiHuaApp.Cache.HistoryStages != null && JiHuaApp.Cache.HistoryStages.Count > 0)
                    {
                        // Index 0 is treated as the newest stage. lastDataId follows it, so the
                        // next request's classid starts from there.
                        lastDataId = JiHuaApp.Cache.HistoryStages[0].FullStageNumber.ToString();
                        // homeControl stays null until doAfterLoadHistoryData shows the main
                        // module. A null here therefore means the one-time setup has not run yet.
                        if (homeControl == null)
                        {
                            doAfterLoadHistoryData();
                        }
                        else
                        {
                            InitLastStage(JiHuaApp.Cache.HistoryStages[0]);
                        }
                    }
                }
                else
                {
                    isLoadingHistory = false;
                }
            }
            catch (Exception ex)
            {
                // Any parse or merge error ends the load and is written to the client error log.
                isLoadingHistory = false;
                CommonHelper.WriteClientTxtErrLog("Norlanex.JiHua.Common.MainFrom.doSuccessLotteryData", ex);
            }
        }

        /// <summary>
        /// Own-server version of the same merge. History comes as a JSON array string stored in
        /// KeyValues under the request keyword. It ends in the same states as
        /// doDjjhSuccessLotteryData, but it leaves exceptions to its caller, which clears
        /// isLoadingHistory and rethrows.
        /// </summary>
        private void doSuccessLotteryData(JiHuaHttpRequestResultEventArgs e)
        {
            //处理历史导入人数
            if (e.KeyValues.ContainsKey("eczimserjwqrgvdjrpse"))
            {
                //获取历史开奖数据
                string data = e.KeyValues["eczimserjwqrgvdjrpse"];
                if (!string.IsNullOrEmpty(data))
                {
                    // A malformed JSON string throws from here up to
                    // OnClockServiceRequestCompleted.
                    JArray dataList = JsonHelper.GetJArray(data);
                    if (dataList.Count == 0)
                    {
                        isLoadingHistory = false;
                        return;
                    }
                    GJAction reminder = dataList.Count > 50 ? CommonHelper.ShowRemindMessage("我正在下载远程的开奖数据，请稍后...", 6000) : null;
                    if (JiHuaApp.Cache.UpdateHistoryStages(dataList))
                    {
                        if (reminder != null)
                        {
                            reminder();
                        }
                        isLoadingHistory = false;
                        if (JiHuaApp.Cache.HistoryStages == null || JiHuaApp.Cache.HistoryStages.Count == 0)
                        {
                            LoadHistoryData();
                            return;
                        }
                    }
                    else
                    {
                        if (reminder != null)
                        {
                            reminder();
                        }
                        isLoadingHistory = false;
                        // Restarts the load after a failed merge. The flag was cleared just
                        // before, so this call is not skipped.
                        LoadHistoryData();
                        return;
                    }
                    if (JiHuaApp.Cache.HistoryStages != null && JiHuaApp.Cache.HistoryStages.Count > 0)
                    {
                        lastDataId = JiHuaApp.Cache.HistoryStages[0].FullStageNumber.ToString();
                        if (homeControl == null)
                        {
                            doAfterLoadHistoryData();
                        }
                        else
                        {
                            InitLastStage(JiHuaApp.Cache.HistoryStages[0]);
                        }
                        // Returns after the UI has been updated. Every other branch ends without
                        // changing lastDataId.
                        return;
                    }
                }
                else
                {
                    // An empty data string ends the load in the same way as an empty array.
                    isLoadingHistory = false;
                    return;
                }
            }
            else
            {
                // A reply that lacks the data key also ends the load.
                isLoadingHistory = false;
            }
        }

        /// <summary>
        /// Sends one history request. For other sites, the five args go positionally to
        /// GetDataByClockServiceAsync: address, session, lottery code, the ATU/NOA flag and
        /// lastDataId, with the state argument as the reply token. Otherwise only keyword is sent,
        /// clockState is the token, and args are not read.
        /// </summary>
        private void doClock(string keyword, object state, params string[] args)
        {
            if (JiHuaBusiness.IsForOtherSite)
            {
                // No isClocking guard and no UserID check apply on this path.
                Norlanex.JiHua.Common.ClientService.Proxy.GetDataByClockServiceAsync(args[0], args[1], args[2], args[3], args[4], state);
            }
            else
            {
                // Nothing is sent until a positive user ID is known.
                if (JiHuaApp.Cache.UserID <= 0)
                {
                    return;
                }
                // Keeps at most one own-server history request pending.
                // OnClockServiceRequestCompleted clears the flag when the matching reply arrives.
                if (isClocking)
                {
                    return;
                }
                isClocking = true;

                // The reply comes back on CustomServiceRequestCompleted carrying clockState, which
                // is how OnClockServiceRequestCompleted recognises it.
                Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceAsync<string>("eczimserjwqrgvdjrpse", null, clockState, null, keyword, false);
            }

        }

        /// <summary>
        /// 强制退出的处理函数
        /// </summary>
        /// <param name="sender">事件触发的源头</param>
        /// <param name="e">默认的事件参数</param>
        private void App_ForceLogoff(object sender, EventArgs e)
        {
            // Set before Close so that FormMain_FormClosing skips the confirmation question.
            isForceClose = true;
            this.Close();
        }
        /// <summary>
        /// Asks for confirmation unless isForceClose is set. If the user agrees, it sends the
        /// logoff request when a user is signed in and isNeedSendLoginOffAction allows it, then
        /// resets both flags. Answering No cancels the close.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isForceClose || MessageBoxHelper.Provider.MessageQuestion(this, "是否要退出" + Norlanex.JiHua.Common.JiHuaApp.Cache.ProductName + "管理系统?", "退出确认") == DialogResult.Yes)
            {
                //确定退出,则不做什么!
                isForceClose = false;
                // isNeedSendLoginOffAction is false after an OUT or End reply, so no logoff
                // request follows one of those.
                if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserID > 0 && isNeedSendLoginOffAction)
                {
                    // Sent with a null state. That matches neither clockState nor any token from
                    // doCheckLogin, so the handlers in this form ignore the reply.
                    Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceAsync("xzjuhkaomtopqkqmdcoh", "", null, null, null, false);
                }
                // Restored so that a later close sends the logoff request again.
                isNeedSendLoginOffAction = true;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 创建数据库的访问工厂
        /// </summary>
        /// <param name="connectstring">连接字符串为空时使用系统默认数据库</param>
        /// <returns>返回构建好的数据库访问工厂</returns>
        private static DbFactory CreateDbFactory(string connectstring = null)
        {
            // A null argument reads SqliteDbFactory.ConnectString at call time. Assigning that
            // static property later therefore redirects every factory created through
            // DataAccessBase.FuncDbFactory.
            return new SqliteDbFactory(connectstring ?? SqliteDbFactory.ConnectString);
        }

        /// <summary>
        /// 载入版本
        /// </summary>
        private void LoadVersion()
        {
            //--缓存当前程序版本信息
            string filename = Path.Combine(CoreCache.Instance.RootPath, @"Data\user" + Norlanex.JiHua.Common.JiHuaApp.Cache.UserName + ".s3db");
            // src.s3db is the template database. It is copied to create a missing user file, and
            // its server version is compared with the user file's client version.
            string srcfilename = Path.Combine(CoreCache.Instance.RootPath, @"Data\src.s3db");
            // Any exception in this block deletes the user database and returns to login. The next
            // sign-in then finds no user file and copies a fresh one from the template.
            try
            {
                //复制这个出来的时候的默认SQL
                DataAccessBase.FuncDbFactory = CreateDbFactory;
                // Connection string template; the database path goes into {0}.
                string connstr = "Data Source={0}";
                connstr = connstr.Replace(@"Data\user{0}.s3db", CoreCache.Instance.RootPath);
                //创建一个目标连接字符
                if (File.Exists(filename))
                {
                    // Stays null when src.s3db is absent. Any client version then differs from it,
                    // so the upgrade scripts run.
                    string lastVersion = null;
                    if (File.Exists(srcfilename))
                    {
                        // Points the shared connection string at the template so the version cache
                        // can read the template's server version.
                        SqliteDbFactory.ConnectString = string.Format(connstr, @"Data\src.s3db");
                        JiHuaBusiness.Cache.LoadVersionsCache();
                        lastVersion = JiHuaBusiness.Cache.GetLastSystemVersion("server");
                    }
                    connstr = string.Format(connstr, @"Data\user" + Norlanex.JiHua.Common.JiHuaApp.Cache.UserName + ".s3db");
                    // Then switches to the user file to read its client version.
                    SqliteDbFactory.ConnectString = connstr;
                    JiHuaBusiness.Cache.LoadVersionsCache();
                    string localVersion = JiHuaBusiness.Cache.GetLastSystemVersion("client");
                    // Scripts run only when the two version strings differ. For example, client
                    // PB-V-5 against server PB-V-7 runs them, while equal strings skip the whole
                    // upgrade.
                    if (localVersion != lastVersion)
                    {
                        // project.xml holds the upgrade script groups. If it is absent, the
                        // program warns and returns to login.
                        string projectFile = System.IO.Path.Combine(Norlanex.Suit.Core.CoreCache.Instance.RootPath, "project.xml");
                        if (!System.IO.File.Exists(projectFile))
                        {
                            MessageBoxHelper.Provider.MessageWarning(null, "项目工程文件丢失，系统将退出（本机数据资料会保存在：" + CoreCache.Instance.RootPath + @"\Data）。请尽量下载完整版的编辑程序压缩包，以便私服能正常工作！", "系统提醒");
                            ReturnToLogin();
                            return;
                        }
                        string filedata = string.Empty;
                        using (StreamReader reader = new StreamReader(projectFile, Encoding.UTF8))
                        {
                            filedata = reader.ReadToEnd();
                        }
                        // The file text is decrypted with DESProvider before XmlConverter reads it
                        // into script groups.
                        filedata = DESProvider.Decrypt(filedata);
                        ScriptRootMapping project = new XmlConverter(typeof(ScriptRootMapping)).ConvertFrom<ScriptRootMapping>(filedata);
                        // The version text without its PB-V- prefix must parse as an integer:
                        // PB-V-5 gives 5. Anything else makes int.Parse throw into the catch
                        // below.
                        int localNum = int.Parse(localVersion.Replace("PB-V-", ""));
                        SqliteDbFactory.ConnectString = string.Format(connstr, "user" + Norlanex.JiHua.Common.JiHuaApp.Cache.UserName + ".s3db");
                        foreach (ScriptGroupMapping group in project.Groups)
                        {
                            // Group names are V followed by a number, so V7 gives 7. Since 7 > 5
                            // its scripts run, while V5 or lower is skipped. Every qualifying
                            // group runs, in list order.
                            int newNum = int.Parse(group.Name.Replace("V", ""));
                            //分析每个组的值
                            if (newNum > localNum)
                            {
                                foreach (ScriptMapping script in group.Scripts)
                                {
                                    // Each script runs on its own factory, which is disposed right
                                    // after the script finishes.
                                    using (DbFactory oper = new SqliteDbFactory(SqliteDbFactory.ConnectString))
                                    {
                                        oper.ExecuteNonQuery(script.Script);
                                    }
                                }
                                //自动执行脚本
                            }
                        }
                    }
                }
                else
                {
                    // No user file yet, so the template is copied to create it.
                    if (File.Exists(srcfilename))
                    {
                        try
                        {
                            // Creates the Data folder if needed. Errors here are swallowed, and
                            // any remaining problem surfaces as an exception from File.Copy.
                            string folder = System.IO.Path.GetDirectoryName(filename);
                            if (!System.IO.Directory.Exists(folder))
                            {
                                System.IO.Directory.CreateDirectory(folder);
                            }
                        }
                        catch { }
                        // Overwrite is allowed, so a file appearing between the check and the copy
                        // is replaced.
                        File.Copy(srcfilename, filename, true);
                        //--设置连接字符串
                        connstr = string.Format(connstr, @"Data\user" + Norlanex.JiHua.Common.JiHuaApp.Cache.UserName + ".s3db");
                    }
                    else
                    {
                        // Without the template no user database can be made, so the program warns
                        // and returns to login.
                        MessageBoxHelper.Provider.MessageWarning(null, "需要的资源文件丢失了，系统将退出（本机数据资料会保存在：" + CoreCache.Instance.RootPath + @"\Data）。请尽量下载完整版的编辑程序压缩包，以便私服能正常工作！", "系统提醒");
                        ReturnToLogin();
                        return;
                    }
                }
                // Common end of every successful path. The shared factory string and the IM SQLite
                // helper both point at the user database, and the client version read from it
                // becomes the version drawn at the bottom of the window.
                SqliteDbFactory.ConnectString = connstr;
                NorlaNex.Suit.IM.Core.Data.SQLiteDBHelper.connectionString = connstr;
                JiHuaBusiness.Cache.LoadVersionsCache();
                Norlanex.JiHua.Common.JiHuaApp.Cache.Version = Norlanex.JiHua.Common.JiHuaBusiness.Cache.GetLastSystemVersion("client");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Provider.MessageWarning(null, "解析系统本地数据发生了错误，系统将退出（本机数据资料会保存在：" + CoreCache.Instance.RootPath + @"\Data）。请尽量下载完整版的编辑程序压缩包，以便私服能正常工作！", "系统提醒");
                CommonHelper.WriteClientTxtErrLog("系统解析本地数据发生！", ex);
                // Removing the user file makes the next sign-in rebuild it from the template.
                FileHelper.DeleteFile(filename);
                ReturnToLogin();
            }
        }

        /// <summary>
        /// 停止时钟运行
        /// </summary>
        private void StopTimer()
        {
            // Disposes both timers and sets them to null, so later null checks see them as
            // stopped. Errors from Dispose are ignored.
            try
            {
                if (checkTimer != null)
                {
                    checkTimer.Dispose();
                    checkTimer = null;
                }
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// 窗体载入的事件处理函数
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">发生的事件参数集合</param>
        private void FormMain_Load(object sender, EventArgs e)
        {
            //载入版本
            LoadVersion();

            //--更改窗体名称
            this.Text = String.Format("{0} IM登录成功 {1}", Norlanex.JiHua.Common.JiHuaApp.Cache.ProductName, Norlanex.JiHua.Common.JiHuaApp.Cache.UserName);

            // Expired User and DzUser accounts are warned and downgraded through SetToUnByUserType
            // before the module buttons are built.
            if ((Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "User" || Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "DzUser") && Norlanex.JiHua.Common.JiHuaApp.Cache.UserInfo.IsExpire)
            {
                Norlanex.JiHua.Common.CommonHelper.ShowNotP("温馨提示：您的大厅已经过期，跟投功能被禁用！请与平台联系给自己的大厅续费！", true);
                Norlanex.JiHua.Common.JiHuaApp.Cache.SetToUnByUserType();
            }
            else if (IMHelper.HasDlUser && Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "User")
            {
                // When there is an IM superior, a plain User is also downgraded if the superior's
                // hall has expired.
                if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserInfo.IsRoomExpire)
                {
                    Norlanex.JiHua.Common.JiHuaApp.Cache.SetToUnByUserType();
                    Norlanex.JiHua.Common.CommonHelper.ShowNotP("温馨提示：您上级代理的大厅已经过期，请与平台联系给上级代理续费！", false);
                }
            }

            //建议预设模块图标控件的容器类
            InitializeController();

            // Runs last, after InitializeController. The first history result can lead to
            // ShowUcControl, which walks the button collection the controller holds.
            LoadHistoryData();
        }
        /// <summary>
        /// 加载历史结果后执行的功能
        /// </summary>
        protected void doAfterLoadHistoryData()
        {
            // The body runs once for each form. Later history loads refresh the modules only
            // through InitLastStage.
            if (isDoAfterLoadHistoryData)
            {
                return;
            }
            // Set before the UI work is queued, so a second reply cannot run the setup twice.
            isDoAfterLoadHistoryData = true;
            //执行延迟动作
            GJAction action = new GJAction(() =>
            {
                if (JiHuaApp.Cache.UserType != "Download")
                {
                    MySelfPublishAsync(null);
                }
                if (ucDoublePlan != null)
                {
                    ucDoublePlan.UpdateHistoryData();
                }
                // Halls are fetched into the cache only when none are there yet.
                if (JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0)
                {
                    JiHuaApp.Cache.MyHalls = JiHuaBusiness.Cache.GetMyHalls(JiHuaApp.Cache.UserID, false);
                }
                //载入默认的项目管理界面
                ShowUcControl(AppModuleEnum.MainControl);

                // Pushes the newest stage to the main module, which was shown just above.
                if (JiHuaApp.Cache.HistoryStages != null && JiHuaApp.Cache.HistoryStages.Count > 0)
                {
                    InitLastStage(JiHuaApp.Cache.HistoryStages[0]);
                }

                //是否自动刷新历史开奖数据
                if (JiHuaApp.Cache.AutoDataUpdate && JiHuaApp.Cache.UserType != "Download")
                {
                    //时钟服务，到时就会刷新一次数据
                    timer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallback), clockState, JiHuaApp.Cache.DataUpdateTickTime, JiHuaApp.Cache.DataUpdateTickTime);
                }
                // The check timer is created only once, and the history timer only when
                // AutoDataUpdate is on. Both skip Download users, and both first fire after one
                // full interval on a thread-pool thread.
                if (checkTimer == null && JiHuaApp.Cache.UserType != "Download")
                {
                    checkTimer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCheckCallback), checkState, JiHuaApp.Cache.UserCheckTickTime, JiHuaApp.Cache.UserCheckTickTime);
                }
                doDelayInitData();
            });
            // The setup is handed to CommonHelper.Invoke with this form, because the caller can be
            // the proxy's reply thread.
            CommonHelper.Invoke(action, this);
        }
        /// <summary>
        /// 延时初始化
        /// </summary>
        private void doDelayInitData()
        {
            //执行延迟动作
            GJAction action = new GJAction(() =>
            {
                // Formula warehouses are loaded only for User and DzUser accounts.
                if (JiHuaApp.Cache.UserType == "User" || JiHuaApp.Cache.UserType == "DzUser")
                {
                    LoadPlanFormulaWareHouses();
                }
                // IM starts only when there is an IM superior, and only once.
                if (IMHelper.HasDlUser && !isShowIm)
                {
                    isShowIm = true;
                    IMHelper.Start();
                }
            });
            // Queued through CommonHelper.DelayAction instead of running inline, so it runs after
            // the setup above has returned.
            CommonHelper.DelayAction(this, action, 1);
        }
        /// <summary>
        /// 自己发起的推送请求
        /// </summary>
        /// <param name="idList"></param>
        internal void MySelfPublishAsync(List<int> idList)
        {
            // One publish at a time. The flag is cleared in
            // UCConsolePlatform_MyselfPublishCompleted.
            if (isMySelfPublishing)
            {
                return;
            }
            if (JiHuaApp.Cache.UserType == "Download")
            {
                return;
            }
            if (JiHuaApp.Cache.UserType == "User" || JiHuaApp.Cache.UserType == "DzUser")
            {
                if (JiHuaApp.Cache.UserInfo.IsExpire)
                {//已经过期了
                    return;
                }
            }
            if (homeControl == null)
            {
                return;
            }
            // Set just before the request. Only UCConsolePlatform_MyselfPublishCompleted clears
            // it.
            isMySelfPublishing = true;
            UCConsolePlatform.PublishByMyself(idList, "0");
        }
        /// <summary>
        /// Keeps lastPublishEventArgs current and shows the new records. A full (IsAll) result
        /// replaces the stored one, and a partial result is merged hall by hall. Because the event
        /// is static, results from any console platform arrive here.
        /// </summary>
        private void UCConsolePlatform_MyselfPublishCompleted(object sender, PublishEventArgs e)
        {
            if (homeControl == null)
            {
                // Before the main module exists, only a first or a full result is stored. A
                // partial result is dropped, but the busy flag is still cleared.
                if (lastPublishEventArgs == null || e.IsAll)
                {
                    lastPublishEventArgs = e;
                }
                isMySelfPublishing = false;
            }
            else
            {
                // The merge and the refresh run through CommonHelper.Invoke on homeControl, so
                // they run on the UI side of that control.
                GJAction action = new GJAction(() =>
                {
                    if (lastPublishEventArgs == null || e.IsAll)
                    {
                        lastPublishEventArgs = e;
                    }
                    else
                    {
                        // Merges by PlanChannelHallID: a new record replaces the stored record for
                        // its hall, or is appended if the hall is new. Example: stored halls 3 and
                        // 5 plus new halls 5 and 8 give 3, the new 5, and 8.
                        foreach (PlanChannelHallRecord newRecord in e.Records)
                        {
                            bool isAppend = true;
                            for (int i = 0; i < lastPublishEventArgs.Records.Count; i++)
                            {
                                if (lastPublishEventArgs.Records[i].PlanChannelHallID == newRecord.PlanChannelHallID)
                                {
                                    lastPublishEventArgs.Records[i] = newRecord;
                                    isAppend = false;
                                    break;
                                }
                            }
                            if (isAppend)
                            {
                                lastPublishEventArgs.Records.Add(newRecord);
                            }
                        }
                    }
                    // Only this result's hall IDs and records are refreshed, not the whole merged
                    // set.
                    List<string> hallIdStrs = new List<string>();
                    foreach (int hallId in e.HallIds)
                    {
                        hallIdStrs.Add(hallId.ToString());
                    }
                    List<PlanChannelHallRecord> records = new List<PlanChannelHallRecord>();
                    // RefreshRecords receives a new list holding e.Records, not the event's own
                    // list.
                    records.AddRange(e.Records);
                    homeControl.RefreshRecords(hallIdStrs, records);
                    // Cleared only after the refresh, so the next publish waits until the UI has
                    // been updated.
                    isMySelfPublishing = false;
                });
                CommonHelper.Invoke(action, homeControl);
            }
        }
        /// <summary>
        /// 载入当前用户的参数方案仓库集合
        /// </summary>
        private void LoadPlanFormulaWareHouses()
        {
            Norlanex.JiHua.Common.JiHuaApp.Cache.WareHouses = Norlanex.JiHua.Common.JiHuaBusiness.Cache.GetMyWareHouses();
        }
        #region 自动转入系统的相关代码段

        /// <summary>
        /// Runs on a thread-pool thread every UserCheckTickTime and polls with no action name.
        /// </summary>
        private void TimerCheckCallback(object state)
        {
            doCheckLogin();
        }

        /// <summary>
        /// Sends one hall-update poll and handles its reply with a handler used once. The handler
        /// is tied to a new stateHandler object, so overlapping polls each see only their own
        /// reply, and it removes itself when that reply arrives. Rows keyed ckekljservice carry a
        /// hall list that goes to UpdateHalls, after which the main module refreshes.
        /// </summary>
        private void doCheckLogin(string actionName = null)
        {
            // Declared first and assigned afterwards, so the lambda can refer to itself to
            // unsubscribe.
            EventHandler<JiHuaHttpRequestResultEventArgs> handler = null;
            object stateHandler = new object();
            handler = (sender1, e1) =>
            {
                if (e1.State != stateHandler)
                {
                    return;
                }
                // Unsubscribes before the UI work, so the handler acts once even if that work
                // throws.
                Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceRequestCompleted -= handler;
                GJAction action = new GJAction(() =>
                {
                    // ShowHttpResultMessage decides whether the reply is usable. Rows are read
                    // only when it returns true.
                    if (Norlanex.JiHua.Common.CommonHelper.ShowHttpResultMessage(e1, true))
                    {
                        try
                        {
                            // Expects children named wsdr containing row elements, each with data,
                            // ckey and LastUpdateTick attributes. Element names are compared
                            // without regard to case; attribute names must match exactly.
                            foreach (XmlElement node in e1.RootElement.ChildNodes)
                            {
                                if (node.Name.ToLower() == "wsdr")
                                {
                                    foreach (XmlElement cnode in node.ChildNodes)
                                    {
                                        if (cnode.Name.ToLower() == "row")
                                        {
                                            string data = cnode.GetAttribute("data");
                                            switch (cnode.GetAttribute("ckey"))
                                            {
                                                case "ckekljservice":
                                                    // The room creator's ID, the hall list parsed from
                                                    // data, and the row's LastUpdateTick are passed to
                                                    // UpdateHalls.
                                                    JiHuaBusiness.Cache.UpdateHalls(IM.App.Room.CreateUserID, e1.GetResult<List<PlanChannelHall>>(data), cnode.GetAttribute("LastUpdateTick"));
                                                    if (homeControl != null)
                                                    {
                                                        homeControl.RefreshData();
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonHelper.WriteClientTxtErrLog("更新计划厅时出错", ex);
                        }
                    }
                });
                // The work is queued with BeginInvoke, so the proxy's reply thread returns at
                // once.
                Norlanex.JiHua.Common.CommonHelper.BeginInvoke(action, true);
            };
            Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceRequestCompleted += handler;
            string keyword = "", value = "";
            // Polls only inside a room whose creator ID is positive and not 1. Otherwise keyword
            // stays empty and no request is sent.
            if (IM.App.Room != null && IM.App.Room.CreateUserID > 0 && IM.App.Room.CreateUserID != 1)
            {
                // The value sent is LS when no halls are cached, PB-V-0.00.000 when no server
                // version is cached, and the cached version otherwise. For example, two halls and
                // version PB-V-7 send PB-V-7.
                VersionInfo lastServerApp = JiHuaBusiness.Cache.GetVersionInfoFromCache(JiHuaApp.Cache.UserID, "server", true);
                // checkSystemUpdate arrives through the DoCheckLogin message. Any other non-null
                // name leaves keyword empty, so nothing is sent.
                if (actionName == "checkSystemUpdate")
                {
                    keyword = "dlshosjhi";
                    value = JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0 ? "LS" : lastServerApp == null ? "PB-V-0.00.000" : lastServerApp.VersionValue;
                }
                else if (actionName == null)
                {
                    // The timer poll, which has no action name, puts a | in front of the value.
                    // For example, with no cached halls it sends |LS.
                    keyword += "jsdkghksk";
                    value += "|" + (JiHuaApp.Cache.MyHalls == null || JiHuaApp.Cache.MyHalls.Count == 0 ? "LS" : lastServerApp == null ? "PB-V-0.00.000" : lastServerApp.VersionValue);
                }
            }
            // Download users never poll.
            if (JiHuaApp.Cache.UserType != "Download" && !string.IsNullOrEmpty(keyword))
            {
                // stateHandler is the token that the handler above matches against.
                Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceAsync("outjhlidksk", keyword, stateHandler, null, value, false);
            }
            else
            {
                // No request, so no answer will take the handler off.
                Norlanex.JiHua.Common.ClientService.Proxy.CustomServiceRequestCompleted -= handler;
            }
        }

        /// <summary>
        /// History timer tick on a thread-pool thread. Any state other than clockState is ignored.
        /// </summary>
        private void TimerCallback(object state)
        {
            if (state != this.clockState)
            {
                //--状态不符取,不作处理
                return;
            }

            // AutoDataUpdate is read on every tick, so turning it off disposes the timer at the
            // next tick.
            if (JiHuaApp.Cache.AutoDataUpdate)
            {
                //--如果自动更新开奖数据,则载入一次开奖数据
                LoadHistoryData();
            }
            else
            {
                //--否则关闭时钟
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }
        /// <summary>
        /// 载入历史开奖数据
        /// </summary>
        internal void LoadHistoryData()
        {
            // Single entry point for history loads: form load, timer ticks, ReloadJieXiao and
            // failed merges. The flag stays set until a reply handler clears it, so calls made
            // while a load is pending are dropped.
            if (isLoadingHistory)
            {
                return;
            }
            isLoadingHistory = true;
            // Local stages are read first, so the modules can show them before the server answers.
            if (JiHuaApp.Cache.HistoryStages == null || JiHuaApp.Cache.HistoryStages.Count == 0)
            {
                JiHuaApp.Cache.HistoryStages = JiHuaBusiness.Cache.LoadHistoryStages();
            }
            if (JiHuaApp.Cache.HistoryStages.Count > 0)
            {
                lastDataId = JiHuaApp.Cache.HistoryStages[0].FullStageNumber.ToString();
                // With cached stages, the first call runs the one-time setup right away. Later
                // calls find that setup already done.
                doAfterLoadHistoryData();
            }
            // Arms the single retry in OnClockServiceRequestCompleted.
            invokeClockServiceCount = 1;
            string yearStr = DateTime.Now.Year.ToString();
            yearStr = yearStr.Substring(0, 2);
            // Unlike the retry, the address is LoginIp when one is set, falling back to
            // LoginDomainName. ProductCode jhfca sends an empty lottery code.
            doClock(string.Format("classid={0}&scope={1}", lastDataId == "580000" ? "" : yearStr + lastDataId, JiHuaApp.Cache.LotteryCode), this.clockState, string.IsNullOrEmpty(JiHuaApp.Cache.LoginIp) ? JiHuaApp.Cache.LoginDomainName : JiHuaApp.Cache.LoginIp, JiHuaApp.Cache.SessionID, JiHuaApp.Cache.ProductCode == "jhfca" ? "" : JiHuaApp.Cache.LotteryCode, JiHuaApp.Cache.AutoDataUpdate ? "ATU" : "NOA", lastDataId);
        }
        /// <summary>
        /// 应用程序控制台的命令代理
        /// </summary>
        /// <param name="sender">事件触发的源头</param>
        /// <param name="e">发生了的事件参数集合</param>
        private void AppCache_ProcessMessage(object sender, AppEventArgs e)
        {
            // The whole dispatch runs through BeginInvoke on this form. An exception is written to
            // the log with the message's fields instead of escaping.
            GJAction action = new GJAction(() =>
            {
                try
                {
                    switch (e.MessType)
                    {
                        case AppMessType.RefreshData:
                            if (e.Target == AppModuleEnum.MainControl)
                            {
                                // RefreshBuyBox reloads only the main module's records.
                                // RefreshData refreshes both the main module and the hall manager,
                                // skipping any that has not been created.
                                if (e.MessString == "RefreshBuyBox")
                                {
                                    if (homeControl != null)
                                    {
                                        homeControl.LoadRecord();
                                    }
                                }
                                else if (e.MessString == "RefreshData")
                                {//更新大厅内的所有数据记录
                                    if (homeControl != null)
                                    {
                                        homeControl.RefreshData();
                                    }
                                    if (planHallManager != null)
                                    {
                                        planHallManager.RefreshData();
                                    }
                                }
                                else if (e.MessString == "ReloadJieXiao")
                                {//更新大厅内所有的结果数据记录
                                    // A pending load is not restarted; a short reminder is shown
                                    // instead.
                                    if (isLoadingHistory)
                                    {
                                        CommonHelper.ShowRemindMessage("已经正在获取结果数据了！", 2000);
                                    }
                                    else
                                    {
                                        LoadHistoryData();
                                    }
                                }
                                else if (e.MessString == "DoCheckLogin")
                                {//登录后返回传来的参数进行处理相关的命令事件
                                    // e.Data is turned into a string. Null or empty data sends
                                    // nothing.
                                    string actionName = (e.Data ?? "") + "";
                                    if (!string.IsNullOrEmpty(actionName))
                                    {
                                        this.doCheckLogin(actionName);
                                    }
                                }
                                else if (e.MessString == "ReturnToLogin")
                                {//返回到登录的页面
                                    ReturnToLogin();
                                }
                                else if (e.MessString == "PublishNewRecord")
                                {
                                    // The data can carry a hall ID with a time. With nothing
                                    // stored, a full publish starts. Otherwise the stored record
                                    // for that hall is shown again when IsBigTime holds for its
                                    // CreateTime against the given time, or when the time is
                                    // DateTime.MinValue.
                                    if (e.Data is KeyValuePair<int, DateTime>)
                                    {
                                        if (lastPublishEventArgs == null)
                                        {
                                            MySelfPublishAsync(null);
                                        }
                                        else
                                        {
                                            KeyValuePair<int, DateTime> hallTime = (KeyValuePair<int, DateTime>)e.Data;
                                            for (int i = 0; i < lastPublishEventArgs.Records.Count; i++)
                                            {
                                                PlanChannelHallRecord record = lastPublishEventArgs.Records[i];
                                                if (record.PlanChannelHallID == hallTime.Key)
                                                {
                                                    if (CommonHelper.IsBigTime(record.CreateTime, hallTime.Value) || hallTime.Value == DateTime.MinValue)
                                                    {
                                                        if (homeControl != null)
                                                        {
                                                            homeControl.RefreshRecords(new List<string>() { hallTime.Key.ToString() }, new List<PlanChannelHallRecord>() { record });
                                                        }
                                                    }
                                                    // Only the first stored record for that hall is
                                                    // checked.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (lastPublishEventArgs == null)
                                    {
                                        MySelfPublishAsync(null);
                                    }
                                }//--更新双盘跟单
                                else if (e.MessString == "RefreshDpGenDan")
                                {
                                    homeControl.UpdateDoublePlanInfo(ucDoublePlan.OldPlan, ucDoublePlan.dataList);
                                }
                                else if (e.MessString == "tsmSendQQ_Click")
                                {
                                    // Data ssc sends the main module's plan to the QQ group. Data
                                    // plw runs the double-plan module's send handler instead.
                                    if ((e.Data ?? "") + "" == "ssc" && homeControl != null)
                                    {
                                        homeControl.SendPlanToQQun(false, true);
                                    }
                                    else if ((e.Data ?? "") + "" == "plw" && ucDoublePlan != null)
                                    {
                                        ucDoublePlan.tsmSendQQ_Click(null, null);
                                    }
                                }
                            }
                            else if (e.Target == AppModuleEnum.HallApply)
                            {
                                // The data is cast with as, so anything other than a list of
                                // HallApply reaches SetData as null.
                                if (e.MessString == "ApplyRecord")
                                {
                                    if (applyRecord != null)
                                    {
                                        this.applyRecord.SetData(e.Data as List<HallApply>);
                                    }
                                }
                            }
                            else if (e.Target == AppModuleEnum.MainControl && e.MessString == "refreshRoomInfo")
                            {//修正大厅信息
                                if (JiHuaApp.Cache.UserInfo.IsRoomExpire && IM.App.Room != null)
                                {
                                    JiHuaApp.Cache.UserInfo.IsRoomExpire = IM.App.Room.IsExpire;
                                    JiHuaApp.Cache.UserInfo.RoomUserID = IM.App.Room.CreateUserID;
                                }
                                homeControl.LoadHallDatas(IM.App.Room.Descript);
                            }
                            break;
                        // ReloadData reloads the message module or the hall manager, passing true,
                        // but only if that module exists.
                        case AppMessType.ReloadData:
                            if (e.Target == AppModuleEnum.MessageBox)
                            {
                                if (messageBox != null)
                                {
                                    messageBox.LoadData(true);
                                }
                            }
                            else if (e.Target == AppModuleEnum.PlanHallManager)
                            {
                                if (planHallManager != null)
                                    planHallManager.LoadData(true);
                            }
                            break;
                        case AppMessType.ChangeControl:
                            // The message is sent again, with null data, only when ShowUcControl
                            // has just created the module, so the new module receives it.
                            if (ShowUcControl(e.Target))
                            {
                                JiHuaApp.Cache.SendMessage(sender, e.Target, e.MessType, e.MessString, e.Source, null);
                            }
                            break;
                        case AppMessType.Normal:
                            // PublishPlanSuccess passes its bool data on to the hall manager.
                            if (e.Target == AppModuleEnum.Main && e.MessString == "PublishPlanSuccess" && planHallManager != null)
                            {
                                planHallManager.RecordPublish((bool)e.Data);
                            }
                            break;
                        case AppMessType.Command:
                            if (e.Target == AppModuleEnum.MainControl && e.MessString == "UpdateHistoryData")
                            {
                                if (homeControl != null)
                                {
                                    homeControl.UpdateHistoryData();
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.WriteClientTxtErrLog(String.Format("发生了一个错误:MessString:{0},Target:{1},MessType:{2}", e.MessString ?? "", e.Target.ToString(), e.MessType.ToString()), ex);
                }
            });

            Norlanex.JiHua.Common.CommonHelper.BeginInvoke(this, action, true);
        }

        #endregion

        #region 依附的处理业务

        /// <summary>
        /// 返回到登录界面
        /// </summary>
        private void ReturnToLogin()
        {
            // Runs at most once. The first call sets IsUserLostSession, and only the constructor
            // clears it.
            if (JiHuaApp.Cache.IsUserLostSession)
            {
                return;
            }
            // Unhooked so that exiting shows no question and sends no logoff request.
            this.FormClosing -= new FormClosingEventHandler(FormMain_FormClosing);
            JiHuaApp.Cache.IsUserLostSession = true;
            // Stops the timers so no callback fires during shutdown.
            StopTimer();
            // A new instance of this program is started, to sign in again, before this one exits.
            Program.StartAgain();
            // ExitThread ends this thread's message loop, and Exit then closes the remaining
            // windows.
            System.Windows.Forms.Application.ExitThread();
            System.Windows.Forms.Application.Exit();
        }

        #endregion

        #region 窗体基本控件区域

        /// <summary>
        /// 系统主窗体的内容区域的Windows消息回调函数
        /// </summary>
        /// <param name="m">传入的Windows消息</param>
        protected override void WmNcHitTest(ref System.Windows.Forms.Message m)
        {
            //--获取当前鼠标点击的坐标
            int lParam = m.LParam.ToInt32();
            // LParam packs the screen point with x in the low word and y in the high word. For
            // example, 0x00C80064 gives (100, 200), which is then converted to client coordinates.
            System.Drawing.Point ClientPoint = new System.Drawing.Point(NativeMethods.LOWORD(lParam), NativeMethods.HIWORD(lParam));
            ClientPoint = this.PointToClient(ClientPoint);

            // The icon area reports itself as the system menu.
            if (this.IconRect.Contains(ClientPoint))
            {//是系统区域按钮时,则返回系统关闭按钮
                m.Result = new IntPtr(NativeMethods.HTSYSMENU);
                return;
            }

            // The constructor sets CanResize to false, so these edge bands apply only if it is
            // later set to true. Corners use a 5-pixel square and edges a 3-pixel band: a point at
            // (2, 100) falls through the corners and resolves as the left edge.
            if (this.CanResize)
            {//--判断是否支持窗体伸缩
                if (ClientPoint.X < 5 && ClientPoint.Y < 5)
                {
                    m.Result = new IntPtr(NativeMethods.HTTOPLEFT);
                    return;
                }
                else if (ClientPoint.X > this.Width - 5 && ClientPoint.Y < 5)
                {
                    m.Result = new IntPtr(NativeMethods.HTTOPRIGHT);
                    return;
                }
                else if (ClientPoint.X < 5 && ClientPoint.Y > this.Height - 5)
                {
                    m.Result = new IntPtr(NativeMethods.HTBOTTOMLEFT);
                    return;
                }
                else if (ClientPoint.X > this.Width - 5 && ClientPoint.Y > this.Height - 5)
                {
                    m.Result = new IntPtr(NativeMethods.HTBOTTOMRIGHT);
                    return;
                }
                else if (ClientPoint.Y < 3)
                {
                    m.Result = new IntPtr(NativeMethods.HTTOP);
                    return;
                }
                else if (ClientPoint.Y > this.Height - 3)
                {
                    m.Result = new IntPtr(NativeMethods.HTBOTTOM);
                    return;
                }
                else if (ClientPoint.X < 3)
                {
                    m.Result = new IntPtr(NativeMethods.HTLEFT);
                    return;
                }
                else if (ClientPoint.X > this.Width - 3)
                {
                    m.Result = new IntPtr(NativeMethods.HTRIGHT);
                    return;
                }
            }
            // Within the caption height, which InitializeComponent sets to 100, points outside the
            // module buttons and the control boxes drag the window. Points on those buttons and
            // boxes fall through as client area, so clicks reach them.
            if (ClientPoint.Y < this.CaptionHeight)
            {//--获取当前的坐标是否在窗体标题上面
                if (!moduleControlController.LeftCollectionRect.Contains(ClientPoint) &&
                    !ControlBoxManager.CloseBoxRect.Contains(ClientPoint) &&
                     !ControlBoxManager.MaximizeBoxRect.Contains(ClientPoint) &&
                     !ControlBoxManager.MinimizeBoxRect.Contains(ClientPoint) &&
                     !ControlBoxManager.SystemBoxRect.Contains(ClientPoint))
                {
                    m.Result = new IntPtr(NativeMethods.HTCAPTION);
                    return;
                }
            }
            //--默认在窗体标题下方,客户区为合法区域.
            m.Result = new IntPtr(NativeMethods.HTCLIENT);
        }

        /// <summary>
        /// 显示用户控件
        /// </summary>
        /// <param name="appModule">要显示的模块</param>
        /// <returns>返回执行结果</returns>
        private bool ShowUcControl(AppModuleEnum appModule)
        {
            // Shows a module and returns true only when this call created its control. Controls
            // are created once, docked to fill and added to the form. The message, apply, QQ and
            // open-data buttons open windows instead of a view, and they leave the previous button
            // selected.
            UserControl controlToShow = null;
            ImageBoxItem boxItem = null;
            bool isNewUc = false;
            // The double-plan control is created on the first call, before the switch. Its own
            // AppOA case therefore finds it already made and reports false.
            if (ucDoublePlan == null)
            {
                ucDoublePlan = new UcDoublePlan();
                ucDoublePlan.Dock = DockStyle.Fill;
                this.Controls.Add(ucDoublePlan);
            }
            switch (appModule)
            {
                case AppModuleEnum.MainControl:
                    if (homeControl == null)
                    {
                        homeControl = new UCConsolePlatform();
                        homeControl.Dock = DockStyle.Fill;
                        homeControl.BackColor = Color.Transparent;
                        this.Controls.Add(homeControl);
                        isNewUc = true;
                    }
                    controlToShow = homeControl;
                    boxItem = this.homeBox;
                    break;
                case AppModuleEnum.PlanChannel:
                    if (planChannelControl == null)
                    {
                        planChannelControl = new UCPlanChannel();
                        planChannelControl.Dock = DockStyle.Fill;
                        this.Controls.Add(planChannelControl);
                        isNewUc = true;
                    }
                    controlToShow = planChannelControl;
                    boxItem = this.planChannelBox;
                    break;
                case AppModuleEnum.PlanHallManager:
                    if (planHallManager == null)
                    {
                        planHallManager = new UCPlanHallManager();
                        planHallManager.Dock = DockStyle.Fill;
                        this.Controls.Add(planHallManager);
                        isNewUc = true;
                    }
                    controlToShow = planHallManager;
                    boxItem = this.hallManagerBox;
                    break;
                case AppModuleEnum.HallApply:
                    if (applyRecord == null)
                    {
                        applyRecord = new UCApplyRecord();
                        applyRecord.Dock = DockStyle.Fill;
                        this.Controls.Add(applyRecord);
                        isNewUc = true;
                    }
                    controlToShow = applyRecord;
                    boxItem = this.applyRecordBox;
                    break;
                case AppModuleEnum.ConsultUser:
                    if (memberManager == null)
                    {
                        memberManager = new UCMemberManager();
                        memberManager.Dock = DockStyle.Fill;
                        this.Controls.Add(memberManager);
                        isNewUc = true;
                    }
                    controlToShow = memberManager;
                    boxItem = this.memberManagerBox;
                    break;
                case AppModuleEnum.MessageBox:
                    if (messageBox == null)
                    {
                        messageBox = new UCMessageBox();
                        messageBox.Dock = DockStyle.Fill;
                        this.Controls.Add(messageBox);
                        isNewUc = true;
                    }
                    controlToShow = messageBox;
                    boxItem = this.messageItemBox;
                    break;
                case AppModuleEnum.HallSetting:
                    if (ucSetting == null)
                    {
                        ucSetting = new UCSetting();
                        ucSetting.Dock = DockStyle.Fill;
                        this.Controls.Add(ucSetting);
                        isNewUc = true;
                    }
                    controlToShow = ucSetting;
                    boxItem = this.settingBox;
                    break;
                case AppModuleEnum.ShrinkControl:
                    if (ucShrink == null)
                    {
                        ucShrink = new UCShrink();
                        ucShrink.Dock = DockStyle.Fill;
                        this.Controls.Add(ucShrink);
                        isNewUc = true;
                    }
                    controlToShow = ucShrink;
                    boxItem = this.shrinkBox;
                    break;
                //--程序功能管理
                case AppModuleEnum.AppManager:
                    if (ucAppManager == null)
                    {
                        ucAppManager = new UCAppManager();
                        ucAppManager.Dock = DockStyle.Fill;
                        this.Controls.Add(ucAppManager);
                        isNewUc = true;
                    }
                    controlToShow = ucAppManager;
                    boxItem = this.appManagerBox;
                    break;
                //--双盘跟单
                case AppModuleEnum.AppOA:
                    if (ucDoublePlan == null)
                    {
                        ucDoublePlan = new UcDoublePlan();
                        ucDoublePlan.Dock = DockStyle.Fill;
                        this.Controls.Add(ucDoublePlan);
                        isNewUc = true;
                    }
                    controlToShow = ucDoublePlan;
                    boxItem = this.doublePlanBox;
                    break;
                // The QQ and open-data buttons have no view, so controlToShow stays null for them.
                case AppModuleEnum.AppQQTrust:
                    boxItem = this.qqSettingBox;
                    break;
                case AppModuleEnum.AppQQShortData:
                    boxItem = this.openDataBox;
                    break;
            }
            // Selects the button of the shown module. For message, apply, QQ and open data, the
            // current selection is kept instead. For example, with home selected, clicking the QQ
            // button leaves home selected and clears all the others.
            foreach (ImageBoxItem item in moduleControlController.LeftImageBoxItemCollection)
            {
                if (boxItem == item && boxItem != messageItemBox && boxItem != applyRecordBox && boxItem != qqSettingBox && boxItem != openDataBox)
                {
                    item.IsSelect = true;
                    this.currentBoxItem = item;
                }else
                {
                    if (boxItem == messageItemBox || boxItem == applyRecordBox || boxItem == qqSettingBox || boxItem == openDataBox)
                    {
                        if (item == currentBoxItem)
                        {
                            item.IsSelect = true;
                            this.currentBoxItem = item;
                            continue;
                        }
                    }
                    item.IsSelect = false;
                }
            }
            // Modules without a button (boxItem null) are views; a missing message or apply button is null too.
            if (boxItem != null && boxItem == messageItemBox)
            {
                //打开消息记录
                IM.App.ShowRoomMessageRecordForm("message");
            }
            else if (boxItem != null && boxItem == applyRecordBox)
            {
                IM.App.ShowRoomMessageRecordForm("apply");
            }
            else if (boxItem == this.qqSettingBox && homeControl != null)
            {
                // The QQ group settings open from the main module, and only once that module
                // exists.
                homeControl.ShowQQunSettingForm();
            }
            else if (boxItem == openDataBox)
            {
                // Opens the history dialog modally and disposes it when it closes. InitLastStage
                // checks IsDisposed, so it sends updates to the dialog only while the dialog is
                // open.
                this.frmData = new FormLotteryHistoryData();
                using (this.frmData)
                {
                    this.frmData.ShowDialog();
                }
            }
            else if (controlToShow != null)
            {
                // Hides every other control first, then shows the chosen one.
                HiddenUcControl(controlToShow);
                controlToShow.Show();
            }
            return isNewUc;
        }

        /// <summary>
        /// 隐藏不需要的UserControl
        /// </summary>
        /// <param name="newucControl">新的UserControl控件</param>
        private void HiddenUcControl(Control newucControl)
        {
            // Every child of the form is read as a UserControl, and each one except the given
            // control is hidden.
            foreach (UserControl item in this.Controls)
            {
                if (item != newucControl)
                {
                    item.Hide();
                }
            }
        }

        /// <summary>
        /// 绘制窗体背景图片时发生
        /// </summary>
        /// <param name="e">绘制图形的参数</param>
        protected override void OnPaintBackgroundImage(PaintEventArgs e)
        {
            base.OnPaintBackgroundImage(e);
            // The module buttons are drawn over the base background. Then the bottom line shows
            // the product, the client type and the version without PB-V-: PB-V-7 is shown as 7.
            this.moduleControlController.Draw(e);
            DrawHelper.DrawBottomVersionText(this, string.Format(@"{0} - {1} 版本号:{2}", Norlanex.JiHua.Common.JiHuaApp.Cache.ProductName, GetClientTypeName(), JiHuaApp.Cache.Version.Replace("PB-V-", "")), e);
        }
        /// <summary>
        /// 获取子类型
        /// </summary>
        /// <returns></returns>
        private static string GetClientTypeName()
        {
            // Chooses the label from the account type. With an IM superior, User is labelled as a
            // hall and an unknown type gets empty text. Without one, User is labelled as personal
            // and an unknown type shows its raw name.
            if (IMHelper.HasDlUser)
            {
                if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "User")
                {
                    return "大厅";
                }
                else if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "Download")
                {
                    return "试玩";
                }
                else if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "DzUser")
                {
                    return "代理";
                }
                return "";
            }
            if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "User")
            {
                return "个人";
            }
            else if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "Download")
            {
                return "试玩";
            }
            else if (Norlanex.JiHua.Common.JiHuaApp.Cache.UserType == "DzUser")
            {
                return "代理";
            }
            else
            {
                return Norlanex.JiHua.Common.JiHuaApp.Cache.UserType;
            }
        }
        /// <summary>
        /// 初始化控制器
        /// </summary>
        private void InitializeController()
        {
            // Buttons appear in the order they are added: main and double plan first, then plan
            // channel and shrink only for product ssc with ServiceState 1, then QQ and open data,
            // then message and apply only with an IM superior, and app manager last. Buttons that
            // are not added keep a null field.
            this.moduleControlController = new ImageBoxItemController(this);
            //--设置边距
            this.moduleControlController.Padding = new Padding(20, 30, 20, 0);
            //--设置项目间距
            this.moduleControlController.ItemSpace = 5;

            //--增加模块按钮

            AddModuleBox(AppModuleEnum.MainControl);//主控台

            AddModuleBox(AppModuleEnum.AppOA);
            if ((JiHuaApp.Cache.ProductCode == "ssc") && JiHuaApp.Cache.UserInfo.ServiceState == "1")
            {
                AddModuleBox(AppModuleEnum.PlanChannel);//信道管理
                AddModuleBox(AppModuleEnum.ShrinkControl);//缩水管理
            }
            AddModuleBox(AppModuleEnum.AppQQTrust);
            AddModuleBox(AppModuleEnum.AppQQShortData);
            if(IMHelper.HasDlUser)
            {
                AddModuleBox(AppModuleEnum.MessageBox);//消息中心
                AddModuleBox(AppModuleEnum.HallApply);//申请消息
            }
            AddModuleBox(AppModuleEnum.AppManager);//程序管理

        }
        /// <summary>
        /// 初始化历史开奖的数据
        /// </summary>
        /// <param name="stage">传入的开奖数据实体</param>
        internal void InitLastStage(PlanComputeStage stage)
        {
            //--初始化最新开奖数据
            lock (pageLock)
            {
                // LastStage is written under the static pageLock. The module refreshes that follow
                // run outside the lock.
                JiHuaApp.Cache.LastStage = stage;
            }

            // Each module that has been created refreshes from the new stage. A null module has
            // not been shown yet.
            if (homeControl != null)
            {
                homeControl.UpdateHistoryData();
            }
            if (planChannelControl != null)
            {
                this.planChannelControl.UpdatePlanResultsAfterOpen();
            }
            if (ucDoublePlan != null)
            {
                this.ucDoublePlan.UpdateHistoryData();
            }
            // The history dialog is refreshed only while it is open, because it is disposed when
            // it closes.
            if (this.frmData != null && !this.frmData.IsDisposed)
            {
                this.frmData.UpdateHistoryData();
            }
        }
        /// <summary>
        /// Gets a new button from the controller and keeps it in the field for its module. The
        /// button is then styled and appended to the left-hand collection. The module enum goes
        /// into Tag, which imagebox_Click reads back to choose the view.
        /// </summary>
        private void AddModuleBox(AppModuleEnum appModule)
        {
            Image icon = null;
            ImageBoxItem imagebox = null;
            switch (appModule)
            {
                case AppModuleEnum.MainControl:
                    icon = Resources.platform32x32;
                    this.homeBox = moduleControlController.GetLeftBoxItem();
                    imagebox = homeBox;
                    break;
                case AppModuleEnum.PlanChannel:
                    icon = Resources.number123_32x32;
                    this.planChannelBox = moduleControlController.GetLeftBoxItem();
                    imagebox = planChannelBox;
                    break;
                case AppModuleEnum.HallApply:
                    icon = Norlanex.JiHua.Common.ImageReader.BoxApplyRecordImage;
                    this.applyRecordBox = moduleControlController.GetLeftBoxItem();
                    imagebox = applyRecordBox;
                    break;
                case AppModuleEnum.PlanHallManager:
                    icon = Norlanex.JiHua.Common.ImageReader.BoxPlanHallManagerImage;
                    this.hallManagerBox = moduleControlController.GetLeftBoxItem();
                    imagebox = hallManagerBox;
                    break;
                //--消息中心
                case AppModuleEnum.MessageBox:
                    icon = Norlanex.JiHua.Common.ImageReader.BoxMessageBoxImage;
                    this.messageItemBox = moduleControlController.GetLeftBoxItem();
                    imagebox = messageItemBox;
                    break;
                case AppModuleEnum.ConsultUser:
                    icon = Norlanex.JiHua.Common.ImageReader.BoxMemberMangerImage;
                    this.memberManagerBox = moduleControlController.GetLeftBoxItem();
                    imagebox = memberManagerBox;
                    break;
                case AppModuleEnum.HallSetting:
                    icon = Norlanex.JiHua.Common.ImageReader.BoxSettingBoxImage;
                    this.settingBox = moduleControlController.GetLeftBoxItem();
                    imagebox = settingBox;
                    break;
                case AppModuleEnum.ShrinkControl:
                    icon = Resources.ballline3_32x32;
                    this.shrinkBox = moduleControlController.GetLeftBoxItem();
                    imagebox = shrinkBox;
                    break;
                //--程序管理
                case AppModuleEnum.AppManager:
                    icon = Resources.userinfo32x32;
                    this.appManagerBox = moduleControlController.GetLeftBoxItem();
                    imagebox = appManagerBox;
                    break;
                case AppModuleEnum.AppQQTrust:
                    icon = Resources.personqun32x32;
                    this.qqSettingBox = moduleControlController.GetLeftBoxItem();
                    imagebox = qqSettingBox;
                    break;
                case AppModuleEnum.AppOA:
                    icon = Resources.computer32x32;
                    this.doublePlanBox = moduleControlController.GetLeftBoxItem();
                    imagebox = doublePlanBox;
                    break;
                case AppModuleEnum.AppQQShortData:
                    icon = Resources.data32x32;
                    this.openDataBox = moduleControlController.GetLeftBoxItem();
                    imagebox = openDataBox;
                    break;
            }
            imagebox.Tag = appModule;
            imagebox.Click += new EventHandler(imagebox_Click);
            imagebox.IconSize = new Size(32, 32);
            imagebox.Icon = icon;
            imagebox.BackImageOffSet = new Size(0, 0);
            imagebox.HoverBackImage = Norlanex.JiHua.Common.ImageReader.BoxHoverImage81x77;
            imagebox.SelectBackImage = Norlanex.JiHua.Common.ImageReader.BoxSelectedImage81x77;
            imagebox.Padding = new Padding(7);
            imagebox.Size = new Size(75, 65);
            imagebox.TextColor = Color.White;
            imagebox.TextFont = DrawHelper.FontBold9;
            imagebox.Text = AppModule.GetModuleName(appModule);
            this.moduleControlController.AddLeftBoxItem(imagebox, -1);
        }
        private void imagebox_Click(object sender, EventArgs e)
        {
            // Tag holds the module that AddModuleBox stored for this button.
            ShowUcControl((AppModuleEnum)((ImageBoxItem)sender).Tag);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化跟踪系统主窗体
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // FormMain
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CaptionHeight = 100;
            this.ClientSize = new System.Drawing.Size(1025, 685);
            this.Name = "FormMain";
            this.StateBarHeight = 19;
            this.Text = "嘉华跟踪系统";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

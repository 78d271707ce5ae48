/*
 * Computes lottery plans for plan halls and writes them as text for publishing.
 * GetCanAutoPublishHalls picks the cached halls that qualify for auto publishing. ComputePlan
 * first tries to sync each plan's begin stage with the local store and the "getplanbeginstages"
 * service; if that fails it uses the hall-level begin stage instead. It turns that stage into a
 * depth within JiHuaApp.Cache.HistoryStages and calls ComputeCheckPlan once per plan.
 * ComputeCheckPlan runs the plan computer, appends lines to the two buffers and returns a begin
 * stage, which ComputePlan saves back to the refs and the store when it has changed. Begin stages
 * travel between these methods and the service as "refid-stage|refid-stage" strings.
 */
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Lottery.DataAccess;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 计划频道创建新计划的帮助类
    /// 用于计划的计算和显示
    /// </summary>
    public class PlanHallComputerHelper
    {
        /// <summary>
        /// Shared data-access instance for reading and writing the per-plan begin stages; the
        /// hall-level begin stage is saved through a new instance in
        /// UpdateHallLastbeginstagenumber.
        /// </summary>
        private static PlanChannelHallDal_C dalc = new PlanChannelHallDal_C();
        /// <summary>
        /// 获取指定计划发布策略的可以自动发布计划的大厅
        /// </summary>
        /// <param name="planPublishStrategy">计划发布策略 时间频率/新开奖号</param>
        /// <returns>可以自动发布计算的大厅列表</returns>
        public static List<PlanChannelHall> GetCanAutoPublishHalls(string planPublishStrategy)
        {
            List<PlanChannelHall> listHalls = new List<PlanChannelHall>();
            for (int i = 0; i < JiHuaApp.Cache.MyHalls.Count; i++)
            {
                PlanChannelHall hall = JiHuaApp.Cache.MyHalls[i];
                // A hall qualifies when its auto-publish is not switched off, its strategy matches
                // and at least one of its plans is checked.
                if (hall.IsOpenAutoPublish != "N" && hall.PlanPublishStrategy == planPublishStrategy)
                {
                    #region 只要有1个自动计划满足，他就add
                    bool istagAdd = false;
                    foreach (PlanChannelHallRef planRef in hall.PlanRefs)
                    {
                        if (planRef.IsCheck == "Y")//只要有一个自动计划满足，就进行加入
                        { istagAdd = true; break; }
                    }
                    if (istagAdd)
                        listHalls.Add(hall);
                    #endregion

                }
            }
            return listHalls;
        }
        /// <summary>
        /// Saves the hall's LastBeginStageNumber under the hall creator's user id; ComputePlan
        /// calls it only in auto mode, right after changing that value.
        /// </summary>
        private static void UpdateHallLastbeginstagenumber(PlanChannelHall hall) {
            new PlanChannelHallDal_C().UpdateHallLastbeginstagenumber(hall.CreateUserID, hall);
        }
        /// <summary>
        /// Splits on both '|' and '-' and reads the tokens in pairs, so "3-2024001|5-2024002"
        /// becomes {3:2024001, 5:2024002}. An empty string gives an empty dictionary. An odd token
        /// count or a repeated ref id throws, and inside getBeginStageNumber that lands in its
        /// catch.
        /// </summary>
        private static Dictionary<int, int> getClientBeginStageValues(string values) {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            string[] arrs = values.Split(new char[] { '|', '-' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arrs.Length; i += 2) {
                dict.Add(int.Parse(arrs[i]), int.Parse(arrs[i + 1]));
            }
            return dict;
        }
        /// <summary>
        /// Syncs the per-plan begin stages of one hall with the service, writes them to the store
        /// and copies them into the hall's refs. Returns true only when the store ends up holding
        /// values; any exception returns false, so ComputePlan falls back to the hall-level stage.
        /// </summary>
        private static bool getBeginStageNumber(PlanChannelHall hall, int olastStageCount) {
            try {
                Dictionary<int, int> plancfgvals = dalc.getBeginStages(hall.PlanChannelHallID, JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode);
                JObject jobj = new JObject();
                // Records whether nothing was stored locally, because the seeding below fills
                // plancfgvals and would hide that; in that case the server answer is always
                // written back.
                bool needUpdateClientvalues = plancfgvals.Count == 0;
                // Seeds every plan ref with the stage at depth olastStageCount, e.g. 30 gives
                // HistoryStages[29], and sets "isclear" only on this path. If the history is
                // shorter, an empty list is sent.
                if (plancfgvals.Count == 0 && JiHuaApp.Cache.HistoryStages.Count >= olastStageCount) {
                    jobj["isclear"] = true;
                    int beginStageNumber = JiHuaApp.Cache.HistoryStages[olastStageCount - 1].FullStageNumber;
                    foreach (PlanChannelHallRef refs in hall.PlanRefs) {
                        plancfgvals.Add(refs.RefID, beginStageNumber);
                    }
                }
                jobj["productcode"] = JiHuaApp.Cache.ProductCode;
                jobj["lotterycode"] = JiHuaApp.Cache.LotteryCode;
                jobj["planchannelhallid"] = hall.PlanChannelHallID;
                jobj["version"] = JiHuaApp.Cache.Version;
                // Builds the same "refid-stage" form that getClientBeginStageValues reads, e.g.
                // {3:2024001, 5:2024002} becomes "3-2024001|5-2024002".
                string beginStages = "";
                foreach (int refid in plancfgvals.Keys)
                {
                    if (string.IsNullOrEmpty(beginStages))
                        beginStages = refid.ToString() + "-" + plancfgvals[refid].ToString();
                    else
                        beginStages = beginStages + "|" + refid.ToString() + "-" + plancfgvals[refid].ToString();
                }
                jobj["beginstages"] = beginStages;
                // The reply is read as JSON whose "values" field uses the same format. A missing
                // field gives null, and splitting it throws into the catch.
                JiHuaHttpRequestResultEventArgs result = ClientService.Proxy.CustomService<string>("getplanbeginstages", jobj.ToString(), null, null, false);
                jobj = Norlanex.Suit.Utilities.Helpers.JsonHelper.GetJObject(result.KeyValues[ClientService.ServiceWire.ResultKey]);
                beginStages = Norlanex.Suit.Utilities.Helpers.JsonHelper.GetValue<string>(jobj, "values", null);
                Dictionary<int, int> servervalues = getClientBeginStageValues(beginStages);
                if (needUpdateBeginStage(plancfgvals, servervalues) || needUpdateClientvalues) {
                   dalc.UpdateBeginStages(hall.PlanChannelHallID.ToString(), JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode, servervalues);
                }
                // Reads the store again so the refs receive what is actually saved, whether or not
                // the server values were written.
                plancfgvals = dalc.getBeginStages(hall.PlanChannelHallID, JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode);
                if (plancfgvals.Count == 0)
                    return false;
                updateRefBeginStages(hall, plancfgvals);
                return true;
            } catch { return false; }
        }
        /// <summary>
        /// Decides whether the server values should replace the local ones. Returns false when the
        /// server list is empty or the counts differ. It then walks the client keys in order: false
        /// at the first key the server lacks, true at the first differing value. E.g. client
        /// {1:100, 2:200} with server {1:100, 2:201} gives true; with server {1:100, 3:200} it
        /// gives false.
        /// </summary>
        private static bool needUpdateBeginStage(Dictionary<int,int> clientValues,Dictionary<int,int> serviceValues) {
            if (serviceValues.Count == 0)
                return false;
            if (clientValues.Count != serviceValues.Count)
                return false;
            foreach (int key in clientValues.Keys) {
                if (!serviceValues.ContainsKey(key))
                    return false;
                if (clientValues[key] != serviceValues[key])
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Writes matching values into each ref's LastBeginStageNumber as strings; refs without an
        /// entry keep their value, and keys with no ref are ignored.
        /// </summary>
        private static void updateRefBeginStages(PlanChannelHall hall, Dictionary<int, int> clientvals) {
            foreach (PlanChannelHallRef refs in hall.PlanRefs) {
                foreach (int refid in clientvals.Keys) {
                    if (refid == refs.RefID) {
                        refs.LastBeginStageNumber = clientvals[refid].ToString();
                        break;
                    }
                }
            }
        }
        /// <summary>
        ///  计算计划
        /// </summary>
        /// <param name="hall">要计算的大厅</param>
        /// <param name="needComputes">要计算的计划列表</param>
        /// <param name="sbFullPlan">转换成要发布的计划内容的buffer</param>
        /// <param name="sbJustOnlyResult">计划的结果 QQ群计划发布时</param>
        /// <param name="isAuto">是否是自动计算计划</param>
        /// <param name="isHistoryDataRemove">是否是计算历史数据的计划</param>
        /// <param name="lastStageCount">最后几期计划开始计算</param>
        /// <returns>计划计算结果列表</returns>
       public static List<PlanComputeResult> ComputePlan(PlanChannelHall hall, List<PlanChannelHallRef> needComputes, StringBuilder sbFullPlan, StringBuilder sbJustOnlyResult, int lastStageCount, bool isAuto = false, bool isHistoryDataRemove = false)
        {
            List<PlanComputeResult> resultList = new List<PlanComputeResult>();

            // Per-plan begin stages are used only outside history mode and after a successful
            // sync; the && short-circuits, so history mode never calls the service.
            bool hasUpdateCfgVals = !isHistoryDataRemove && getBeginStageNumber(hall, lastStageCount);
            // Fallback: one depth for all plans, taken from the hall-level begin stage.
            if (!hasUpdateCfgVals) {
                int lastStageCountfirst = lastStageCount;
                if (hall.LastBeginStageNumber != null) {
                    // The depth becomes the 1-based position of the stored stage in HistoryStages,
                    // or stays unchanged when that stage is not found.
                    lastStageCount = getlastStageCount(hall.LastBeginStageNumber,lastStageCount);
                } else if (JiHuaApp.Cache.HistoryStages.Count >= lastStageCount) {
                    if (isAuto) {
                        hall.LastBeginStageNumber = JiHuaApp.Cache.HistoryStages[lastStageCount - 1].FullStageNumber.ToString();
                        UpdateHallLastbeginstagenumber(hall);
                    }
                }
                // Limits drift in auto mode. When the stored stage now lies more than 500 deep and
                // deeper than requested, the hall stage is reset to the requested depth. E.g.
                // requested 300, stored stage found at index 699 gives 700, so the hall is reset
                // and 300 is used.
                if (isAuto && lastStageCount > 500 && lastStageCount > lastStageCountfirst) {
                    if (JiHuaApp.Cache.HistoryStages.Count >= lastStageCountfirst) {
                        hall.LastBeginStageNumber = JiHuaApp.Cache.HistoryStages[lastStageCountfirst - 1].FullStageNumber.ToString();
                        UpdateHallLastbeginstagenumber(hall);
                    }
                    lastStageCount = lastStageCountfirst;
                }
            }
            // A null buffer is replaced only locally so ComputeCheckPlan can append to it; the
            // caller never sees this text.
            if (sbJustOnlyResult == null)
                sbJustOnlyResult = new StringBuilder();
            // 1-based position within needComputes; ComputeCheckPlan puts a separator before every
            // plan except the first.
            int icount = 0;

            Dictionary<int, int> valuesdict = new Dictionary<int, int>();
            bool needUpdateCfgVals = false;

            foreach (PlanChannelHallRef item in needComputes)
            {
                icount++;
                // After a successful sync each plan gets its own depth from its
                // LastBeginStageNumber; otherwise all plans share lastStageCount.
                int resultBeginStageNumber = ComputeCheckPlan(hall, resultList, sbFullPlan, sbJustOnlyResult, icount, item, hasUpdateCfgVals?getlastStageCount(item.LastBeginStageNumber,lastStageCount):lastStageCount, isHistoryDataRemove);
                // Dictionary.Add throws if needComputes holds the same RefID twice.
                valuesdict.Add(item.RefID, resultBeginStageNumber);
                if (!needUpdateCfgVals) {
                    // If any plan's returned begin stage differs from its stored string, all begin
                    // stages are saved after the loop.
                    if (hasUpdateCfgVals && resultBeginStageNumber.ToString() != item.LastBeginStageNumber) {
                        needUpdateCfgVals = true;
                    }
                }
            }

            // Saves one value for every hall ref: computed values for refs in needComputes and
            // stored strings parsed for the rest, so the store keeps a complete set.
            if (needUpdateCfgVals) {
                Dictionary<int, int> vals = new Dictionary<int, int>();
                foreach (PlanChannelHallRef refs in hall.PlanRefs) {
                    if (valuesdict.ContainsKey(refs.RefID)) {
                        vals.Add(refs.RefID, valuesdict[refs.RefID]);
                    } else {
                        vals.Add(refs.RefID, int.Parse(refs.LastBeginStageNumber));
                    }
                }
                updateRefBeginStages(hall, vals);
                dalc.UpdateBeginStages(hall.PlanChannelHallID.ToString(), JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.LotteryCode, vals);
            }
            return resultList;

        }
        /// <summary>
        /// Linear search that compares stage numbers as strings and returns i + 1, so a match at
        /// index 9 gives 10. A null or unknown stage returns the fallback count.
        /// </summary>
        private static int getlastStageCount(string lastBeginStageNumber,int lastStageCount) {
            int count = JiHuaApp.Cache.HistoryStages.Count;
            for (int i = 0; i < count; i++) {
                if (JiHuaApp.Cache.HistoryStages[i].FullStageNumber.ToString() == lastBeginStageNumber) {
                    return i + 1;
                }
            }
            return lastStageCount;
        }
        /// <summary>
        /// 计算一个gouhall中的一个计划
        /// </summary>
        /// <param name="hall">Hall.</param>
        /// <param name="resultList">计划结果列表.</param>
        /// <param name="sbFullPlan">计划内容index.</param>
        /// <param name="sbJustPlanResult">仅计算的结果，不包含开奖号.</param>
        /// <param name="icount">counter.</param>
        /// <param name="hallRef">每一个计划对象.</param>
        /// <param name="lastStageCount">开始计算的计数.</param>
        /// <param name="isHistoryDataRemove">是否是计算历史数据的计划.</param>
       private static int ComputeCheckPlan(PlanChannelHall hall, List<PlanComputeResult> resultList, StringBuilder sbFullPlan, StringBuilder sbJustPlanResult, int icount, PlanChannelHallRef hallRef, int lastStageCount, bool isHistoryDataRemove = false)
        {
            // For this placeholder expression, ComputeFormulaHelper runs first. Its
            // ComputeCompleted handler unsubscribes itself, stores the generated expression and
            // ends the wait loop below.
            if (hallRef.Expression == "开发中...")
            {
                bool tagCompute = true;
                ComputeFormulaHelper compute = new ComputeFormulaHelper();
                System.EventHandler handler = null;
                handler = new System.EventHandler(delegate(object sender, EventArgs e)
                    {
                        compute.ComputeCompleted -= handler;
                        tagCompute = false;
                        hallRef.Expression = compute.Expression;
                    });
                compute.ComputeCompleted += handler;
                compute.Compute(hallRef,null,lastStageCount);
                // Keeps the UI thread processing messages every 100 ms while waiting for the
                // completion event.
                while (tagCompute)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            //获取计划计算参数
            PlanComputeArgs args = CreatePlanComputeArgs(hallRef);

            //创建计划计算帮助类
            BasePlanComputer computer = PlanComputerHelper.CreateComputer(args);

            //进行计划计算
            PlanComputeResult result = computer.Compute(hallRef.Expression, lastStageCount);

            string openingStageNumber = result.OpeningStageNumber;

            result.PlanName = hallRef.PlanChannelName;

            PlanResultCollection keptItems = new PlanResultCollection();
            if (icount > 1)
            {
                sbFullPlan.Append("");
                sbFullPlan.Append(hall.PlanSeparator);
                sbJustPlanResult.Append("");
                sbJustPlanResult.Append(hall.PlanSeparator);
                sbJustPlanResult.Append("\n");
            }
            int istart = 0;
            // Shows only the last OnceDisplayNumber items when there are more than
            // OnceDisplayNumber + 1. With 10 and 12 items, istart is 2 and items 2–11 are shown;
            // with 11 items, all are shown.
            if (result.Items.Count > hall.OnceDisplayNumber + 1)
            {
                istart = result.Items.Count - hall.OnceDisplayNumber;
            }

            bool isadd = (icount > 1);
            for (int j = istart; j < result.Items.Count; j++)
            {
                //每一个计划中的每一组结果
                if (isadd && hallRef.PlanComputeType != "实时统计")
                    sbFullPlan.Append("");
                isadd = true;
                PlanResultItem resultItem = result.Items[j];

                // For compute types other than "实时统计", every shown item is kept and written.
                // "实时统计" keeps only unopened items and writes no item lines.
                if (hallRef.PlanComputeType != "实时统计")
                {
                    keptItems.Add(result.Items[j]);
                    //1:把计划号，计划名，开奖偷偷，匹配偷偷，匹配期数 加到计划内容中
                    sbFullPlan.Append(string.Format("{0}-{1}", resultItem.BeginStageNumber, resultItem.EndStageNumber));
                    //match  code
                    sbFullPlan.Append(hallRef.PlanChannelName);
                    string matchdisplayresult = "";
                    // Opened items show match stage, data, serial and result: √ for true, × for
                    // false, X when there is no result. Unopened items show the opening stage and
                    // are also written to the result-only buffer.
                    if (resultItem.IsOpened)
                    {
                        matchdisplayresult = string.Format(" 匹配:{0} 数据:{1} 序列:{2} 结果:{3}", resultItem.MatchStageNumber, resultItem.MatchStageData, resultItem.MatchSerialNumber, !resultItem.Result.HasValue ? "X" : (resultItem.Result.Value ? "√" : "×"));
                    }
                    else
                    {
                        matchdisplayresult = string.Format(" 开奖:{0}", openingStageNumber, resultItem.MatchSerialNumber);
                        sbJustPlanResult.Append(string.Format("{0}-{1}", resultItem.BeginStageNumber, resultItem.EndStageNumber));
                        //match  code
                        sbJustPlanResult.Append(hallRef.PlanChannelName);
                        sbJustPlanResult.Append(matchdisplayresult);
                        sbJustPlanResult.Append("\n").Append(!isHistoryDataRemove && !CommonHelper.CanShowRoomPlan() && j > result.Items.Count - 4 ? "试用版禁止查看" : resultItem.DisplayValue).Append("\n");
                    }
                    sbFullPlan.Append(matchdisplayresult);
                    sbFullPlan.Append("\n").Append(!isHistoryDataRemove && !CommonHelper.CanShowRoomPlan() && j > result.Items.Count - 4 ? "试用版禁止查看" : resultItem.DisplayValue).Append("\n");
                    //试用版的计划
                    if (!isHistoryDataRemove && !CommonHelper.CanShowRoomPlan() && j > result.Items.Count - 4)
                        resultItem.DisplayValue = "试用版禁止查看";
                }

                if (!resultItem.IsOpened)
                {
                    if (hallRef.PlanComputeType == "实时统计")
                        keptItems.Add(result.Items[j]);


                    // For unopened items with ShowNoteResult "1", the note codes are listed, or a
                    // trial notice is shown instead.
                    if (hallRef.ShowNoteResult == "1")
                    {
                        resultItem.AttachData = "";
                        List<string> touzhuList = result.TouZhuResultList == null ? new List<string>() : result.TouZhuResultList;
                        int count = touzhuList.Count;
                        sbFullPlan.Append("\n");
                        sbFullPlan.Append(hallRef.PlanChannelName);
                        sbJustPlanResult.Append("\n");
                        sbJustPlanResult.Append(hallRef.PlanChannelName);
                        // The list is cut to NoteCount only when it is longer and NoteCount is
                        // positive, and only then is the heading line added.
                        if (touzhuList.Count > hallRef.NoteCount && hallRef.NoteCount > 0)
                        {
                            count = hallRef.NoteCount;
                            sbFullPlan.Append("\n" + "下" + "期方案号:");
                            sbJustPlanResult.Append("\n" + "下" + "期方案号:");
                        }
                        sbFullPlan.Append("\n\n");
                        sbJustPlanResult.Append("\n");
                        if (!CommonHelper.CanShowRoomPlan() && !isHistoryDataRemove)
                        {
                            sbFullPlan.Append("\n试用版禁止访问\n");
                            sbJustPlanResult.Append("\n试用版禁止访问\n");
                            resultItem.AttachData = "试用版只允许查询前三期的计划，更多计划请加载数据包查询";
                        }
                        else
                        {
                            StringBuilder attachBuffer = new StringBuilder();
                            int codesPerLine = 10;
                            // This sets how many note codes go on one line. Every codesPerLine codes
                            // start a new line in the plan text and a ';' group in AttachData,
                            // with 10 as the default.
                            switch (args.PlanPlayType)
                            {
                                case "时时彩":
                                    codesPerLine = 20;
                                    break;
                                case "三分彩":
                                    codesPerLine = 15;
                                    break;
                                case "百分彩":
                                    codesPerLine = 12;
                                    break;
                                case "五分彩":
                                    codesPerLine = 10;
                                    break;
                                default:
                                    break;
                            }
                            // Codes are joined with "-" in the plan text and with spaces in
                            // AttachData. Every codesPerLine codes start a new line or a ';'
                            // group; 25 codes for 时时彩 break before index 20.
                            for (int ik = 0; ik < count; ik++)
                            {
                                string codes = touzhuList[ik];
                                if (ik != 0 && ik % codesPerLine == 0) { sbFullPlan.Append("\n"); attachBuffer.Append(";"); }

                                sbFullPlan.Append(codes);
                                sbFullPlan.Append("-");
                                attachBuffer.Append(codes);
                                attachBuffer.Append(" ");
                            }
                            resultItem.AttachData = attachBuffer.ToString();
                        }
                    }
                }
            }
            // Replaces Items with the kept ones, so callers see only those.
            result.Items = keptItems;
            resultList.Add(result);
            // With no item kept the plan's stored begin stage stays.
            if (result.Items.Count == 0)
            {
                int stored;
                return int.TryParse(hallRef.LastBeginStageNumber, out stored) ? stored : 0;
            }
            // Picks the begin stage for the next run. When the kept items span more than about 100
            // stages plus one range, it takes the item starting roughly 100 stages before the end.
            // E.g. StageRangeCount 3 and 50 items: 150 > 103, so index 50 - 33 = 17. A
            // StageRangeCount of 0 fails the test, so the division is not reached.
            if (args.StageRangeCount * result.Items.Count > 100 + args.StageRangeCount)
                return result.Items[(result.Items.Count - 100 / args.StageRangeCount)].BeginFullStageNumber;
            // Otherwise the earliest kept item gives the begin stage.
            return result.Items[0].BeginFullStageNumber;
        }

        /// <summary>
        /// 创建立一个计划的计算参数对象
        /// </summary>
        /// <param name="hallRef">计划</param>
        /// <returns>PlanComputeArgs.</returns>
        private static PlanComputeArgs CreatePlanComputeArgs(PlanChannelHallRef hallRef)
        {
            // Copies the ref's settings into the compute arguments, turns IsShaMa "1" into true
            // and hands over the cached history stage list.
            PlanComputeArgs args = new PlanComputeArgs(JiHuaApp.Cache.LotteryCode);
            args.ResultNumberCount = hallRef.ResultNumberCount;
            args.StageRangeCount = hallRef.StageRangeCount;
            args.PlanPlayType = hallRef.PlanPlayType;
            args.PlanComputeType = hallRef.PlanComputeType;
            args.PlanComputePosition = hallRef.PlanComputePosition;
            args.NoteCount = hallRef.NoteCount;
            args.ComputeStageList = JiHuaApp.Cache.HistoryStages;
            args.IsShaMa = hallRef.IsShaMa == "1";
            return args;
        }
    }
}

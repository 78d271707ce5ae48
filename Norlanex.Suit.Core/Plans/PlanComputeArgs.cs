using System.Collections.Generic;
using Norlanex.Lottery.Entity;

namespace Norlanex.Suit.Core.Plans
{
    /// <summary>
    /// 计划计算参数：what a plan computer needs to compute one plan.
    /// </summary>
    public class PlanComputeArgs
    {
        public PlanComputeArgs()
        {
            ResultNumberCount = 1;
            StageRangeCount = 1;
        }

        public PlanComputeArgs(string lotteryCode)
            : this()
        {
            LotteryCode = lotteryCode;
        }

        /// <summary>彩种代码（LotteryInfo.ShortNameCode）</summary>
        public string LotteryCode { get; set; }

        /// <summary>
        /// 玩法，e.g. "5-5", "2-8", "1-10"; PK10 may rewrite it to "定位不重复".
        /// </summary>
        public string PlanPlayType { get; set; }

        /// <summary>
        /// 玩法数：the leading number of PlanPlayType ("2-8" gives 2, "3码" gives 3); 1 when it has none.
        /// </summary>
        public int PlanPlayTypeInt
        {
            get
            {
                var text = PlanPlayType ?? "";
                int i = 0;
                while (i < text.Length && char.IsDigit(text[i])) i++;
                int value;
                if (i > 0 && int.TryParse(text.Substring(0, i), out value) && value > 0)
                {
                    return value;
                }
                return 1;
            }
        }

        /// <summary>计算方式（定位形态、大小、龙虎 ...）</summary>
        public string PlanComputeType { get; set; }

        /// <summary>计算位置（第一名、万、冠亚和值 ...）</summary>
        public string PlanComputePosition { get; set; }

        /// <summary>每期预测的号码个数</summary>
        public int ResultNumberCount { get; set; }

        /// <summary>一个计划跨越的期数（N期计划）</summary>
        public int StageRangeCount { get; set; }

        /// <summary>注数：how many bet lines the caller shows (0 = all)</summary>
        public int NoteCount { get; set; }

        /// <summary>开奖历史，newest first (as JiHuaApp.Cache.HistoryStages)</summary>
        public List<PlanComputeStage> ComputeStageList { get; set; }

        /// <summary>杀码：the predicted values are the ones expected NOT to be drawn</summary>
        public bool IsShaMa { get; set; }

        /// <summary>
        /// 全部可选值：when set, a formula value picks one of these (by its remainder) and is used as it is;
        /// null means the game's own ball range.
        /// </summary>
        public List<int> AllPossibleValues { get; set; }
    }
}

/*
 * Adapts the base plan computer to a draw of eight distinct numbers between 1 and 20. It supplies
 * the ball range, the stage count used to format stage numbers, and eight constant variables that
 * read each open position. It also defines per-compute-type display and match rules. Predicted
 * values are shifted from zero-based to one-based unless the compute args carry an explicit list
 * of possible values. The "大小单双走势" and "龙虎走势" types are matched against the leading open numbers
 * of a stage, and every other type defers to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Core.Variables;
using Norlanex.Suit.Utilities.Entities;
namespace Norlanex.Suit.Core.Plans
{
    public class KlsfPlanComputer : BasePlanComputer
    {
        public KlsfPlanComputer(string lotteryCode, DynamicItemList dataSource, string planPlayType, string planComputeType, string planComputePosition, int resultNumberCount, int stageRangeCount)
            : base(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount)
        {
            // 84 is only a fallback: StageNumberComputeCount returns it just while the shared
            // OneDayStageCount is not positive.
            this.defaultStageNumberComputeCount = 84;
        }

        public KlsfPlanComputer(PlanComputeArgs args)
            : base(args)
        {
            this.defaultStageNumberComputeCount = 84;
        }

        /// <summary>
        /// Per-instance fallback stage count; both constructors set it to 84, and the
        /// StageNumberComputeCount setter overwrites it.
        /// </summary>
        private int defaultStageNumberComputeCount;

        #region 基类属性集合

        /// <summary>
        /// 计划期试算过程中是否允许号码重复
        /// </summary>
        public override bool IsOpenValueCanRepeat
        {
            get { return false; }
        }

        /// <summary>
        /// 最大单位数值
        /// </summary>
        public override Int32 PossibleBallValueCount
        {
            get { return 20; }
        }
        /// <summary>
        /// 计划试算方案内容依赖的开奖信息数据大小
        /// </summary>
        public override Int32 StageNumberComputeCount
        {
            get
            {
                // The static OneDayStageCount wins over the instance value, so assigning
                // StageNumberComputeCount has no visible effect while OneDayStageCount is above
                // zero.
                if (BasePlanComputer.OneDayStageCount > 0)
                    return BasePlanComputer.OneDayStageCount;
                return this.defaultStageNumberComputeCount;
            }
            set
            {
                this.defaultStageNumberComputeCount = value;
            }
        }

        public override Int32 MinBallValue
        {
            get { return 1; }
        }
        public override int LotteryOpenNumberCount
        {
            get { return 8; }
        }
        /// <summary>
        /// Formats a stage number to at least two digits, for example 7 becomes "07" and 12 stays
        /// "12".
        /// </summary>
        protected override string OnHandleStageNumber(int number)
        {
            string stageNumber = number.ToString();
            // Zero stands for the last stage of the cycle, so with the default count of 84 it
            // becomes "84".
            if (stageNumber == "0")
                return this.StageNumberComputeCount.ToString();
            if (stageNumber.Length == 1)
                return "0" + stageNumber;
            return stageNumber;
        }

        #endregion


        #region 下一组定位值
        public override List<IntComputeVariable> ConstNumberVariables
        {
            get
            {
                // Built lazily on first access into the inherited constNumberVariables field and
                // reused afterwards.
                if (this.constNumberVariables == null)
                {
                    this.constNumberVariables = new List<IntComputeVariable>();
                    // The third argument is the zero-based open position (0 to 7, one per
                    // LotteryOpenNumberCount), while the display name counts from 1.
                    this.constNumberVariables.Add(new IntComputeVariable("1开奖结果", "开", 0));
                    this.constNumberVariables.Add(new IntComputeVariable("2开奖结果", "开", 1));
                    this.constNumberVariables.Add(new IntComputeVariable("3开奖结果", "开", 2));
                    this.constNumberVariables.Add(new IntComputeVariable("4开奖结果", "开", 3));
                    this.constNumberVariables.Add(new IntComputeVariable("5开奖结果", "开", 4));
                    this.constNumberVariables.Add(new IntComputeVariable("6开奖结果", "开", 5));
                    this.constNumberVariables.Add(new IntComputeVariable("7开奖结果", "开", 6));
                    this.constNumberVariables.Add(new IntComputeVariable("8开奖结果", "开", 7));
                }
                return this.constNumberVariables;
            }
        }
        #endregion

        #region 方法集合

        protected override void OnProcessPredictiveValueList(List<int> predictiveValue)
        {
            // With an explicit list of possible values the predictions are left as given;
            // otherwise each one is raised by one, so a raw 0 becomes 1 and 19 becomes 20.
            if (this.ComputeArgs.AllPossibleValues != null)
                return;
            for (int i = 0; i < predictiveValue.Count; i++)
            {
                predictiveValue[i] = predictiveValue[i] + 1;
            }
        }

        /// <summary>
        /// 下一期试算开奖结果值与最新一期开奖号比较是否一致
        /// </summary>
        /// <param name="predictiveValue"></param>
        /// <param name="stage"></param>
        /// <returns>True为匹配，否则为False</returns>
        public override bool? MatchPredictiveValue(List<int> predictiveValue, PlanComputeStage stage) {
            if (this.ComputeArgs.PlanComputeType == "大小单双走势" || this.ComputeArgs.PlanComputeType == "龙虎走势")
            {
                List<int> stageOpenNumber = stage.StageOpenValueList;
                // Copies the first PlanPlayTypeInt open numbers of the stage, which must hold at
                // least that many; the dragon-tiger match reads two of them.
                int[] sources=new int[this.ComputeArgs.PlanPlayTypeInt];
                for (int i = 0; i < this.ComputeArgs.PlanPlayTypeInt; i++)
                {
                    sources[i] = stageOpenNumber[i];
                }
                return this.OnMatchPredictiveValue(predictiveValue,sources);
            }  
            else
                return base.MatchPredictiveValue(predictiveValue, stage);
        } 
        /// <summary>
        /// 计算下一期试算开奖结果值显示的名称
        /// </summary>
        /// <param name="predictiveValue">下一期试算开奖结果</param>
        /// <returns>下一期试算开奖结果值显示的名称</returns>
        public override string OnComputeDisplayText(List<int> predictiveValue)
        {
            List<String> result;
            switch (this.ComputeArgs.PlanComputeType)
            {
                case "方位走势":
                    // Each case pairs a value-to-label rule with a type key passed to
                    // OnEachComputeDisplayText.
                    return this.OnEachComputeDisplayText(predictiveValue, BasePlanComputer.datas012Predicate, "5方位走势");
                case "奇偶走势":
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return (value % 2 != 0) ? "单" : "双"; }, "0奇偶走势");
                case "大小走势":
                    // Values up to 10 show "小" and 11 to 20 show "大", the same split OnMatchDaXiao
                    // uses.
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return (value < 11) ? "小" : "大"; }, "1大小走势");
                case "龙虎走势":
                    // An even prediction shows "龙", which OnMatchLongHu reads as expecting the
                    // first open number to exceed the second.
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return (value % 2 == 0) ? "龙" : "虎"; }, "2龙虎走势");
                case "顶玛和值走势":
                    result = this.OnComputeDingMaTouZhuResultDaDi(predictiveValue);
                    // Unlike the other cases, this type's labels come from
                    // OnComputeDingMaTouZhuResultDaDi and are joined with "^".
                    return string.Join("^", result.ToArray());
                case "大小单双走势":
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return this.GetDaXiaoDanShuangValue(value); }, "6大小单双走势");
                case "大小单双走势和数":
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return this.CheckIsHeShu(value) ? "合" : "数"; }, "7大小单双走势和数");
                default:
                    return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value.ToString(); }, "4开奖走势");
            }
        }
        /// <summary>
        /// 匹配大小是否一致
        /// </summary>
        /// <param name="predictiveValue"></param>
        /// <returns></returns>
        public override bool? OnMatchDaXiao(List<int> predictiveValue, params Int32[] sources)
        {
            // Only index 0 is compared, with 11 as the split: source 11 with prediction 15
            // matches, while source 10 with prediction 11 does not.
            return ((sources[0] >= 11 && predictiveValue[0] >= 11) || (sources[0] <= 10 && predictiveValue[0] <= 10));
        }
        /// <summary>
        /// 匹配龙虎是否一致
        /// </summary>
        /// <param name="predictiveValue"></param>
        /// <returns></returns>
        protected override bool OnMatchLongHu(List<int> predictiveValue, int[] sources)
        {
            // A prediction of 4 (even) with sources 12 and 5 matches; equal first and second
            // sources never match, because neither comparison holds.
            return ((predictiveValue[0] % 2 == 0 && sources[0] > sources[1]) || (predictiveValue[0] % 2 == 1 && sources[0] < sources[1]));
        }
        /// <summary>
        /// 计算当前试算方案的匹配结果
        /// </summary>
        /// <param name="predictiveValue"></param>
        /// <param name="stage"></param>
        /// <returns></returns>
        protected override List<string> ComputeDingMaTouZhuResult(List<int> predictiveValue, PlanComputeStage stage)
        {
            // Returns an empty list for every input; the stage argument is not read.
            return new List<string>();
        }
        /// <summary>
        /// 根据开奖结果号码在球号数组中的位置得到对应位置的名称
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>位置名称</returns>
        public override string GetPositionNameByIndex(int position)
        {
            // Positions are zero-based; any value outside 0 to 7 yields "无位".
            if (position == 0) return "一位";
            if (position == 1) return "二位";
            if (position == 2) return "三位";
            if (position == 3) return "四位";
            if (position == 4) return "五位";
            if (position == 5) return "六位";
            if (position == 6) return "七位";
            if (position == 7) return "八位";
            return "无位";
        }
        #endregion
    }
}

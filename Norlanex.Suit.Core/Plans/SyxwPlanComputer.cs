/*
 * Supplies the rules for an eleven-ball draw in which balls run from 1 to 11 and never repeat,
 * filling in the hooks of BasePlanComputer. It sets the stage count used for stage numbering,
 * shifts zero-based predictions into ball values, and matches predictions against each stage's
 * open values. It also turns predicted values into display labels and names the five positions.
 * The stage count defaults to 78 and is replaced by OneDayStageCount whenever that is positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlanex.Suit.Core.Variables.Plan;
using Norlanex.Suit.Core.Variables;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Lottery.Entity;

namespace Norlanex.Suit.Core.Plans
{
    public class SyxwPlanComputer : BasePlanComputer
    {
        /// <summary>
        /// Both constructors set the default stage count to 78 after the base constructor has run.
        /// </summary>
        public SyxwPlanComputer(string lotteryCode, DynamicItemList dataSource, string planPlayType, string planComputeType, string planComputePosition, int resultNumberCount, int stageRangeCount)
            : base(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount) { this.defaultStageNumberComputeCount = 78; }
        
        public SyxwPlanComputer(PlanComputeArgs args)
            : base(args) { this.defaultStageNumberComputeCount = 78; }

        public override bool IsOpenValueCanRepeat { get { return false; } }

        public override int MinBallValue
        {
            get { return 1; }
        }

        public override int PossibleBallValueCount
        {
            get { return 11; }
        }

        private int defaultStageNumberComputeCount;

        /// <summary>
        /// The getter returns OneDayStageCount when it is positive, for example 84, and the field
        /// only otherwise. The setter writes the field, so a set value has no effect while
        /// OneDayStageCount is positive.
        /// </summary>
        public override int StageNumberComputeCount
        {
            get
            {
                if (OneDayStageCount > 0) return OneDayStageCount;
                return this.defaultStageNumberComputeCount;
            }
            set
            {
                this.defaultStageNumberComputeCount = value;
            }
        }

        /// <summary>
        /// Pads single digits, so 5 becomes "05". Number 78 is replaced by the current stage count,
        /// so with OneDayStageCount 84 it gives "84".
        /// </summary>
        protected override string OnHandleStageNumber(int number)
        {
            string stageNumber = number.ToString();
            if (stageNumber == "78") { return this.StageNumberComputeCount.ToString(); }
            if (stageNumber.Length == 1) { return "0" + stageNumber; }
            return stageNumber;
        }

        /// <summary>
        /// Built on first read and cached, so later reads return the same five variables with
        /// indices 0 to 4.
        /// </summary>
        public override List<IntComputeVariable> ConstNumberVariables
        {
            get
            {
                if (constNumberVariables == null)
                {
                    constNumberVariables = new List<IntComputeVariable>();

                    constNumberVariables.Add(new IntComputeVariable("F0", "首位数", 0));
                    constNumberVariables.Add(new IntComputeVariable("F1", "第二位数", 1));
                    constNumberVariables.Add(new IntComputeVariable("F2", "第三位数", 2));
                    constNumberVariables.Add(new IntComputeVariable("F3", "第四位数", 3));
                    constNumberVariables.Add(new IntComputeVariable("F4", "未位数", 4));
                }
                return constNumberVariables;
            }
        }

        /// <summary>
        /// Adds 1 to each value in place, so [0,4,10] becomes [1,5,11], matching a minimum ball of
        /// 1. This is skipped when AllPossibleValues is set.
        /// </summary>
        protected override void OnProcessPredictiveValueList(List<int> predictiveValue)
        {
            if (ComputeArgs.AllPossibleValues != null) return;
            for (var i = 0; i < predictiveValue.Count; i++) predictiveValue[i] = predictiveValue[i] + 1;
        }

        /// <summary>
        /// For compute types "01" and "02", the first PlanPlayTypeInt open values are copied as
        /// sources. With a value of 3, open values [4,9,2,7,1] give [4,9,2]. The stage must have at
        /// least that many open values.
        /// </summary>
        public override bool? MatchPredictiveValue(List<int> predictiveValue, PlanComputeStage stage)
        {
            if (this.ComputeArgs.PlanComputeType == "01" || this.ComputeArgs.PlanComputeType == "02")
            {
                var openValue = stage.StageOpenValueList;
                var sources = new int[ComputeArgs.PlanPlayTypeInt];
                for (var i = 0; i < ComputeArgs.PlanPlayTypeInt; i++) sources[i] = openValue[i];
                return this.OnMatchPredictiveValue(predictiveValue, sources);
            }
            return base.MatchPredictiveValue(predictiveValue, stage);
        }

        public override string OnComputeDisplayText(List<int> predictiveValue)
        {
            List<string> result;
            switch (ComputeArgs.PlanComputeType)
            {
                // Shows the index of the first datas012 group that contains the value, and the
                // fallback label when no group does.
                case "0102-012":
                    return OnEachComputeDisplayText(predictiveValue, (value) =>
                    {
                        for (var i = 0; i < datas012.Count; i++) if (datas012[i].Contains(value)) return i.ToString();
                        return "未知";
                    }, "");
                case "0102-JiOu":
                    return OnEachComputeDisplayText(predictiveValue, (value) =>
                    {
                        // The odd/even and single/double cases both test parity but use different
                        // label pairs.
                        return value % 2 == 1 ? "奇" : "偶";
                    }, "");
                case "0102-DaXiao":
                    return OnEachComputeDisplayText(predictiveValue, (value) =>
                    {
                        // Values of 6 and above get the first label, so 6 through 11 are one group
                        // and 1 through 5 the other.
                        return value >= 6 ? "大" : "小";
                    }, "");
                case "0102-DanShuang":
                    return OnEachComputeDisplayText(predictiveValue, (value) =>
                    {
                        return value % 2 == 0 ? "双" : "单";
                    }, "");
                case "0102-DingMaTouZhuResult":
                    result = OnComputeDingMaTouZhuResultDaDi(predictiveValue);
                    return string.Join(",", result.ToArray());
                case "0102-DaXiaoDanShuang":
                    return OnEachComputeDisplayText(predictiveValue, (value) => GetDaXiaoDanShuangValue(value), "");
                case "0102-HeShu":
                    return OnEachComputeDisplayText(predictiveValue, (value) => { return this.CheckIsHeShu(value) ? "和数" : "非和数"; }, "");
                default: return OnEachComputeDisplayText(predictiveValue, (value) => { return value.ToString(); }, "");
            }
        }

        /// <summary>
        /// A drawn 11 returns null, so it counts as neither a hit nor a miss. Otherwise both values
        /// must be at least 6, or both at most 5. A source of 7 with a prediction of 9 matches, and
        /// a source of 3 with a prediction of 6 does not.
        /// </summary>
        public override bool? OnMatchDaXiao(List<int> predictiveValue, params int[] sources)
        {
            if (sources[0] == 11) return null;
            return (sources[0] >= 6 && predictiveValue[0] >= 6) || (sources[0] <= 5 && !(predictiveValue[0] > 5));
        }

        /// <summary>
        /// An even prediction matches when the first source is greater, and an odd one when it is
        /// smaller. Equal sources never match.
        /// </summary>
        protected override bool OnMatchLongHu(List<int> predictiveValue, int[] sources)
        {
            return (predictiveValue[0] % 2 == 0 && sources[0] > sources[1]) || (predictiveValue[0] % 2 == 1 && sources[0] < sources[1]);
        }
        
        protected override List<string> ComputeDingMaTouZhuResult(List<int> predictiveValue, PlanComputeStage stage)
        {
            return new List<string>();
        }

        /// <summary>
        /// Indices outside 0 to 4 get an empty string.
        /// </summary>
        public override string GetPositionNameByIndex(int position)
        {
            if (position == 0) return "万";
            if (position == 1) return "千";
            if (position == 2) return "百";
            if (position == 3) return "十";
            if (position == 4) return "个";
            return string.Empty;
        }
    }
}

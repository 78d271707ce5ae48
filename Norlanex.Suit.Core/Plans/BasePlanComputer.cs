using System;
using System.Collections.Generic;
using System.Linq;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Calculator;
using Norlanex.Suit.Core.Variables;
using Norlanex.Suit.Utilities.Entities;

namespace Norlanex.Suit.Core.Plans
{
    /// <summary>
    /// 计划计算器（通用）：computes a plan over the draw history.
    /// The defaults describe a five-position game with values 0-9 that may repeat (时时彩 style); the
    /// PK10, 11选5 and 快乐十分 computers override what differs.
    /// A plan is a chain of windows of StageRangeCount stages. Each window's prediction comes from the
    /// formula evaluated on the stage just before the window; the window hits at the first stage that
    /// matches and the next window starts after the stage that decided it. The last window is still open.
    /// </summary>
    public class BasePlanComputer
    {
        private int stageNumberComputeCount = 120;

        /// <summary>
        /// 每天的开奖期数；a positive value overrides the stage count of the 11选5 and 快乐十分 computers.
        /// </summary>
        public static int OneDayStageCount { get; set; }

        /// <summary>
        /// 012路分组：group i holds the values whose remainder by 3 is i (values 0-20).
        /// </summary>
        protected static readonly List<List<int>> datas012 = Enumerable.Range(0, 3)
            .Select(r => Enumerable.Range(0, 21).Where(v => v % 3 == r).ToList()).ToList();

        /// <summary>
        /// 012路名称："0", "1" or "2" for a value, "" for a value outside every group.
        /// </summary>
        protected static readonly Func<int, string> datas012Predicate = value =>
        {
            for (int i = 0; i < datas012.Count; i++)
            {
                if (datas012[i].Contains(value))
                {
                    return i.ToString();
                }
            }
            return "";
        };

        /// <summary>
        /// 公式变量（延迟创建）
        /// </summary>
        protected List<IntComputeVariable> constNumberVariables;

        public BasePlanComputer(PlanComputeArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            ComputeArgs = args;
        }

        /// <summary>
        /// 以数据源创建计算器：dataSource holds the draws in any order, one row each with the keys the back end's
        /// draw rows carry (as JiHuaAppCache.UpdateHistoryStages reads them): issue (full stage number),
        /// opencode ("01,02,03") and opentime.
        /// </summary>
        public BasePlanComputer(string lotteryCode, DynamicItemList dataSource, string planPlayType, string planComputeType, string planComputePosition, int resultNumberCount, int stageRangeCount)
            : this(new PlanComputeArgs(lotteryCode)
            {
                PlanPlayType = planPlayType,
                PlanComputeType = planComputeType,
                PlanComputePosition = planComputePosition,
                ResultNumberCount = resultNumberCount,
                StageRangeCount = stageRangeCount,
                ComputeStageList = ToComputeStages(dataSource)
            })
        {
        }

        /// <summary>计算参数</summary>
        public PlanComputeArgs ComputeArgs { get; private set; }

        /// <summary>
        /// The draws of a data source, newest first; a row without a stage number or open values is left out.
        /// </summary>
        private static List<PlanComputeStage> ToComputeStages(DynamicItemList dataSource)
        {
            var stages = new List<PlanComputeStage>();
            if (dataSource == null)
            {
                return stages;
            }
            foreach (var row in dataSource)
            {
                var stage = new PlanComputeStage()
                {
                    FullStageNumber = row.GetValue<int>("issue", 0),
                    StageOpenFullValue = row.GetStringValue("opencode"),
                    OpenTime = row.GetValue<DateTime>("opentime", DateTime.MinValue)
                };
                if (stage.FullStageNumber > 0 && stage.StageOpenValueList.Count > 0)
                {
                    stages.Add(stage);
                }
            }
            return stages.OrderByDescending(s => s.FullStageNumber).ToList();
        }

        #region 彩种属性

        /// <summary>同一期开奖号码是否可以重复</summary>
        public virtual bool IsOpenValueCanRepeat
        {
            get { return true; }
        }

        /// <summary>号码的可能取值个数</summary>
        public virtual int PossibleBallValueCount
        {
            get { return 10; }
        }

        /// <summary>计划计算默认使用的开奖期数（lastStageCount &lt;= 0 时）</summary>
        public virtual int StageNumberComputeCount
        {
            get { return stageNumberComputeCount; }
            set { stageNumberComputeCount = value; }
        }

        /// <summary>号码最小值</summary>
        public virtual int MinBallValue
        {
            get { return 0; }
        }

        /// <summary>开奖结果号码数量</summary>
        public virtual int LotteryOpenNumberCount
        {
            get { return 5; }
        }

        /// <summary>
        /// 公式变量：one per open position, "F0".. under the alias "{第1位}"..
        /// </summary>
        public virtual List<IntComputeVariable> ConstNumberVariables
        {
            get
            {
                if (constNumberVariables == null)
                {
                    constNumberVariables = new List<IntComputeVariable>();
                    for (int i = 0; i < LotteryOpenNumberCount; i++)
                    {
                        constNumberVariables.Add(new IntComputeVariable("F" + i, "{" + GetPositionNameByIndex(i) + "}", i));
                    }
                }
                return constNumberVariables;
            }
        }

        #endregion

        #region 计划计算

        /// <summary>
        /// 计算计划：the windows cover the newest lastStageCount stages of ComputeArgs.ComputeStageList
        /// (StageNumberComputeCount stages when lastStageCount &lt;= 0), the first one predicted from the stage
        /// before them when the history has it. Several formulas separated by ',' or ';' give one value each
        /// (multi-group prediction).
        /// </summary>
        /// <exception cref="ArgumentException">the formula is empty</exception>
        /// <exception cref="FormatException">the formula is not well formed</exception>
        /// <exception cref="InvalidOperationException">there is no draw history</exception>
        public PlanComputeResult Compute(string expression, int lastStageCount)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                throw new ArgumentException("计划公式不能为空");
            }
            var formulas = expression.Split(new[] { ',', '，', ';', '；' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => ComputeExpression.Parse(f, ConstNumberVariables)).ToList();
            if (formulas.Count == 0)
            {
                throw new ArgumentException("计划公式不能为空");
            }
            var history = ComputeArgs.ComputeStageList ?? new List<PlanComputeStage>();
            int take = lastStageCount > 0 ? lastStageCount : StageNumberComputeCount;
            // One stage more than counted: the stage before the first window only feeds its prediction.
            var stages = history.Take(take + 1).Reverse().ToList();
            if (stages.Count == 0)
            {
                throw new InvalidOperationException("没有可用于计算计划的开奖数据");
            }
            int range = Math.Max(1, ComputeArgs.StageRangeCount);
            bool isShaMa = ComputeArgs.IsShaMa;
            var result = new PlanComputeResult() { Expression = expression };
            int begin = 1;
            while (true)
            {
                var preStage = stages[begin - 1];
                var predictiveValue = ComputePredictiveValueList(formulas, preStage);
                int beginNumber = begin < stages.Count ? stages[begin].FullStageNumber
                    : stages[stages.Count - 1].FullStageNumber + begin - stages.Count + 1;
                var item = new PlanResultItem()
                {
                    BeginFullStageNumber = beginNumber,
                    BeginStageNumber = GetShortStageNumber(beginNumber),
                    EndStageNumber = GetShortStageNumber(beginNumber + range - 1),
                    MatchSerialNumber = string.Join(",", predictiveValue.Select(v => v.ToString("00")).ToArray()),
                    DisplayValue = OnComputeDisplayText(predictiveValue)
                };
                result.Items.Add(item);

                // A normal plan ends at its first hit; a 杀码 plan ends at its first failure.
                int decided = -1;
                bool known = false;
                bool? outcome = null;
                int drawn = Math.Min(range, stages.Count - begin);
                for (int k = 0; k < drawn; k++)
                {
                    var match = MatchPredictiveValue(predictiveValue, stages[begin + k]);
                    if (!match.HasValue)
                    {
                        continue;
                    }
                    known = true;
                    bool success = isShaMa ? !match.Value : match.Value;
                    if (success != isShaMa)
                    {
                        decided = begin + k;
                        outcome = success;
                        break;
                    }
                }
                if (decided < 0 && drawn == range)
                {
                    decided = begin + range - 1;
                    outcome = known ? isShaMa : null;
                }
                if (decided < 0)
                {
                    item.IsOpened = false;
                    result.OpeningStageNumber = beginNumber.ToString();
                    result.TouZhuResultList = ComputeDingMaTouZhuResult(predictiveValue, stages[stages.Count - 1]);
                    break;
                }
                item.IsOpened = true;
                item.Result = outcome;
                item.MatchStageNumber = GetShortStageNumber(stages[decided].FullStageNumber);
                item.MatchStageData = stages[decided].StageOpenFullValue;
                begin = decided + 1;
            }
            return result;
        }

        /// <summary>
        /// The prediction of one window from the stage before it.
        /// </summary>
        private List<int> ComputePredictiveValueList(List<ComputeExpression> formulas, PlanComputeStage preStage)
        {
            var values = formulas.Select(f => ToBallIndex(f.Compute(preStage))).ToList();
            List<int> predictiveValue = values.Count > 1
                ? GetPredictiveValueListForMultiGroup(preStage, values, new List<int>())
                : GetPredictiveValueList(values);
            OnProcessPredictiveValueList(predictiveValue);
            return predictiveValue;
        }

        /// <summary>
        /// A formula value as a ball index 0..PossibleBallValueCount-1, or as one of AllPossibleValues.
        /// </summary>
        private int ToBallIndex(int value)
        {
            var all = ComputeArgs.AllPossibleValues;
            if (all != null && all.Count > 0)
            {
                return all[Mod(value, all.Count)];
            }
            return Mod(value, PossibleBallValueCount);
        }

        private static int Mod(int value, int count)
        {
            return ((value % count) + count) % count;
        }

        /// <summary>The value after value in the ball range (or in AllPossibleValues), wrapping round.</summary>
        private int NextBallIndex(int value)
        {
            var all = ComputeArgs.AllPossibleValues;
            if (all != null && all.Count > 0)
            {
                int index = all.IndexOf(value);
                return all[(index + 1) % all.Count];
            }
            return (value + 1) % PossibleBallValueCount;
        }

        /// <summary>期号的显示文本：the last three digits of the full stage number, through OnHandleStageNumber.</summary>
        private string GetShortStageNumber(int fullStageNumber)
        {
            return OnHandleStageNumber(fullStageNumber % 1000);
        }

        /// <summary>
        /// 期号显示文本，zero-padded to three digits.
        /// </summary>
        protected virtual string OnHandleStageNumber(int number)
        {
            return number.ToString("000");
        }

        /// <summary>
        /// 预测值的最后处理：ball indexes become ball values (plus MinBallValue); values taken from
        /// AllPossibleValues are left as they are.
        /// </summary>
        protected virtual void OnProcessPredictiveValueList(List<int> predictiveValue)
        {
            if (ComputeArgs.AllPossibleValues != null)
            {
                return;
            }
            for (int i = 0; i < predictiveValue.Count; i++)
            {
                predictiveValue[i] = predictiveValue[i] + MinBallValue;
            }
        }

        /// <summary>
        /// 获取分析号码的原始数值列表：keeps the last fullListCount values (ResultNumberCount by default) and pads
        /// a shorter list with the following distinct values.
        /// </summary>
        protected virtual List<int> GetPredictiveValueList(List<int> predictiveValue, int fullListCount = -1)
        {
            int count = fullListCount == -1 ? Math.Max(1, ComputeArgs.ResultNumberCount) : fullListCount;
            while (count < predictiveValue.Count)
            {
                predictiveValue.RemoveAt(0);
            }
            if (count > predictiveValue.Count)
            {
                doMorePredictiveValue(predictiveValue, count - predictiveValue.Count);
            }
            return predictiveValue;
        }

        /// <summary>
        /// 补码：appends up to addCount values not yet in the list, counting on from its last value
        /// (from the first value of the range when it is empty).
        /// </summary>
        protected void doMorePredictiveValue(List<int> predictiveValue, int addCount)
        {
            var all = ComputeArgs.AllPossibleValues;
            int rangeCount = all != null && all.Count > 0 ? all.Count : PossibleBallValueCount;
            int value = predictiveValue.Count > 0 ? predictiveValue[predictiveValue.Count - 1]
                : (all != null && all.Count > 0 ? all[all.Count - 1] : rangeCount - 1);
            for (int step = 0; step < rangeCount && addCount > 0; step++)
            {
                value = NextBallIndex(value);
                if (!predictiveValue.Contains(value))
                {
                    predictiveValue.Add(value);
                    addCount--;
                }
            }
        }

        /// <summary>
        /// 多组预测值：one value per group (formula). When values may not repeat (IsOpenValueCanRepeat false, or
        /// the play type "定位不重复"), a value already taken by an earlier group or listed in norepeatList moves
        /// on to the next free value; every value taken is added to norepeatList. preStage is the stage the
        /// values were computed from, for computers that combine them with its open values.
        /// </summary>
        protected virtual List<int> GetPredictiveValueListForMultiGroup(PlanComputeStage preStage, List<int> sourceList, List<int> norepeatList)
        {
            bool noRepeat = !IsOpenValueCanRepeat || ComputeArgs.PlanPlayType == "定位不重复";
            var all = ComputeArgs.AllPossibleValues;
            int rangeCount = all != null && all.Count > 0 ? all.Count : PossibleBallValueCount;
            var results = new List<int>();
            foreach (var source in sourceList)
            {
                int value = source;
                for (int step = 0; noRepeat && step < rangeCount && (results.Contains(value) || norepeatList.Contains(value)); step++)
                {
                    value = NextBallIndex(value);
                }
                results.Add(value);
                norepeatList.Add(value);
            }
            return results;
        }

        #endregion

        #region 匹配

        /// <summary>
        /// 匹配步骤的源号码：the open values at the positions PlanComputePosition names (position names or
        /// variable names, several allowed; the first position when none is named). For 龙虎 types the pair is
        /// the position and its mirror from the end (0 with the last).
        /// </summary>
        public virtual int[] getSourceNumbersForMatch(List<int> predictiveValue, PlanComputeStage stage)
        {
            var values = stage.StageOpenValueList;
            var indexes = GetComputePositionIndexes().Where(i => i < values.Count).ToList();
            if (indexes.Count == 0)
            {
                return new int[0];
            }
            if ((ComputeArgs.PlanComputeType ?? "").Contains("龙虎"))
            {
                return new int[] { values[indexes[0]], values[values.Count - 1 - indexes[0]] };
            }
            return indexes.Select(i => values[i]).ToArray();
        }

        private List<int> GetComputePositionIndexes()
        {
            var position = ComputeArgs.PlanComputePosition ?? "";
            var indexes = new List<int>();
            for (int i = 0; i < LotteryOpenNumberCount; i++)
            {
                var names = new List<string>() { GetPositionNameByIndex(i) };
                foreach (var variable in ConstNumberVariables.Where(v => v.OpenValueIndex == i))
                {
                    names.Add(variable.Name.Trim('{', '}'));
                    names.Add((variable.Alias ?? "").Trim('{', '}'));
                }
                if (names.Any(n => n.Length > 0 && position.Contains(n)))
                {
                    indexes.Add(i);
                }
            }
            if (indexes.Count == 0)
            {
                indexes.Add(0);
            }
            return indexes;
        }

        /// <summary>
        /// 预测值与一期开奖号码是否匹配：true hit, false miss, null when the stage cannot judge it.
        /// </summary>
        public virtual bool? MatchPredictiveValue(List<int> predictiveValue, PlanComputeStage stage)
        {
            return OnMatchPredictiveValue(predictiveValue, getSourceNumbersForMatch(predictiveValue, stage));
        }

        /// <summary>
        /// Matches by PlanComputeType: 大小单双 (size and parity), 大小, 龙虎, 单双/奇偶, the positional types
        /// 普选/精选 (OnMatchOther); every other type hits when every source value is among the predictions.
        /// </summary>
        protected bool? OnMatchPredictiveValue(List<int> predictiveValue, int[] sources)
        {
            if (predictiveValue.Count == 0 || sources == null || sources.Length == 0)
            {
                return null;
            }
            var type = ComputeArgs.PlanComputeType ?? "";
            if (type.Contains("大小单双"))
            {
                var daXiao = OnMatchDaXiao(predictiveValue, sources);
                if (!daXiao.HasValue)
                {
                    return null;
                }
                return daXiao.Value && OnMatchDanShuang(predictiveValue, sources);
            }
            if (type.Contains("大小"))
            {
                return OnMatchDaXiao(predictiveValue, sources);
            }
            if (type.Contains("龙虎"))
            {
                if (sources.Length < 2)
                {
                    return null;
                }
                return OnMatchLongHu(predictiveValue, sources);
            }
            if (type.Contains("单双") || type.Contains("奇偶"))
            {
                return OnMatchDanShuang(predictiveValue, sources);
            }
            if (type.Contains("普选") || type.Contains("精选"))
            {
                return OnMatchOther(predictiveValue, sources);
            }
            return sources.All(s => predictiveValue.Contains(s));
        }

        /// <summary>单双：each source has the parity of the prediction at the same place.</summary>
        private bool OnMatchDanShuang(List<int> predictiveValue, int[] sources)
        {
            for (int i = 0; i < Math.Min(predictiveValue.Count, sources.Length); i++)
            {
                if (predictiveValue[i] % 2 != sources[i] % 2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The smallest value counted as big: the middle of the ball range.</summary>
        private int DaXiaoSplitValue
        {
            get { return MinBallValue + PossibleBallValueCount / 2; }
        }

        /// <summary>
        /// 大小：each source falls on the same side (big from the middle of the range up) as the prediction at the same place.
        /// </summary>
        public virtual bool? OnMatchDaXiao(List<int> predictiveValue, params int[] sources)
        {
            int split = DaXiaoSplitValue;
            for (int i = 0; i < Math.Min(predictiveValue.Count, sources.Length); i++)
            {
                if ((sources[i] >= split) != (predictiveValue[i] >= split))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 龙虎：an even prediction means 龙 (the first source above the second), an odd one 虎 (below).
        /// </summary>
        protected virtual bool OnMatchLongHu(List<int> predictiveValue, int[] sources)
        {
            return predictiveValue[0] % 2 == 0 && sources[0] > sources[1] || predictiveValue[0] % 2 == 1 && sources[0] < sources[1];
        }

        /// <summary>
        /// 普选 / 精选 (positional): 普选 hits when one source equals the prediction at the same place, 精选 when every one does.
        /// </summary>
        protected virtual bool OnMatchOther(List<int> predictiveValue, params int[] sources)
        {
            int count = Math.Min(predictiveValue.Count, sources.Length);
            int same = 0;
            for (int i = 0; i < count; i++)
            {
                if (predictiveValue[i] == sources[i])
                {
                    same++;
                }
            }
            if ((ComputeArgs.PlanComputeType ?? "").Contains("普选"))
            {
                return same > 0;
            }
            return count > 0 && same == sources.Length;
        }

        #endregion

        #region 投注与显示

        /// <summary>
        /// 定码投注号码：the bet lines of the open window — the 大底 of the predicted values (for a 杀码 plan,
        /// of the values left after the killed ones). stage is the newest drawn stage.
        /// </summary>
        protected virtual List<string> ComputeDingMaTouZhuResult(List<int> predictiveValue, PlanComputeStage stage)
        {
            if (!ComputeArgs.IsShaMa)
            {
                return OnComputeDingMaTouZhuResultDaDi(predictiveValue);
            }
            var rest = ComputeArgs.AllPossibleValues != null
                ? ComputeArgs.AllPossibleValues.ToList()
                : Enumerable.Range(MinBallValue, PossibleBallValueCount).ToList();
            rest.RemoveAll(v => predictiveValue.Contains(v));
            return OnComputeDingMaTouZhuResultDaDi(rest);
        }

        /// <summary>
        /// 定码大底：every line of PlanPlayTypeInt positions (at most LotteryOpenNumberCount) drawn from the given
        /// values, each value as two digits, e.g. {1,3} over two positions gives 0101,0103,0301,0303; a line
        /// repeating a value is left out where open values cannot repeat.
        /// </summary>
        protected List<string> OnComputeDingMaTouZhuResultDaDi(List<int> predictiveValue)
        {
            int positions = Math.Max(1, Math.Min(ComputeArgs.PlanPlayTypeInt, LotteryOpenNumberCount));
            var values = predictiveValue.Distinct().ToList();
            var lines = new List<string>();
            var current = new int[positions];
            Action<int> fill = null;
            fill = depth =>
            {
                if (depth == positions)
                {
                    lines.Add(string.Concat(current.Select(v => v.ToString("00")).ToArray()));
                    return;
                }
                foreach (var v in values)
                {
                    if (!IsOpenValueCanRepeat && current.Take(depth).Contains(v))
                    {
                        continue;
                    }
                    current[depth] = v;
                    fill(depth + 1);
                }
            };
            fill(0);
            return lines;
        }

        /// <summary>
        /// 预测值的显示文本，by PlanComputeType: 大小单双, 大小, 单双/奇偶, 龙虎 (even 龙), 012路, or the numbers.
        /// </summary>
        public virtual string OnComputeDisplayText(List<int> predictiveValue)
        {
            var type = ComputeArgs.PlanComputeType ?? "";
            if (type.Contains("大小单双"))
            {
                return OnEachComputeDisplayText(predictiveValue, GetDaXiaoDanShuangValue, "大小单双");
            }
            if (type.Contains("大小"))
            {
                return OnEachComputeDisplayText(predictiveValue, v => v >= DaXiaoSplitValue ? "大" : "小", "大小");
            }
            if (type.Contains("单双") || type.Contains("奇偶"))
            {
                return OnEachComputeDisplayText(predictiveValue, v => v % 2 == 0 ? "双" : "单", "单双");
            }
            if (type.Contains("龙虎"))
            {
                return OnEachComputeDisplayText(predictiveValue, v => v % 2 == 0 ? "龙" : "虎", "龙虎");
            }
            if (type.Contains("012"))
            {
                return OnEachComputeDisplayText(predictiveValue, datas012Predicate, "012路");
            }
            return OnEachComputeDisplayText(predictiveValue, v => v.ToString(), "号码");
        }

        /// <summary>
        /// Each value through map, joined by ',', after "typeName：" (a leading sort number in typeName is not
        /// shown; an empty name shows only the values).
        /// </summary>
        protected string OnEachComputeDisplayText(List<int> values, Func<int, string> map, string typeName)
        {
            var body = string.Join(",", values.Select(map).ToArray());
            var name = (typeName ?? "").TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            return name.Length == 0 ? body : name + "：" + body;
        }

        /// <summary>大单 / 大双 / 小单 / 小双 of a value (big from the middle of the ball range up).</summary>
        protected string GetDaXiaoDanShuangValue(int value)
        {
            return (value >= DaXiaoSplitValue ? "大" : "小") + (value % 2 == 0 ? "双" : "单");
        }

        /// <summary>合数：true for a composite value (4, 6, 8, 9, ...).</summary>
        protected bool CheckIsHeShu(int value)
        {
            for (int i = 2; i * i <= value; i++)
            {
                if (value % i == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>位置名称：第1位, 第2位 ...</summary>
        public virtual string GetPositionNameByIndex(int position)
        {
            return "第" + (position + 1) + "位";
        }

        /// <summary>
        /// 龙虎值 of two balls: "龙" when the first is bigger, "虎" when smaller; equal balls give "和" when
        /// isHeWhenEqual, else count as "虎".
        /// </summary>
        public static string GetLongHuValue(int first, int second, bool isHeWhenEqual)
        {
            if (first > second)
            {
                return "龙";
            }
            if (first < second || !isHeWhenEqual)
            {
                return "虎";
            }
            return "和";
        }

        #endregion
    }
}

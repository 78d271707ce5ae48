/*
 * Computes the follow-bet table for a DoublePlan. CheckPlan validates the plan against the options
 * of the computer chosen by CreateComputer. Compute then replays recent draws oldest first, using
 * IsHit to decide whether any chosen option won each stage. Along the way it tracks whether it is
 * betting or waiting, the consecutive losses while waiting, the stake that carries winnings
 * forward, and the running profit. Rows come back newest first, topped by a pending row for the
 * next stage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Norlanex.Lottery.Entity;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 双盘跟单的计算：按 DoublePlan 的玩法、位置、号码、滚投周期（DoublePlanCycle）和投注策略，
    /// 从开奖历史逐期算出投注、结果与盈亏（UcDoublePlan 的表格行）。
    /// 滚投：中奖后把本期奖金全部作为下一期的投注，连续滚满周期期数后回到底注；未中则本轮输光，回到底注。
    /// 投注频率：1 每期投注；2 失败一期后开始投注；3 连续失败 OpenAfterFailCount 期后开始投注。
    /// 暂停（输光后 / 周期滚满后）：停止投注，等到连续失败的期数再次满足投注频率（至少一期）后继续。
    /// </summary>
    internal static class DoublePlanRows
    {
        /// <summary>参与计算的最近期数</summary>
        public const int ComputeStageCount = 50;

        /// <summary>彩种对应的双盘玩法（按 LotteryInfo.ShortNameCode，与 PlanComputerHelper 所选的计算器同类）</summary>
        public static DoublePlanPlayTypeComputer CreateComputer(string lotteryCode)
        {
            // Codes not listed here fall back to SsqDoublePlanPlayTypeComputer, which GetRange
            // treats as the 0-9 range.
            switch (lotteryCode)
            {
                case LotteryInfo.ShortNameCode.BJPK10:
                case LotteryInfo.ShortNameCode.Lunar:
                    return new PK10DoublePlanPlayTypeComputer();
                case LotteryInfo.ShortNameCode.CQSSC:
                case LotteryInfo.ShortNameCode.TJSSC:
                case LotteryInfo.ShortNameCode.XJSSC:
                case LotteryInfo.ShortNameCode.BJKSC:
                case LotteryInfo.ShortNameCode.ZZKSC:
                case LotteryInfo.ShortNameCode.SHSSLC:
                case LotteryInfo.ShortNameCode.FiveTen:
                    return new SyxwDoublePlanPlayTypeComputer();
                case LotteryInfo.ShortNameCode.CQKLSF:
                case LotteryInfo.ShortNameCode.GZKLSF:
                case LotteryInfo.ShortNameCode.BJKLSF:
                    return new KlsfDoublePlanPlayTypeComputer();
                default:
                    return new SsqDoublePlanPlayTypeComputer();
            }
        }

        /// <summary>号码范围（最小、最大），用于判断大小</summary>
        private static void GetRange(DoublePlanPlayTypeComputer computer, out int min, out int max)
        {
            // This range is used only for the big/small threshold in IsHit; any computer type not
            // listed here gets 0-9.
            if (computer is PK10DoublePlanPlayTypeComputer)
            {
                min = 1; max = 10;
            }
            else if (computer is SyxwDoublePlanPlayTypeComputer)
            {
                min = 1; max = 11;
            }
            else if (computer is KlsfDoublePlanPlayTypeComputer)
            {
                min = 1; max = 20;
            }
            else
            {
                min = 0; max = 9;
            }
        }

        private static readonly string[] positionNames =
        {
            "第一位", "第二位", "第三位", "第四位", "第五位", "第六位", "第七位", "第八位",
        };

        private static readonly string[] rankNames =
        {
            "冠军", "亚军", "季军", "第4名", "第5名", "第6名", "第7名", "第8名", "第9名", "第10名",
        };

        private static readonly string[] dingWeiRankNames = { "第一名", "第二名", "第三名", "第四名" };

        /// <summary>位置在开奖号码中的下标；"冠亚和" 为 -2；不认识的位置为 -1</summary>
        public static int PositionIndex(string position)
        {
            if (position == "冠亚和")
            {
                return -2;
            }
            // The three name tables share one index space into the drawn values, so "第一位", "冠军"
            // and "第一名" all map to 0.
            int index = Array.IndexOf(positionNames, position);
            if (index < 0)
            {
                index = Array.IndexOf(rankNames, position);
            }
            if (index < 0)
            {
                index = Array.IndexOf(dingWeiRankNames, position);
            }
            return index;
        }

        /// <summary>计划是否已设置完整（玩法、位置、号码都在该彩种的选项中）</summary>
        public static string CheckPlan(DoublePlan plan)
        {
            if (plan == null)
            {
                return "没有计划";
            }
            var computer = CreateComputer(plan.LotteryCode);
            if (string.IsNullOrEmpty(plan.PlayType) || !computer.AllTypes.Contains(plan.PlayType))
            {
                return "请选择玩法";
            }
            // The PositionIndex check rejects positions that the computer offers but that cannot
            // be mapped to a drawn value, so Compute never sees index -1.
            if (string.IsNullOrEmpty(plan.Position) || !computer.GetPosition(plan.PlayType).Contains(plan.Position) || PositionIndex(plan.Position) == -1)
            {
                return "请选择位置";
            }
            var numbers = SplitNumbers(plan.FixedNumbers);
            if (numbers.Count == 0)
            {
                return "请选择投注号码";
            }
            var options = computer.GetChoseNumbers(plan.PlayType, plan.Position);
            foreach (var n in numbers)
            {
                if (!options.Contains(n))
                {
                    return "号码 " + n + " 不在可选范围内";
                }
            }
            if (plan.NoteCount <= 0 || plan.OneNoteMoney <= 0)
            {
                return "注数和单注金额必须大于0";
            }
            if (plan.OpenStrategy == 3 && plan.OpenAfterFailCount <= 0)
            {
                return "失败期数必须大于0";
            }
            // An empty string means the plan is complete; Compute treats any other text as an
            // invalid plan.
            return "";
        }

        public static List<string> SplitNumbers(string numbers)
        {
            var list = new List<string>();
            // Splits on commas, spaces and '|', trims each part and drops repeats while keeping
            // the first order. For example, "大, 小|大" gives ["大", "小"].
            foreach (var part in (numbers ?? "").Split(new[] { ',', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!list.Contains(part.Trim()))
                {
                    list.Add(part.Trim());
                }
            }
            return list;
        }

        /// <summary>一个号码选项在这一期是否中奖</summary>
        private static bool IsHit(DoublePlanPlayTypeComputer computer, string playType, int index, string option, List<int> values)
        {
            int value;
            // Index -2 uses the sum of the first two values. A draw with fewer values than the
            // position needs never hits.
            if (index == -2)
            {
                if (values.Count < 2)
                {
                    return false;
                }
                value = values[0] + values[1];
            }
            else
            {
                if (index < 0 || index >= values.Count)
                {
                    return false;
                }
                value = values[index];
            }
            int min, max;
            GetRange(computer, out min, out max);
            switch (playType)
            {
                // Big means above the range midpoint, tested as value*2 > min+max. For 1-10, a 6
                // gives 12 > 11 (big) and a 5 gives 10 (small); for 0-9, a 5 gives 10 > 9 (big).
                case DoublePlanPlayTypeComputer.DaXiao:
                    // 冠亚和 3-19 以 11 为界，与开奖统计的冠亚和值一致
                    bool big = index == -2 ? value > 11 : value * 2 > min + max;
                    return option == (big ? DoublePlanPlayTypeComputer.Da : DoublePlanPlayTypeComputer.Small);
                case DoublePlanPlayTypeComputer.DanShuang:
                    return option == (value % 2 != 0 ? PcEggPlanPlayTypeComputer.Dan : PcEggPlanPlayTypeComputer.Shuang);
                case "龙虎":
                    {
                        // The position is compared with its mirror counted from the end. With 10
                        // values, index 0 faces 9 and index 4 faces 5; from index 5 on, the mirror
                        // is not after the position, so there is no hit.
                        int mirror = values.Count - 1 - Math.Max(index, 0);
                        if (index < 0 || mirror <= index)
                        {
                            return false;
                        }
                        // 相等（和）不算龙也不算虎
                        string longHu = value > values[mirror] ? DoublePlanPlayTypeComputer.Long : value < values[mirror] ? DoublePlanPlayTypeComputer.Hu : "";
                        // A tie yields "", which never equals an option because SplitNumbers drops
                        // empty entries.
                        return option == longHu;
                    }
                default:
                    int number;
                    // Other play types parse the option as an integer and compare it with the
                    // drawn value. An option that does not parse never hits.
                    return int.TryParse(option, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number == value;
            }
        }

        /// <summary>
        /// 从开奖历史（最新在前）算出表格行（最新在前），第一行是待开奖的下一期。计划不完整时返回空表
        /// </summary>
        public static List<DoublePlanRowData> Compute(DoublePlan plan, IList<PlanComputeStage> history, string pauseAfterFailValue, string pauseNotInCycleValue)
        {
            var rows = new List<DoublePlanRowData>();
            if (history == null || history.Count == 0 || CheckPlan(plan) != "")
            {
                return rows;
            }
            var computer = CreateComputer(plan.LotteryCode);
            var numbers = SplitNumbers(plan.FixedNumbers);
            int index = PositionIndex(plan.Position);
            // A plan odds value of 0 or less falls back to the computer's default for the play
            // type and position.
            double peiLv = plan.PeiLv > 0 ? plan.PeiLv : computer.GetDefaultPeiLv(plan.PlayType, plan.Position);
            // The cycle text is parsed back into a count and forced to at least 1, so every roll
            // ends after at most cycle wins.
            int cycle = Math.Max(1, new DoublePlanCycle().GetPlanCycle(new DoublePlanCycle().GetPlanCycleStr(plan.PlanCycle)));
            // The pause flags are strings on the plan; the caller supplies the value that means
            // on.
            bool pauseAfterFail = plan.IsPauseAfterFail == pauseAfterFailValue;
            bool pauseNotInCycle = plan.IsPauseNotInCycle == pauseNotInCycleValue;
            // These are the losses needed before betting starts: strategy 3 uses
            // OpenAfterFailCount, 2 uses 1, and anything else uses 0, which starts the plan
            // already betting.
            int needFails = plan.OpenStrategy == 3 ? plan.OpenAfterFailCount : plan.OpenStrategy == 2 ? 1 : 0;
            // The base stake covers every option. For example, 2 options, 3 notes and 2 per note
            // give 12.
            double baseMoney = numbers.Count * plan.NoteCount * plan.OneNoteMoney;
            string betContent = plan.Position + " " + string.Join(",", numbers.ToArray());

            bool active = needFails == 0;
            // 暂停后至少等到失败一期再投注
            int waitFails = needFails;
            int failsInRow = 0;
            int step = 0;
            double betMoney = baseMoney;
            double total = 0;
            // Replays at most the 50 newest stages, starting from the oldest of them so the state
            // flows forward in time.
            int first = Math.Min(history.Count, ComputeStageCount) - 1;
            for (int i = first; i >= 0; i--)
            {
                var stage = history[i];
                int hits = 0;
                foreach (var n in numbers)
                {
                    if (IsHit(computer, plan.PlayType, index, n, stage.StageOpenValueList))
                    {
                        hits++;
                    }
                }
                var row = new DoublePlanRowData
                {
                    FullStageNumber = stage.FullStageNumber,
                    StageOpenFullValue = stage.StageOpenFullValue,
                    BetContent = betContent,
                    Result = hits > 0 ? "中" : "挂",
                };
                if (active)
                {
                    row.State = "投注";
                    // When cycle is 10000 or more, the step is shown alone without the "/cycle"
                    // part.
                    row.CycleStep = cycle >= 10000 ? (step + 1).ToString() : (step + 1) + "/" + cycle;
                    row.BetMoney = Math.Round(betMoney, 2);
                    // The stake is split evenly over the options, and each hit pays its share
                    // times the odds. For example, a stake of 12 over 2 options with one hit at
                    // 1.98 wins 6*1.98 = 11.88, a profit of -0.12.
                    row.WinMoney = Math.Round(hits * (betMoney / numbers.Count) * peiLv, 2);
                    row.Profit = Math.Round(row.WinMoney - row.BetMoney, 2);
                    total += row.Profit;
                    if (hits > 0)
                    {
                        step++;
                        if (step >= cycle)
                        {
                            // 周期滚满：收回奖金，回到底注
                            step = 0;
                            betMoney = baseMoney;
                            if (pauseNotInCycle)
                            {
                                active = false;
                                // Loss counting restarts at the pause, so losses before it do not
                                // count toward resuming.
                                failsInRow = 0;
                                waitFails = Math.Max(needFails, 1);
                            }
                        }
                        else
                        {
                            // Winnings become the next stake. With cycle 3, after the first win
                            // the next row shows 2/3 and bets the 11.88 just won.
                            betMoney = row.WinMoney;
                        }
                    }
                    else
                    {
                        // 本轮输光，回到底注
                        step = 0;
                        betMoney = baseMoney;
                        if (pauseAfterFail)
                        {
                            active = false;
                            failsInRow = 0;
                            waitFails = Math.Max(needFails, 1);
                        }
                    }
                }
                else
                {
                    row.State = "等待";
                    // A win while waiting resets the run, so only consecutive losses count.
                    failsInRow = hits > 0 ? 0 : failsInRow + 1;
                    // Reaching the threshold switches to betting from the next stage, and this row
                    // stays a waiting row with no stake. For example, with OpenAfterFailCount 2,
                    // two straight losses make the third stage a bet.
                    if (failsInRow >= waitFails)
                    {
                        active = true;
                        step = 0;
                        betMoney = baseMoney;
                    }
                }
                // Waiting rows carry the running total forward unchanged.
                row.TotalProfit = Math.Round(total, 2);
                // Inserting at the front reverses the oldest-first replay, so the list ends newest
                // first.
                rows.Insert(0, row);
            }
            // The pending row takes the next stage number as the newest plus one. It shows the
            // stake the state would bet next, or 0 while waiting.
            rows.Insert(0, new DoublePlanRowData
            {
                FullStageNumber = history[0].FullStageNumber + 1,
                StageOpenFullValue = "",
                BetContent = betContent,
                State = active ? "待开奖" : "等待",
                CycleStep = active ? (cycle >= 10000 ? (step + 1).ToString() : (step + 1) + "/" + cycle) : "",
                BetMoney = active ? Math.Round(betMoney, 2) : 0,
                Result = "",
                TotalProfit = Math.Round(total, 2),
            });
            return rows;
        }
    }
}

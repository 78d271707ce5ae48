/*
 * Picks a plan computer for a lottery code and builds it, from either a PlanComputeArgs object or
 * the same settings passed one by one. Both overloads run the same mapping: codes listed together
 * in one case group share one computer subclass, and any other code gets a BasePlanComputer. Only
 * the first overload rejects an empty code; the second does not.
 */
using Norlanex.Lottery.Entity;
using System;

namespace Norlanex.Suit.Core.Plans
{
    /// <summary>
    /// Stateless factory, so the two switch tables are the only place that ties codes to subclasses
    /// and must be kept identical by hand.
    /// </summary>
    public static class PlanComputerHelper
    {
        /// <summary>
        /// 创建某种彩期的方案计算器
        /// </summary>
        public static BasePlanComputer CreateComputer(PlanComputeArgs args)
        {
            // A null args fails here with NullReferenceException; a null or empty code throws a
            // plain Exception before anything is built.
            if (string.IsNullOrEmpty(args.LotteryCode))
            {
                throw new Exception("参数指定的彩种不能为空");
            }

            // Each case label falls through to the return below it, so adding a code to a group
            // only needs one more label.
            switch (args.LotteryCode)
            {
                case LotteryInfo.ShortNameCode.BJPK10:
                case LotteryInfo.ShortNameCode.Lunar:
                    return new PK10PlanComputer(args);
                case LotteryInfo.ShortNameCode.CQSSC:
                case LotteryInfo.ShortNameCode.TJSSC:
                case LotteryInfo.ShortNameCode.XJSSC:
                case LotteryInfo.ShortNameCode.BJKSC:
                case LotteryInfo.ShortNameCode.ZZKSC:
                case LotteryInfo.ShortNameCode.SHSSLC:
                case LotteryInfo.ShortNameCode.FiveTen:
                    return new SyxwPlanComputer(args);
                case LotteryInfo.ShortNameCode.CQKLSF:
                case LotteryInfo.ShortNameCode.GZKLSF:
                case LotteryInfo.ShortNameCode.BJKLSF:
                    return new KlsfPlanComputer(args);
                // Unknown codes do not fail but get the base computer, so a mistyped code passes
                // silently.
                default:
                    return new BasePlanComputer(args);
            }
        }

        /// <summary>
        /// 创建某种彩的方案计算器
        /// </summary>
        /// <param name="lotteryCode">彩种代码</param>
        /// <param name="dataSource">方案使用的数据源（数据：必须简单的转换成一个二维集合）</param>
        /// <param name="planPlayType">方案玩法代码</param>
        /// <param name="planComputeType">计算方式代码</param>
        /// <param name="planComputePosition">计算位置代码</param>
        public static BasePlanComputer CreateComputer(
            string lotteryCode,
            Suit.Utilities.Entities.DynamicItemList dataSource,
            string planPlayType,
            string planComputeType,
            string planComputePosition,
            int resultNumberCount,
            int stageRangeCount
            )
        {
            // With no empty check, a null lotteryCode matches no case label and ends in default,
            // returning BasePlanComputer.
            switch (lotteryCode)
            {
                case LotteryInfo.ShortNameCode.BJPK10:
                case LotteryInfo.ShortNameCode.Lunar:
                    return new PK10PlanComputer(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount);
                case LotteryInfo.ShortNameCode.CQSSC:
                case LotteryInfo.ShortNameCode.TJSSC:
                case LotteryInfo.ShortNameCode.XJSSC:
                case LotteryInfo.ShortNameCode.BJKSC:
                case LotteryInfo.ShortNameCode.ZZKSC:
                case LotteryInfo.ShortNameCode.SHSSLC:
                case LotteryInfo.ShortNameCode.FiveTen:
                    return new SyxwPlanComputer(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount);
                case LotteryInfo.ShortNameCode.CQKLSF:
                case LotteryInfo.ShortNameCode.GZKLSF:
                case LotteryInfo.ShortNameCode.BJKLSF:
                    return new KlsfPlanComputer(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount);
                default:
                    return new BasePlanComputer(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount);
            }
        }
    }
}

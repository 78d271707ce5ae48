using System.Collections.Generic;
using Norlanex.Lottery.Entity;

namespace Norlanex.Suit.Core.Plans
{
    /// <summary>
    /// 计划计算结果
    /// </summary>
    public class PlanComputeResult
    {
        public PlanComputeResult()
        {
            Items = new PlanResultCollection();
        }

        /// <summary>计算使用的公式</summary>
        public string Expression { get; set; }

        /// <summary>计划名称</summary>
        public string PlanName { get; set; }

        /// <summary>原始期号：the full stage number where the still open plan window begins</summary>
        public string OpeningStageNumber { get; set; }

        /// <summary>每个计划窗口的结果，oldest first; the last one is still open</summary>
        public PlanResultCollection Items { get; set; }

        /// <summary>当前计划的投注号码（定码大底）</summary>
        public List<string> TouZhuResultList { get; set; }

        /// <summary>
        /// 命中率（百分比）：hits among the decided windows with a known result; 0 when none is decided.
        /// </summary>
        public double HitRate
        {
            get
            {
                int count = 0, hit = 0;
                foreach (var item in Items)
                {
                    if (item.IsOpened && item.Result.HasValue)
                    {
                        count++;
                        if (item.Result.Value) hit++;
                    }
                }
                return count == 0 ? 0d : hit * 100d / count;
            }
        }

        /// <summary>
        /// 最大连错：the longest run of decided windows that failed.
        /// </summary>
        public int MaxContinueFailCount
        {
            get
            {
                int max = 0, run = 0;
                foreach (var item in Items)
                {
                    if (!item.IsOpened || !item.Result.HasValue) continue;
                    run = item.Result.Value ? 0 : run + 1;
                    if (run > max) max = run;
                }
                return max;
            }
        }
    }

    /// <summary>
    /// 计划结果集合
    /// </summary>
    public class PlanResultCollection : List<PlanResultItem>
    {
    }
}

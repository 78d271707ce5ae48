/*
 * Extends PlanResultItem with a computed position string, a dictionary of per-value counts keyed
 * by position, and the analysis of the predicted values.
 */
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class YiLouPlanResultItem : PlanResultItem
    {
        /// <summary>
        /// 计算遗漏的计算位置
        /// </summary>
        public string PlanComputePosition { get; set; }

        /// <summary>
        /// 全部可能的遗漏位置,字符串为这个遗漏值的位置,后面的Dictionary是每个值对应的遗漏数
        /// </summary>
        public Dictionary<string, Dictionary<int, int>> AllYiLouDictionary { get; set; }

        public YiLouPlanResultItem()
        {
            // The outer dictionary and the list start empty and non-null, but each inner
            // per-position dictionary must be created by whoever fills it.
            this.AllYiLouDictionary = new Dictionary<string, Dictionary<int, int>>();
            this.PredictiveValueYiLouList = new List<int>();
        }
        /// <summary>
        /// 预测值的遗漏分析列表
        /// </summary>
        public List<int> PredictiveValueYiLouList { get; set; }
        /// <summary>
        /// 投几个码的码的遗漏分析
        /// </summary>
        public int BuYiLouCount { get; set; }
    }
}

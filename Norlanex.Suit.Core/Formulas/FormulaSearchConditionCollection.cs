using System.Collections.Generic;
using System.Linq;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    /// 公式搜索条件集合：a formula is accepted when its plan meets every condition.
    /// </summary>
    public class FormulaSearchConditionCollection : List<FormulaSearchConditionItem>
    {
        public FormulaSearchConditionCollection()
        {
            SearchCount = 1;
        }

        /// <summary>搜索超时（秒）：a search pass ends after this time; 0 means no limit.</summary>
        public int OutTime { get; set; }

        /// <summary>计算使用的开奖期数</summary>
        public int LastStageCount { get; set; }

        /// <summary>计划计算参数</summary>
        public PlanComputeArgs ComputeArgs { get; set; }

        /// <summary>要找到的公式个数</summary>
        public int SearchCount { get; set; }

        /// <summary>
        /// Whether a computed plan meets every condition.
        /// </summary>
        public bool Check(PlanComputeResult result)
        {
            return this.All(item => item.Check(result));
        }
    }
}

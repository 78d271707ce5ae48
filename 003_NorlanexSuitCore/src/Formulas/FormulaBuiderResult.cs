using System;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    /// 公式搜索结果：a formula that met the search conditions and its computed plan.
    /// </summary>
    public class FormulaBuiderResult : EventArgs
    {
        public FormulaBuiderResult(string expression, PlanComputeResult result)
        {
            Expression = expression;
            Result = result;
        }

        /// <summary>公式</summary>
        public string Expression { get; private set; }

        /// <summary>公式计算出的计划</summary>
        public PlanComputeResult Result { get; private set; }
    }
}

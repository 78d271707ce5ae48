using System;
using Norlanex.Suit.Core.Calculator.Operators;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    /// 公式搜索条件：the plan's hit rate (percent) compared with CompareValue, e.g. 命中率 &gt;= 85.
    /// </summary>
    public class FormulaSearchConditionItem
    {
        public FormulaSearchConditionItem()
        {
            CompareType = OperatorType.GreaterThanOrEqual;
        }

        /// <summary>比较方式</summary>
        public OperatorType CompareType { get; set; }

        /// <summary>比较值（命中率百分比）</summary>
        public double CompareValue { get; set; }

        /// <summary>
        /// Raised for every check; Value arrives with the comparison's verdict and a handler may change it.
        /// </summary>
        public event EventHandler<FormulaSearchConditionCheckEventArgs> Checking;

        /// <summary>
        /// Whether a computed plan meets this condition.
        /// </summary>
        public bool Check(PlanComputeResult result)
        {
            var e = new FormulaSearchConditionCheckEventArgs()
            {
                Result = result,
                Value = OperatorHelper.Compare(CompareType, result.HitRate, CompareValue)
            };
            var handler = Checking;
            if (handler != null)
            {
                handler(this, e);
            }
            return e.Value;
        }
    }
}

/*
 * Carries data for a formula check event: the constructor stores the search conditions and a
 * plan's computed result, and whoever handles the event writes IsPass to report the outcome.
 */
using System;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Community;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    ///  进行配方判断事件
    /// </summary>
    public class CheckExpressionEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// Stays false unless a handler sets it, so a check nobody answers reads as not passed.
        /// </summary>
        private bool m_IsPass;
        /// <summary>
        /// 是否通过
        /// </summary>
        public bool IsPass
        {
            get { return m_IsPass; }
            set { m_IsPass = value; }
        }

        private PlanComputeResult m_Result ;
        /// <summary>
        /// 计划计算出来的结果
        /// </summary>
        public PlanComputeResult Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }
        private FormulaSearchConditionCollection m_Conditions;

        public FormulaSearchConditionCollection Conditions
        {
            get { return m_Conditions; }
            set { m_Conditions = value; }
        }

        /// <summary>
        /// Both arguments are stored as given, with no null checks.
        /// </summary>
        public CheckExpressionEventHandlerArgs(FormulaSearchConditionCollection conditions, PlanComputeResult result)
        {
            Result = result;
            Conditions = conditions;
        }
    }
}

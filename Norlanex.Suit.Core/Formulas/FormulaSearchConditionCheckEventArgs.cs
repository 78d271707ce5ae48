/*
 * Event data pairing a combination validity flag with a plan compute result, both settable by
 * handlers.
 */
using System;
using Norlanex.Suit.Core.Plans;

namespace Norlanex.Suit.Core.Formulas
{
	public class FormulaSearchConditionCheckEventArgs : EventArgs
	{

		/// <summary>
		///  组合情况是否有效
		/// </summary>
		public bool Value { get; set; }

		public PlanComputeResult Result { get; set; }
	}
}

// SyxwPlanComputer imports this namespace; the plan variables themselves are Norlanex.Suit.Core.Variables.IntComputeVariable.
namespace Norlanex.Suit.Core.Variables.Plan
{
}

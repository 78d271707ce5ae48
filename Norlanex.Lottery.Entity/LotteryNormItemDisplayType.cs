/*
 * Selects either normal display or support-line display for a norm item.
 */
namespace Norlanex.Lottery.Entity
{
    public enum LotteryNormItemDisplayType
    {
        Normal = 0,
        SupportLine = 1
    }
}

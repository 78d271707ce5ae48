/*
 * Distinguishes two lottery types by fixed integer codes, zero and one.
 */
namespace Norlanex.Lottery.Entity
{
    public enum LotteryType
    {
        Lottery_Ssq = 0,
        Lottery_3D = 1
    }
}

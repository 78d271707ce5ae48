/*
 * Ranks five grades as ordered integer values, from zero through four.
 */
namespace Norlanex.Lottery.Entity
{
    public enum Grade
    {
        Grade_弟子 = 0,
        Grade_执事 = 1,
        Grade_长老 = 2,
        Grade_宗主 = 3,
        Grade_盟主 = 4
    }
}

/*
 * Declares a single yes-or-no check over a set of short values.
 */
namespace Norlanex.Suit.Lottery.DataAccess
{
    public interface IGuoLvHandler
    {
        /// <summary>
        /// Callers may pass separate values, one array, or nothing at all.
        /// </summary>
        bool IsTrue(params short[] targetList);
    }
}

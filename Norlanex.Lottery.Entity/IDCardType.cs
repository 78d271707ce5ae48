/*
 * Lists four identity card kinds with fixed integer codes, zero through three.
 */
namespace Norlanex.Lottery.Entity
{
    public enum IDCardType
    {
        ShenFenZheng = 0,
        HuKou = 1,
        JunGuanZheng = 2,
        HuZhao = 3
    }
}

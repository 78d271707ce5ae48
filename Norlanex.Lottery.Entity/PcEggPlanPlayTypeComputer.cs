namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// Option names of the PC egg game's odd/even play type.
    /// </summary>
    public static class PcEggPlanPlayTypeComputer
    {
        public const string Dan = "单";
        public const string Shuang = "双";
    }
}

using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// Base for each game's bet tables. Subclasses supply the play types, positions, pickable
    /// options and default odds, all looked up by exact string match.
    /// </summary>
    public abstract class DoublePlanPlayTypeComputer
    {
        public const string DaXiao = "大小";
        public const string DanShuang = "单双";
        public const string DingWei = "定位";
        public string Current { get; set; }
        public delegate double PeiLvAciont(string palyType, string position);
        public event PeiLvAciont GetPeiLv;
        /// <summary>
        /// A subscribed GetPeiLv handler replaces the defaults entirely. With several subscribers,
        /// only the last one's return value is used. With none, GetDefaultPeiLv decides.
        /// </summary>
        protected double OnGetPeiLv(string palyType, string position)
        {
            if (GetPeiLv != null)
            {
                return GetPeiLv(palyType, position);
            }
            return GetDefaultPeiLv(palyType, position);
        }
        public abstract List<string> AllTypes { get; }

        public abstract List<string> GetPosition(string palyType);

        public abstract List<string> GetChoseNumbers(string playType, string position);

        public abstract double GetDefaultPeiLv(string palyType, string position);
    }
}

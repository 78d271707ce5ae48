/*
 * Supplies the play types, selectable numbers, positions and default PeiLv for one lottery family
 * by overriding the DoublePlanPlayTypeComputer members, adding LongHu to three base play types. A
 * caller takes a type from AllTypes and passes it to GetPosition, GetChoseNumbers or
 * GetDefaultPeiLv, each of which switches on the type string alone. An unknown or null type gives
 * an empty list, or 9 for PeiLv.
 */
using System.Collections.Generic;
namespace Norlanex.Lottery.Entity
{
    public class KlsfDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        public const string LongHu = "龙虎";

        private List<string> allTypes = new List<string>();
        public override List<string> AllTypes
        {
            get
            {
                // Filled on the first read only while empty, so the same list object is shared by
                // all callers of this instance and any edits they make stick.
                if (allTypes.Count == 0)
                {
                    allTypes.Add(DoublePlanPlayTypeComputer.DaSmall);
                    allTypes.Add(DoublePlanPlayTypeComputer.DanShuang);
                    allTypes.Add(DoublePlanPlayTypeComputer.HeZhi);
                    allTypes.Add(KlsfDoublePlanPlayTypeComputer.LongHu);
                }

                return allTypes;
            }
        }

        public override List<string> GetChoseNumbers(string playType, string position)
        {
            // Starting from an empty list means an unmatched playType returns an empty list rather
            // than null; the position argument is never read.
            var result = new List<string>();
            switch (playType)
            {
                case DoublePlanPlayTypeComputer.DaSmall:

                    result = new List<string>() { DoublePlanPlayTypeComputer.Da, DoublePlanPlayTypeComputer.Small };
                    break;
                case KlsfDoublePlanPlayTypeComputer.DanShuang:

                    result = new List<string>() { PcEggPlanPlayTypeComputer.Dan, PcEggPlanPlayTypeComputer.Shuang };
                    break;

                case KlsfDoublePlanPlayTypeComputer.HeZhi:
                    // Twenty zero-padded two-digit strings from "01" to "20", so any text compared
                    // against them must use the same padding.
                    result = new List<string>() {"01","02","03","04", "05", "06", "07", "08", "09","10",
                        "11", "12", "13", "14", "15", "16", "17", "18", "19", "20"};
                    break;
                case KlsfDoublePlanPlayTypeComputer.LongHu:
                    result = new List<string>() { KlsfDoublePlanPlayTypeComputer.Long, KlsfDoublePlanPlayTypeComputer.Hu};
                    break;
            }

            return result;
        }
        public  override List<string> GetPosition(string playType)
        {
            var result = new List<string>();
            switch (playType)
            {
                case DoublePlanPlayTypeComputer.DaSmall:
                case DoublePlanPlayTypeComputer.DanShuang:
                case DoublePlanPlayTypeComputer.HeZhi:
                    // The three base types share the eight positions Q1 to Q8, while LongHu offers
                    // only Q1.
                    result = new List<string>() { KlsfDoublePlanPlayTypeComputer.Q1, KlsfDoublePlanPlayTypeComputer.Q2, KlsfDoublePlanPlayTypeComputer.Q3,KlsfDoublePlanPlayTypeComputer.Q4,
                        KlsfDoublePlanPlayTypeComputer.Q5, KlsfDoublePlanPlayTypeComputer.Q6, KlsfDoublePlanPlayTypeComputer.Q7, KlsfDoublePlanPlayTypeComputer.Q8 };
                    break;
                case KlsfDoublePlanPlayTypeComputer.LongHu:
                    result = new List<string>() { DoublePlanPlayTypeComputer.Q1 };
                    break;
            }
            return result;
        }
        /// <summary>
        /// Position is ignored: for example DaSmall, DanShuang and LongHu each give 1.96, HeZhi
        /// gives 50.
        /// </summary>
        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case DoublePlanPlayTypeComputer.DaSmall:
                case DoublePlanPlayTypeComputer.DanShuang:
                    return 1.96;
                case HeZhi:
                    return 50;
                case LongHu:
                    return 1.96;
            }
            // Reached by any playType not matched above, including null.
            return 9;
        }
    }
}

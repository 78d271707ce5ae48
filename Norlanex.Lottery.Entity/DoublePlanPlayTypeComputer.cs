/*
 * Supplies, for three kinds of plan, the play types, the positions each type can be placed on, the
 * values a player can pick for a type and position, and a PeiLv value for each. An abstract base
 * fixes this query surface, and SsqDoublePlanPlayTypeComputer, PK10DoublePlanPlayTypeComputer and
 * SyxwDoublePlanPlayTypeComputer each answer from hard-coded tables. A caller reads AllTypes,
 * passes one type to GetPosition, then passes that type and a returned position to
 * GetChoseNumbers. PeiLv lookups go through OnGetPeiLv, so a subscriber to GetPeiLv can replace
 * the built-in defaults.
 */
namespace Norlanex.Lottery.Entity
{
    using System.Collections.Generic;

    public abstract class DoublePlanPlayTypeComputer
    {
        /// <summary>
        /// These constants are the keys the subclass switch statements match on, while the subclass
        /// AllTypes getters add equal string literals, so both must keep the same text for a listed
        /// type to be recognised.
        /// </summary>
        public const string DaXiao = "大小";
        public const string DanShuang = "单双";
        public const string DingWei = "定位";
        public const string DaSmall = DaXiao;
        public const string HeZhi = "和值";
        public const string Da = "大";
        public const string Small = "小";
        public const string Long = "龙";
        public const string Hu = "虎";
        public const string Q1 = "第一位";
        public const string Q2 = "第二位";
        public const string Q3 = "第三位";
        public const string Q4 = "第四位";
        public const string Q5 = "第五位";
        public const string Q6 = "第六位";
        public const string Q7 = "第七位";
        public const string Q8 = "第八位";

        public string Current { get; set; }

        /// <summary>
        /// Gives the play type keys that GetPosition, GetChoseNumbers and GetDefaultPeiLv accept.
        /// </summary>
        public abstract List<string> AllTypes { get; }

        /// <summary>
        /// Subclasses return a new list per call and an empty list for a type they do not handle.
        /// </summary>
        public abstract List<string> GetPosition(string playType);

        public abstract List<string> GetChoseNumbers(string playType, string position);

        public abstract double GetDefaultPeiLv(string playType, string position);

        /// <summary>
        /// When GetPeiLv has a subscriber its answer wins; otherwise the subclass table is used, so
        /// subclasses and callers should not call GetDefaultPeiLv directly if overrides must apply.
        /// </summary>
        protected double OnGetPeiLv(string playType, string position)
        {
            // With several subscribers, invoking the multicast delegate returns only the last
            // handler's value.
            if (GetPeiLv != null)
                return GetPeiLv(playType, position);
            return GetDefaultPeiLv(playType, position);
        }

        public delegate double PeiLvAciont(string playType, string position);

        public event PeiLvAciont GetPeiLv;
    }

    public class SsqDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        /// <summary>
        /// Filled lazily by AllTypes and then handed out as the same instance on every get.
        /// </summary>
        private List<string> allTypes = new List<string>();

        public override List<string> AllTypes
        {
            get
            {
                // The list is filled only while it is empty, so repeated gets do not add
                // duplicates; if a caller clears the returned list, the next get fills it again.
                if (allTypes.Count == 0)
                {
                    allTypes.Add("大小");
                    allTypes.Add("单双");
                    allTypes.Add("定位");
                }
                return allTypes;
            }
        }

        public override List<string> GetChoseNumbers(string playType, string position)
        {
            List<string> numbers = new List<string>();
            // A null or unknown playType matches no case and the empty list from above is
            // returned.
            switch (playType)
            {
                case DanShuang:
                    numbers = new List<string>() { "单", "双" };
                    break;
                case DaXiao:
                    numbers = new List<string>() { "大", "小" };
                    break;
                case DingWei:
                    // Ten zero-padded values, and position does not change the result for any type
                    // here.
                    numbers = new List<string>() { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10" };
                    break;
            }

            return numbers;
        }

        public override List<string> GetPosition(string playType)
        {
            List<string> positions = new List<string>();
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                case DingWei:
                    // All three types share the same five positions.
                    positions = new List<string>() { "第一位", "第二位", "第三位", "第四位", "第五位" };
                    break;
            }

            return positions;
        }

        /// <summary>
        /// For example, DaXiao or DanShuang gives 1.96, DingWei gives 9.6, and any other string,
        /// null included, gives 9; position is not consulted.
        /// </summary>
        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                    return 1.96;
                case DingWei:
                    return 9.6;
                default:
                    return 9;
            }
        }
    }

    public class PK10DoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        public const string LongHu = "龙虎";
        /// <summary>
        /// Cached and filled the same way as in SsqDoublePlanPlayTypeComputer.
        /// </summary>
        private List<string> allTypes = new List<string>();

        public override List<string> AllTypes
        {
            get
            {
                if (allTypes.Count == 0)
                {
                    allTypes.Add("大小");
                    allTypes.Add("单双");
                    allTypes.Add("定位");
                    // LongHu is the fourth type here, and the switches below handle it.
                    allTypes.Add("龙虎");
                }
                return allTypes;
            }
        }

        public override List<string> GetChoseNumbers(string playType, string position)
        {
            List<string> numbers = new List<string>();
            switch (playType)
            {
                case DanShuang:
                    numbers = new List<string>() { "单", "双" };
                    break;
                case DaXiao:
                    numbers = new List<string>() { "大", "小" };
                    break;
                case DingWei:
                    numbers = new List<string>() { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10" };
                    // Only the position string "冠亚和", which GetPosition offers for DingWei, swaps
                    // the ten values for a numeric range; other positions, or null, keep "01" to
                    // "10".
                    if (position == "冠亚和")
                    {
                        numbers = new List<string>();
                        // The loop runs i from 3 through 19, giving 17 entries "3", "4", … "19"
                        // with no leading zero, unlike the padded values above.
                        for (int i = 3; i < 20; i++)
                        {
                            numbers.Add(i.ToString());
                        }
                    }
                    break;
                case LongHu:
                    numbers = new List<string>() { "龙", "虎" };
                    break;
            }

            return numbers;
        }

        public override List<string> GetPosition(string playType)
        {
            List<string> positions = new List<string>();
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                case LongHu:
                    // DaXiao, DanShuang and LongHu share these ten positions.
                    positions = new List<string>() { "冠军", "亚军", "季军", "第4名", "第5名", "第6名", "第7名", "第8名", "第9名", "第10名" };
                    break;
                case DingWei:
                    // DingWei gets its own five positions, the first being the one that
                    // GetChoseNumbers turns into the 3 to 19 range.
                    positions = new List<string>() { "冠亚和", "第一名", "第二名", "第三名", "第四名" };
                    break;
            }

            return positions;
        }

        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                    return 1.96;
                case DingWei:
                    return 9.6;
                // LongHu uses the same default as DaXiao and DanShuang, while the position,
                // including "冠亚和", never changes the value.
                case LongHu:
                    return 1.96;
                default:
                    return 9;
            }
        }
    }

    public class SyxwDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        public const string LongHu = "龙虎";
        private List<string> allTypes = new List<string>();

        public override List<string> AllTypes
        {
            get
            {
                if (allTypes.Count == 0)
                {
                    allTypes.Add("大小");
                    allTypes.Add("单双");
                    allTypes.Add("定位");
                    allTypes.Add("龙虎");
                }
                return allTypes;
            }
        }

        public override List<string> GetChoseNumbers(string playType, string position)
        {
            List<string> numbers = new List<string>();
            switch (playType)
            {
                case DanShuang:
                    numbers = new List<string>() { "单", "双" };
                    break;
                case DaXiao:
                    numbers = new List<string>() { "大", "小" };
                    break;
                case DingWei:
                    // Eleven values here, one more than the other two computers offer for DingWei.
                    numbers = new List<string>() { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11" };
                    break;
                case LongHu:
                    numbers = new List<string>() { "龙", "虎" };
                    break;
            }

            return numbers;
        }

        public override List<string> GetPosition(string playType)
        {
            List<string> positions = new List<string>();
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                case DingWei:
                    positions = new List<string>() { "第一位", "第二位", "第三位", "第四位", "第五位", };
                    break;
                case LongHu:
                    // LongHu can be placed on a single position only.
                    positions = new List<string>() { "第一位" };
                    break;
            }

            return positions;
        }

        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case DaXiao:
                case DanShuang:
                    return 1.96;
                case DingWei:
                    // DingWei defaults to 7.5 here, lower than the 9.6 used by the other two
                    // computers.
                    return 7.5;
                case LongHu:
                    return 1.96;
                default:
                    return 9;
            }
        }
    }
}

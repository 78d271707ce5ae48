/*
 * Supplies play types, selectable positions, candidate numbers and default payout ratios for the
 * Ssq double plan through the DoublePlanPlayTypeComputer overrides. Every lookup matches the play
 * type name exactly. When nothing matches, it returns an empty list or the ratio 9.
 */
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class SsqDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        List<string> allTypes = new List<string>();
        public override List<string> AllTypes
        {
            get
            {
                // The list is filled on first read. The cached list itself is returned, so changes
                // a caller makes to it persist across calls.
                if (allTypes.Count == 0)
                {
                    allTypes.Add("红球");
                    allTypes.Add("蓝球");
                    allTypes.Add("加码");
                }
                return allTypes;
            }
        }
        /// <summary>
        /// The position argument is not consulted. Of the names in AllTypes, only "红球" yields
        /// numbers ("01" to "10"), while "蓝球" and "加码" get an empty list. "大小" and "单双" each yield
        /// two symbols, and each call builds a new list.
        /// </summary>
        public override List<string> GetChoseNumbers(string playType, string position)
        {
            List<string> list = new List<string>();
            switch (playType)
            {
                case "大小":
                    {
                        list = new List<string>();
                        list.Add("大");
                        list.Add("小");
                    }
                    break;
                case "单双":
                    {
                        list = new List<string>();
                        list.Add("单");
                        list.Add("双");
                    }
                    break;
                case "红球":
                    {
                        list = new List<string>();
                        list.Add("01");
                        list.Add("02");
                        list.Add("03");
                        list.Add("04");
                        list.Add("05");
                        list.Add("06");
                        list.Add("07");
                        list.Add("08");
                        list.Add("09");
                        list.Add("10");
                    }
                    break;
            }
            return list;
        }

        public override List<string> GetPosition(string playType)
        {
            List<string> list = new List<string>();
            switch (playType)
            {
                // All three play types share the same five positions, "1" to "5". Any other type,
                // including "大小" and "单双", gets an empty list.
                case "红球":
                case "蓝球":
                case "加码":
                    {
                        list = new List<string>();
                        list.Add("1");
                        list.Add("2");
                        list.Add("3");
                        list.Add("4");
                        list.Add("5");
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// The position argument is ignored. "蓝球" gets 9.6, and "大小" and "单双" get 1.96. Everything
        /// else, including "红球" and "加码", falls through to 9.
        /// </summary>
        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case "大小":
                case "单双":
                    return 1.96;
                case "蓝球":
                    return 9.6;
            }
            return 9;
        }
    }
}

/*
 * Supplies play types, positions, candidate numbers and default payout ratios for the Syxw double
 * plan through the DoublePlanPlayTypeComputer overrides. AllTypes names four types, but of those
 * the other methods recognise only "定位", along with "大小", "单双" and "龙虎". As a result, "任选", "前一二"
 * and "前三" receive empty lists and the fallback ratio 9. Lookups compare names exactly and return
 * defaults instead of throwing for an unknown key.
 */
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class SyxwDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        public const string LongHu = "龙虎";
        List<string> allTypes = new List<string>();
        public override List<string> AllTypes
        {
            get
            {
                // The list is populated once on first read. The same instance is handed out on
                // every read, so changes made by callers persist.
                if (allTypes.Count == 0)
                {
                    allTypes.Add("定位");
                    allTypes.Add("任选");
                    allTypes.Add("前一二");
                    allTypes.Add("前三");
                }
                return allTypes;
            }
        }
        /// <summary>
        /// The position argument is not used. A new list is built on each call, so callers may
        /// alter the result without affecting later calls.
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
                // Eleven zero-padded numbers, "01" to "11", compared with ten in the PK10 and Ssq
                // computers.
                case "定位":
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
                        list.Add("11");
                    }
                    break;
                case "龙虎":
                    {
                        list = new List<string>();
                        list.Add("龙");
                        list.Add("虎");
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
                case "大小":
                case "单双":
                case "定位":
                    {
                        list = new List<string>();
                        list.Add("第一位");
                        list.Add("第二位");
                        list.Add("第三位");
                        list.Add("第四位");
                        list.Add("第五位");
                    }
                    break;
                // "龙虎" has a single position whose name is the same as the play type itself.
                case "龙虎":
                    {
                        list = new List<string>();
                        list.Add("龙虎");
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// The position argument is ignored. For example, "定位" returns 7.5, and "前三" matches no
        /// case and returns 9.
        /// </summary>
        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case "大小":
                case "单双":
                    return 1.96;
                case "定位":
                    return 7.5;
                case "龙虎":
                    return 1.96;
            }
            return 9;
        }
    }
}

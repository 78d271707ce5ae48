using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class SyxwDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        public const string LongHu = "龙虎";
        List<string> allTypes = new List<string>();
        /// <summary>
        /// Filled on first read and shared across calls. Clearing it makes the next read refill it.
        /// </summary>
        public override List<string> AllTypes
        {
            get
            {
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
        /// 定位 here offers eleven numbers, 01 to 11, where the other games' lists stop at 10.
        /// Position is ignored, and unmatched types return an empty list, never null.
        /// </summary>
        public override List<string> GetChoseNumbers(string playType, string position)
        {
            List<string> list = new List<string>();
            switch (playType)
            {
                case "大小":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("大");
                        listTemp.Add("小");
                        list = listTemp;
                    }
                    break;
                case "单双":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("单");
                        listTemp.Add("双");
                        list = listTemp;
                    }
                    break;
                case "定位":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("01");
                        listTemp.Add("02");
                        listTemp.Add("03");
                        listTemp.Add("04");
                        listTemp.Add("05");
                        listTemp.Add("06");
                        listTemp.Add("07");
                        listTemp.Add("08");
                        listTemp.Add("09");
                        listTemp.Add("10");
                        listTemp.Add("11");
                        list = listTemp;
                    }
                    break;
                case "龙虎":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("龙");
                        listTemp.Add("虎");
                        list = listTemp;
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// 大小, 单双 and 定位 share five positions, 第一位 to 第五位. 龙虎 has a single position named the same
        /// as the type. Any other type gets an empty list.
        /// </summary>
        public override List<string> GetPosition(string playType)
        {
            List<string> list = new List<string>();
            switch (playType)
            {
                case "大小":
                case "单双":
                case "定位":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("第一位");
                        listTemp.Add("第二位");
                        listTemp.Add("第三位");
                        listTemp.Add("第四位");
                        listTemp.Add("第五位");
                        list = listTemp;
                    }
                    break;
                case "龙虎":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("龙虎");
                        list = listTemp;
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// Position is ignored. 大小, 单双 and 龙虎 get 1.96, 定位 gets 7.5, and every other type,
        /// including unknown ones, gets 9.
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

using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class SsqDoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        List<string> allTypes = new List<string>();
        /// <summary>
        /// The list is filled on first read and the same instance is returned every time. A caller
        /// that adds to it changes what later reads see, and clearing it makes the next read refill
        /// it.
        /// </summary>
        public override List<string> AllTypes
        {
            get
            {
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
        /// The position argument is not used here. Play types other than the three cases return an
        /// empty list, never null.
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
                case "红球":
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
                        list = listTemp;
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// All three play types share the same five positions. Any other type gets an empty list.
        /// </summary>
        public override List<string> GetPosition(string playType)
        {
            List<string> list = new List<string>();
            switch (playType)
            {
                case "红球":
                case "蓝球":
                case "加码":
                    {
                        List<string> listTemp = new List<string>();
                        listTemp.Add("1");
                        listTemp.Add("2");
                        listTemp.Add("3");
                        listTemp.Add("4");
                        listTemp.Add("5");
                        list = listTemp;
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// Position does not affect the default. 大小 and 单双 get 1.96, 蓝球 gets 9.6, and every other
        /// type, including unknown ones, gets 9.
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

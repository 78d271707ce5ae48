/*
 * Lists the play types for the PK10 double plan and, for each type, the positions and candidate
 * numbers a caller can pick and the default payout ratio. AllTypes supplies the type names, and
 * GetPosition, GetChoseNumbers and GetDefaultPeiLv are then called with one of those names. Each
 * method matches the name exactly. An unrecognised name yields an empty list or the ratio 9 rather
 * than an exception.
 */
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class PK10DoublePlanPlayTypeComputer : DoublePlanPlayTypeComputer
    {
        /// <summary>
        /// Used as a case label in GetChoseNumbers, so changing this value changes which play type
        /// receives the "龙"/"虎" pair.
        /// </summary>
        public const string LongHu = "龙虎";
        List<string> allTypes = new List<string>();
        public override List<string> AllTypes
        {
            get
            {
                // The four names are added only while the cache is empty. The same list instance
                // is returned every time, so anything a caller adds persists into later reads, and
                // a caller that clears it causes a refill.
                if (allTypes.Count == 0)
                {
                    allTypes.Add("冠亚和");
                    allTypes.Add("定位");
                    allTypes.Add("冠亚大小");
                    allTypes.Add("龙虎");
                }
                return allTypes;
            }
        }
        public override List<string> GetChoseNumbers(string playType, string position)
        {
            // Stays empty when playType matches no case, for example "冠亚和", which AllTypes lists
            // but this switch does not handle.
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
                case "冠亚大小":
                    {
                        list = new List<string>();
                        list.Add("冠大");
                        list.Add("冠小");
                    }
                    break;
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
                        // This position replaces the ten place numbers. The loop runs i from 3 up
                        // to 19 and yields "3" through "19": 17 entries with no zero padding.
                        if (position == "冠亚和")
                        {
                            list = new List<string>();
                            for (int i = 3; i < 20; i++)
                            {
                                list.Add(i.ToString());
                            }
                        }
                    }
                    break;
                case LongHu:
                    {
                        list = new List<string>();
                        list.Add("龙");
                        list.Add("虎");
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// The result depends only on the play type. "冠亚和", "龙虎" and any unknown type return an
        /// empty list.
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
                        list = new List<string>();
                        list.Add("冠军");
                        list.Add("亚军");
                        list.Add("第三名");
                        list.Add("第四名");
                        list.Add("第五名");
                        list.Add("第六名");
                        list.Add("第七名");
                        list.Add("第八名");
                        list.Add("第九名");
                        list.Add("第十名");
                    }
                    break;
                case "冠亚大小":
                    {
                        list = new List<string>();
                        list.Add("冠亚和");
                        list.Add("冠亚大小");
                        list.Add("冠亚小大");
                        list.Add("冠亚单双");
                        list.Add("冠亚双单");
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// The position argument is ignored. For example, "龙虎" matches no case and returns the
        /// fallback 9.
        /// </summary>
        public override double GetDefaultPeiLv(string playType, string position)
        {
            switch (playType)
            {
                case "大小":
                case "单双":
                    return 1.96;
                case "定位":
                    return 9.6;
                case "冠亚大小":
                    return 1.96;
            }
            return 9;
        }
    }
}

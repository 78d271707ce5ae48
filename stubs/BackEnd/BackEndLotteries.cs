// Back-end stand-in (not the real back end): the lottery codes it hands out and the ball rule of each, used to
// check added draws and to generate random ones. Each rule is what the product's plan computer for the code
// (PlanComputerHelper.CreateComputer) computes on: the codes it gives the 11选5 computer draw five distinct balls 1-11.
// The codes are the values of the product's LotteryInfo.ShortNameCode
// (Norlanex.Lottery.Entity/LotteryInfo.cs): keep both lists the same.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JiHuaStubs.BackEnd
{
    public static class BackEndLotteries
    {
        private class Rule
        {
            public string Name;
            public int Count;
            public int Min;
            public int Max;
            public bool Distinct;
        }

        // code → (name, number of balls, smallest, largest, balls distinct)
        private static readonly Dictionary<string, Rule> rules = new Dictionary<string, Rule>(StringComparer.Ordinal)
        {
            { "CQSSC", new Rule { Name = "重庆时时彩", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "TJSSC", new Rule { Name = "天津时时彩", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "XJSSC", new Rule { Name = "新疆时时彩", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "SHSSLC", new Rule { Name = "上海时时乐", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "SSC", new Rule { Name = "北京PK拾", Count = 10, Min = 1, Max = 10, Distinct = true } },
            { "SSCHK", new Rule { Name = "幸运飞艇", Count = 10, Min = 1, Max = 10, Distinct = true } },
            { "BJKSC", new Rule { Name = "北京快三", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "ZZKSC", new Rule { Name = "郑州快三", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "FiveTen", new Rule { Name = "11选5", Count = 5, Min = 1, Max = 11, Distinct = true } },
            { "CQKLSF", new Rule { Name = "重庆快乐十分", Count = 8, Min = 1, Max = 20, Distinct = true } },
            { "GZKLSF", new Rule { Name = "广东快乐十分", Count = 8, Min = 1, Max = 20, Distinct = true } },
            { "BJKLSF", new Rule { Name = "北京快乐十分", Count = 8, Min = 1, Max = 20, Distinct = true } },
        };

        public const string DefaultCode = "FiveTen";

        public static bool IsKnown(string code)
        {
            return code != null && rules.ContainsKey(code);
        }

        public static IEnumerable<string> Codes
        {
            get { return rules.Keys; }
        }

        public static string NameOf(string code)
        {
            return rules[code].Name;
        }

        /// <summary>Parses "1,2,3" and checks it against the lottery's rule.</summary>
        public static List<int> ParseValues(string code, string values)
        {
            if (!IsKnown(code))
            {
                throw new ArgumentException("未知的彩种代码: " + code);
            }
            var rule = rules[code];
            var balls = (values ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            if (balls.Count != rule.Count || balls.Any(b => b < rule.Min || b > rule.Max) || (rule.Distinct && balls.Distinct().Count() != balls.Count))
            {
                throw new ArgumentException(string.Format("开奖号码不符合{0}: {1}个号码, {2}-{3}{4}", rule.Name, rule.Count, rule.Min, rule.Max, rule.Distinct ? ", 不重复" : ""));
            }
            return balls;
        }

        public static List<int> Random(string code, Random random)
        {
            var rule = rules[code];
            var balls = new List<int>();
            while (balls.Count < rule.Count)
            {
                int b = random.Next(rule.Min, rule.Max + 1);
                if (!rule.Distinct || !balls.Contains(b))
                {
                    balls.Add(b);
                }
            }
            return balls;
        }

        public static string Format(IEnumerable<int> balls)
        {
            return string.Join(",", balls.Select(b => b.ToString("00")));
        }
    }
}

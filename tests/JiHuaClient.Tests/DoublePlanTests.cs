/*
 * Checks the double-plan lookup tables and defaults. Every game computer must give positions,
 * options and odds above 1 for each play type. The Klsf computer must return exact lists and fall
 * back for unknown types. An odds handler must replace the default, cycle texts must convert to
 * cycles and back, and a new plan and group setting must start with their defaults.
 */
using System.Linq;
using Norlanex.Lottery.Entity;
using Xunit;

namespace JiHuaClient.Tests
{
    public class DoublePlanTests
    {
        [Fact]
        public void EachGameOffersPositionsOptionsAndOddsForEveryPlayType()
        {
            // The four game computers are checked through their shared base type, so every table
            // lookup must answer for each of them.
            DoublePlanPlayTypeComputer[] games =
            {
                new SsqDoublePlanPlayTypeComputer(), new PK10DoublePlanPlayTypeComputer(),
                new SyxwDoublePlanPlayTypeComputer(), new KlsfDoublePlanPlayTypeComputer()
            };
            foreach (var game in games)
            {
                Assert.NotEmpty(game.AllTypes);
                foreach (var type in game.AllTypes)
                {
                    var positions = game.GetPosition(type);
                    Assert.NotEmpty(positions);
                    // Only the first position of each type is probed, so options and odds of the
                    // other positions are left unchecked.
                    Assert.NotEmpty(game.GetChoseNumbers(type, positions[0]));
                    Assert.True(game.GetDefaultPeiLv(type, positions[0]) > 1);
                }
            }
        }

        [Fact]
        public void KlsfTablesUseTheNamedConstants()
        {
            var klsf = new KlsfDoublePlanPlayTypeComputer();
            Assert.Equal(new[] { "大小", "单双", "和值", "龙虎" }, klsf.AllTypes);
            Assert.Equal(new[] { "大", "小" }, klsf.GetChoseNumbers("大小", null));
            Assert.Equal(new[] { "单", "双" }, klsf.GetChoseNumbers("单双", null));
            Assert.Equal(new[] { "龙", "虎" }, klsf.GetChoseNumbers("龙虎", null));
            // 和值 offers 20 options over 8 positions, while 龙虎 has the single position 第一位.
            Assert.Equal(20, klsf.GetChoseNumbers("和值", null).Count);
            Assert.Equal(8, klsf.GetPosition("和值").Count);
            Assert.Equal(new[] { "第一位" }, klsf.GetPosition("龙虎"));
            Assert.Equal(50, klsf.GetDefaultPeiLv("和值", null));
            // An unknown play type falls back to odds of 9 and an empty option list instead of
            // throwing.
            Assert.Equal(9, klsf.GetDefaultPeiLv("其它", null));
            Assert.Empty(klsf.GetChoseNumbers("其它", null));
        }

        /// <summary>
        /// The subclass exposes the protected OnGetPeiLv so the test can read the odds the computer
        /// would actually use.
        /// </summary>
        private class OddsProbe : PK10DoublePlanPlayTypeComputer
        {
            public double Odds(string type, string pos) => OnGetPeiLv(type, pos);
        }

        [Fact]
        public void GetPeiLvHandlerOverridesTheDefaultOdds()
        {
            var pk10 = new OddsProbe();
            // With no GetPeiLv handler attached, the odds used are the default odds.
            Assert.Equal(pk10.GetDefaultPeiLv("定位", "冠军"), pk10.Odds("定位", "冠军"));
            pk10.GetPeiLv += (type, pos) => 8.8;
            Assert.Equal(8.8, pk10.Odds("定位", "冠军"));
        }

        [Fact]
        public void CycleTextMapsToCycleAndBack()
        {
            var cycle = new DoublePlanCycle();
            Assert.Equal(5, cycle.AllCycles.Count);
            // Each listed text must convert to a cycle number and back to the same text.
            foreach (var text in cycle.AllCycles)
                Assert.Equal(text, cycle.GetPlanCycleStr(cycle.GetPlanCycle(text)));
            Assert.Equal(10000, cycle.GetPlanCycle("盈利则滚"));
            // Unmatched input falls back instead of throwing: cycle 0 gives the text 3期一滚, and
            // unknown text gives 3.
            Assert.Equal("3期一滚", cycle.GetPlanCycleStr(0));
            Assert.Equal(3, cycle.GetPlanCycle("未知"));
        }

        [Fact]
        public void NewPlanAndQQunSettingCarryTheirDefaults()
        {
            var plan = new DoublePlan();
            Assert.Equal(1, plan.NoteCount);
            Assert.Equal(2, plan.OneNoteMoney);
            Assert.Equal(3, plan.OpenAfterFailCount);
            Assert.Equal(1, plan.OpenStrategy);
            var setting = new QQunGroupSetting();
            Assert.Empty(setting.QQunInfoList);
            Assert.EndsWith("Data", setting.RecordDirectory);
            Assert.Equal("", setting.SendPlanMode);
        }
    }
}

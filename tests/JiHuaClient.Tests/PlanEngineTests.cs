/*
 * Exercises the plan computers. History builds numbered draw lists and returns them newest first.
 * Args wraps those draws with a lottery code, compute type, position, count of predicted numbers
 * and window length, and PlanComputerHelper.CreateComputer picks the computer class from the code.
 * Each plan test computes an expression over the draws and checks the windows through
 * AssertResults, which expects every drawn window followed by exactly one still open. Other tests
 * run the formula search once, both directly and through ComputeFormulaHelper, and check which
 * halls may auto-publish; tests that change JiHuaApp.Cache put the old values back in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Calculator.Operators;
using Norlanex.Suit.Core.Formulas;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Utilities.Args;
using Norlanex.Suit.Utilities.Entities;
using Xunit;

namespace JiHuaClient.Tests
{
    // changes JiHuaApp.Cache for one test: other test classes that use it share this collection
    [Collection("JiHuaApp.Cache")]
    public class PlanEngineTests
    {
        /// <summary>Draws given oldest first, numbered from firstNumber; returned newest first like HistoryStages.</summary>
        private static List<PlanComputeStage> History(int firstNumber, params string[] opens)
        {
            // Draw i gets number firstNumber + i and opens ten minutes after draw i - 1, so
            // History(100, a, b, c) yields stages 100, 101 and 102 with rising open times.
            var list = opens.Select((open, i) => new PlanComputeStage
            {
                FullStageNumber = firstNumber + i,
                OpenTime = new DateTime(2026, 12, 14).AddMinutes(10 * i),
                StageOpenFullValue = open
            }).ToList();
            // Reversing puts the newest draw at index 0, so History(100, eight draws) starts with
            // stage 107; the plan computers and the window assertions in this file rely on that
            // order.
            list.Reverse();
            return list;
        }

        /// <summary>A PK10 draw with the given champion; the other places follow in order.</summary>
        private static string Pk10Draw(int champion)
        {
            // The champion leads and the nine other numbers follow in ascending order, each padded
            // to two digits: Pk10Draw(5) is 05,01,02,03,04,06,07,08,09,10, so every draw is an
            // ordering of 1-10.
            return string.Join(",", new[] { champion }.Concat(Enumerable.Range(1, 10).Where(v => v != champion)).Select(v => v.ToString("00")).ToArray());
        }

        /// <summary>
        /// code picks the computer class; range is how many stages each window spans, as the
        /// two-stage windows 001-002 in the PK10 test show.
        /// </summary>
        private static PlanComputeArgs Args(string code, string type, string position, int resultCount, int range, List<PlanComputeStage> history)
        {
            return new PlanComputeArgs(code)
            {
                PlanComputeType = type,
                PlanComputePosition = position,
                ResultNumberCount = resultCount,
                StageRangeCount = range,
                ComputeStageList = history
            };
        }

        /// <summary>
        /// A result holds one item per drawn window and then exactly one open window, so three
        /// expected outcomes mean four items in all.
        /// </summary>
        private static void AssertResults(PlanComputeResult result, params bool?[] expected)
        {
            Assert.Equal(expected.Length + 1, result.Items.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.True(result.Items[i].IsOpened);
                Assert.Equal(expected[i], result.Items[i].Result);
            }
            // The last item is the window still waiting for draws: it is not opened and has no
            // outcome yet.
            Assert.False(result.Items.Last().IsOpened);
            Assert.Null(result.Items.Last().Result);
        }

        // default computer: digits 0-9 that may repeat; "第2位" is the second digit
        private static readonly List<PlanComputeStage> digits = History(100,
            "1,2,3", "0,4,0", "9,6,9", "3,3,3", "5,1,5", "2,2,2", "6,7,1", "0,0,0");

        [Fact]
        public void Pk10PlanPredictsThreeNumbersForTheChampionOverTwoStageWindows()
        {
            // Stages 733000 to 733006 with champions 3,1,5,9,2,7,1; with two-stage windows the
            // first window is 001-002, predicted from 733000.
            var history = History(733000, new[] { 3, 1, 5, 9, 2, 7, 1 }.Select(Pk10Draw).ToArray());
            var computer = PlanComputerHelper.CreateComputer(Args(LotteryInfo.ShortNameCode.BJPK10, "定位形态", "冠军", 3, 2, history));
            Assert.IsType<PK10PlanComputer>(computer);

            // The count of 7 equals the number of draws, so every stage takes part.
            var result = computer.Compute("{冠军}", 7);

            // Each prediction starts one above the champion of the draw before its window. 733000
            // had 3, giving 04,05,06, which champion 5 of 733002 hits. 733004 had 2 and 733006 had
            // 1, giving 03,04,05 and 02,03,04.
            AssertResults(result, true, false, false);
            var first = result.Items[0];
            // Stage numbers are shown by their last three digits, so 733001 becomes 001; the full
            // number stays in BeginFullStageNumber.
            Assert.Equal("001", first.BeginStageNumber);
            Assert.Equal("002", first.EndStageNumber);
            Assert.Equal("04,05,06", first.MatchSerialNumber);
            Assert.Equal("号码：04,05,06", first.DisplayValue);
            // Champion 1 at 001 is not among 04,05,06, so the hit is recorded at 002 along with
            // that draw's full value.
            Assert.Equal("002", first.MatchStageNumber);
            Assert.Equal(Pk10Draw(5), first.MatchStageData);
            Assert.Equal("号码：03,04,05", result.Items[2].DisplayValue);
            Assert.Equal("号码：02,03,04", result.Items[3].DisplayValue);
            // The open window starts at the stage after the newest draw, 733006 + 1, which is also
            // the stage now being drawn.
            Assert.Equal(733007, result.Items[3].BeginFullStageNumber);
            Assert.Equal("733007", result.OpeningStageNumber);

            // 定位质合 names primes 质 and composites 合
            var zhiHe = PlanComputerHelper.CreateComputer(Args(LotteryInfo.ShortNameCode.BJPK10, "定位质合", "冠军", 3, 2, history)).Compute("{冠军}", 7);
            // The same numbers, shown by kind: 04,05,06 read as composite, prime, composite, and
            // the open window's 02,03,04 as prime, prime, composite.
            Assert.Equal(new[] { "质合：合,质,合", "质合：质,质,合" }, new[] { zhiHe.Items[0].DisplayValue, zhiHe.Items[3].DisplayValue });
        }

        [Fact]
        public void AutoPublishHallsAreTheSwitchedOnOnesOfTheStrategyWithACheckedPlan()
        {
            // MyHalls is process-wide cache state, so it is saved here and put back in finally
            // even when the assertion fails.
            var old = JiHuaApp.Cache.MyHalls;
            try
            {
                Func<int, string, string, string, PlanChannelHall> hall = (id, auto, strategy, check) => new PlanChannelHall
                {
                    PlanChannelHallID = id, IsOpenAutoPublish = auto, PlanPublishStrategy = strategy,
                    PlanRefs = new List<PlanChannelHallRef> { new PlanChannelHallRef { IsCheck = check } }
                };
                JiHuaApp.Cache.MyHalls = new List<PlanChannelHall> { hall(1, "Y", "5", "Y"), hall(2, "N", "5", "Y"), hall(3, "Y", "10", "Y"), hall(4, "Y", "5", "N"), hall(5, null, "5", "Y") };
                // Hall 2 is switched off, hall 3 follows strategy 10 and hall 4 has no checked
                // plan, so only 1 and 5 remain; hall 5 shows that a null IsOpenAutoPublish counts
                // as switched on.
                Assert.Equal(new[] { 1, 5 }, PlanHallComputerHelper.GetCanAutoPublishHalls("5").Select(h => h.PlanChannelHallID));
            }
            finally
            {
                JiHuaApp.Cache.MyHalls = old;
            }
        }

        [Fact]
        public void SyxwPlanMatchesTheFirstTwoBallsAgainstThreePredictions()
        {
            // Four draws, 261214001 to 004, with one-stage windows give three judged windows and
            // the open one.
            var history = History(261214001, "01,02,03,04,05", "04,06,01,02,03", "11,03,01,02,04", "05,04,01,02,03");
            var args = Args(LotteryInfo.ShortNameCode.FiveTen, "02", "万", 3, 1, history);
            // Play type 2 needs both of the first two balls in the prediction: stage 003 opens
            // 11,03 against 11,1,2 and misses, although 11 is among them.
            args.PlanPlayType = "2";
            var computer = PlanComputerHelper.CreateComputer(args);
            Assert.IsType<SyxwPlanComputer>(computer);

            var result = computer.Compute("F0+F1", 30);

            AssertResults(result, true, false, true);
            // Predictions wrap past 11 back to 1, as in 11,1,2 and 10,11,1; the open window's
            // 10,11,1 is also what UCPlanChannel shows for the same draws and expression.
            Assert.Equal(new[] { "4,5,6", "11,1,2", "4,5,6", "10,11,1" }, result.Items.Select(i => i.DisplayValue).ToArray());
            // Eleven-ball stages are shown by their last two digits.
            Assert.Equal("02", result.Items[0].BeginStageNumber);
            Assert.Equal("05,04,01,02,03", result.Items[2].MatchStageData);
        }

        [Fact]
        public void ComputerMadeFromTheBackEndsDrawRowsComputesTheSamePlan()
        {
            var history = History(261214001, "01,02,03,04,05", "04,06,01,02,03", "11,03,01,02,04", "05,04,01,02,03");
            var doc = new XmlDocument();
            // Writes the same draws as back-end rows, newest first. The time format keeps only
            // whole seconds, which is enough because History uses whole minutes.
            doc.LoadXml("<result><rows>" + string.Concat(history.Select(h => string.Format(
                "<row><issue>{0}</issue><opencode>{1}</opencode><opentime>{2:yyyy-MM-dd HH:mm:ss}</opentime></row>",
                h.FullStageNumber, h.StageOpenFullValue, h.OpenTime)).ToArray()) + "</rows></result>");
            // Rows are keyed by issue; the count confirms that each draw became one row.
            var rows = new DynamicItemList(doc.DocumentElement, "rows", new List<string>() { "issue" }, true);
            Assert.Equal(4, rows.Count);

            // This overload takes the rows plus the play type, compute type, position, count and
            // window length that SyxwPlanMatchesTheFirstTwoBallsAgainstThreePredictions sets on
            // PlanComputeArgs, so the outcomes must match that test.
            var computer = PlanComputerHelper.CreateComputer(LotteryInfo.ShortNameCode.FiveTen, rows, "2", "02", "万", 3, 1);
            Assert.IsType<SyxwPlanComputer>(computer);
            var result = computer.Compute("F0+F1", 30);

            AssertResults(result, true, false, true);
            Assert.Equal("10,11,1", result.Items[3].DisplayValue);
            // The rows become stages again, newest first, with each open time parsed back from its
            // text.
            Assert.Equal(history[0].OpenTime, computer.ComputeArgs.ComputeStageList[0].OpenTime);
        }

        [Fact]
        public void KlsfPlanJudgesBigAndSmallOfTheFirstBall()
        {
            // Four draws whose first balls are 05, 15, 12 and 03.
            var history = History(2026121401, "05,01,02,03,04,06,07,08", "15,01,02,03,04,06,07,08",
                "12,01,02,03,04,06,07,08", "03,01,02,04,05,06,07,08");
            var computer = PlanComputerHelper.CreateComputer(Args(LotteryInfo.ShortNameCode.CQKLSF, "大小走势", "一位", 1, 1, history));
            Assert.IsType<KlsfPlanComputer>(computer);

            var result = computer.Compute("1开奖结果+3", 10);

            // The first window predicts 小 and misses on 15; the next two predict 大, and 12 hits
            // while 03 misses.
            AssertResults(result, false, true, false);
            Assert.Equal(new[] { "大小走势：小", "大小走势：大", "大小走势：大", "大小走势：小" }, result.Items.Select(i => i.DisplayValue).ToArray());
            Assert.Equal("09", result.Items[0].MatchSerialNumber);
        }

        [Fact]
        public void DefaultLotteryPlanKeepsAPartlyDrawnWindowOpenAndListsItsBets()
        {
            // D3 has no computer of its own, so it gets BasePlanComputer itself; digits holds
            // stages 100 to 107.
            var computer = PlanComputerHelper.CreateComputer(Args("D3", "定位", "第2位", 2, 3, digits));
            Assert.Equal(typeof(BasePlanComputer), computer.GetType());

            var result = computer.Compute("F0*2+F2", 0);

            // The first window's 5,6 is hit at 102, whose second digit is 6. The second window's
            // 7,8 misses, and that miss is recorded at 105.
            AssertResults(result, true, false, true);
            Assert.Equal(new[] { "号码：5,6", "号码：7,8", "号码：6,7", "号码：3,4" }, result.Items.Select(i => i.DisplayValue).ToArray());
            Assert.Equal("102", result.Items[0].MatchStageNumber);
            Assert.Equal("105", result.Items[1].MatchStageNumber);
            // The opening stage is 107 although 107 is already drawn: the open window has started
            // but is not complete.
            Assert.Equal("107", result.OpeningStageNumber);
            // The bets are the open window's numbers, 3 and 4, written with two digits.
            Assert.Equal(new[] { "03", "04" }, result.TouZhuResultList);
        }

        [Fact]
        public void LongHuValueComparesTwoBalls()
        {
            // The first ball is compared with the second: larger gives 龙 and smaller gives 虎. An
            // equal pair gives 和 only when the third argument is true, and 虎 otherwise.
            Assert.Equal("龙", BasePlanComputer.GetLongHuValue(7, 3, true));
            Assert.Equal("虎", BasePlanComputer.GetLongHuValue(2, 9, true));
            Assert.Equal("和", BasePlanComputer.GetLongHuValue(5, 5, true));
            Assert.Equal("虎", BasePlanComputer.GetLongHuValue(5, 5, false));
        }

        private static FormulaSearchConditionCollection Search(double minHitRate, List<PlanComputeStage> history)
        {
            // One search pass over the last 20 stages, with OutTime 20; the single condition asks
            // for a hit rate of at least minHitRate.
            var conditions = new FormulaSearchConditionCollection() { OutTime = 20, LastStageCount = 20, SearchCount = 1 };
            conditions.Add(new FormulaSearchConditionItem() { CompareType = OperatorType.GreaterThanOrEqual, CompareValue = minHitRate });
            // The search always works on a PK10 first-place plan with one number and one-stage
            // windows.
            conditions.ComputeArgs = Args(LotteryInfo.ShortNameCode.BJPK10, "定位形态", "第一名", 1, 1, history);
            return conditions;
        }

        /// <summary>Runs one search pass and returns the expression found, or null when the pass ended without one.</summary>
        private static string RunSearch(FormulaSearchConditionCollection conditions)
        {
            var builder = new FormulaBuider() { MaxBuidCommandCount = 2, MaxConstValue = 3, MaxSumComplexOperatorCount = 1 };
            var done = new ManualResetEventSlim();
            string found = null;
            // A completed build stores its expression before releasing the wait, so found is set
            // by the time Wait returns.
            builder.FormulaBuidCompleted += (s, e) => { found = e.Expression; done.Set(); };
            // A pass that ends without a match only releases the wait, which leaves found null.
            builder.BuidThreadExecuting += (s, e) => { if (e.NoticeType == ExecutingNoticeType.OnceComputeCompleted) done.Set(); };
            builder.StartBuidAsync(conditions, false);
            // One of the two events must arrive within 60 seconds or the test fails.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            // StopBuid runs whether or not a formula was found, so no search keeps running into
            // the next call.
            builder.StopBuid();
            return found;
        }

        [Fact]
        public void FormulaSearchFindsAFormulaWhereOneExistsAndEndsThePassWhereNoneDoes()
        {
            // the champion goes up by one every draw, so "{第一名}" (the champion, plus one) always hits
            var rising = History(1, Enumerable.Range(0, 25).Select(i => Pk10Draw(i % 10 + 1)).ToArray());
            Assert.Equal("{第一名}", RunSearch(Search(85, rising)));

            // no plan can hit more than every time
            Assert.Null(RunSearch(Search(100.5, rising)));
        }

        [Fact]
        public void ComputeFormulaHelperReportsTheFormulaOnTheCallersThreadAndFallsBackToTheBestOne()
        {
            // The same rising draws as the search test: 25 stages whose champion goes up by one
            // each time.
            var rising = History(1, Enumerable.Range(0, 25).Select(i => Pk10Draw(i % 10 + 1)).ToArray());
            var oldCode = JiHuaApp.Cache.LotteryCode;
            var oldStages = JiHuaApp.Cache.HistoryStages;
            // The helper's completion event is expected on the calling thread, so a WinForms
            // context is installed for the test and the old one is restored afterwards.
            var oldContext = SynchronizationContext.Current;
            try
            {
                JiHuaApp.Cache.LotteryCode = LotteryInfo.ShortNameCode.BJPK10;
                JiHuaApp.Cache.HistoryStages = rising;
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // The hall plan describes the same first-place search; its Expression is the text
                // "null".
                var hallRef = new PlanChannelHallRef()
                {
                    PlanComputeType = "定位形态", PlanComputePosition = "第一名", ResultNumberCount = 1, StageRangeCount = 1, Expression = "null"
                };
                Func<FormulaSearchConditionCollection, string> run = conditions =>
                {
                    var compute = new ComputeFormulaHelper();
                    int raisedOn = -1;
                    compute.ComputeCompleted += (s, e) => raisedOn = Thread.CurrentThread.ManagedThreadId;
                    compute.Compute(hallRef, conditions, 20, 1);
                    var until = DateTime.Now.AddSeconds(60);
                    // Pumping the message queue lets a completion posted through the WinForms
                    // context run on this thread. The loop ends when the event has run or after 60
                    // seconds.
                    while (raisedOn == -1 && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    // This fails both when the event never came and when it came on another
                    // thread.
                    Assert.Equal(Thread.CurrentThread.ManagedThreadId, raisedOn);
                    return compute.Expression;
                };

                // Even with null conditions, the helper finds the always-hitting expression.
                Assert.Equal("{第一名}", run(null));
                // nothing can meet 101%: after its one pass of a second the helper gives the best formula it saw
                var impossible = new FormulaSearchConditionCollection() { OutTime = 1 };
                impossible.Add(new FormulaSearchConditionItem() { CompareType = OperatorType.GreaterThan, CompareValue = 100 });
                Assert.Equal("{第一名}", run(impossible));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(oldContext);
                JiHuaApp.Cache.LotteryCode = oldCode;
                JiHuaApp.Cache.HistoryStages = oldStages;
            }
        }

        [Fact]
        public void WindowsCountOnlyTheNewestStagesAndAKillPlanFailsWhenAKilledNumberComes()
        {
            // The same plan as the default-computer test, this time with a count of 3.
            var computer = PlanComputerHelper.CreateComputer(Args("D3", "定位", "第2位", 2, 3, digits));
            // the three newest stages form one window, predicted from the stage before them: 5,6 never comes
            var newest = computer.Compute("F0*2+F2", 3);
            // Two items: the one drawn window, 105-107, and the open window.
            Assert.Equal(2, newest.Items.Count);
            Assert.Equal(105, newest.Items[0].BeginFullStageNumber);
            Assert.Equal("号码：5,6", newest.Items[0].DisplayValue);
            // The second digits of 105, 106 and 107 are 2, 7 and 0, none of them 5 or 6.
            Assert.False(newest.Items[0].Result);
            // With a count of 3, window 105-107 is complete, so the opening stage is the next one,
            // 108, not 107.
            Assert.Equal("108", newest.OpeningStageNumber);

            var args = Args("D3", "定位", "第2位", 2, 3, digits);
            args.IsShaMa = true;
            var kill = PlanComputerHelper.CreateComputer(args).Compute("F0*2+F2", 0);
            // The first window kills 5 and 6, and stage 102 opens 6 in second place, so the kill
            // fails there.
            Assert.False(kill.Items[0].Result);
            Assert.Equal("102", kill.Items[0].MatchStageNumber);
            // the open window kills 3 and 4, so the bets are the other eight digits
            Assert.Equal(new[] { "00", "01", "02", "05", "06", "07", "08", "09" }, kill.TouZhuResultList);
        }

        [Fact]
        public void RepeatingGamesMayPredictOneValueTwiceOthersMoveToTheNextFreeValue()
        {
            // Digits may repeat, so writing the same term twice predicts 01 twice.
            var repeat = PlanComputerHelper.CreateComputer(Args("D3", "定位", "第1位", 1, 1, digits)).Compute("F0,F0", 0);
            Assert.Equal("01,01", repeat.Items[0].MatchSerialNumber);

            var balls = History(1, "01,02,03,04,05", "04,06,01,02,03");
            var args = Args(LotteryInfo.ShortNameCode.FiveTen, "0102-DingMaTouZhuResult", "万", 1, 1, balls);
            args.PlanPlayType = "2";
            // Eleven-ball draws hold distinct balls, so the repeated term's value moves on to the
            // next free value, giving three different numbers.
            var noRepeat = PlanComputerHelper.CreateComputer(args).Compute("F0,F0,F1", 0);
            Assert.Equal("02,03,04", noRepeat.Items[0].MatchSerialNumber);
            // The display lists every ordered pair of two different numbers from 02, 03 and 04: 3
            // × 2 = 6 pairs.
            Assert.Equal("0203,0204,0302,0304,0402,0403", noRepeat.Items[0].DisplayValue);
        }

        [Fact]
        public void UnknownCodesGetTheGeneralComputerAndAnEmptyCodeIsRefused()
        {
            // Any code without its own computer falls back to BasePlanComputer, while Lunar shares
            // the PK10 computer.
            Assert.Equal(typeof(BasePlanComputer), PlanComputerHelper.CreateComputer(new PlanComputeArgs("NoSuchGame")).GetType());
            Assert.IsType<PK10PlanComputer>(PlanComputerHelper.CreateComputer(new PlanComputeArgs(LotteryInfo.ShortNameCode.Lunar)));
            // A missing code and an empty one are both refused with a plain Exception;
            // Throws<Exception> demands that exact type.
            var ex = Assert.Throws<Exception>(() => PlanComputerHelper.CreateComputer(new PlanComputeArgs()));
            Assert.Equal("参数指定的彩种不能为空", ex.Message);
            Assert.Throws<Exception>(() => PlanComputerHelper.CreateComputer(new PlanComputeArgs("")));
        }
    }
}

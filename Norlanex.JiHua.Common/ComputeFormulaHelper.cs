using System;
using System.Threading;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Calculator.Operators;
using Norlanex.Suit.Core.Formulas;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Utilities.Args;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 计划公式计算：finds a formula for a plan that has none, with FormulaBuider, and raises ComputeCompleted
    /// (on the thread that called Compute when it has a synchronization context, e.g. the UI thread) with
    /// Expression set.
    /// </summary>
    public class ComputeFormulaHelper
    {
        private readonly object bestLock = new object();
        private double bestHitRate = -1;
        private string bestExpression;

        /// <summary>
        /// 计算出的公式：the first formula that met the conditions, else the formula with the best hit rate seen;
        /// null when no formula could be computed (e.g. no draw history).
        /// </summary>
        public string Expression { get; private set; }

        /// <summary>公式计算完成</summary>
        public event EventHandler ComputeCompleted;

        /// <summary>
        /// Starts the search for hallRef's plan over the newest lastStageCount stages of JiHuaApp.Cache.HistoryStages.
        /// conditions null means the hall editor's: hit rate at least 85, passes of 10 seconds. The search gives up
        /// after maxPassCount passes without a formula that meets them.
        /// </summary>
        public void Compute(PlanChannelHallRef hallRef, FormulaSearchConditionCollection conditions, int lastStageCount, int maxPassCount = 1)
        {
            if (conditions == null)
            {
                conditions = new FormulaSearchConditionCollection() { OutTime = 10, SearchCount = 1 };
                conditions.Add(new FormulaSearchConditionItem() { CompareType = OperatorType.GreaterThanOrEqual, CompareValue = 85d });
            }
            conditions.LastStageCount = lastStageCount;
            if (conditions.ComputeArgs == null)
            {
                var args = new PlanComputeArgs(JiHuaApp.Cache.LotteryCode);
                args.ResultNumberCount = hallRef.ResultNumberCount;
                args.StageRangeCount = hallRef.StageRangeCount;
                args.PlanPlayType = hallRef.PlanPlayType;
                args.PlanComputeType = hallRef.PlanComputeType;
                args.PlanComputePosition = hallRef.PlanComputePosition;
                args.NoteCount = hallRef.NoteCount;
                args.ComputeStageList = JiHuaApp.Cache.HistoryStages;
                args.IsShaMa = hallRef.IsShaMa == "Y" || hallRef.IsShaMa == "1";
                conditions.ComputeArgs = args;
            }
            var context = SynchronizationContext.Current;
            var builder = new FormulaBuider()
            {
                MaxBuidCommandCount = 10,
                MaxConstValue = 100,
                MaxSumComplexOperatorCount = 5,
                MaxContinueNumber = 3
            };
            int passCount = 0;
            int finished = 0;
            Action<string> complete = expression =>
            {
                if (Interlocked.Exchange(ref finished, 1) == 1)
                {
                    return;
                }
                builder.StopBuid();
                Expression = expression;
                if (context != null)
                {
                    context.Post(state => OnComputeCompleted(), null);
                }
                else
                {
                    OnComputeCompleted();
                }
            };
            builder.CheckExpression += (sender, e) =>
            {
                lock (bestLock)
                {
                    if (e.Result.HitRate > bestHitRate)
                    {
                        bestHitRate = e.Result.HitRate;
                        bestExpression = e.Result.Expression;
                    }
                }
            };
            builder.FormulaBuidCompleted += (sender, e) => complete(e.Expression);
            builder.BuidThreadExecuting += (sender, e) =>
            {
                if (e.NoticeType == ExecutingNoticeType.OnceComputeCompleted && (++passCount >= maxPassCount || !builder.IsBuiding))
                {
                    lock (bestLock)
                    {
                        complete(bestExpression);
                    }
                }
            };
            builder.StartBuidAsync(conditions, true);
        }

        protected virtual void OnComputeCompleted()
        {
            var handler = ComputeCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

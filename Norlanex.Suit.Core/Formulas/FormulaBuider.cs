using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Utilities.Args;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    /// 公式搜索：builds candidate formulas over the computer's variables, computes each one's plan over
    /// LastStageCount stages with the conditions' ComputeArgs and reports the first ones that meet the conditions.
    /// Candidates come in order of size: each variable, then a formula extended by one operator (+ - * / %)
    /// and one operand (a variable or a constant 1..MaxConstValue), up to MaxBuidCommandCount operands and
    /// MaxSumComplexOperatorCount of the operators * / %.
    /// The search runs on a background thread and raises its events there.
    /// </summary>
    public class FormulaBuider
    {
        /// <summary>The state of one search; StopBuid marks it stopped and a new search gets a new one.</summary>
        private class BuidRun
        {
            public volatile bool Stopped;
        }

        private static readonly char[] operators = new[] { '+', '-', '*', '/', '%' };

        private BuidRun current;

        public FormulaBuider()
        {
            MaxBuidCommandCount = 3;
            MaxConstValue = 10;
            MaxSumComplexOperatorCount = 1;
            CheckExpression += CheckConditions;
        }

        /// <summary>公式中最多的运算数（变量和常数）</summary>
        public int MaxBuidCommandCount { get; set; }

        /// <summary>公式中常数的最大值（常数从1开始）</summary>
        public int MaxConstValue { get; set; }

        /// <summary>公式中乘、除、取余运算符的最多个数</summary>
        public int MaxSumComplexOperatorCount { get; set; }

        /// <summary>允许的最大连错期数：a plan failing more windows in a row is rejected; 0 means no limit.</summary>
        public int MaxContinueNumber { get; set; }

        /// <summary>是否正在搜索</summary>
        public bool IsBuiding
        {
            get { return current != null && !current.Stopped; }
        }

        /// <summary>找到满足条件的公式（每个公式一次）</summary>
        public event EventHandler<FormulaBuiderResult> FormulaBuidCompleted;

        /// <summary>搜索线程通知：OnceComputeCompleted when a pass ends without (further) formulas.</summary>
        public event EventHandler<ThreadExecutingEventArgs> BuidThreadExecuting;

        /// <summary>
        /// 公式判断：raised for every candidate's plan. The builder's own handler (subscribed first) sets IsPass
        /// from the conditions and MaxContinueNumber; later handlers may change it.
        /// </summary>
        public event EventHandler<CheckExpressionEventHandlerArgs> CheckExpression;

        /// <summary>
        /// Starts a search, stopping one that is running. A pass ends after OutTime seconds or when no candidate
        /// is left; with isLoop the next pass goes on with the following candidates until SearchCount formulas
        /// are found, the candidates run out or StopBuid is called.
        /// </summary>
        /// <exception cref="ArgumentException">no conditions or no ComputeArgs</exception>
        public void StartBuidAsync(FormulaSearchConditionCollection conditions, bool isLoop)
        {
            if (conditions == null || conditions.ComputeArgs == null)
            {
                throw new ArgumentException("公式搜索条件和计算参数不能为空");
            }
            // Made here, so a bad lottery code fails in the caller rather than on the search thread.
            var computer = PlanComputerHelper.CreateComputer(conditions.ComputeArgs);
            StopBuid();
            var run = new BuidRun();
            current = run;
            var thread = new Thread(() => Buid(run, computer, conditions, isLoop));
            thread.IsBackground = true;
            thread.Name = "FormulaBuider";
            thread.Start();
        }

        /// <summary>
        /// Stops the running search; it raises no further events.
        /// </summary>
        public void StopBuid()
        {
            var run = current;
            if (run != null)
            {
                run.Stopped = true;
            }
        }

        private void Buid(BuidRun run, BasePlanComputer computer, FormulaSearchConditionCollection conditions, bool isLoop)
        {
            try
            {
                var candidates = EnumerateExpressions(computer.ConstNumberVariables.Select(v => v.Name).ToList()).GetEnumerator();
                int found = 0;
                bool exhausted = false;
                do
                {
                    var deadline = conditions.OutTime > 0 ? DateTime.Now.AddSeconds(conditions.OutTime) : DateTime.MaxValue;
                    while (DateTime.Now < deadline)
                    {
                        if (run.Stopped)
                        {
                            return;
                        }
                        if (!candidates.MoveNext())
                        {
                            exhausted = true;
                            break;
                        }
                        var expression = candidates.Current;
                        var result = computer.Compute(expression, conditions.LastStageCount);
                        var args = new CheckExpressionEventHandlerArgs(conditions, result);
                        OnCheckExpression(args);
                        if (!args.IsPass || run.Stopped)
                        {
                            continue;
                        }
                        OnFormulaBuidCompleted(new FormulaBuiderResult(expression));
                        if (++found >= Math.Max(1, conditions.SearchCount))
                        {
                            run.Stopped = true;
                            return;
                        }
                    }
                    if (run.Stopped)
                    {
                        return;
                    }
                    // After the last pass the search counts as stopped before its notice is raised.
                    bool last = !isLoop || exhausted;
                    if (last)
                    {
                        run.Stopped = true;
                    }
                    OnBuidThreadExecuting(new ThreadExecutingEventArgs(ExecutingNoticeType.OnceComputeCompleted));
                    if (last)
                    {
                        return;
                    }
                }
                while (!run.Stopped);
            }
            catch (Exception)
            {
                // e.g. no draw history: the pass ends so that callers waiting for it go on.
                if (!run.Stopped)
                {
                    run.Stopped = true;
                    OnBuidThreadExecuting(new ThreadExecutingEventArgs(ExecutingNoticeType.OnceComputeCompleted));
                }
            }
        }

        /// <summary>
        /// The candidates, smallest first.
        /// </summary>
        private IEnumerable<string> EnumerateExpressions(List<string> variables)
        {
            for (int count = 1; count <= Math.Max(1, MaxBuidCommandCount); count++)
            {
                foreach (var item in BuildExpressions(variables, count))
                {
                    yield return item.Key;
                }
            }
        }

        /// <summary>
        /// Formulas of exactly operandCount operands, each with its number of * / % operators.
        /// </summary>
        private IEnumerable<KeyValuePair<string, int>> BuildExpressions(List<string> variables, int operandCount)
        {
            if (operandCount == 1)
            {
                foreach (var v in variables)
                {
                    yield return new KeyValuePair<string, int>(v, 0);
                }
                yield break;
            }
            var operands = variables.Concat(Enumerable.Range(1, Math.Max(0, MaxConstValue)).Select(c => c.ToString())).ToList();
            foreach (var left in BuildExpressions(variables, operandCount - 1))
            {
                var text = operandCount == 2 ? left.Key : "(" + left.Key + ")";
                foreach (var op in operators)
                {
                    int complex = left.Value + (op == '+' || op == '-' ? 0 : 1);
                    if (complex > MaxSumComplexOperatorCount)
                    {
                        continue;
                    }
                    foreach (var operand in operands)
                    {
                        yield return new KeyValuePair<string, int>(text + op + operand, complex);
                    }
                }
            }
        }

        /// <summary>
        /// The builder's own check: every condition met and no longer run of failures than MaxContinueNumber.
        /// </summary>
        private void CheckConditions(object sender, CheckExpressionEventHandlerArgs e)
        {
            e.IsPass = (MaxContinueNumber <= 0 || e.Result.MaxContinueFailCount <= MaxContinueNumber) && e.Conditions.Check(e.Result);
        }

        protected virtual void OnCheckExpression(CheckExpressionEventHandlerArgs e)
        {
            var handler = CheckExpression;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFormulaBuidCompleted(FormulaBuiderResult e)
        {
            var handler = FormulaBuidCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnBuidThreadExecuting(ThreadExecutingEventArgs e)
        {
            var handler = BuidThreadExecuting;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

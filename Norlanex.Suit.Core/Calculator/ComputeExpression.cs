/*
 * Compiles an integer formula into postfix once and evaluates it against any number of stages.
 * Parse walks the text with a shunting-yard loop: a flag tracks whether an operand or an operator
 * is due next, and operators wait on a stack until one of lower priority arrives. Unary minus is
 * compiled at once as 0 minus the following operand, which FindOperandEnd locates and Parse
 * compiles recursively. Compute then runs the postfix list on a value stack, reading each variable
 * from the stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Calculator.Operators;
using Norlanex.Suit.Core.Variables;

namespace Norlanex.Suit.Core.Calculator
{
    /// <summary>
    /// 公式计算器：a compiled formula over the open values of one stage.
    /// A formula holds variables (by name or alias, e.g. "{冠军}", "F0", "1开奖结果"), integer constants,
    /// + - * / % and parentheses; "-" may also negate. Evaluation is integer arithmetic, left to right
    /// within a priority, * / % before + -.
    /// </summary>
    public class ComputeExpression
    {
        /// <summary>One element of the compiled (postfix) formula.</summary>
        private class Token
        {
            /// <summary>
            /// Each token has exactly one role: an operator when IsOperator is set, otherwise the
            /// variable when non-null, otherwise Constant.
            /// </summary>
            public IntComputeVariable Variable;
            public int Constant;
            public bool IsOperator;
            public OperatorType Operator;
        }

        private readonly List<Token> postfix;

        private ComputeExpression(List<Token> postfix)
        {
            this.postfix = postfix;
        }

        /// <summary>
        /// Compiles a formula against the variables it may use. Names and aliases are matched longest first,
        /// so "1开奖结果" is a variable, not the constant 1; a name wins over an equal alias.
        /// </summary>
        /// <exception cref="FormatException">the formula is empty or not well formed</exception>
        public static ComputeExpression Parse(string text, IEnumerable<IntComputeVariable> variables)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new FormatException("公式不能为空");
            }
            var lookup = new Dictionary<string, IntComputeVariable>();
            foreach (var v in variables)
            {
                // Names go in first; an alias is added only if no name or earlier alias already
                // owns that text.
                lookup[v.Name] = v;
            }
            // variables is enumerated here, above, and again by each negation's recursive Parse,
            // so it must yield the same items every time.
            foreach (var v in variables)
            {
                if (!string.IsNullOrEmpty(v.Alias) && !lookup.ContainsKey(v.Alias))
                {
                    lookup[v.Alias] = v;
                }
            }
            // Longest first makes the scan greedy: with keys "F0" and "F01", the text "F01"
            // matches the longer key.
            var keys = lookup.Keys.OrderByDescending(k => k.Length).ToList();

            var output = new List<Token>();
            var stack = new Stack<object>(); // OperatorType or '('
            // This is true at the start and after an operator or '(', and false after an operand
            // or ')'. It decides whether '-' negates or subtracts and whether '(' or ')' is
            // allowed.
            bool expectOperand = true;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                string key = keys.FirstOrDefault(k => string.CompareOrdinal(text, i, k, 0, k.Length) == 0);
                OperatorType op;
                // Keys are tried before digits, so a variable whose name begins with a digit is
                // not split into a constant. A key found where an operator is due falls through to
                // the later branches.
                if (key != null && expectOperand)
                {
                    output.Add(new Token { Variable = lookup[key] });
                    i += key.Length;
                    expectOperand = false;
                }
                else if (char.IsDigit(c) && expectOperand)
                {
                    int start = i;
                    while (i < text.Length && char.IsDigit(text[i])) i++;
                    // A constant beyond the int range makes int.Parse throw OverflowException
                    // rather than FormatException.
                    output.Add(new Token { Constant = int.Parse(text.Substring(start, i - start)) });
                    expectOperand = false;
                }
                else if (c == '(' && expectOperand)
                {
                    stack.Push('(');
                    i++;
                }
                else if (c == ')' && !expectOperand)
                {
                    // Operators are popped back to the matching '(', which is then dropped and
                    // never reaches the output.
                    while (stack.Count > 0 && !(stack.Peek() is char))
                    {
                        output.Add(new Token { IsOperator = true, Operator = (OperatorType)stack.Pop() });
                    }
                    if (stack.Count == 0)
                    {
                        throw new FormatException("公式括号不匹配：" + text);
                    }
                    stack.Pop();
                    i++;
                }
                else if (c == '-' && expectOperand)
                {
                    // Negation: the next operand compiled alone, taken from 0.
                    int end = FindOperandEnd(text, i + 1, keys);
                    // Because the operand is compiled on its own, negation binds tighter than *
                    // and /. "-(2+3)*4" becomes 0 2 3 + - 4 * and gives -20, while "--3" becomes 0
                    // 0 3 - - and gives 3.
                    output.Add(new Token { Constant = 0 });
                    output.AddRange(Parse(text.Substring(i + 1, end - i - 1), variables).postfix);
                    output.Add(new Token { IsOperator = true, Operator = OperatorType.Subtract });
                    i = end;
                    expectOperand = false;
                }
                else if (!expectOperand && OperatorHelper.TryGetArithmetic(c, out op))
                {
                    // Operators of equal or higher priority leave first, which gives left
                    // association: "8-3-2" compiles to 8 3 - 2 - and gives 3, not 7.
                    while (stack.Count > 0 && !(stack.Peek() is char)
                        && OperatorHelper.GetPriority((OperatorType)stack.Peek()) >= OperatorHelper.GetPriority(op))
                    {
                        output.Add(new Token { IsOperator = true, Operator = (OperatorType)stack.Pop() });
                    }
                    stack.Push(op);
                    expectOperand = true;
                    i++;
                }
                else
                {
                    // The reported position is 1-based and counts whitespace.
                    throw new FormatException(string.Format("公式第{0}个字符无法识别：{1}", i + 1, text));
                }
            }
            // This catches a trailing operator, as in "a+".
            if (expectOperand)
            {
                throw new FormatException("公式不完整：" + text);
            }
            while (stack.Count > 0)
            {
                // A '(' still on the stack never got its ')'.
                if (stack.Peek() is char)
                {
                    throw new FormatException("公式括号不匹配：" + text);
                }
                output.Add(new Token { IsOperator = true, Operator = (OperatorType)stack.Pop() });
            }
            return new ComputeExpression(output);
        }

        /// <summary>
        /// End of the operand that starts at index: a variable, a number, a parenthesised part or a further negation.
        /// </summary>
        private static int FindOperandEnd(string text, int index, List<string> keys)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index])) index++;
            if (index >= text.Length)
            {
                throw new FormatException("公式不完整：" + text);
            }
            string key = keys.FirstOrDefault(k => string.CompareOrdinal(text, index, k, 0, k.Length) == 0);
            if (key != null)
            {
                return index + key.Length;
            }
            if (char.IsDigit(text[index]))
            {
                while (index < text.Length && char.IsDigit(text[index])) index++;
                return index;
            }
            if (text[index] == '-')
            {
                // A chain of minus signs is skipped to reach the operand they apply to.
                return FindOperandEnd(text, index + 1, keys);
            }
            if (text[index] == '(')
            {
                // Depth counting finds the ')' that matches the one at index, skipping nested
                // pairs: in "(a+(b))*c" the end is just after the second ')'.
                int depth = 0;
                for (int i = index; i < text.Length; i++)
                {
                    if (text[i] == '(') depth++;
                    if (text[i] == ')' && --depth == 0) return i + 1;
                }
                throw new FormatException("公式括号不匹配：" + text);
            }
            throw new FormatException(string.Format("公式第{0}个字符无法识别：{1}", index + 1, text));
        }

        /// <summary>
        /// The formula's value over one stage's open values.
        /// </summary>
        public int Compute(PlanComputeStage stage)
        {
            var values = new Stack<int>();
            foreach (var token in postfix)
            {
                if (token.IsOperator)
                {
                    // Right is popped first because it was pushed last, so "8-3" computes 8 minus
                    // 3.
                    int right = values.Pop();
                    int left = values.Pop();
                    values.Push(OperatorHelper.Compute(token.Operator, left, right));
                }
                else if (token.Variable != null)
                {
                    values.Push(token.Variable.GetValue(stage));
                }
                else
                {
                    values.Push(token.Constant);
                }
            }
            return values.Pop();
        }
    }
}

using System;

namespace Norlanex.Suit.Core.Calculator.Operators
{
    /// <summary>
    /// Applies an OperatorType: arithmetic for formulas, comparison for search conditions.
    /// </summary>
    public static class OperatorHelper
    {
        /// <summary>
        /// The operator a formula character stands for: + - * / %.
        /// </summary>
        public static bool TryGetArithmetic(char c, out OperatorType type)
        {
            switch (c)
            {
                case '+': type = OperatorType.Add; return true;
                case '-': type = OperatorType.Subtract; return true;
                case '*': type = OperatorType.Multiply; return true;
                case '/': type = OperatorType.Divide; return true;
                case '%': type = OperatorType.Mod; return true;
            }
            type = OperatorType.Add;
            return false;
        }

        /// <summary>
        /// * / % bind tighter than + -.
        /// </summary>
        public static int GetPriority(OperatorType type)
        {
            return type == OperatorType.Add || type == OperatorType.Subtract ? 1 : 2;
        }

        /// <summary>
        /// Integer arithmetic. A division or remainder by zero gives 0, so a formula never fails on a draw.
        /// </summary>
        public static int Compute(OperatorType type, int left, int right)
        {
            switch (type)
            {
                case OperatorType.Add: return left + right;
                case OperatorType.Subtract: return left - right;
                case OperatorType.Multiply: return left * right;
                case OperatorType.Divide: return right == 0 ? 0 : left / right;
                case OperatorType.Mod: return right == 0 ? 0 : left % right;
            }
            throw new ArgumentException("不是算术运算符：" + type);
        }

        /// <summary>
        /// left (type) right, e.g. Compare(GreaterThanOrEqual, 90, 85) is true.
        /// </summary>
        public static bool Compare(OperatorType type, double left, double right)
        {
            switch (type)
            {
                case OperatorType.Equal: return left == right;
                case OperatorType.NotEqual: return left != right;
                case OperatorType.GreaterThan: return left > right;
                case OperatorType.GreaterThanOrEqual: return left >= right;
                case OperatorType.LessThan: return left < right;
                case OperatorType.LessThanOrEqual: return left <= right;
            }
            throw new ArgumentException("不是比较运算符：" + type);
        }
    }
}

namespace Norlanex.Suit.Core.Calculator.Operators
{
    /// <summary>
    /// 运算符类型：the arithmetic operators of a formula and the comparisons of a search condition.
    /// </summary>
    public enum OperatorType
    {
        /// <summary>加 +</summary>
        Add,
        /// <summary>减 -</summary>
        Subtract,
        /// <summary>乘 *</summary>
        Multiply,
        /// <summary>除 / (integer division)</summary>
        Divide,
        /// <summary>取余 %</summary>
        Mod,
        /// <summary>等于</summary>
        Equal,
        /// <summary>不等于</summary>
        NotEqual,
        /// <summary>大于</summary>
        GreaterThan,
        /// <summary>大于等于</summary>
        GreaterThanOrEqual,
        /// <summary>小于</summary>
        LessThan,
        /// <summary>小于等于</summary>
        LessThanOrEqual
    }
}

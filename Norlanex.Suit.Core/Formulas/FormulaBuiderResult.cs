using System;

namespace Norlanex.Suit.Core.Formulas
{
    /// <summary>
    /// 公式搜索结果：a formula that met the search conditions.
    /// </summary>
    public class FormulaBuiderResult : EventArgs
    {
        public FormulaBuiderResult(string expression)
        {
            Expression = expression;
        }

        /// <summary>公式</summary>
        public string Expression { get; private set; }
    }
}

using Norlanex.Lottery.Entity;

namespace Norlanex.Suit.Core.Variables
{
    /// <summary>
    /// 整数计算变量：a formula variable bound to one open-value position of a stage, known under its name
    /// and its alias (e.g. "{第一名}" / "{冠军}").
    /// </summary>
    public class IntComputeVariable
    {
        public IntComputeVariable(string name, string alias, int openValueIndex)
        {
            Name = name;
            Alias = alias;
            OpenValueIndex = openValueIndex;
        }

        /// <summary>变量名</summary>
        public string Name { get; private set; }

        /// <summary>别名</summary>
        public string Alias { get; private set; }

        /// <summary>开奖号码中的位置（从0开始）</summary>
        public int OpenValueIndex { get; private set; }

        /// <summary>
        /// The variable's value in a stage: the open value at OpenValueIndex, or 0 when the stage has fewer values.
        /// </summary>
        public int GetValue(PlanComputeStage stage)
        {
            var values = stage.StageOpenValueList;
            return OpenValueIndex < values.Count ? values[OpenValueIndex] : 0;
        }
    }
}

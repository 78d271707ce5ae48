using System;
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// One draw of the history: its full stage number, open time and open values.
    /// </summary>
    public class PlanComputeStage
    {
        private string stageOpenFullValue;
        private List<int> stageOpenValueList = new List<int>();

        public int FullStageNumber { get; set; }

        public DateTime OpenTime { get; set; }

        /// <summary>
        /// The open values as the back end writes them, e.g. "01,02,03"; setting it refreshes StageOpenValueList.
        /// </summary>
        public string StageOpenFullValue
        {
            get { return stageOpenFullValue; }
            set
            {
                stageOpenFullValue = value;
                var list = new List<int>();
                foreach (var part in (value ?? "").Split(new[] { ',', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int v;
                    if (int.TryParse(part.Trim(), out v))
                        list.Add(v);
                }
                stageOpenValueList = list;
            }
        }

        public List<int> StageOpenValueList
        {
            get { return stageOpenValueList; }
        }

        /// <summary>The stage number as the history grid binds it.</summary>
        public string StageNumber
        {
            get { return FullStageNumber.ToString(); }
        }

        /// <summary>The open value as the history grid binds it.</summary>
        public string OpenValue
        {
            get { return StageOpenFullValue; }
        }
    }
}

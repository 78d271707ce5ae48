/*
 * Converts plan cycle labels to integer codes and back, and lists the five labels in AllCycles.
 * GetPlanCycleStr and GetPlanCycle are inverses for 1, 2, 6 and 10000; every other value lands in
 * the default branch, so 4 becomes Cycle3 and then 3. Current starts at Cycle3, the same label the
 * fallbacks use.
 */
using System.Collections.Generic;

namespace Norlanex.Lottery.Entity
{
    public class DoublePlanCycle
    {
         public const string PingTou = "平投";
         public  const string Cycle2 = "2期一滚";
         public const string Cycle3 = "3期一滚"; 
        public const string Cycle6 = "6期一滚";
        public const string WinNewCycle = "盈利则滚";

        /// <summary>
        /// A public field with no validation, so it can hold text that is not in AllCycles.
        /// </summary>
        public string Current = Cycle3;

        private List<string> allCycles = new List<string>();
        public List<string> AllCycles
        {
            get
            {
                // The list is filled on the first read while it is empty, and the same instance is
                // returned every time, so a caller's changes to it persist and clearing it makes
                // the next read refill it.
                if (allCycles.Count == 0)
                {
                    allCycles.Add(PingTou);
                    allCycles.Add(Cycle2);
                    allCycles.Add(Cycle3);
                    allCycles.Add(Cycle6);
                    allCycles.Add(WinNewCycle);
                }
                return allCycles;
            }    
        }

        public string GetPlanCycleStr(int planCycle)
        { 
            switch(planCycle)
            {

                case 1 :
                    return PingTou;
                case 2 :
                    return Cycle2;
                case 6 :
                    return Cycle6;
                case 10000 :
                    return WinNewCycle;
                default :
                    return Cycle3;
                   
            }
        }

        /// <summary>
        /// A string switch matches exact text; null, unknown text and Cycle3 itself all reach
        /// default and give 3.
        /// </summary>
        public int GetPlanCycle(string planCycleStr)
        {
            switch (planCycleStr)
            {

                case PingTou:
                    return 1;
                case Cycle2:
                    return 2;
                case Cycle6:
                    return 6;
                case WinNewCycle:
                    return 10000;
                default:
                    return 3;

            }
        }
    }
}

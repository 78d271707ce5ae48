/*
 * Extends PlanResultItem with an integer Position for each result item.
 */
namespace Norlanex.Lottery.Entity {
    public class PositionReulstItem : PlanResultItem {
        public int Position { get; set; }
    }
}

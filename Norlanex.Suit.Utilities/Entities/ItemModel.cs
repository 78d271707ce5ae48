namespace Norlanex.Suit.Utilities.Entities
{
    /// <summary>
    /// 供选择列表使用的一项（如 QQ 群设置中可发送的计划厅）
    /// </summary>
    public class ItemModel
    {
        /// <summary>
        /// 显示的标题，也是该项的名称
        /// </summary>
        public string Title { get; set; }
    }
}

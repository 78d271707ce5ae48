namespace Norlanex.Suit.Utilities
{
    /// <summary>
    /// 无参数无返回值的委托（界面线程调用、关闭提示框等）
    /// </summary>
    public delegate void GJAction();
}

namespace Norlanex.Lottery.Module
{
    /// <summary>
    /// 彩票业务中的用户（计划厅成员、会员）
    /// </summary>
    public class User
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
}

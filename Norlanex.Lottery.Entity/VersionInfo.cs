namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 本地库保存的一个版本值（系统版本 "server"/"client"，或计划厅列表的版本）
    /// </summary>
    public class VersionInfo
    {
        public string VersionValue { get; set; }
    }

    /// <summary>
    /// 用户的一项设置（本地库）
    /// </summary>
    public class UserSetting
    {
        public string SettingValue { get; set; }
    }

    /// <summary>
    /// 当前用户的参数方案仓库中的一个公式（本地库）
    /// </summary>
    public class PlanFormulaWareHouse
    {
        public int WareHouseID { get; set; }
        public string WareHouseName { get; set; }
        public string Expression { get; set; }
        public string PlanPlayType { get; set; }
        public string PlanComputeType { get; set; }
        public string PlanComputePosition { get; set; }
    }
}

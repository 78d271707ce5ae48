using NorlaNex.Suit.IM.Core.Enmu;

namespace NorlaNex.Suit.IM.Core.Organization
{
    /// <summary>IM 用户</summary>
    public class User
    {
        public delegate void ChangedEventHandler(object sender);

        private ShowType showType = ShowType.OffLine;

        public int UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>显示名; empty when the account has none</summary>
        public string RealName { get; set; }
        public string Sex { get; set; }
        public string Email { get; set; }
        public string QQ { get; set; }

        /// <summary>在线状态; a change raises UserShowTypeChanged.</summary>
        public ShowType ShowType
        {
            get { return showType; }
            set
            {
                if (showType == value) return;
                showType = value;
                UserShowTypeChanged?.Invoke(this);
            }
        }

        /// <summary>Raised when the presence of this user changes.</summary>
        public event ChangedEventHandler UserShowTypeChanged;

        /// <summary>显示名: the real name when there is one, else the account name.</summary>
        public string GetDisplayName()
        {
            return string.IsNullOrEmpty(RealName) ? UserName : RealName;
        }
    }

    /// <summary>房间成员</summary>
    public class exUser : User
    {
    }
}

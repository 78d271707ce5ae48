using System.Collections.Generic;
using System.Globalization;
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

        /// <summary>The user as the IM wire carries it (a group of values of an IMSimpleActionInfo); exUser.FromValues reads it.</summary>
        public Dictionary<string, string> ToValues()
        {
            return new Dictionary<string, string>
            {
                { "UserID", UserID.ToString(CultureInfo.InvariantCulture) },
                { "UserName", UserName ?? "" },
                { "RealName", RealName ?? "" },
                { "Sex", Sex ?? "" },
                { "Email", Email ?? "" },
                { "QQ", QQ ?? "" },
                { "ShowType", ((int)ShowType).ToString(CultureInfo.InvariantCulture) }
            };
        }
    }

    /// <summary>房间成员</summary>
    public class exUser : User
    {
        /// <summary>Reads a user written by User.ToValues (empty Sex, Email and QQ read as null).</summary>
        public static exUser FromValues(Dictionary<string, string> v)
        {
            string s;
            exUser u = new exUser();
            u.UserID = v.TryGetValue("UserID", out s) ? int.Parse(s, CultureInfo.InvariantCulture) : 0;
            u.UserName = v.TryGetValue("UserName", out s) ? s : "";
            u.RealName = v.TryGetValue("RealName", out s) ? s : "";
            u.Sex = v.TryGetValue("Sex", out s) && s != "" ? s : null;
            u.Email = v.TryGetValue("Email", out s) && s != "" ? s : null;
            u.QQ = v.TryGetValue("QQ", out s) && s != "" ? s : null;
            u.ShowType = v.TryGetValue("ShowType", out s) ? (ShowType)int.Parse(s, CultureInfo.InvariantCulture) : ShowType.OffLine;
            return u;
        }
    }
}

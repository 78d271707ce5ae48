using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM.Core.Organization
{
    /// <summary>
    /// 聊天室(团队). The id lists UserIdList, SubManagerUserIds and TemporaryUserIds are the parsed forms of
    /// UserIDs, SubManagers and TemporaryUsers (ids joined by Const.IDsSplitString): setting a string
    /// replaces its list, and reading a string joins the list, so the two never drift apart.
    /// </summary>
    public class Room
    {
        private List<int> userIdList = new List<int>();
        private List<int> subManagerUserIds = new List<int>();
        private List<int> temporaryUserIds = new List<int>();

        public Room()
        {
            Users = new Dictionary<int, exUser>();
        }

        public int RoomID { get; set; }
        public int CreateUserID { get; set; }
        public string RoomName { get; set; }
        /// <summary>团队号 (searched by new users)</summary>
        public string RoomCode { get; set; }
        public string Notice { get; set; }
        /// <summary>剩余天数 text; empty means no limit</summary>
        public string ExpireDays { get; set; }
        /// <summary>Version of the room's hall data</summary>
        public string Descript { get; set; }
        public bool IsExpire { get; set; }
        public DateTime RegisterTime { get; set; }

        /// <summary>成员ID列表</summary>
        public string UserIDs
        {
            get { return Join(userIdList); }
            set { userIdList = ParseIds(value); }
        }

        /// <summary>管理员ID列表</summary>
        public string SubManagers
        {
            get { return Join(subManagerUserIds); }
            set { subManagerUserIds = ParseIds(value); }
        }

        /// <summary>临时(禁言)成员ID列表</summary>
        public string TemporaryUsers
        {
            get { return Join(temporaryUserIds); }
            set { temporaryUserIds = ParseIds(value); }
        }

        public List<int> UserIdList { get { return userIdList; } }
        public List<int> SubManagerUserIds { get { return subManagerUserIds; } }
        public List<int> TemporaryUserIds { get { return temporaryUserIds; } }

        /// <summary>成员, by user id</summary>
        public Dictionary<int, exUser> Users { get; private set; }

        /// <summary>
        /// Parses an id list: ids separated by Const.IDsSplitString; blanks, non-numbers and repeats are dropped.
        /// </summary>
        public static List<int> ParseIds(string ids)
        {
            List<int> list = new List<int>();
            if (string.IsNullOrEmpty(ids)) return list;
            foreach (string part in ids.Split(new[] { Const.IDsSplitString }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && !list.Contains(id))
                    list.Add(id);
            }
            return list;
        }

        private static string Join(List<int> ids)
        {
            return string.Join(Const.IDsSplitString, ids.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}

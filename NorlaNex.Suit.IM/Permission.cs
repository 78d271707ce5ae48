using System.Collections.Generic;

namespace NorlaNex.Suit.IM
{
    /// <summary>Raised with the refused right's key and the arguments of the refused action.</summary>
    public delegate void NoPermissionEventHandler(string permissionItemKey, object[] args);

    /// <summary>
    /// IM 权限: the rights of the signed-in account in four groups. The host sets them by key before the
    /// IM starts; the IM checks a key before each action and raises the group's NoPermission when it is
    /// refused. A key never set is granted.
    /// </summary>
    public class Permission
    {
        public Permission()
        {
            Common = new PermissionItems();
            User = new PermissionItems();
            Group = new PermissionItems();
            Room = new PermissionItems();
        }

        /// <summary>公共类型_*</summary>
        public PermissionItems Common { get; private set; }
        /// <summary>单聊*</summary>
        public PermissionItems User { get; private set; }
        /// <summary>群聊_*</summary>
        public PermissionItems Group { get; private set; }
        /// <summary>聊天室_*</summary>
        public PermissionItems Room { get; private set; }
    }

    /// <summary>One group of rights, by key.</summary>
    public class PermissionItems
    {
        private readonly Dictionary<string, bool> items = new Dictionary<string, bool>();

        public event NoPermissionEventHandler NoPermission;

        public bool this[string key]
        {
            get
            {
                bool value;
                lock (items)
                    return !items.TryGetValue(key, out value) || value;
            }
            set
            {
                lock (items)
                    items[key] = value;
            }
        }

        /// <summary>True when the right is granted; otherwise raises NoPermission and returns false.</summary>
        public bool Check(string key, params object[] args)
        {
            if (this[key]) return true;
            NoPermission?.Invoke(key, args);
            return false;
        }
    }
}

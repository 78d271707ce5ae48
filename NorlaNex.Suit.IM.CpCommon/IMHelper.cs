/*
 * Starts the embedded IM module from the host application's cached login. Start copies session and
 * user identity from JiHuaApp.Cache into IM.App, applies a permission table chosen by user type,
 * hooks handlers for denied actions, and then creates the IM main form. Each of the four
 * NoPermission handlers maps a denied permission key to a warning shown through
 * JiHuaUtility.ShowNotP, adding a right-click hint to some warnings when HasDlUser is true. The
 * state is shared through IM.App and the one static form field.
 */
using Norlanex.Suit.Core;
using IM = NorlaNex.Suit.IM;
using JiHuaUtility = Norlanex.JiHua.Common.CommonHelper;
using System.Windows.Forms;
using Norlanex.JiHua.Common;

namespace NorlaNex.Suit.IM.CpCommon
{
    public static class IMHelper
    {
        /// <summary>
        /// Holds the IM main form created by Start; each call to Start replaces it with a new
        /// instance.
        /// </summary>
        static IM.FormMain imMainForm;

        /// <summary>
        /// Reads the cache on every access instead of keeping its own value, so it follows later
        /// changes to JiHuaApp.Cache.HasDlUser.
        /// </summary>
        public static bool HasDlUser
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return JiHuaApp.Cache.HasDlUser; }
        }

        /// <summary>
        /// Must run after the host has filled JiHuaApp.Cache with the logged-in user, because every
        /// value is read from it once here and not refreshed later.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Start()
        {
            // Copies the host's business, product, service and session identifiers into IM.App;
            // they are in place before the form is constructed below.
            IM.App.BID = JiHuaApp.Cache.BID;
            IM.App.BName = JiHuaApp.Cache.BName;
            IM.App.ProductCode = JiHuaApp.Cache.ProductCode;
            IM.App.ProductName = JiHuaApp.Cache.ProductName;
            IM.App.ServiceID = JiHuaApp.Cache.ServiceId;
            IM.App.SessionCode = JiHuaApp.Cache.SessionCode;
            IM.App.SessionID = JiHuaApp.Cache.SessionID;

            IM.App.Auth.UserID = JiHuaApp.Cache.UserID;
            IM.App.Auth.UserName = JiHuaApp.Cache.UserName;
            // Marks the IM as running inside this application rather than as a standalone exe, and
            // gives it the host main form.
            IM.App.IsRunAloneExe = false;
            IM.App.IsSaveAuthByIM = false;
            IM.App.AppMainFrom = JiHuaApp.Cache.MainForm;

            //设置权限
            setIMPermission();

            // Permissions and their NoPermission handlers are set before the form exists, so its
            // construction and load already see the table chosen for this user type.
            imMainForm = new IM.FormMain();
            // The unqualified MessageBoxHelper is looked up in the enclosing NorlaNex.Suit
            // namespaces before the using directives, so the two sides can be different helpers;
            // the JiHua helper's icon is copied across.
            MessageBoxHelper.Provider.Icon = Norlanex.JiHua.Common.MessageBoxHelper.Provider.Icon;
            // Show raises the WinForms Load event; otherwise the load handler is called directly
            // with null sender and args, so initialization still runs while the window stays
            // hidden.
            if (IM.App.IsShowWhenLogined)
                imMainForm.Show();
            else
                imMainForm.FormMain_Load(null, null);
        }

        /// <summary>
        /// 设置IM权限
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void setIMPermission()
        {
            // Writes into the live IM.App.Permission object, so the entries set here are the ones
            // the IM consults afterwards. Entries change only on an exact match of one of the four
            // user type strings; any other value, null included, leaves every entry as
            // IM.App.Permission already held it.
            Permission permission = IM.App.Permission;
            #region 添加属性
            // The system super administrator gets every listed entry set to true.
            if (JiHuaApp.Cache.UserType == "系统超级管理员")
            {
                permission.Common["公共类型_本地数据保存"] = true;
                permission.Common["公共类型_消息文件发送"] = true;

                permission.User["单聊_创建单聊窗口"] = true;
                permission.User["单聊类型_发送图片"] = true;
                permission.User["单聊类型_发送文档"] = true;
                permission.User["单聊类型_发送语音"] = true;
                permission.User["单聊类型_发送文本及表情"] = true;

                permission.Group["群聊_创建修改群"] = true;
                permission.Group["群聊_发言对象列表"] = true;
                permission.Group["群聊_邀请用户"] = true;

                permission.Room["聊天室_发送图片"] = true;
                permission.Room["聊天室_发送语音"] = true;
                permission.Room["聊天室_发送文档"] = true;
                permission.Room["聊天室_发送文本"] = true;
                permission.Room["聊天室_发送表情"] = true;
                permission.Room["聊天室_发起投票"] = true;
                permission.Room["聊天室_修改属性"] = true;
                permission.Room["聊天室_踢人及查看禁言列表"] = true;
                permission.Room["聊天室_连接方式"] = true;
            }
            else if (JiHuaApp.Cache.UserType == "业务员")
            {
                // Salesperson: may save data locally, send images, documents and text in
                // one-to-one chat, and manage groups. This type cannot open new one-to-one chats,
                // send voice or send message files. In rooms it may send text and emoji and start
                // votes, but it cannot send other media or manage the room.
                permission.Common["公共类型_本地数据保存"] = true;
                permission.Common["公共类型_消息文件发送"] = false;

                permission.User["单聊_创建单聊窗口"] = false;
                permission.User["单聊类型_发送图片"] = true;
                permission.User["单聊类型_发送文档"] = true;
                permission.User["单聊类型_发送语音"] = false;
                permission.User["单聊类型_发送文本及表情"] = true;

                permission.Group["群聊_创建修改群"] = true;
                permission.Group["群聊_发言对象列表"] = true;
                permission.Group["群聊_邀请用户"] = true;

                permission.Room["聊天室_发送图片"] = false;
                permission.Room["聊天室_发送语音"] = false;
                permission.Room["聊天室_发送文档"] = false;
                permission.Room["聊天室_发送文本"] = true;
                permission.Room["聊天室_发送表情"] = true;
                permission.Room["聊天室_发起投票"] = true;
                permission.Room["聊天室_修改属性"] = false;
                permission.Room["聊天室_踢人及查看禁言列表"] = false;
                permission.Room["聊天室_连接方式"] = false;
            }
            else if (JiHuaApp.Cache.UserType == "技术客服")
            {
                // Technical support gets exactly the same values as the salesperson branch;
                // editing one branch does not change the other.
                permission.Common["公共类型_本地数据保存"] = true;
                permission.Common["公共类型_消息文件发送"] = false;

                permission.User["单聊_创建单聊窗口"] = false;
                permission.User["单聊类型_发送图片"] = true;
                permission.User["单聊类型_发送文档"] = true;
                permission.User["单聊类型_发送语音"] = false;
                permission.User["单聊类型_发送文本及表情"] = true;

                permission.Group["群聊_创建修改群"] = true;
                permission.Group["群聊_发言对象列表"] = true;
                permission.Group["群聊_邀请用户"] = true;

                permission.Room["聊天室_发送图片"] = false;
                permission.Room["聊天室_发送语音"] = false;
                permission.Room["聊天室_发送文档"] = false;
                permission.Room["聊天室_发送文本"] = true;
                permission.Room["聊天室_发送表情"] = true;
                permission.Room["聊天室_发起投票"] = true;
                permission.Room["聊天室_修改属性"] = false;
                permission.Room["聊天室_踢人及查看禁言列表"] = false;
                permission.Room["聊天室_连接方式"] = false;
            }
            else if (JiHuaApp.Cache.UserType == "经销商")
            {
                // Dealer matches the salesperson table, except that room emoji and room voting are
                // also false, so plain text is the only thing it may send in rooms.
                permission.Common["公共类型_本地数据保存"] = true;
                permission.Common["公共类型_消息文件发送"] = false;

                permission.User["单聊_创建单聊窗口"] = false;
                permission.User["单聊类型_发送图片"] = true;
                permission.User["单聊类型_发送文档"] = true;
                permission.User["单聊类型_发送语音"] = false;
                permission.User["单聊类型_发送文本及表情"] = true;

                permission.Group["群聊_创建修改群"] = true;
                permission.Group["群聊_发言对象列表"] = true;
                permission.Group["群聊_邀请用户"] = true;

                permission.Room["聊天室_发送图片"] = false;
                permission.Room["聊天室_发送语音"] = false;
                permission.Room["聊天室_发送文档"] = false;
                permission.Room["聊天室_发送文本"] = true;
                permission.Room["聊天室_发送表情"] = false;
                permission.Room["聊天室_发起投票"] = false;
                permission.Room["聊天室_修改属性"] = false;
                permission.Room["聊天室_踢人及查看禁言列表"] = false;
                permission.Room["聊天室_连接方式"] = false;
            }
            #endregion

            #region 绑定权限事件
            // Subscriptions add up with each call, so Start is meant to run once per process; a
            // second run would raise every warning twice.
            IM.App.Permission.Common.NoPermission += OnCommonNoPermission;
            IM.App.Permission.User.NoPermission += OnUserNoPermission;
            IM.App.Permission.Group.NoPermission += OnGroupNoPermission;
            IM.App.Permission.Room.NoPermission += OnRoomNoPermission;
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void OnCommonNoPermission(string permissionItemKey, object[] args)
        {
            // Only these two common keys produce a message; any other key returns with no
            // feedback. None of the four handlers reads args. Example: a dealer trying to send a
            // message file gets the file warning, plus the right-click hint when HasDlUser is
            // true.
            switch (permissionItemKey)
            {
                case "公共类型_消息文件发送":
                    JiHuaUtility.ShowNotP("没有发送文件给他人的权限，请联系系统管理员设置对应权限" + (JiHuaApp.Cache.HasDlUser ? "；点击右键可发立即生成消息" : ""), true);
                    break;
                case "公共类型_本地数据保存":
                    JiHuaUtility.ShowNotP("没有本地保存聊天数据的权限，请联系系统管理员设置对应权限", true);
                    break;
                default: return;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void OnUserNoPermission(string permissionItemKey, object[] args)
        {
            // The image and text-with-emoji keys have no case here; every branch above sets both
            // to true.
            switch (permissionItemKey)
            {
                // The new one-to-one chat warning reminds the user that replies to others' chats
                // are still possible; the voice warning carries no right-click hint.
                case "单聊_创建单聊窗口":
                    JiHuaUtility.ShowNotP("没有发起单聊的权限，您可以回复他人的单聊消息，请联系系统管理员设置对应权限" + (JiHuaApp.Cache.HasDlUser ? "；点击右键可立即生成消息" : ""), true);
                    break;
                case "单聊类型_发送文档":
                    // Document sending reuses the common file-send wording, so both denials read
                    // the same to the user.
                    JiHuaUtility.ShowNotP("没有发送文件给他人的权限，请联系系统管理员设置对应权限"
                        + (JiHuaApp.Cache.HasDlUser ? "；点击右键可发立即生成消息" : ""), true);
                    break;
                case "单聊类型_发送语音":
                    JiHuaUtility.ShowNotP("没有发送语音消息的权限，请联系系统管理员设置对应权限", true);
                    break;
                default: return;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void OnGroupNoPermission(string permissionItemKey, object[] args)
        {
            switch (permissionItemKey)
            {
                // All three group warnings append the right-click hint when HasDlUser is true. No
                // branch above sets a group key to false, so these fire only when an entry is
                // false for some other reason.
                case "群聊_发言对象列表":
                    JiHuaUtility.ShowNotP("没有群内发言对象列表的操作权限，请联系系统管理员设置对应权限"
                        + (JiHuaApp.Cache.HasDlUser ? "；点击右键可立即生成消息" : ""), true);
                    break;
                case "群聊_创建修改群":
                    JiHuaUtility.ShowNotP("没有创建或编辑群聊的操作权限，请联系系统管理员设置对应权限"
                        + (JiHuaApp.Cache.HasDlUser ? "；点击右键可立即生成消息" : ""), true);
                    break;
                case "群聊_邀请用户":
                    JiHuaUtility.ShowNotP("没有邀请用户进群的操作权限，请联系系统管理员设置对应权限"
                        + (JiHuaApp.Cache.HasDlUser ? "；点击右键可立即生成消息" : ""), true);
                    break;
                default: return;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void OnRoomNoPermission(string permissionItemKey, object[] args)
        {
            switch (permissionItemKey)
            {
                // Every room key set in the table has a message except the connection-method key,
                // which falls through to the default and returns with no feedback. Only the text
                // warning carries the right-click hint.
                case "聊天室_修改属性":
                    JiHuaUtility.ShowNotP("没有修改房间属性的权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_踢人及查看禁言列表":
                    JiHuaUtility.ShowNotP("没有房间管理操作权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_发送表情":
                    JiHuaUtility.ShowNotP("没有发送表情的权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_发送文本":
                    JiHuaUtility.ShowNotP("没有发送文本的权限，请联系系统管理员设置对应权限" + (JiHuaApp.Cache.HasDlUser ? "；点击右键可立即生成消息" : ""), true);
                    break;
                case "聊天室_发送文档":
                    JiHuaUtility.ShowNotP("没有发送文档的权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_发送图片":
                    JiHuaUtility.ShowNotP("没有发送图片的权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_发送语音":
                    JiHuaUtility.ShowNotP("没有发送语音的权限，请联系系统管理员设置对应权限", true);
                    break;
                case "聊天室_发起投票":
                    JiHuaUtility.ShowNotP("没有发起投票的权限，请联系系统管理员设置对应权限", true);
                    break;
                default: return;
            }
        }
    }
}

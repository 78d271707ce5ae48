using System;
using System.ComponentModel;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.ClientService;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.Core.Utility;
using Message = NorlaNex.Suit.IM.Core.Protocol.Message;
using ShowTypeEventArgs = NorlaNex.Suit.IM.Core.Controls.ShowType.ShowTypeEventArgs;

namespace NorlaNex.Suit.IM
{
    /// <summary>The signed-in account as the host hands it to the IM.</summary>
    public class AuthInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>显示名 (the IM server's real name of the account, after sign-in)</summary>
        public string RealUserName { get; set; }
    }

    /// <summary>
    /// IM 应用: the host fills the session fields, the account (Auth) and the rights (Permission), then
    /// IM.FormMain signs in and joins the user's room. App keeps that session and raises its pushes as
    /// static events; while the IM window exists they are raised on the UI thread. Until the IM starts
    /// (or without it) Room and UserInfo are null and the calls do nothing.
    /// </summary>
    public static class App
    {
        private static readonly AuthInfo auth = new AuthInfo();
        private static readonly Permission permission = new Permission();

        #region 会话
        public static string BID { get; set; }
        public static string BName { get; set; }
        public static string ProductCode { get; set; }
        public static string ProductName { get; set; }
        public static string ServiceID { get; set; }
        public static string SessionCode { get; set; }
        public static string SessionID { get; set; }
        /// <summary>The IM runs as its own program (false: inside the host).</summary>
        public static bool IsRunAloneExe { get; set; }
        /// <summary>The IM keeps the sign-in itself (false: the host's session is used).</summary>
        public static bool IsSaveAuthByIM { get; set; }
        /// <summary>The host's main window (owner of the IM's dialogs).</summary>
        public static Form AppMainFrom { get; set; }
        /// <summary>Show the IM window after sign-in (setting IMShowWhenLogined); otherwise it runs hidden.</summary>
        public static bool IsShowWhenLogined { get { return ImSettings.ReadBool("IMShowWhenLogined"); } }

        public static AuthInfo Auth { get { return auth; } }
        public static Permission Permission { get { return permission; } }
        /// <summary>The running session; null before IM.FormMain signed in.</summary>
        public static ImSession Session { get; private set; }
        /// <summary>当前房间; null when not in a room.</summary>
        public static Room Room { get { return Session?.Room; } }
        /// <summary>The signed-in user as the IM server knows it.</summary>
        public static User UserInfo { get { return Session?.UserInfo; } }
        #endregion

        #region 事件
        public static event EventHandler ForceLogoff;
        public static event EventHandler RoomInfoChanged;
        public static event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;
        public static event EventHandler<ShowTypeEventArgs> ShowTypeChanged;
        public static event EventHandler MyIMLoginInfoChanged;
        public static event IMSimpleActionEventHandler ChangeRoomNoticeComplated;
        public static event IMSimpleActionEventHandler PublishPlanComplated;
        public static event IMSimpleActionEventHandler SearchRoomByNewUserComplated;
        public static event ReciveRoomMsgHandler ReciveRoomMsgComplated;
        /// <summary>The IM asks the host for a room user's status picture.</summary>
        public static event GetRoomUserStatusImageAction GetRoomUserStatusImage;
        /// <summary>The IM asks the host for its pictures still waiting to be received.</summary>
        public static event GetNeedRecPictureAction GetNeedRecPicture;
        #endregion

        /// <summary>
        /// Starts the program's session from the session fields (called by IM.FormMain); a running one is
        /// ended first. Its pushes are handled on the invoker's thread.
        /// </summary>
        internal static ImSession Start(ISynchronizeInvoke invoker)
        {
            Stop();
            ImSession s = new ImSession(permission)
            {
                UserID = auth.UserID,
                UserName = auth.UserName,
                SessionID = SessionID,
                SessionCode = SessionCode,
                ProductCode = ProductCode,
                BID = BID,
                ServiceID = ServiceID,
                Invoker = invoker
            };
            s.ForceLogoff += (o, e) => ForceLogoff?.Invoke(o, e);
            s.RoomInfoChanged += (o, e) => RoomInfoChanged?.Invoke(o, e);
            s.ConnectStateChanged += (o, e) => ConnectStateChanged?.Invoke(o, e);
            s.ShowTypeChanged += (o, e) => ShowTypeChanged?.Invoke(o, e);
            s.MyIMLoginInfoChanged += (o, e) =>
            {
                auth.RealUserName = s.UserInfo?.RealName;
                MyIMLoginInfoChanged?.Invoke(o, e);
            };
            s.ChangeRoomNoticeComplated += a => ChangeRoomNoticeComplated?.Invoke(a);
            s.PublishPlanComplated += a => PublishPlanComplated?.Invoke(a);
            s.SearchRoomByNewUserComplated += a => SearchRoomByNewUserComplated?.Invoke(a);
            s.ReciveRoomMsgComplated += (m, t) => ReciveRoomMsgComplated?.Invoke(m, t);
            s.RoomApplyReceived += a => FormApplyNotice.ShowApply(s, a);
            // 本地保存聊天记录 when the right is granted
            s.ChatMessageStored += (isSend, m, title) =>
            {
                if (!permission.Common["公共类型_本地数据保存"]) return;
                try
                {
                    Core.Data.ChatStore.Save(s.UserID, isSend, m, title);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("IM chat record not saved: " + ex.Message);
                }
            };
            s.GetNeedRecPicture = () => GetNeedRecPicture?.Invoke();
            Session = s;
            s.Start();
            return s;
        }

        /// <summary>Ends the program's session.</summary>
        internal static void Stop()
        {
            ImSession s = Session;
            Session = null;
            if (s != null) s.Stop();
        }

        /// <summary>The host's status picture of a room user (null when the host gives none).</summary>
        internal static System.Drawing.Image GetUserStatusImage(string userName)
        {
            return GetRoomUserStatusImage?.Invoke(userName);
        }

        #region 调用
        /// <summary>发送房间消息 (a chat message, or an ImageFileMsg after its upload).</summary>
        public static void OnSendMsgToGroup(Message msg, Room room)
        {
            Session?.SendMsgToGroup(msg, room);
        }

        /// <summary>修改/创建房间; kind "RoomUser" removes a member. The server pushes the new room to every member.</summary>
        public static void ChangRoomInfoAysnc(ChangeRoom change, string kind)
        {
            Session?.ChangeRoomInfo(change, kind);
        }

        /// <summary>按团队号查找团队; the answer comes as SearchRoomByNewUserComplated.</summary>
        public static void SearchRoomByNewUserAsync(string roomCode)
        {
            if (Session == null || !Session.SearchRoomByNewUser(roomCode))
            {
                // Not signed in: answer at once so the waiting dialog ends.
                IMSimpleActionInfo none = new IMSimpleActionInfo("SearchRoom", roomCode);
                none.SetResult(CodeType.失败, "没有连接到聊天服务器");
                SearchRoomByNewUserComplated?.Invoke(none);
            }
        }

        /// <summary>发布计划 to the room; every member gets PublishPlanComplated.</summary>
        public static void PublishPlanAsync(string xmlMsg, string hallId)
        {
            Session?.PublishPlan(xmlMsg, hallId);
        }

        /// <summary>The user chose a presence; Exit signs out of the IM.</summary>
        public static void OnShowTypeChanged(object sender, ShowTypeEventArgs e)
        {
            Session?.ChangeShowType(e.ShowType);
        }

        /// <summary>用户名片 (UserID -1: invite a user into the room).</summary>
        public static void OnShowUserVcardClick(object sender, ShowUserVcardClickEventArgs e)
        {
            if (Session == null || Room == null) return;
            FormUserVcard form = new FormUserVcard(Session, e.UserID);
            form.Show(AppMainFrom);
        }

        /// <summary>Reloads the room members when the list is incomplete; true when a reload started.</summary>
        public static bool OnUpdateLocalRoomUsers()
        {
            return Session != null && Session.UpdateLocalRoomUsers();
        }

        /// <summary>消息记录: "message" chat records, "apply" apply records, "" the room's chat records.</summary>
        public static void ShowRoomMessageRecordForm(string kind)
        {
            if (!FormMessageRecord.CanOpen(kind)) return;
            FormMessageRecord form = new FormMessageRecord(Session, kind);
            form.Show(AppMainFrom);
        }
        #endregion
    }
}

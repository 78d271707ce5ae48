using System;
using System.Collections.Generic;
using System.Drawing;
using NorlaNex.Suit.IM.Core;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM
{
    /// <summary>A simple action completed (or was pushed by the server).</summary>
    public delegate void IMSimpleActionEventHandler(IMSimpleActionInfo action);

    /// <summary>The IM asks the host for a room user's status picture, by user name.</summary>
    public delegate Image GetRoomUserStatusImageAction(string userName);

    /// <summary>The IM asks the host for the pictures it still shows as placeholders.</summary>
    public delegate List<MyPicture> GetNeedRecPictureAction();

    /// <summary>A room chat message arrived; title is the sender's display name.</summary>
    public delegate void ReciveRoomMsgHandler(Message msg, string title);

    /// <summary>Fills the personal info box in place of its default fill (panel, edition label, e-mail, QQ, sex).</summary>
    public delegate void UpdateUserInfoAction(Norlanex.Suit.Controls.BSEForms.Panel panel, System.Windows.Forms.Label lbMyR,
        Norlanex.Suit.Controls.LabelEx lbEmail, Norlanex.Suit.Controls.LabelEx lbQQ, Norlanex.Suit.Controls.LabelEx lbSex);

    /// <summary>用户名片点击; UserID -1 asks to invite a user.</summary>
    public class ShowUserVcardClickEventArgs : EventArgs
    {
        public ShowUserVcardClickEventArgs(int userId)
        {
            UserID = userId;
        }

        public int UserID { get; private set; }
    }

    /// <summary>Null tests usable on any object (also on null references).</summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        public static bool IsNotNull(this object obj)
        {
            return obj != null;
        }
    }
}

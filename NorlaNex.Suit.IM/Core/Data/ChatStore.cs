using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM.Core.Data
{
    /// <summary>One stored chat message.</summary>
    public class ChatRecord
    {
        public string Title { get; set; }
        public bool IsSend { get; set; }
        public Message Message { get; set; }
    }

    /// <summary>
    /// 本地聊天记录: the chat messages the user sent and received, kept in the user database
    /// (SQLiteDBHelper.connectionString) in table IMMessageRecord, which is made on first use.
    /// </summary>
    public static class ChatStore
    {
        private const string CreateSql = "CREATE TABLE IF NOT EXISTS IMMessageRecord (ID INTEGER PRIMARY KEY AUTOINCREMENT, OwnerUserID INTEGER NOT NULL, RoomID TEXT, UserID INTEGER, Title TEXT, IsSend INTEGER, SendTime TEXT, MessageXml TEXT)";

        /// <summary>The user database is set (after sign-in).</summary>
        public static bool IsReady
        {
            get { return !string.IsNullOrEmpty(SQLiteDBHelper.connectionString); }
        }

        /// <summary>Stores a message of the user's; false when there is no user database.</summary>
        public static bool Save(int ownerUserId, bool isSend, Message msg, string title)
        {
            if (!IsReady || msg == null) return false;
            DateTime time = msg.SendTime == DateTime.MinValue ? DateTime.Now : msg.SendTime;
            SQLiteDBHelper.ExecuteNonQuery(CreateSql);
            SQLiteDBHelper.ExecuteNonQuery("INSERT INTO IMMessageRecord (OwnerUserID, RoomID, UserID, Title, IsSend, SendTime, MessageXml) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                ownerUserId, msg.to ?? "", msg.UserID, title ?? "", isSend ? 1 : 0, time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), Factory.CreateXMLMsg(msg));
            return true;
        }

        /// <summary>The user's stored messages, oldest first (of one room, or of all when roomId is null).</summary>
        public static List<ChatRecord> Load(int ownerUserId, string roomId)
        {
            List<ChatRecord> list = new List<ChatRecord>();
            if (!IsReady) return list;
            SQLiteDBHelper.ExecuteNonQuery(CreateSql);
            DataTable table = roomId == null
                ? SQLiteDBHelper.ExecuteDataTable("SELECT Title, IsSend, MessageXml FROM IMMessageRecord WHERE OwnerUserID = @p0 ORDER BY ID", ownerUserId)
                : SQLiteDBHelper.ExecuteDataTable("SELECT Title, IsSend, MessageXml FROM IMMessageRecord WHERE OwnerUserID = @p0 AND RoomID = @p1 ORDER BY ID", ownerUserId, roomId);
            foreach (DataRow row in table.Rows)
            {
                Message msg = Factory.CreateInstanceObject(Convert.ToString(row["MessageXml"])) as Message;
                if (msg == null) continue;
                list.Add(new ChatRecord
                {
                    Title = Convert.ToString(row["Title"]),
                    IsSend = Convert.ToInt32(row["IsSend"]) == 1,
                    Message = msg
                });
            }
            return list;
        }
    }
}

using System;
using System.Drawing;
using NorlaNex.Suit.IM.Core.Enmu;

namespace NorlaNex.Suit.IM.Core.Protocol
{
    /// <summary>
    /// 文本消息: a chat line or a plan text. Content holds the text only; ImageInfo places the pictures
    /// ("position,name|" per picture, where position counts the text before it plus one per earlier picture).
    /// Factory writes it as XML and reads it back.
    /// </summary>
    public class Message
    {
        public Message()
        {
            Content = "";
            ImageInfo = "";
            Font = SystemFonts.DefaultFont;
            Color = Color.Black;
        }

        public MessageType MessageType { get; set; }
        /// <summary>发送者用户ID(文本)</summary>
        public string from { get; set; }
        /// <summary>接收者: the room ID for room messages</summary>
        public string to { get; set; }
        public int UserID { get; set; }
        public string Content { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }
        public string ImageInfo { get; set; }
        /// <summary>Time the server relayed the message (set by the server).</summary>
        public DateTime SendTime { get; set; }
    }

    /// <summary>
    /// 图片文件消息: sent to the room after a picture has been uploaded to the image server; the
    /// receivers fetch the picture by its MD5.
    /// </summary>
    public class ImageFileMsg : Message
    {
        public string Name { get; set; }
        public string MD5 { get; set; }
        public string Extension { get; set; }
        public long Length { get; set; }
    }
}

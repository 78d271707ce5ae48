using System.Windows.Forms;

namespace NorlaNex.Suit.IM.Core
{
    /// <summary>
    /// 图片: a picture embedded in a MyExtRichTextBox. Name is the picture's key in the message's
    /// ImageInfo (a face key such as "m12", or the MD5 of a sent picture); MD5 is set for pictures that
    /// travel through the image server.
    /// </summary>
    public class MyPicture : PictureBox
    {
        public MyPicture()
        {
            MD5 = "";
            BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>MD5 of the picture file (32 hex characters), empty for faces.</summary>
        public string MD5 { get; set; }

        /// <summary>Index of the picture's place-holder character in the owning text box.</summary>
        internal int CharIndex { get; set; }

        /// <summary>Largest size a chat picture is shown at (bigger ones are scaled down).</summary>
        public static readonly System.Drawing.Size MaxChatSize = new System.Drawing.Size(200, 150);

        /// <summary>Shows the image, scaled down to fit within max when it is bigger.</summary>
        public void ShowImage(System.Drawing.Image image, System.Drawing.Size max)
        {
            Image = image;
            if (image == null) return;
            float scale = System.Math.Min(1f, System.Math.Min((float)max.Width / image.Width, (float)max.Height / image.Height));
            SizeMode = scale < 1f ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.AutoSize;
            if (scale < 1f)
                Size = new System.Drawing.Size((int)(image.Width * scale), (int)(image.Height * scale));
        }
    }

    /// <summary>A file was given to be sent (full path).</summary>
    public delegate void SendFileEventHandler(object sender, string fullPath);
}

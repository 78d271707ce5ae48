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
    }

    /// <summary>A file was given to be sent (full path).</summary>
    public delegate void SendFileEventHandler(object sender, string fullPath);
}

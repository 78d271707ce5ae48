using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using NorlaNex.Suit.IM.Core.Utility;

namespace NorlaNex.Suit.IM.Core
{
    /// <summary>
    /// IM 全局: the face images, the server end points (from the settings, settable for tests) and the
    /// local picture folder.
    /// </summary>
    public static class Global
    {
        private static ImageList imageListFace;
        private static IPEndPoint serverEP;
        private static IPEndPoint imageServerEP;
        private static string pictureFolder;

        /// <summary>表情图片, keyed "m&lt;name&gt;"</summary>
        public static ImageList ImageListFace
        {
            get
            {
                if (imageListFace == null)
                    imageListFace = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new System.Drawing.Size(24, 24) };
                return imageListFace;
            }
        }

        /// <summary>IM 服务器 (settings IMServerIP / IMServerPort)</summary>
        public static IPEndPoint ServerEP
        {
            get { return serverEP ?? (serverEP = ImSettings.ReadEndPoint("IMServerIP", "IMServerPort", ImSettings.DefaultServerPort)); }
            set { serverEP = value; }
        }

        /// <summary>图片服务器 (settings IMImageServerIP / IMImageServerPort)</summary>
        public static IPEndPoint ImageServerEP
        {
            get { return imageServerEP ?? (imageServerEP = ImSettings.ReadEndPoint("IMImageServerIP", "IMImageServerPort", ImSettings.DefaultImageServerPort)); }
            set { imageServerEP = value; }
        }

        /// <summary>
        /// Folder of the pictures sent ("&lt;uid&gt;--&lt;md5&gt;.bmp") and received ("&lt;md5&gt;&lt;ext&gt;").
        /// </summary>
        public static string PictureFolder
        {
            get
            {
                if (pictureFolder == null)
                    pictureFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IMImages");
                if (!Directory.Exists(pictureFolder))
                    Directory.CreateDirectory(pictureFolder);
                return pictureFolder;
            }
            set { pictureFolder = value; }
        }

        /// <summary>Local file of a received or sent picture with this MD5, or null.</summary>
        public static string FindPicture(string md5)
        {
            if (string.IsNullOrEmpty(md5)) return null;
            foreach (string file in Directory.GetFiles(PictureFolder))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (name == md5 || name.EndsWith("--" + md5, StringComparison.Ordinal))
                    return file;
            }
            return null;
        }
    }
}

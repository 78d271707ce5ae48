using System.Collections.Generic;
using System.Drawing;

namespace NorlaNex.Suit.IM.Properties
{
    /// <summary>
    /// IM 图片资源. The art is missing: each image is a blank (transparent) placeholder of the size its name
    /// gives, made once in code.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

        /// <summary>A blank placeholder of the given size, one per name.</summary>
        internal static Bitmap Blank(string name, int width, int height)
        {
            lock (images)
            {
                Bitmap b;
                if (!images.TryGetValue(name, out b))
                {
                    b = new Bitmap(width, height);
                    using (Graphics g = Graphics.FromImage(b))
                        g.Clear(Color.Transparent);
                    images[name] = b;
                }
                return b;
            }
        }

        public static Bitmap icon_owner19x19 { get { return Blank("icon_owner19x19", 19, 19); } }
        public static Bitmap icon_admin19x19 { get { return Blank("icon_admin19x19", 19, 19); } }
        public static Bitmap icon_useroffline16x16 { get { return Blank("icon_useroffline16x16", 16, 16); } }
        public static Bitmap icon_useronline16x16 { get { return Blank("icon_useronline16x16", 16, 16); } }
        /// <summary>等待图片: shown where a picture is still being received.</summary>
        public static Bitmap Wait { get { return Blank("Wait", 32, 32); } }
    }
}

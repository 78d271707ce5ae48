using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Norlanex.Suit.Resources
{
    /// <summary>
    /// Blank (fully transparent) placeholder images and icons of the sizes the artwork names give;
    /// the program's own art is not part of the sources. Each name is created once and shared.
    /// </summary>
    internal static class PlaceholderImages
    {
        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();
        private static readonly Dictionary<int, Icon> icons = new Dictionary<int, Icon>();

        public static Image Get(string name, int width, int height)
        {
            lock (images)
            {
                Image image;
                if (!images.TryGetValue(name, out image))
                {
                    image = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    images.Add(name, image);
                }
                return image;
            }
        }

        /// <summary>A transparent square icon, built as a 32-bit .ico in memory.</summary>
        public static Icon GetIcon(int size)
        {
            lock (icons)
            {
                Icon icon;
                if (!icons.TryGetValue(size, out icon))
                {
                    icon = new Icon(new MemoryStream(BuildIco(size)));
                    icons.Add(size, icon);
                }
                return icon;
            }
        }

        private static byte[] BuildIco(int size)
        {
            int pixelBytes = size * size * 4;
            int maskBytes = ((size + 31) / 32 * 4) * size;
            int imageBytes = 40 + pixelBytes + maskBytes;
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // ICONDIR
            writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
            // ICONDIRENTRY
            writer.Write((byte)size); writer.Write((byte)size); writer.Write((byte)0); writer.Write((byte)0);
            writer.Write((short)1); writer.Write((short)32); writer.Write(imageBytes); writer.Write(22);
            // BITMAPINFOHEADER (height counts the colour and the mask rows)
            writer.Write(40); writer.Write(size); writer.Write(size * 2); writer.Write((short)1); writer.Write((short)32);
            writer.Write(0); writer.Write(pixelBytes + maskBytes); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
            writer.Write(new byte[pixelBytes]);
            var mask = new byte[maskBytes];
            for (int i = 0; i < mask.Length; i++)
                mask[i] = 0xFF;
            writer.Write(mask);
            writer.Flush();
            return stream.ToArray();
        }
    }

    /// <summary>
    /// 16×16 的图标
    /// </summary>
    public static class ResourceImage16x16
    {
        /// <summary>树节点上系统计划厅的标记</summary>
        public static Image icon_treeViewIsSystem
        {
            get { return PlaceholderImages.Get("icon_treeViewIsSystem", 16, 16); }
        }
    }
}

namespace Norlanex.Suit.UICommon
{
    /// <summary>
    /// 界面共用的缓存
    /// </summary>
    public static class UICache
    {
        /// <summary>程序图标</summary>
        public static Icon AppIcon
        {
            get { return Norlanex.Suit.Resources.PlaceholderImages.GetIcon(32); }
        }
    }
}

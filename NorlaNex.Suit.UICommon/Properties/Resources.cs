/*
 * Gives the UI its images by name. Each property asks PlaceholderImages.Get for the image with
 * that name and a width and height in pixels taken from the size in the name.
 */
using System.Drawing;
using Norlanex.Suit.Resources;

namespace NorlaNex.Suit.UICommon.Properties
{
    /// <summary>
    /// 界面的图片资源（空白占位图，大小取自名称）
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The size follows the name: "32x32" asks for 32×32, and add24_24 below asks for 24×24.
        /// </summary>
        public static Image platform32x32 { get { return PlaceholderImages.Get("platform32x32", 32, 32); } }
        public static Image number123_32x32 { get { return PlaceholderImages.Get("number123_32x32", 32, 32); } }
        public static Image ballline3_32x32 { get { return PlaceholderImages.Get("ballline3_32x32", 32, 32); } }
        public static Image userinfo32x32 { get { return PlaceholderImages.Get("userinfo32x32", 32, 32); } }
        public static Image personqun32x32 { get { return PlaceholderImages.Get("personqun32x32", 32, 32); } }
        public static Image computer32x32 { get { return PlaceholderImages.Get("computer32x32", 32, 32); } }
        public static Image data32x32 { get { return PlaceholderImages.Get("data32x32", 32, 32); } }
        public static Image add24_24 { get { return PlaceholderImages.Get("add24_24", 24, 24); } }
        public static Image delete24_24 { get { return PlaceholderImages.Get("delete24_24", 24, 24); } }
        public static Image info24_24 { get { return PlaceholderImages.Get("info24_24", 24, 24); } }
        public static Image icon_Msg_24x24 { get { return PlaceholderImages.Get("icon_Msg_24x24", 24, 24); } }
        public static Image buy24_24 { get { return PlaceholderImages.Get("buy24_24", 24, 24); } }
        public static Image apply24_24 { get { return PlaceholderImages.Get("apply24_24", 24, 24); } }
        public static Image Favorite24_24 { get { return PlaceholderImages.Get("Favorite24_24", 24, 24); } }
        /// <summary>
        /// The Chinese property name is passed as the key exactly as written, like the other names.
        /// </summary>
        public static Image 修改24x24 { get { return PlaceholderImages.Get("修改24x24", 24, 24); } }
        public static Image clear24_24 { get { return PlaceholderImages.Get("clear24_24", 24, 24); } }
        public static Image sendimage24_24 { get { return PlaceholderImages.Get("sendimage24_24", 24, 24); } }
        public static Image sendfile24_24 { get { return PlaceholderImages.Get("sendfile24_24", 24, 24); } }
    }
}

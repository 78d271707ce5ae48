/*
 * Exposes the client's images as static properties, each fetching a named placeholder of a fixed
 * size from PlaceholderImages on every read; nothing is cached here.
 */
using System.Drawing;
using Norlanex.Suit.Resources;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 计划客户端的图片（空白占位图：模块图标 32×32，按钮背景 81×77，操作图标 24×24）
    /// </summary>
    public static class ImageReader
    {
        /// <summary>程序图标</summary>
        public static Icon AppIcon { get { return PlaceholderImages.GetIcon(32); } }
        /// <summary>
        /// Each property passes its own name plus a fixed width and height. Keep the name and the
        /// size consistent with the class summary when adding a property.
        /// </summary>
        public static Image BoxApplyRecordImage { get { return PlaceholderImages.Get("BoxApplyRecordImage", 32, 32); } }
        public static Image BoxPlanHallManagerImage { get { return PlaceholderImages.Get("BoxPlanHallManagerImage", 32, 32); } }
        public static Image BoxMessageBoxImage { get { return PlaceholderImages.Get("BoxMessageBoxImage", 32, 32); } }
        public static Image BoxMemberMangerImage { get { return PlaceholderImages.Get("BoxMemberMangerImage", 32, 32); } }
        public static Image BoxSettingBoxImage { get { return PlaceholderImages.Get("BoxSettingBoxImage", 32, 32); } }
        public static Image BoxHoverImage81x77 { get { return PlaceholderImages.Get("BoxHoverImage81x77", 81, 77); } }
        public static Image BoxSelectedImage81x77 { get { return PlaceholderImages.Get("BoxSelectedImage81x77", 81, 77); } }
        /// <summary>QQ 设置的操作图标</summary>
        public static Image QQSetImage { get { return PlaceholderImages.Get("QQSetImage", 24, 24); } }
    }
}

/*
 * Saves XML elements to cache files or to strings and reads them back. SaveXmlElementFileToCache
 * pairs with LoadXmlElementFromCacheFile, and GetCacheStringForSave pairs with
 * LoadXmlElementFromCacheString.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Norlanex.Suit.Utilities.Helpers
{
    /// <summary>
    /// 本地缓存文件（XML）的读写
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 读缓存文件的根元素；文件不存在时返回 null
        /// </summary>
        public static XmlElement LoadXmlElementFromCacheFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            // Only a missing file gives null; malformed content makes Load throw XmlException.
            doc.Load(path);
            return doc.DocumentElement;
        }

        /// <summary>
        /// 把 GetCacheStringForSave 得到的文字还原为元素；空文字返回 null
        /// </summary>
        public static XmlElement LoadXmlElementFromCacheString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            // Malformed text throws XmlException here instead of giving null.
            doc.LoadXml(text);
            return doc.DocumentElement;
        }

        /// <summary>
        /// 元素保存为文字（可放进另一个缓存项的值里）
        /// </summary>
        public static string GetCacheStringForSave(XmlElement element)
        {
            // OuterXml has no XML declaration, so the text can be embedded in another value and
            // parsed again.
            return element.OuterXml;
        }

        /// <summary>
        /// 把元素写入缓存文件（UTF-8），需要时创建文件夹
        /// </summary>
        public static void SaveXmlElementFileToCache(XmlElement element, string path)
        {
            // GetFullPath resolves a relative path against the current directory, so a bare file
            // name still yields a folder. CreateDirectory does nothing when the folder already
            // exists.
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            // ImportNode deep-copies the element into this document, so the caller's element is
            // not moved from its own document.
            doc.AppendChild(doc.ImportNode(element, true));
            // The file is overwritten, not appended to, and UTF8Encoding(false) writes no
            // byte-order mark.
            using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// 删除文件；文件不存在时不做任何事
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}

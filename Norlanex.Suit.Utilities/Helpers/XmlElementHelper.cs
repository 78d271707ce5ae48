/*
 * Parses XML text into its root element without throwing for empty or malformed input, reporting
 * success through the return value.
 */
using System.Xml;

namespace Norlanex.Suit.Utilities.Helpers
{
    /// <summary>
    /// XML 文字的读取
    /// </summary>
    public static class XmlElementHelper
    {
        /// <summary>
        /// 把 XML 文字解析为根元素；文字为空或不是合法 XML 时返回 false
        /// </summary>
        public static bool TryGetXmlElement(string xml, out XmlElement root)
        {
            root = null;
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                // Only XmlException is caught; whenever false is returned, root is null.
                doc.LoadXml(xml);
                root = doc.DocumentElement;
                return root != null;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}

/*
 * Wraps one XmlSerializer built for a single type and converts between instances of that type and
 * XML text. ConvertTo writes without an XML declaration, and ConvertFrom reads such text back.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Norlanex.Suit.Utilities.Converts
{
    /// <summary>
    /// 指定类型与 XML 文字之间的转换（XmlSerializer）
    /// </summary>
    public class XmlConverter
    {
        private readonly XmlSerializer serializer;

        public XmlConverter(Type type)
        {
            serializer = new XmlSerializer(type);
        }

        /// <summary>
        /// 从 XML 文字还原对象
        /// </summary>
        public T ConvertFrom<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                // T must be the constructor's type or a base of it, or the cast throws. Malformed
                // XML makes Deserialize throw InvalidOperationException.
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// 把对象写成 XML 文字（不带 XML 声明）
        /// </summary>
        public string ConvertTo(object value)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // The writer has to be disposed, at the end of the using block, before sb is read;
                // until then the last output may still be buffered.
                serializer.Serialize(writer, value);
            }
            return sb.ToString();
        }
    }
}

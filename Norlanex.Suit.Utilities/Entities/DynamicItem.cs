/*
 * A loosely typed record read from and written to XML. Values live in a case-insensitive
 * dictionary, and a separate ordered list of names fixes the order of the child elements on write.
 * The indexer's setter keeps the two in step. GetDynamicItem fills an item from an element's
 * attributes and child elements, while CreateXmlElement writes everything back as child elements
 * only. Values go out as invariant-culture text through ToText, and TryGetValue parses that text
 * back into a requested type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Norlanex.Suit.Utilities.Entities
{
    /// <summary>
    /// 以 XML 保存的动态数据行：属性名列表 + 键值（键不区分大小写）。
    /// 写成 XML 时元素名为 Name，每个属性是一个子元素 &lt;属性名&gt;值&lt;/属性名&gt;；
    /// 读取时子元素和属性（attribute）都作为键值。
    /// </summary>
    public class DynamicItem
    {
        /// <summary>
        /// The order of this list decides the order of the written child elements; the indexer adds
        /// a name only when no case-insensitive match is already present.
        /// </summary>
        private readonly List<string> properties;
        private readonly Dictionary<string, object> keyValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public DynamicItem()
            : this(null)
        {
        }

        /// <summary>
        /// 以给定的属性名（复制一份）创建数据行
        /// </summary>
        public DynamicItem(List<string> properties)
        {
            // The list is copied, so later changes to the caller's list and to this item's list do
            // not affect each other.
            this.properties = properties == null ? new List<string>() : new List<string>(properties);
        }

        /// <summary>
        /// 元素名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 属性名（写入 XML 的顺序）
        /// </summary>
        public List<string> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// 全部键值
        /// </summary>
        public IDictionary<string, object> KeyValues
        {
            get { return keyValues; }
        }

        /// <summary>
        /// 取值（不存在时为 null）；赋值时属性名不在列表中则加入
        /// </summary>
        public object this[string key]
        {
            get
            {
                object value;
                // The lookup ignores case, so item["Issue"] and item["issue"] read the same entry.
                return keyValues.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                if (!properties.Exists(p => string.Equals(p, key, StringComparison.OrdinalIgnoreCase)))
                {
                    properties.Add(key);
                }
                // When the key already exists with other casing, the dictionary keeps its first
                // spelling of the key and only the value changes.
                keyValues[key] = value;
            }
        }

        /// <summary>
        /// 取值并转换为 T；不存在、为空或无法转换时返回 false
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            object raw;
            // A missing key and a stored null both give false, with value left at default(T).
            if (!keyValues.TryGetValue(key, out raw) || raw == null)
            {
                return false;
            }
            // A value that already has type T is returned as it is, without going through text.
            if (raw is T)
            {
                value = (T)raw;
                return true;
            }
            string text = ToText(raw);
            // For a Nullable target the underlying type is used, so "5" converts for int? as an
            // int and is then unboxed into int?.
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (type == typeof(string))
                {
                    // String targets accept empty text, so a stored "" gives true with "".
                    value = (T)(object)text;
                }
                else if (text.Length == 0)
                {
                    // For every target except string, empty text counts as missing and gives
                    // false.
                    return false;
                }
                else if (type == typeof(DateTime))
                {
                    // Dates are parsed with the invariant culture, which reads the "yyyy-MM-dd
                    // HH:mm:ss.fff" text that ToText writes.
                    value = (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (type.IsEnum)
                {
                    // Enum names match ignoring case. Numeric text such as "2" also parses, even
                    // to a value the enum does not define.
                    value = (T)Enum.Parse(type, text, true);
                }
                else
                {
                    // Other IConvertible types go through Convert.ChangeType. "1.5" into int
                    // throws FormatException, and a type that isn't IConvertible throws
                    // InvalidCastException; both are caught below and give false.
                    value = (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// 取值并转换为 T，取不到时返回默认值
        /// </summary>
        public T GetValue<T>(string key, T defaultValue)
        {
            T value;
            // defaultValue is returned exactly when TryGetValue gives false; for example
            // GetValue("count", 0) on a stored "" gives 0.
            return TryGetValue<T>(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// 取值的文字形式，不存在时为 ""
        /// </summary>
        public string GetStringValue(string key)
        {
            // This goes through the indexer, so a missing key and a null value both give "".
            return ToText(this[key]);
        }

        /// <summary>
        /// 从 XML 元素读取数据行
        /// </summary>
        public static DynamicItem GetDynamicItem(XmlElement element)
        {
            DynamicItem item = new DynamicItem();
            item.Name = element.Name;
            foreach (XmlAttribute attribute in element.Attributes)
            {
                // Attributes are read before the child elements, so a child element with the same
                // name (in any case) overwrites the attribute's value, while the name keeps the
                // place the attribute gave it.
                item[attribute.Name] = attribute.Value;
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                // Only element children count; text and comments directly under the element are
                // skipped. A child's InnerText flattens any nested markup to its text.
                if (node is XmlElement)
                {
                    item[node.Name] = node.InnerText;
                }
            }
            return item;
        }

        /// <summary>
        /// 写成独立的 XML 元素
        /// </summary>
        public XmlElement CreateXmlElement()
        {
            // The element belongs to a new document but is not appended to it; another document
            // has to import it, as FileHelper.SaveXmlElementFileToCache does.
            return CreateXmlElement(new XmlDocument(), "item");
        }

        internal XmlElement CreateXmlElement(XmlDocument doc, string defaultName)
        {
            // Name is used only when it is a valid XML name; otherwise defaultName is used, so a
            // Name such as "1st" is written as defaultName.
            XmlElement element = doc.CreateElement(IsXmlName(Name) ? Name : defaultName);
            List<string> keys = new List<string>(properties);
            // Names in properties come first, in their order. Keys that were put into the
            // dictionary directly through KeyValues follow them.
            foreach (string key in keyValues.Keys)
            {
                if (!keys.Exists(p => string.Equals(p, key, StringComparison.OrdinalIgnoreCase)))
                {
                    keys.Add(key);
                }
            }
            foreach (string key in keys)
            {
                // Unlike the element name, a key is not checked first: a key that is not a valid
                // XML name, such as one with a space, makes CreateElement throw.
                XmlElement child = doc.CreateElement(key);
                // Every value is written as ToText text and its type is lost; readers convert it
                // back with TryGetValue<T>.
                child.InnerText = GetStringValue(key);
                element.AppendChild(child);
            }
            return element;
        }

        internal static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime)
            {
                // A fixed format with milliseconds, which DateTime.Parse in TryGetValue reads
                // back; the DateTime's Kind is not written.
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            IFormattable formattable = value as IFormattable;
            // Numbers are IFormattable, so 1.5 is written "1.5" whatever the current culture is.
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        internal static bool IsXmlName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            try
            {
                // VerifyName throws XmlException for a name that is not a valid XML name, and the
                // catch turns that into false.
                XmlConvert.VerifyName(name);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}

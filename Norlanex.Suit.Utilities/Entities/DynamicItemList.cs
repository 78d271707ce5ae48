/*
 * An ordered list of DynamicItem rows that round-trips through XML. The reading constructor finds
 * a container element, keeps only the wanted row elements, and merges every row's property names
 * into Properties. CreateXmlElement writes the rows back under one element in a new document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Norlanex.Suit.Utilities.Entities
{
    /// <summary>
    /// 以 XML 保存的数据行列表。写成 XML 时根元素名为 Name，每行一个子元素
    /// （行的 Name，未设置时为 DataItemPath）。
    /// </summary>
    public class DynamicItemList : IEnumerable<DynamicItem>
    {
        private readonly List<DynamicItem> items = new List<DynamicItem>();

        public DynamicItemList()
        {
            PrimaryKeys = new List<string>();
            Properties = new List<string>();
        }

        /// <summary>
        /// 从 XML 读取列表。列表元素为 root 本身（其名为 name 时）、root 下第一个名为 name 的元素，否则为 root。
        /// keys 为行元素名（只读这些名字的子元素）；isPrimaryKeys 为 true 时 keys 是主键字段，列表元素的全部子元素都是行。
        /// </summary>
        public DynamicItemList(XmlElement root, string name, List<string> keys, bool isPrimaryKeys = false)
            : this()
        {
            Name = name;
            XmlElement container = root;
            // The name is searched only when it is a valid XML name. GetElementsByTagName searches
            // all descendants in document order, so the first match may be nested deeper than a
            // direct child; without a match, root is the container.
            if (root.Name != name && DynamicItem.IsXmlName(name))
            {
                XmlNodeList found = root.GetElementsByTagName(name);
                if (found.Count > 0)
                {
                    container = (XmlElement)found[0];
                }
            }
            // With isPrimaryKeys false, only the first entry of keys becomes DataItemPath, yet
            // every name in keys is accepted as a row name.
            if (isPrimaryKeys)
            {
                PrimaryKeys.AddRange(keys);
            }
            else if (keys.Count > 0)
            {
                DataItemPath = keys[0];
            }
            foreach (XmlNode node in container.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                // Rows must be direct children of the container. Without primary keys, a child
                // whose name is not in keys is skipped, and the comparison is case-sensitive.
                if (element == null || (!isPrimaryKeys && !keys.Contains(element.Name)))
                {
                    continue;
                }
                DynamicItem item = DynamicItem.GetDynamicItem(element);
                // Properties becomes the union of all rows' names in first-seen order. Contains
                // here is case-sensitive, unlike the items' own lookups.
                foreach (string property in item.Properties)
                {
                    if (!Properties.Contains(property))
                    {
                        Properties.Add(property);
                    }
                }
                items.Add(item);
            }
        }

        /// <summary>
        /// 列表元素名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 行元素名
        /// </summary>
        public string DataItemPath { get; set; }

        public List<string> PrimaryKeys { get; private set; }

        public List<string> Properties { get; private set; }

        public int Count
        {
            get { return items.Count; }
        }

        public DynamicItem this[int index]
        {
            get { return items[index]; }
        }

        public void Add(DynamicItem item)
        {
            // Add and Clear leave Properties and PrimaryKeys unchanged, so Properties only
            // reflects rows read by the constructor.
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// 写成 XML 元素（可用本类的构造函数读回）
        /// </summary>
        public XmlElement CreateXmlElement()
        {
            XmlDocument doc = new XmlDocument();
            // "list" and "item" are used when Name or DataItemPath is empty or not a valid XML
            // name. A row's own valid Name still wins over itemName.
            XmlElement element = doc.CreateElement(DynamicItem.IsXmlName(Name) ? Name : "list");
            string itemName = DynamicItem.IsXmlName(DataItemPath) ? DataItemPath : "item";
            foreach (DynamicItem item in items)
            {
                // Rows are created in the same document so they can be appended; the returned
                // element itself is not appended to doc.
                element.AppendChild(item.CreateXmlElement(doc, itemName));
            }
            return element;
        }

        public IEnumerator<DynamicItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

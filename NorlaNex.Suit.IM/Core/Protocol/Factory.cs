/*
 * Converts IM protocol objects to and from XML. Only the types in the lookup table are accepted,
 * keyed by their short type name, which is also the root element name. Each public property with a
 * public getter and setter becomes a child element. Null values are skipped, and nested string
 * dictionaries are written as Item/V elements. Scalar values use invariant-culture text, with
 * special forms for Font, Color, DateTime and enums. Reading reverses this, and any malformed
 * input returns null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NorlaNex.Suit.IM.Core.Organization;

namespace NorlaNex.Suit.IM.Core.Protocol
{
    /// <summary>
    /// 消息工厂: writes the IM protocol objects as XML (the wire format of the IM client and server) and
    /// reads them back. The root element names the type; each public read/write property is a child
    /// element. Text that is no such message reads as null, never as an exception.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Lookup from short name to type; the same key names the XML root, so two protocol types
        /// may never share a Name.
        /// </summary>
        private static readonly Dictionary<string, Type> types = new[]
        {
            typeof(Message), typeof(ImageFileMsg), typeof(ChangeRoom), typeof(IMSimpleActionInfo), typeof(Room)
        }.ToDictionary(t => t.Name);

        /// <summary>对象转XML</summary>
        public static string CreateXMLMsg(object msg)
        {
            if (msg == null) throw new ArgumentNullException("msg");
            Type t = msg.GetType();
            // Both the name and the exact type must match, so a subclass or an unrelated type with
            // the same short name is rejected.
            if (!types.ContainsKey(t.Name) || types[t.Name] != t)
                throw new ArgumentException("not an IM protocol object: " + t.FullName);
            XElement root = new XElement(t.Name);
            foreach (PropertyInfo p in Properties(t))
            {
                object value = p.GetValue(msg, null);
                // Null properties are left out of the XML, so on reading they keep the default
                // from the type's constructor.
                if (value == null) continue;
                XElement e = new XElement(p.Name);
                // The nested dictionary {"A1":{"State":"S"}} is written as <Item key="A1"><V
                // k="State">S</V></Item>; a null inner dictionary gives an empty Item.
                var groups = value as Dictionary<string, Dictionary<string, string>>;
                if (groups != null)
                {
                    foreach (var g in groups)
                        e.Add(new XElement("Item", new XAttribute("key", g.Key),
                            (g.Value ?? new Dictionary<string, string>()).Select(v => new XElement("V", new XAttribute("k", v.Key), v.Value ?? ""))));
                }
                else
                    e.Value = ToText(value);
                root.Add(e);
            }
            // DisableFormatting keeps the message on a single line with no added whitespace.
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>XML转对象; null when the text is no IM protocol object.</summary>
        public static object CreateInstanceObject(string xml)
        {
            // Text that does not start with '<' after leading whitespace is rejected without
            // attempting to parse it.
            if (string.IsNullOrEmpty(xml) || xml.TrimStart().FirstOrDefault() != '<')
                return null;
            try
            {
                XElement root = XElement.Parse(xml);
                Type t;
                if (!types.TryGetValue(root.Name.LocalName, out t))
                    return null;
                // Every listed type needs a public parameterless constructor.
                object instance = Activator.CreateInstance(t);
                foreach (PropertyInfo p in Properties(t))
                {
                    XElement e = root.Element(p.Name);
                    if (e == null) continue;
                    if (p.PropertyType == typeof(Dictionary<string, Dictionary<string, string>>))
                    {
                        var groups = new Dictionary<string, Dictionary<string, string>>();
                        foreach (XElement item in e.Elements("Item"))
                        {
                            var values = new Dictionary<string, string>();
                            foreach (XElement v in item.Elements("V"))
                                values[(string)v.Attribute("k")] = v.Value;
                            groups[(string)item.Attribute("key")] = values;
                        }
                        p.SetValue(instance, groups, null);
                    }
                    else
                        p.SetValue(instance, FromText(e.Value, p.PropertyType), null);
                }
                return instance;
            }
            catch (Exception)
            {
                // Any failure, whether bad XML, a bad number or an unsupported type, discards the
                // whole message.
                return null;
            }
        }

        private static IEnumerable<PropertyInfo> Properties(Type t)
        {
            // GetSetMethod() with no argument returns only a public setter, so properties with a
            // private setter are neither written nor read.
            return t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null);
        }

        private static string ToText(object value)
        {
            if (value is Font)
            {
                Font f = (Font)value;
                // A 9-point bold Arial is written as "Arial;9;1", the integer value of
                // FontStyle.Bold being 1.
                return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", f.Name, f.SizeInPoints, (int)f.Style);
            }
            // Colors are stored as signed ARGB, so Color.Red becomes "-65536".
            if (value is Color) return ((Color)value).ToArgb().ToString(CultureInfo.InvariantCulture);
            // The "o" format is read back below with RoundtripKind, so both the ticks and the
            // DateTimeKind survive.
            if (value is DateTime) return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            if (value is Enum) return Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object FromText(string text, Type t)
        {
            if (t == typeof(string)) return text;
            if (t == typeof(Font))
            {
                string[] parts = text.Split(';');
                return new Font(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)int.Parse(parts[2], CultureInfo.InvariantCulture), GraphicsUnit.Point);
            }
            if (t == typeof(Color)) return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
            if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (t.IsEnum) return Enum.ToObject(t, int.Parse(text, CultureInfo.InvariantCulture));
            // Other types go through Convert.ChangeType; a type that has no conversion from string
            // throws, and the caller then returns null.
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Splits delimited text and converts each part to T with the invariant culture.
 */
using System;
using System.Collections.Generic;

namespace Norlanex.Suit.Utilities
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// 把分隔的字符串转成列表，如 "3,7" → [3,7]；空字符串得到空列表
        /// </summary>
        public static List<T> ToList<T>(this string s, char separator)
        {
            List<T> list = new List<T>();
            foreach (string part in (s ?? "").Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Empty parts are dropped and each part is trimmed, so "3,,7 " gives [3,7]. A part
                // that cannot convert, such as "a" for int, throws.
                list.Add((T)Convert.ChangeType(part.Trim(), typeof(T), System.Globalization.CultureInfo.InvariantCulture));
            }
            return list;
        }
    }
}

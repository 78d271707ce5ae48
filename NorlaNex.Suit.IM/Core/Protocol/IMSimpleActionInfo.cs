using System.Collections.Generic;
using System.Globalization;

namespace NorlaNex.Suit.IM.Core.Protocol
{
    /// <summary>
    /// 简单动作消息: a named request or push (sign-in, search, plan publish, presence, apply, room data ...)
    /// with up to three arguments and named groups of values (the response values).
    /// </summary>
    public class IMSimpleActionInfo
    {
        public IMSimpleActionInfo()
        {
            Values = new Dictionary<string, Dictionary<string, string>>();
        }

        public IMSimpleActionInfo(string action, string args1 = null, string args2 = null, string args3 = null) : this()
        {
            Action = action;
            Args1 = args1;
            Args2 = args2;
            Args3 = args3;
        }

        public string Action { get; set; }
        public string Args1 { get; set; }
        public string Args2 { get; set; }
        public string Args3 { get; set; }
        /// <summary>Named groups of values, e.g. "memCount" → info_result_code, roomName, ...</summary>
        public Dictionary<string, Dictionary<string, string>> Values { get; set; }

        /// <summary>
        /// Returns the values of the named group; an empty dictionary when the group is absent.
        /// </summary>
        public Dictionary<string, string> GetResponseValue(string key)
        {
            Dictionary<string, string> value;
            if (key != null && Values != null && Values.TryGetValue(key, out value))
                return value;
            return new Dictionary<string, string>();
        }

        /// <summary>Sets the named group of values and returns it for filling.</summary>
        public Dictionary<string, string> SetResponseValue(string key, Dictionary<string, string> value = null)
        {
            value = value ?? new Dictionary<string, string>();
            Values[key] = value;
            return value;
        }

        /// <summary>
        /// Sets the result group "memCount": info_result_code, and statusMessage when given; returns it for more values.
        /// </summary>
        public Dictionary<string, string> SetResult(CodeType code, string statusMessage = null)
        {
            var value = SetResponseValue("memCount");
            value["info_result_code"] = ((int)code).ToString(CultureInfo.InvariantCulture);
            if (statusMessage != null) value["statusMessage"] = statusMessage;
            return value;
        }
    }
}

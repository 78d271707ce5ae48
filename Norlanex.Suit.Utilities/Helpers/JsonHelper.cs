using Newtonsoft.Json.Linq;

namespace Norlanex.Suit.Utilities.Helpers
{
    /// <summary>
    /// JSON 文字的读取
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 解析 JSON 数组文字；不是数组时抛出异常
        /// </summary>
        public static JArray GetJArray(string json)
        {
            return JArray.Parse(json);
        }

        /// <summary>
        /// 解析 JSON 对象文字；不是对象时抛出异常
        /// </summary>
        public static JObject GetJObject(string json)
        {
            return JObject.Parse(json);
        }

        /// <summary>
        /// 取对象中指定键的值，键不存在或为 null 时返回默认值
        /// </summary>
        public static T GetValue<T>(JObject jo, string key, T defaultValue)
        {
            JToken token;
            if (jo == null || !jo.TryGetValue(key, out token) || token.Type == JTokenType.Null)
            {
                return defaultValue;
            }
            return token.ToObject<T>();
        }
    }
}

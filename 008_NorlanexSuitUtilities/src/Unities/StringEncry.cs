using System.Text;

namespace Norlanex.Suit.Utilities.Unities
{
    /// <summary>
    /// 字符串摘要
    /// </summary>
    public static class StringEncry
    {
        /// <summary>
        /// 返回文字（UTF-8）的 MD5 摘要，32 位小写十六进制
        /// </summary>
        public static string MD5Encry(string text)
        {
            return NorlaNex.Suit.IM.Core.Security.Hasher.GetMD5Hash(Encoding.UTF8.GetBytes(text ?? ""));
        }
    }
}

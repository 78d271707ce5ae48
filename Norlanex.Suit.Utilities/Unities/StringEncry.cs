/*
 * Computes the MD5 hash of a string's UTF-8 bytes as 32 lowercase hexadecimal characters.
 */
using System.Security.Cryptography;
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
            using (MD5 md5 = MD5.Create())
            {
                // Null is hashed as "", so null and "" give the same result.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash)
                {
                    // "x2" writes each of the 16 bytes as two lowercase digits, so 0x0A becomes
                    // "0a".
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}

using System.IO;
using System.Text;

namespace NorlaNex.Suit.IM.Core.Security
{
    /// <summary>文件摘要</summary>
    public static class Hasher
    {
        /// <summary>MD5 of the file's bytes as 32 lower-case hex characters.</summary>
        public static string GetMD5Hash(string filePath)
        {
            return GetMD5Hash(File.ReadAllBytes(filePath));
        }

        /// <summary>MD5 of the bytes as 32 lower-case hex characters.</summary>
        public static string GetMD5Hash(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return ToHex(md5.ComputeHash(data));
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(32);
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}

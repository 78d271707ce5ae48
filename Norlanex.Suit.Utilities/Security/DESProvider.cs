/*
 * Encrypts text to Base64 and back with DES in CBC mode and PKCS7 padding, the defaults of
 * DESCryptoServiceProvider. Both directions use the same fixed Key and IV, so Decrypt reverses any
 * output of Encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Norlanex.Suit.Utilities.Security
{
    /// <summary>
    /// 程序自己的 DES 加解密（如加密的工程文件 project.xml）：UTF-8 文字 → DES/CBC/PKCS7 → Base64 文字
    /// </summary>
    public static class DESProvider
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("NxJhC1t8");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("Pb5v0Q2k");

        /// <summary>
        /// 加密文字，返回 Base64
        /// </summary>
        public static string Encrypt(string text)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream must be closed before ms.ToArray so that the final padded block
                // is written; ToArray still works on the closed MemoryStream.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    // Null is encrypted as empty text, which pads to one 8-byte block and gives 12
                    // Base64 characters.
                    byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 解密 Encrypt 得到的 Base64 文字；不是合法的密文时抛出异常
        /// </summary>
        public static string Decrypt(string base64)
        {
            // Surrounding whitespace is trimmed. Bad Base64 throws FormatException, and wrong
            // padding throws CryptographicException from TransformFinalBlock.
            byte[] data = Convert.FromBase64String((base64 ?? "").Trim());
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform decryptor = des.CreateDecryptor(Key, IV))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

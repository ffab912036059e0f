/*
 * Turns text into Base64 DES ciphertext and back with the default CBC mode and PKCS7 padding;
 * DecryptDES needs the key that was used to encrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// DES加密解密：8个字符的密钥同时作为Key与IV，密文为Base64字符串
    /// </summary>
    public static class EncryptAndDecrypt
    {
        public static string EncryptDES(string text, string key)
        {
            using (DES des = DES.Create())
            {
                // The key's UTF-8 bytes serve as both Key and IV and must number exactly 8, so
                // "abcdefgh" works while a 9-character key makes the setter throw.
                des.Key = des.IV = Encoding.UTF8.GetBytes(key);
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptDES(string text, string key)
        {
            using (DES des = DES.Create())
            {
                des.Key = des.IV = Encoding.UTF8.GetBytes(key);
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

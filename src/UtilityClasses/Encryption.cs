using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZenraVel.UtilityClasses
{
    // Encrypts the session values the app hands to the server's web pages, each with a fresh IV sent ahead of its ciphertext.
    public class Encryption
    {
        static readonly byte[] Key = Encoding.UTF8.GetBytes("ZenraVel-Session-Key-32-Bytes!!!");

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length)).ToArray());
            }
        }
    }
}

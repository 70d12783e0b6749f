/*
 * Encrypts text with AES, using the library's default mode and padding and the fixed Key and IV,
 * and returns the result as Base64; the same input always gives the same output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ZenraVel.UtilityClasses
{
    // Encrypts the session values the app hands to the server's web pages.
    public class Encryption
    {
        static readonly byte[] Key = Encoding.UTF8.GetBytes("ZenraVel-Session-Key-32-Bytes!!!");
        static readonly byte[] IV = Encoding.UTF8.GetBytes("ZenraVel-IV-16b!");

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                // The text is taken as UTF-8 bytes, and a null text throws here.
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}

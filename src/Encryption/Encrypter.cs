using System;
using System.Security.Cryptography;
using System.Text;

namespace TVAMS.Encryption
{
    public static class Encrypter
    {
        /// <summary>
        /// One-way hash of a password or licence text: SHA-256 of its UTF-8 bytes, in Base64.
        /// </summary>
        public static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }
}

/*
 * ActionDecrypt undoes exactly what ActionEncrypt writes. Both call CreateAes for the same key,
 * and each cipher text carries its own 16-byte IV up front, so only the text itself needs storing.
 * The same text encrypts differently on each call.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TVAMS.Encryption
{
    /// <summary>
    /// Encrypts the texts the program keeps in its files (connection string, licence key):
    /// AES with a key made from the program's passphrase, a random IV before the cipher text,
    /// all in Base64.
    /// </summary>
    public static class Crypto
    {
        /// <summary>
        /// Every stored cipher text depends on this value; changing it leaves older texts
        /// undecryptable.
        /// </summary>
        private const string PASSPHRASE = "TVAMS.Global.Config";

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(PASSPHRASE));
            return aes;
        }

        public static string ActionEncrypt(string plainText)
        {
            using (Aes aes = CreateAes())
            using (MemoryStream ms = new MemoryStream())
            {
                aes.GenerateIV();
                ms.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream here flushes the final padded block into ms; ToArray
                // must come after it.
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(data, 0, data.Length);
                }
                // Example: a 5-byte text pads to one 16-byte block, so 16 IV + 16 cipher = 32
                // bytes, giving 44 Base64 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string ActionDecrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                // BlockSize is in bits (128 for AES), so the IV is 16 bytes.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}

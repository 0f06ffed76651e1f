using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SolleNix.Utils.Cryptography
{
    /// <summary>
    /// Password-based AES for values the UI keeps in its settings file (e.g. e-mail addresses).
    /// The text is encrypted with a key derived from the password and a random salt; the result is
    /// Base64 of salt, IV and cipher text.
    /// </summary>
    public static class AesCrypt
    {
        private const int SALT_SIZE = 16;
        private const int KEY_SIZE = 32;
        private const int ITERATIONS = 10000;

        /// <summary>
        /// Encrypts UTF-8 text; null or empty text stays empty.
        /// </summary>
        public static string Encrypt(string text, string password)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            byte[] salt = new byte[SALT_SIZE];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (Aes aes = CreateAes(password, salt))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(salt, 0, salt.Length);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    crypto.Write(data, 0, data.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// Decrypts what <see cref="Encrypt"/> produced with the same password; null or empty
        /// input gives an empty string.
        /// </summary>
        public static string Decrypt(string encryptedText, string password)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                return string.Empty;
            }

            byte[] data = Convert.FromBase64String(encryptedText);
            byte[] salt = new byte[SALT_SIZE];
            Array.Copy(data, salt, SALT_SIZE);

            using (Aes aes = CreateAes(password, salt))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, SALT_SIZE, iv, 0, iv.Length);
                aes.IV = iv;
                int offset = SALT_SIZE + iv.Length;
                using (var input = new MemoryStream(data, offset, data.Length - offset))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes(string password, byte[] salt)
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(password, salt, ITERATIONS))
            {
                aes.Key = derive.GetBytes(KEY_SIZE);
            }

            return aes;
        }
    }
}

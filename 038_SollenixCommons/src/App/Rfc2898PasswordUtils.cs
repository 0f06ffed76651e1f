using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.App
{
    /// <summary>
    /// Helper class for generation RFC2898 password keys.
    /// </summary>
    public static class Rfc2898PasswordUtils
    {
        /// <summary>
        /// Gets the RFC2898 password key.
        /// </summary>
        /// <param name="password">The password value.</param>
        /// <param name="keySize">Size of the key.</param>
        /// <param name="saltSize">Size of the salt.</param>
        /// <param name="salt">The salt.</param>
        /// <returns>Hash password key.</returns>
        [SuppressMessage("Microsoft.Security.Cryptography", "CA5373:DoNotUseObsoleteKeyDerivationFunction", Justification = "The RFC2898 crypto function are using for compatible reason for previous versions of Sollenix")]
        public static byte[] GetPasswordKey(string password, int keySize, int saltSize, out byte[] salt)
        {
            // Giving a salt size makes Rfc2898DeriveBytes generate a new random salt of that many
            // bytes. The caller must store that salt with the key, because CheckPassword needs
            // both. The class defaults for iteration count and hash are used, so a stored key only
            // verifies under those same defaults.
            using (Rfc2898DeriveBytes crypto = new Rfc2898DeriveBytes(password, saltSize))
            {
                salt = crypto.Salt;
                return crypto.GetBytes(keySize);
            }
        }

        /// <summary>
        /// Gets the RFC2898 password key.
        /// </summary>
        /// <param name="password">The password value.</param>
        /// <param name="keySize">Size of the key.</param>
        /// <param name="salt">The salt.</param>
        /// <returns>Hash password key.</returns>
        [SuppressMessage("Microsoft.Security.Cryptography", "CA5373:DoNotUseObsoleteKeyDerivationFunction", Justification = "The RFC2898 crypto function are using for compatible reason for previous versions of Sollenix")]
        private static byte[] GetPasswordKey(string password, int keySize, byte[] salt)
        {
            // With the same password, salt and key size this yields the same bytes as the public
            // overload did.
            using (Rfc2898DeriveBytes crypto = new Rfc2898DeriveBytes(password, salt))
            {
                return crypto.GetBytes(keySize);
            }
        }

        /// <summary>
        /// Checking password for equals
        /// </summary>
        /// <param name="passwordKey">The password key.</param>
        /// <param name="salt">The salt.</param>
        /// <param name="password">The password.</param>
        /// <returns>Result of check</returns>
        [SuppressMessage("Microsoft.Security.Cryptography", "CA5373:DoNotUseObsoleteKeyDerivationFunction", Justification = "The RFC2898 crypto function are using for compatible reason for previous versions of Sollenix")]
        public static bool CheckPassword(byte[] passwordKey, byte[] salt, string password)
        {
            // The key size comes from the stored key, so a key made with any keySize is checked at
            // that size.
            byte[] passwordPasswordInput = GetPasswordKey(password, passwordKey.Length, salt);
            return CollectionUtils.ArraysEquals(passwordKey, passwordPasswordInput);
        }
    }
}

using System.Security.Cryptography;
using Sollenix.Commons.Utils;

namespace Sollenix.Commons.Cryptography
{
    /// <summary>
    /// SHA-256 digests for the safebrowsing host keys and URL expressions.
    /// </summary>
    public static class Sha256Utils
    {
        public static byte[] ComputeHash(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        /// <summary>
        /// The digest as upper-case hex, the form the hash prefixes are compared in.
        /// </summary>
        public static string ComputeHashString(byte[] data)
        {
            return HexUtils.ByteToHex(ComputeHash(data));
        }
    }
}

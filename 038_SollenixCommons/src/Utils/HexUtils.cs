using System;
using System.Text;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Hex text for byte arrays, as the safebrowsing hash prefixes use it: upper-case digits, two per byte.
    /// </summary>
    public static class HexUtils
    {
        public static string ByteToHex(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parses hex text of either case; an odd length or a non-hex digit throws <see cref="FormatException"/>.
        /// </summary>
        public static byte[] HexToByte(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("Hex text must have an even length: " + hex);
            }

            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return bytes;
        }
    }
}

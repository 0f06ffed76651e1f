using System.Collections.Generic;

namespace Sollenix.Commons
{
    /// <summary>
    /// Simple encrypt utils class.
    /// </summary>
    public static class CryptUtils
    {
        /// <summary>
        /// Simple data encryptor.
        /// </summary>
        /// <param name="data">Data for crypt.</param>
        /// <param name="key">Crypt key.</param>
        /// <returns>Crypt data.</returns>
        public static byte[] XorCrypt(byte[] data, byte key)
        {
            var result = new List<byte>();

            for (var i = 0; i < data.Length; ++i)
            {
                // The input array is changed in place as well as copied, so callers get two arrays
                // with the same XORed bytes. Applying the same key twice gives back the first
                // bytes.
                result.Add(data[i] = (byte)(data[i]^key));
            }

            return result.ToArray();
        }
    }
}

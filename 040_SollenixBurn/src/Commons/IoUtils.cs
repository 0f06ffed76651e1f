/*
 * Stream helpers: ReadToEnd copies a stream into a byte array, capped or not, and Write encodes a
 * string and writes all its bytes to a stream.
 */
namespace Sollenix.Burn.Commons
{
    using System.IO;

    public static class IoUtils
    {
        /// <summary>
        /// Reads the stream to its end, or at most maxLength bytes when maxLength is not negative.
        /// </summary>
        public static byte[] ReadToEnd(Stream stream, long maxLength = -1L)
        {
            using (var buffer = new MemoryStream())
            {
                var chunk = new byte[4096];
                int read;
                // The cap is checked before each read, so the buffer can pass it by up to one
                // chunk. With maxLength 5000, two 4096-byte reads give 8192 bytes, which are cut
                // back to 5000 below; maxLength 0 reads nothing.
                while ((maxLength < 0 || buffer.Length < maxLength) && (read = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.Write(chunk, 0, read);
                }

                var data = buffer.ToArray();
                if (maxLength >= 0 && data.Length > maxLength)
                {
                    System.Array.Resize(ref data, (int)maxLength);
                }

                return data;
            }
        }

        public static void Write(this Stream stream, string text, System.Text.Encoding encoding)
        {
            var data = encoding.GetBytes(text);
            stream.Write(data, 0, data.Length);
        }
    }
}

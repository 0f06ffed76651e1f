using System.IO;

namespace SolleNix.Utils.IO
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Reads the stream to its end (for a pipe: until the other side closes it).
        /// </summary>
        public static byte[] ReadToEnd(this Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}

using System.IO;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Compression helpers.
    /// </summary>
    public static class CompressionUtils
    {
        /// <summary>
        /// The bytes compressed in the gzip format.
        /// </summary>
        public static byte[] GZipCompress(byte[] content)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress))
                {
                    gzip.Write(content, 0, content.Length);
                }

                return output.ToArray();
            }
        }
    }
}

/*
 * Loads one embedded manifest resource from this assembly into a byte array when the static field
 * is initialized. A missing resource, an oversized length or an early end of stream throws, so
 * readers of the field get every byte or none.
 */
using System;
using System.Reflection;

namespace SciterAppResource
{
    public static class ArchiveResource
    {
        /// <summary>
        /// Must match the manifest resource name exactly; otherwise GetManifestResourceStream
        /// returns null.
        /// </summary>
        private const string RESOURCE_NAME = "SolleNix.Sciter.Adblocker.PackedResource.bin";

        private static byte[] ReadPackedResource()
        {
            var assembly = typeof(ArchiveResource).Assembly;
            using (var stream = assembly.GetManifestResourceStream(RESOURCE_NAME))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "Embedded Sciter resource '{0}' is missing from assembly '{1}'",
                        RESOURCE_NAME,
                        assembly.FullName));
                }

                var length = stream.Length;
                // One array holds at most int.MaxValue elements, so a longer resource cannot be
                // loaded this way.
                if (length > int.MaxValue)
                    throw new InvalidOperationException(string.Format(
                        "Embedded Sciter resource '{0}' is too large: {1} bytes",
                        RESOURCE_NAME,
                        length));

                var bytes = new byte[(int)length];
                int offset = 0;
                // Read may return fewer bytes than requested, so the loop continues until the
                // buffer is full.
                while (offset < bytes.Length)
                {
                    var read = stream.Read(bytes, offset, bytes.Length - offset);
                    // Zero means the stream ended before Length bytes arrived.
                    if (read <= 0)
                    {
                        throw new InvalidOperationException(string.Format(
                            "Unexpected end of embedded Sciter resource '{0}': read {1} of {2} bytes",
                            RESOURCE_NAME,
                            offset,
                            bytes.Length));
                    }

                    offset += read;
                }

                return bytes;
            }
        }

        /// <summary>
        /// An exception thrown while loading surfaces as a TypeInitializationException, and every
        /// later access to this type fails too.
        /// </summary>
        public static readonly byte[] resources = ReadPackedResource();
    }
}

using System;
using System.IO;
using System.Runtime.InteropServices;
using Sollenix.Network.ProtocolFilter;

namespace Sollenix.Network.Filter
{
    /// <summary>
    /// Helpers over the network filter library's data for the filter classes.
    /// </summary>
    internal static class NetworkDriverUtil
    {
        /// <summary>
        /// Reads the first <paramref name="size"/> bytes of a protocol-filter stream.
        /// </summary>
        internal static byte[] LoadBytes(PFStream stream, int size)
        {
            var bytes = new byte[size];
            if (size == 0)
            {
                return bytes;
            }

            stream.seek(0, SeekOrigin.Begin);
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                var read = stream.read(handle.AddrOfPinnedObject(), (uint)size);
                if (read < size)
                {
                    Array.Resize(ref bytes, (int)read);
                }
            }
            finally
            {
                handle.Free();
            }

            return bytes;
        }
    }
}

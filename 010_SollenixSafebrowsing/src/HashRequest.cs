/*
 * Builds the binary body of a full-hash request from hex-encoded prefixes, all sent with one
 * shared prefix size.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sollenix.Commons.Utils;

namespace Sollenix.Safebrowsing
{
    // ReSharper disable once InconsistentNaming
    public class HashRequest
    {
        public HashRequest(string prefix)
        {
            // The prefix size is taken from the decoded length, so "a1b2c3d4" gives four bytes and
            // PrefixSize 4.
            byte[] b = HexUtils.HexToByte(prefix);
            this.PrefixSize = b.Length;
            this.Prefixes = new List<byte[]> { b };
        }

        /// <summary>
        /// Here the size is given explicitly. Each prefix must hold at least that many bytes,
        /// because ToBytes copies exactly PrefixSize bytes from each one.
        /// </summary>
        public HashRequest(int prefixSize, IEnumerable<string> prefixes)
        {
            this.PrefixSize = prefixSize;
            this.Prefixes = new List<byte[]>();
            foreach (var prefix in prefixes)
            {
                this.Prefixes.Add(HexUtils.HexToByte(prefix));
            }
        }

        internal List<byte[]> Prefixes { get; private set; }
        internal int PrefixSize { get; private set; }

        internal byte[] ToBytes()
        {
            byte[] retval;
            using (var memoryStream = new MemoryStream())
            {
                // <hash-length>:<payload-length><LF>
                var payloadSize = PrefixSize * Prefixes.Count;
                // Example: two 4-byte prefixes give the header "4:8" and an LF, followed by 8 raw
                // bytes.
                string requestLine = PrefixSize + ":" + payloadSize + SafebrowsingConstants.LF;
                SafebrowsingUtils.Write(memoryStream, requestLine, SafebrowsingUtils.DefaultEncoding);
                foreach (var prefix in Prefixes)
                {
                    memoryStream.Write(prefix, 0, PrefixSize);
                }
                retval = memoryStream.ToArray();
            }
            return retval;
        }

        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.Append("Prefix Size: ");
            retval.Append(PrefixSize);
            retval.Append("; Prefixes: ");
            foreach (var prefix in Prefixes)
            {
                retval.Append(HexUtils.ByteToHex(prefix));
                retval.Append(", ");
            }
            // Drops the trailing ", " after the last prefix.
            retval.Remove(retval.Length - 2, 2);
            return retval.ToString();
        }
    }
}

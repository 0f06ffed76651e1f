/*
 * Holds the prefixes for one host key as hex strings: plain prefixes for add chunks and, for sub
 * chunks, prefixes grouped by the add-chunk number they refer to.
 */
using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Safebrowsing
{
    public class ChunkData
    {
        public ChunkData(int hostKey)
        {
            HostKey = hostKey;
            Prefixes = new List<string>();
            SubDataPrefixes = new Dictionary<int, List<string>>();
        }

        public int HostKey { get; private set; }
        public List<string> Prefixes { get; private set; }
        public Dictionary<int, List<string>> SubDataPrefixes { get; private set; }

        public void AddPrefix(byte[] prefix)
        {
            Prefixes.Add(HexUtils.ByteToHex(prefix));
        }

        /// <summary>
        /// Repeated add-chunk numbers share one list. A null prefix only ensures that the number
        /// exists as a key and leaves its list unchanged.
        /// </summary>
        public void AddSubData(int addChunkNumber, byte[] prefix)
        {
            if (!SubDataPrefixes.ContainsKey(addChunkNumber))
            {
                SubDataPrefixes[addChunkNumber] = new List<string>();
            }

            if (prefix != null)
            {
                SubDataPrefixes[addChunkNumber].Add(HexUtils.ByteToHex(prefix));
            }
        }
    }
}

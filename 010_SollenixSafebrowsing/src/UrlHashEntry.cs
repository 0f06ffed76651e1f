/*
 * Holds one stored hash record: chunk number, host key, hash prefix, full-hash text and the list
 * it belongs to. All of these are set once through the assembly-internal constructor. The Hashes
 * property splits the full-hash text into 64-character pieces, and ToString formats every field
 * for display.
 */
using System.Collections.Generic;

namespace Sollenix.Safebrowsing
{
    public class UrlHashEntry
    {
        #region Constructor

        internal UrlHashEntry(int chunkNumber, int hostKey, string prefix, string fullHash, SafebrowsingList list)
        {
            this.ChunkNumber = chunkNumber;
            this.HostKey = hostKey;
            this.Prefix = prefix;
            this.FullHash = fullHash;
            this.List = list;
        }

        #endregion
      
        #region Public properties

        /// <summary>
        /// Gets Chunk number
        /// </summary>
        public int ChunkNumber { get; private set; }

        /// <summary>
        /// Gets host key
        /// </summary>
        public int HostKey { get; private set; }

        /// <summary>
        /// Gets prefix
        /// </summary>
        public string Prefix { get; private set;}

        /// <summary>
        /// Gets full hash
        /// Contain a set of hashes
        /// </summary>
        public string FullHash { get; private set; }

        /// <summary>
        /// Gets list
        /// </summary>
        public SafebrowsingList List { get; private set; }

        /// <summary>
        /// Gets list of full hashes contained in FullHash
        /// </summary>
        public List<string> Hashes
        {
            get
            {
                if (this.FullHash == null)
                {
                    return null;
                }
                var length = string.IsNullOrEmpty(this.FullHash) ? 0 : this.FullHash.Length;
                // An empty FullHash counts as length 0 and so also gives null. The property
                // returns null, not an empty list, for a null, short or uneven value. A
                // 128-character FullHash gives two 64-character entries, while 100 characters
                // fails the multiple-of-64 check.
                if (length < 64)
                {
                    return null;
                }
                if (length % 64 != 0)
                {
                    return null; // not valid FullHash
                }
                // A single 64-character value is returned directly, without the substring loop.
                if (length == 64)
                {
                    return new List<string> { this.FullHash };
                }
                var result = new List<string>();
                for (var i = 0; i < (length / 64); i++)
                {
                    result.Add(this.FullHash.Substring(i * 64, 64));
                }
                return result;
            }
        }

        #endregion
            
        #region Overridden methods

        public override string ToString()
        {
            // List must be non-null here, because its Name is read without a check.
            return string.Format(
                "ChunkNumber={0}, HostKey={1}, Prefix={2}, FullHash={3}, List={4}",
                this.ChunkNumber,
                this.HostKey,
                this.Prefix,
                this.FullHash,
                this.List.Name);
        }

        #endregion
    }
}

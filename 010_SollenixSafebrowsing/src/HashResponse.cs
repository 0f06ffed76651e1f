/*
 * Parses a full-hash response into entries of list, add-chunk number and full hashes. Each header
 * line "list:addchunk:length" is followed by length bytes of binary hash data. That data is read
 * straight from the stream before the next header line is read. HashResponseEntry then cuts the
 * data into 32-byte hashes and stores them as hex strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sollenix.Commons.Utils;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// SafeBrowsing client receives this response after request to GetHash service.
    /// </summary>
    public class HashResponse
    {
        public HashResponse(byte[] data)
        {
            HashResponseEntries = new List<HashResponseEntry>();

            // Empty data yields an empty entry list.
            if (data.Length > 0)
            {
                using (var dataStream = new MemoryStream(data) { Position = 0 })
                {
                    var currentLine = SafebrowsingUtils.ReadLine(dataStream);
                    while (!string.IsNullOrEmpty(currentLine)) // Empty line means end of the list
                    {
                        var lineParts = currentLine.Split(new[] { ':' });
                        // Lines that do not split into exactly three parts are skipped without
                        // reading any binary data.
                        if (lineParts.Length == 3)
                        {
                            var listName = lineParts[0];
                            var addChunkNumber = SafebrowsingUtils.ToInt(lineParts[1]);

                            var hashLength = SafebrowsingUtils.ToInt(lineParts[2]);

                            // A negative value in either number field skips the entry.
                            if (addChunkNumber >= 0 && hashLength >= 0)
                            {
                                // The hash bytes are read before the list lookup. For an unknown
                                // list name they are still consumed, so the next header line lines
                                // up.
                                var hashData = SafebrowsingUtils.Read(dataStream, hashLength);
                                var safebrowsingList = SafebrowsingList.GetListByName(listName);
                                if (safebrowsingList != null)
                                {
                                    var responseEntry = new HashResponseEntry(safebrowsingList, addChunkNumber, hashData);
                                    HashResponseEntries.Add(responseEntry);
                                }
                            }
                        }

                        currentLine = SafebrowsingUtils.ReadLine(dataStream);
                    }
                }
            }
        }

        public List<HashResponseEntry> HashResponseEntries { get; private set; }

        public override string ToString()
        {
            var retval = new StringBuilder();
            if (HashResponseEntries.Count == 0)
            {
                retval.Append("Empty response");
            }
            foreach (var hashResponseEntry in HashResponseEntries)
            {
                retval.AppendLine(hashResponseEntry.ToString());
            }

            return retval.ToString();
        }
    }

    public class HashResponseEntry
    {
        public HashResponseEntry(SafebrowsingList list, int addChunkNumber, byte[] hashData)
        {
            List = list;
            AddChunkNumber = addChunkNumber;
            Hashes = new List<string>();

            // Each full hash is 32 bytes. Trailing bytes that do not fill a whole hash are
            // dropped, so 70 bytes give two hashes.
            int hashCount = hashData.Length / 32;

            int hashLength = 32;

            for (int i = 0; i < hashCount; i++)
            {
                var hash = new byte[hashLength];
                System.Array.Copy(hashData, i * hashLength, hash, 0, hashLength);

                Hashes.Add(HexUtils.ByteToHex(hash));
            }
        }

        public SafebrowsingList List { get; private set; }

        public int AddChunkNumber { get; private set; }

        public List<string> Hashes { get; private set; }

        /// <summary>
        /// Produces the list name, a comma, the add-chunk number and a colon, then the hashes
        /// separated by commas, for example "name,12:h1,h2".
        /// </summary>
        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.Append(List.Name);
            retval.Append(",");
            retval.Append(AddChunkNumber);
            retval.Append(":");

            foreach (var hash in Hashes)
            {
                retval.Append(hash);
                retval.Append(",");
            }

            //remove last comma
            retval.Remove(retval.Length - 1, 1);
                  
            return retval.ToString();
        }
    }
}

/*
 * Parses the binary body of one add or sub chunk into a list of per-host-key records. The
 * constructor walks the byte array in a single pass. Each record is a 4-byte host key and a
 * one-byte count. For add chunks the count is followed by that many prefixes; for sub chunks it is
 * followed by add-chunk numbers paired with prefixes. Each record becomes a ChunkData and is
 * appended to ChunkDataList in stream order.
 */
using System.Collections.Generic;
using System.IO;

namespace Sollenix.Safebrowsing
{
    // http://code.google.com/p/google-safe-browsing/wiki/Protocolv2Spec#Downloading_Data

    public class Chunk
    {
        public Chunk(int number, ChunkType type, int hashLength, byte[] data)
        {
            this.Number = number;
            this.Type = type;
            this.HashLength = hashLength;
            this.ChunkDataList = new List<ChunkData>();

            // An empty body is valid and leaves ChunkDataList empty, with only the header values
            // set.
            if (data.Length == 0)
            {
                return;
            }

            using (var dataStream = new MemoryStream(data) { Position = 0 })
            {
                // Each pass consumes one host-key record, and the loop ends once fewer than two
                // unread bytes remain. Example with HashLength 4: an add record with count 2 takes
                // 4 + 1 + 2*4 = 13 bytes.
                while (dataStream.Position < data.Length - 1)
                {
                    var hostKeyBytes = SafebrowsingUtils.Read(dataStream, 4);
                    int prefixesCount = dataStream.ReadByte();

                    var hostKey = SafebrowsingUtils.ToInt(hostKeyBytes, 0);
                    var chunkData = new ChunkData(hostKey);

                    if (type == ChunkType.Add)
                    {
                        // A count of zero stores the host key with no prefixes.
                        if (prefixesCount > 0)
                        {
                            for (int i = 0; i < prefixesCount; i++)
                            {
                                var prefix = SafebrowsingUtils.Read(dataStream, HashLength);
                                chunkData.AddPrefix(prefix);
                            }
                        }
                    }

                    else
                    {
                        // A count of zero means the record carries one add-chunk number and no
                        // prefix, so only that add-chunk key is created, with an empty prefix
                        // list. Example: a 4-byte key, a count of 0 and a 4-byte number make 9
                        // bytes.
                        if (prefixesCount == 0)
                        {
                            // Add-Chunk-Number: 4 Bytes binary integer in network order
                            var addChunkNumberBytes = SafebrowsingUtils.Read(dataStream, 4);
                            var addChunkNumber = SafebrowsingUtils.ToInt(addChunkNumberBytes, 0);
                            chunkData.AddSubData(addChunkNumber, null);
                        }
                        else
                        {
                            // Otherwise each entry is a 4-byte add-chunk number followed by a
                            // HashLength prefix, so a record with count 2 and HashLength 4 takes 4
                            // + 1 + 2*(4+4) = 21 bytes.
                            for (int i = 0; i < prefixesCount; i++)
                            {
                                // Add-Chunk-Number
                                var addChunkNumberBytes = SafebrowsingUtils.Read(dataStream, 4);

                                var addChunkNumber = SafebrowsingUtils.ToInt(addChunkNumberBytes, 0);

                                var prefix = SafebrowsingUtils.Read(dataStream, HashLength);

                                chunkData.AddSubData(addChunkNumber, prefix);
                            }
                        }
                    }

                    ChunkDataList.Add(chunkData);
                }
            }
        }

        /// <summary>
        /// Unique to the list within a type. List may have non-contiguous lists of numbers.
        /// </summary>
        public int Number { get; private set; }

        public ChunkType Type { get; private set; }

        /// <summary>
        /// The length in bytes for variable deletions.
        /// </summary>
        public int HashLength { get; private set; }

        public List<ChunkData> ChunkDataList { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} number: {1}, hash length: {2}, host keys count: {3}", System.Enum.GetName(typeof(ChunkType), Type), Number, HashLength, ChunkDataList.Count);
        }
    }
}

/*
 * Parses the data fetched from a redirect URL into add and sub chunks. The stream mixes text
 * header lines, "a:" for add chunks and "s:" for sub chunks, each followed by a binary body whose
 * length the header gives. ReadChunk reads that body straight after the header, so the next
 * ReadLine starts at the following header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Redirect response format
    /// </summary>
    public class RedirectResponse
    {
        public RedirectResponse(byte[] data)
        {
            AddChunks = new List<Chunk>();
            SubChunks = new List<Chunk>();

            using (var dataStream = new MemoryStream(data) { Position = 0 })
            {
                string currentLine = SafebrowsingUtils.ReadLine(dataStream);
                // An empty line or the end of the data ends the parse, and lines without a chunk
                // marker are skipped.
                while (!String.IsNullOrEmpty(currentLine))
                {
                    if (currentLine.StartsWith(SafebrowsingConstants.MARK_ADDCHUNK))
                    {
                        var addChunk = ReadChunk(ChunkType.Add,
                            currentLine.Substring(SafebrowsingConstants.MARK_ADDCHUNK.Length), dataStream);
                        if (addChunk != null)
                        {
                            AddChunks.Add(addChunk);
                        }
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_SUBCHUNK))
                    {
                        var subChunk = ReadChunk(ChunkType.Sub,
                           currentLine.Substring(SafebrowsingConstants.MARK_SUBCHUNK.Length), dataStream);
                        if (subChunk != null)
                        {
                            SubChunks.Add(subChunk);
                        }
                    }

                    currentLine = SafebrowsingUtils.ReadLine(dataStream);
                }
            }

        }

        /// <summary>
        /// The head is what follows the marker, in the form "number:hashlength:datalength". For
        /// example, "a:7:4:13" passes "7:4:13" and reads 13 bytes of body for chunk 7 with 4-byte
        /// prefixes.
        /// </summary>
        private static Chunk ReadChunk(ChunkType type, string chunkHead, Stream stream)
        {
            string[] chunkHeadParts = chunkHead.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            // A malformed head returns null before its body is read, so the caller skips the chunk
            // without consuming those bytes.
            if (chunkHeadParts.Length != 3)
            {
                return null;
            }

            int number = SafebrowsingUtils.ToInt(chunkHeadParts[0], -1);
            int chunkHashLength = SafebrowsingUtils.ToInt(chunkHeadParts[1], -1);
            int chunkDataLength = SafebrowsingUtils.ToInt(chunkHeadParts[2], -1);

            // With the -1 default passed to ToInt, any field that does not parse rejects the
            // chunk.
            if (number == -1 || chunkHashLength == -1 || chunkDataLength == -1)
            {
                return null;
            }

            var data = SafebrowsingUtils.Read(stream, chunkDataLength);


            // Chunk parses the body into host-key records.
            return new Chunk(number, type, chunkHashLength, data);
        }

        public List<Chunk> AddChunks { get; private set; }
        public List<Chunk> SubChunks { get; private set; }
    

        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.AppendLine("Redirect response");
            if (AddChunks.Count > 0)
            {
                retval.AppendFormat("Add chunks:");
                retval.AppendLine();
                foreach (var addChunk in AddChunks)
                {
                    retval.AppendLine(addChunk.ToString());
                }
            }

            if (SubChunks.Count > 0)
            {
                retval.AppendFormat("Sub chunks:");
                retval.AppendLine();
                foreach (Chunk subChunk in SubChunks)
                {
                    retval.AppendLine(subChunk.ToString());
                }
            }
            
            return retval.ToString();
        }
    }
}

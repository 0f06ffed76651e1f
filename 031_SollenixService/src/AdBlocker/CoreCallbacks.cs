using System;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.IO;
using SolleNix.Utils.Http;
using SolleNix.Utils.Rules;
using Sollenix.Core.Api.Filters;
using Sollenix.Service.AdBlocker;

namespace SolleNix.Service.AdBlocker
{
    /// <summary>
    /// Callbacks for FilterList processing.
    /// </summary>
    internal class CoreCallbacks : MetaFilterlistProcessorCallbacks, IMetaFilterlistProcessorCallbacks, IFilterlistProcessorCallbacks
    {
        /// <summary>
        /// Byte sequence ("!#") at which the downloaded content is clipped.
        /// </summary>
        private static readonly byte[] MetaChar = { (byte)'!', (byte)'#' };

        /// <summary>
        /// Range for check meta
        /// </summary>
        private const int Range = 8192;


        /// <summary>
        /// Callback will be invoked when fetch is needed.
        /// </summary>
        /// <param name="url">Url or local path of the filter list</param>
        public override byte[] OnFetchUrl(string url)
        {
            // At most Range bytes, 8192, are read, since only the header meta is needed.
            var resultArray = DownloadMetaAnTopOfFilterList(url);

            if (resultArray == null)
            {
                Logger.Verbose("FilterListCallbacks::OnFetchUrl:: downloaded list is null {0}", url);
                return null;
            }

            // The content is cut just before the first "!#" sequence, so only what comes before it
            // is passed on.
            var clipMetaIndex = IsMetaExist(resultArray, MetaChar);

            // With no "!#" the downloaded bytes are returned unchanged.
            if (clipMetaIndex > -1)
            {
                resultArray = IoUtils.ResizeByteArray(resultArray, clipMetaIndex);
            }

            return resultArray;
        }

        /// <summary>
        /// Gets index where meta is finished
        /// </summary>
        /// <param name="source">Source array</param>
        /// <param name="toCompare">Array, that represents meta that is needed to find</param>
        /// <returns>Index to clip the source at, or -1 if meta is not found</returns>
        private int IsMetaExist(byte[] source, byte[] toCompare)
        {
            // endArrayPosition holds the index of the last byte matched so far, or -1 while no
            // match is in progress.
            var endArrayPosition = -1;
            var zeroPosition = 0;
            var compareArrayLen = toCompare.Length;
            var metaElementAt = toCompare[zeroPosition];

            for (var i = 0; i < source.Length; i++)
            {
                if (source[i] != metaElementAt)
                {
                    if (endArrayPosition != -1) 
                    {
                        // On a mismatch in a partial match the scan resumes after the byte last
                        // matched, so overlapping starts are not missed.
                        i = endArrayPosition;
                        endArrayPosition = -1;

                        zeroPosition = 0;
                        metaElementAt = toCompare[0];

                        continue;
                    }

                    continue;
                }

                endArrayPosition = i;
                
                if (zeroPosition == compareArrayLen - 1)
                {
                    break;
                }

                zeroPosition++;
                metaElementAt = toCompare[zeroPosition];
            }

            // The break leaves endArrayPosition on the last byte of the sequence; subtracting the
            // sequence length gives the clip size. For "ab!#" the last byte is at 3 and 3 - 2 = 1.
            return endArrayPosition != -1 ? endArrayPosition - toCompare.Length : endArrayPosition;
        }

        /// <summary>
        /// Range in which we can fetch meta at top of filter list
        /// </summary>
        /// <param name="url">Url or local path to resource, which we need to trim</param>
        /// <param name="limit">Limit which need to be trimmed</param>
        /// <returns>Trimmed filter bytes or returned full size</returns>
        private byte[] DownloadMetaAnTopOfFilterList(string url, int limit = Range)
        {
            byte[] downloaded;

            if (url.IsLocalFile())
            {
                downloaded = GetLocalFileBytes(url);

                // Local files are read fully and then cut to the limit; remote downloads are
                // limited while downloading.
                if (downloaded != null && downloaded.Length > limit)
                {
                    downloaded = downloaded.Take(limit).ToArray();
                }
            }
            else
            {
                downloaded = HttpUtils.DownloadContentQuietly(url, limit);
            }
            return downloaded;
        }


        public override void OnOutput(string line, FilterResult result)
        {
        }
    }
}

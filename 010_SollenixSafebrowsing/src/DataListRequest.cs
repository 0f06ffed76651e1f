/*
 * Builds the per-list line of a download request, naming the list and the add and sub chunk
 * numbers already held, so the server can send what is missing.
 */
using System.Collections.Generic;
using System.Text;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Data request for a certain list. (docs: Download Request Format)
    /// </summary>
    internal class DataListRequest
    {
        internal DataListRequest(SafebrowsingList safebrowsingList, IEnumerable<int> addChunksNumbers, IEnumerable<int> subChunksNumbers)
        {
            this.List = safebrowsingList;
            // Null sequences become empty lists, and the inputs are copied, so later changes to
            // the caller's collections do not alter the request.
            this.AddChunksNumbers = new List<int>(addChunksNumbers ?? new int[] { });
            this.SubChunksNumbers = new List<int>(subChunksNumbers ?? new int[] { });
        }

        public SafebrowsingList List { get; set; }
        public List<int> AddChunksNumbers { get; private set; }
        public List<int> SubChunksNumbers { get; private set; }

        /// <summary>
        /// Produces "name;" followed by "a:" and the joined add numbers. A ":" is added only when
        /// both parts exist, then "s:" and the joined sub numbers. With no numbers the line is just
        /// "name;".
        /// </summary>
        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.Append(List.Name);
            retval.Append(';');
            if (AddChunksNumbers.Count > 0)
            {
                retval.Append(SafebrowsingConstants.MARK_ADDCHUNK);
                retval.Append(SafebrowsingUtils.JoinRangeList(AddChunksNumbers));
            }
            if (SubChunksNumbers.Count > 0)
            {
                if (AddChunksNumbers.Count > 0)
                {
                    retval.Append(":");
                }
                retval.Append(SafebrowsingConstants.MARK_SUBCHUNK);
                retval.Append(SafebrowsingUtils.JoinRangeList(SubChunksNumbers));
            }
            return retval.ToString();
        }
    }
}

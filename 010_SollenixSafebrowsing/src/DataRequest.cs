/*
 * Assembles the text body of a download request from one DataListRequest per list, with an
 * optional preferred-size line in front.
 */
using System.Collections.Generic;
using System.Text;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Data (docs: Download Request Format)
    /// </summary>
    public class DataRequest
    {
        public DataRequest()
        {
            this.DataListRequests = new List<DataListRequest>();
        }

        public void AddDataListRequest(SafebrowsingList safebrowsingList, IEnumerable<int> addChunksNumbers, IEnumerable<int> subChunksNumbers)
        {
            DataListRequests.Add(new DataListRequest(safebrowsingList, addChunksNumbers, subChunksNumbers));
        }

        public int PreferredSize { get; set; }

        internal List<DataListRequest> DataListRequests { get; private set; }

        /// <summary>
        /// Example: PreferredSize 512 and one list give "s;512" and then the list line, each ending
        /// in LF. A PreferredSize of 0 or less omits the first line.
        /// </summary>
        public override string ToString()
        {
            var retval = new StringBuilder();
            if (PreferredSize > 0)
            {
                retval.Append(SafebrowsingConstants.MARK_SIZE);
                retval.Append(PreferredSize);
                retval.Append(SafebrowsingConstants.LF);
            }

            foreach (DataListRequest dataListRequest in this.DataListRequests)
            {
                retval.Append(dataListRequest);
                retval.Append(SafebrowsingConstants.LF);
            }
            return retval.ToString();
        }
    }
}

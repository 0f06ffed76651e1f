/*
 * Parses the text body of a download response, line by line, into a minimum delay, a reset flag
 * and a list of DataListResponse objects. A list-name line opens a new DataListResponse. The
 * deletion and redirect lines after it are added to that open list until the next list-name line
 * or the end of input closes it. Lines are matched by their leading marker, and lines with no
 * known marker are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// A download response consists of a minimum delay directive, and one or more lists of updates for safebrowsing lists.
    /// (docs: Download Response Format)
    /// </summary>
    public class DataResponse
    {
        public DataResponse(byte[] data)
        {
            this.DataLists = new List<DataListResponse>();
            using (var dataStream = new MemoryStream(data) { Position = 0 })
            {
                DataListResponse currentDataListResponse = null;
                // An empty line or the end of the data stops the parse.
                string currentLine = SafebrowsingUtils.ReadLine(dataStream);
                while (!string.IsNullOrEmpty(currentLine))
                {
                    if (currentLine.StartsWith(SafebrowsingConstants.MARK_MIN_DELAY))
                    {
                        // A value that does not parse falls back to the default of 0 passed to
                        // ToInt.
                        MinDelay = SafebrowsingUtils.ToInt(
                            currentLine.Substring(SafebrowsingConstants.MARK_MIN_DELAY.Length).Trim(), 0);
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_LIST_NAME))
                    {
                        var listName = currentLine.Substring(
                             SafebrowsingConstants.MARK_LIST_NAME.Length).Trim();

                        // The previous list is added to DataLists only when the next one starts;
                        // the last list is added after the loop.
                        if (currentDataListResponse != null)
                        {
                            DataLists.Add(currentDataListResponse);
                        }

                        currentDataListResponse = new DataListResponse(listName);
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_ADDDEL))
                    {
                        // Deletion lines that come before any list-name line are parsed but
                        // discarded.
                        var addChunksToDelete = SafebrowsingUtils.SplitRangeList(
                            currentLine.Substring(SafebrowsingConstants.MARK_ADDDEL.Length));
                        if (currentDataListResponse != null)
                        {
                            currentDataListResponse.AddChunksToDelete.AddRange(addChunksToDelete);
                        }
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_SUBDEL))
                    {
                        var subChunksToDelete = SafebrowsingUtils.SplitRangeList(
                            currentLine.Substring(SafebrowsingConstants.MARK_SUBDEL.Length));

                        if (currentDataListResponse != null)
                        {
                            currentDataListResponse.SubChunksToDelete.AddRange(subChunksToDelete);
                        }
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_REDIRECT_URL))
                    {
                        var redirectUrl = currentLine.Substring(SafebrowsingConstants.MARK_REDIRECT_URL.Length);

                        if (currentDataListResponse != null)
                        {
                            // Full URL without schema
                            currentDataListResponse.RedirectUrls.Add(new Uri(SafebrowsingConstants.Protocol + "://" + redirectUrl));
                        }
                    }

                    else if (currentLine.StartsWith(SafebrowsingConstants.MARK_RESET))
                    {
                        // Returning at once skips the remaining lines and the final add. The open
                        // list is therefore not appended, and DataLists holds only the lists
                        // closed before the reset line.
                        this.Reset = true;
                        return;
                    }

                    currentLine = SafebrowsingUtils.ReadLine(dataStream);
                }

                // Appends the last open list, which no later list-name line closed.
                if (currentDataListResponse != null)
                {
                    DataLists.Add(currentDataListResponse);
                }
            }

        }

        /// <summary>
        /// Minimum delay in seconds between requests (excepting subsequent requests, which should be as soon as possible).
        /// </summary>
        public int MinDelay { get; set; }

        /// <summary>
        /// It indicates that client should delete all locally cached malware or phishing data.
        /// </summary>
        public bool Reset { get; set; }

        public List<DataListResponse> DataLists { get; set; }

        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.AppendFormat("Minimum delay: {0} seconds", this.MinDelay);
            retval.AppendLine();
            // For a reset response, only the delay and the reset note are written.
            if (Reset)
            {
                retval.AppendLine("Reset all data");
                return retval.ToString();
            }
            retval.AppendLine();
            foreach (DataListResponse dataListResponse in DataLists)
            {
                retval.AppendLine(dataListResponse.ToString());
                retval.AppendLine();
            }

            return retval.ToString();
        }
    }
}

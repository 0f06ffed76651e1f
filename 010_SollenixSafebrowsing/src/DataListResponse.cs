/*
 * Holds the update directives for one list from a download response: the redirect URLs to fetch
 * chunk data from, and the add and sub chunk numbers to delete. DataResponse creates it when it
 * meets a list-name line and fills the collections as later lines arrive.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// A download response consists of a minimum delay directive, and one or more lists of updates for safebrowsing lists.
    /// (docs: Download Response Format)
    /// </summary>
    public class DataListResponse
    {
        internal DataListResponse(string listName)
        {
            // The name must match a known list. An unknown name throws here, which aborts parsing
            // of the whole response in the DataResponse constructor.
            this.List = SafebrowsingList.GetListByName(listName);
            if (List == null)
            {
                throw new ApplicationException("There is not list with name " + listName);
            }
            // All three collections start empty so the parser can append to them without null
            // checks.
            this.RedirectUrls = new List<Uri>();
            this.AddChunksToDelete = new List<int>();
            this.SubChunksToDelete = new List<int>();
        }

        public SafebrowsingList List { get; set; }

        public List<Uri> RedirectUrls { get; set; }

        public List<int> AddChunksToDelete { get; set; }

        public List<int> SubChunksToDelete { get; set; }

        public override string ToString()
        {
            var retval = new StringBuilder();
            retval.AppendFormat("List name: {0}", List);
            retval.AppendLine();
            retval.AppendLine("Redirect URLs:");
            foreach (Uri redirectUrl in this.RedirectUrls)
            {
                retval.Append("    ");
                retval.AppendLine(redirectUrl.ToString());
            }
            // Each deletion line is written only when its list is non-empty, with the numbers
            // joined by commas.
            if (this.AddChunksToDelete.Count > 0)
            {
                retval.Append("Add-chunks to delete: ");
                retval.AppendLine(SafebrowsingUtils.Join(',', AddChunksToDelete));
            }

            if (this.SubChunksToDelete.Count > 0)
            {
                retval.Append("Sub-chunks to delete: ");
                retval.AppendLine(SafebrowsingUtils.Join(',', SubChunksToDelete));
            }
            return retval.ToString();
        }
    }
}

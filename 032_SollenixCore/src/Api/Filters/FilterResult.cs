using System.Collections.Generic;

namespace Sollenix.Core.Api.Filters
{
    /// <summary>
    /// Class FilterResult is used to contain http response request filter results
    /// </summary>
    public class FilterResult
    {
        public FilterResult()
        {
            // The list is created up front so callers can add disabled rules without checking for
            // null first.
            Rules = new List<string>();
        }

        /// <summary>
        /// Gets list of disabled rules
        /// </summary>
        public List<string> Rules { get; private set; }
    }
}

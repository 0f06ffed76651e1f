using System;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.UI;

namespace Sollenix.UI.Helpers
{
    public static class LogRecordHelper
    {
        private const String SEARCH_SUBSTRING = "SolleNix";
        private const String REPLACE_SUBSTRING = "CYVINIX";

        /// <summary>
        /// The filter id contains a brand name, so we need to remove this brand name from original text
        /// </summary>
        /// <param name="currentString">Invalid string</param>
        /// <returns>Short string</returns>
        public static string GetShortenedFilterName(String currentString)
        {
            // Only the first occurrence is replaced. For example, "SolleNix Base SolleNix" becomes
            // "CYVINIX Base SolleNix".
            return StringUtils.ReplaceFirst(currentString, SEARCH_SUBSTRING, REPLACE_SUBSTRING);
        }
    }
}

/*
 * Picks the database update script for moving from one version to another, where each script is
 * keyed by a string of the form "from=>to". An exact key match returns its single embedded script.
 * Otherwise the first entry leaving the start version and the first entry reaching the end version
 * are located, and every script between them by list position is concatenated. Null is returned
 * when either end cannot be found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sollenix.Commons.Cryptography;
using Sollenix.Safebrowsing.Properties;
using System.Linq;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    ///     SafebrowsingUpdate class
    /// </summary>
    internal static class SafebrowsingUpdate
    {
        #region Constants

        // Base search formats
        private const string FROM_VERSION_SEARCH_FORMAT = "{0}=>";
        private const string TO_VERSION_SEARCH_FORMAT   = "=>{0}";
        #endregion

        #region Class

        // Update container
        private class Update
        {
            public string Version { get; set; }
            public string Script  { get; set; }
        }

        /// <summary>
        /// Scripts are chained by list position, so entries must stay in upgrade order, with each
        /// entry's target version being the next entry's source version.
        /// </summary>
        private static readonly List<Update> UPDATE_SCRIPTS = new List<Update>
        {
            new Update
            {
                Version = "3.0=>3.1",
                Script  = Resources.update_3_0_3_1
            }
        };

        #endregion

        /// <summary>
        /// Gets script for update database
        /// </summary>
        public static string GetUpdateScript(string fromVersion, string toVersion)
        {
            var searchVersion = string.Format("{0}=>{1}", fromVersion, toVersion);
            var result = UPDATE_SCRIPTS.Find(item => item.Version == searchVersion);

            if (result == null)
            {
                return BuildUpdateChain(fromVersion, toVersion);
            }

            return result.Script;
        }

        /// <summary>
        /// Build update script from chained updates
        /// </summary>
        /// <param name="fromVersion">Version to from</param>
        /// <param name="toVersion">Version to to</param>
        /// <returns>Script for update database</returns>
        private static string BuildUpdateChain(string fromVersion, string toVersion)
        {
            var fromSearchExpression = string.Format(FROM_VERSION_SEARCH_FORMAT, fromVersion);
            var toSearchExpression = string.Format(TO_VERSION_SEARCH_FORMAT, toVersion);

            // Both searches are substring matches on the key: the first finds an entry leaving
            // fromVersion, the second an entry arriving at toVersion.
            var fromIndex = UPDATE_SCRIPTS.FindIndex(item => item.Version.Contains(fromSearchExpression));
            var toIndex = UPDATE_SCRIPTS.FindIndex(item => item.Version.Contains(toSearchExpression));

            if (fromIndex != -1 && toIndex != -1)
            {
                var result = new StringBuilder();
                // The range is inclusive. If the list held "3.0=>3.1" and "3.1=>3.2", a request
                // for 3.0 to 3.2 gives fromIndex 0 and toIndex 1, so the count is 2. If the "to"
                // entry comes before the "from" entry, the count is negative and GetRange throws
                // ArgumentException.
                var range = UPDATE_SCRIPTS.GetRange(fromIndex, toIndex - fromIndex + 1);

                foreach (var update in range)
                {
                    result.AppendLine(update.Script);
                    // An empty line follows each script to separate it from the next one.
                    result.AppendLine();
                }

                return result.ToString();
            }

            return null;
        }
    }
}

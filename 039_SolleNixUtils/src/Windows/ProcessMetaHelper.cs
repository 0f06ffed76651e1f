using System;
using System.IO;

namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// Matches an application description (file description, absolute path) against a running process's meta.
    /// An empty application value matches any process.
    /// </summary>
    public static class ProcessMetaHelper
    {
        public static bool IsAppProcessMetaDescriptionMatch(ProcessMeta processMeta, string fileDescription)
        {
            return string.IsNullOrEmpty(fileDescription)
                   || string.Equals(processMeta?.Description, fileDescription, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Strict: the descriptions are equal (as the two-argument form). Otherwise the process's
        /// description need only contain the application's, as the older callers compared them.
        /// </summary>
        public static bool IsAppProcessMetaDescriptionMatch(ProcessMeta processMeta, string fileDescription, bool strict)
        {
            if (strict || string.IsNullOrEmpty(fileDescription))
            {
                return IsAppProcessMetaDescriptionMatch(processMeta, fileDescription);
            }

            return processMeta?.Description != null
                   && processMeta.Description.IndexOf(fileDescription, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Matches an application name against the process's product name, as the description
        /// match does: strict, the names are equal; otherwise the product name need only contain it.
        /// </summary>
        public static bool IsAppProcessMetaNameMatch(ProcessMeta processMeta, string name, bool strict)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            var productName = processMeta?.ProductName;
            return productName != null && (strict
                ? string.Equals(productName, name, StringComparison.OrdinalIgnoreCase)
                : productName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public static bool IsAppProcessMetaPathMatch(ProcessMeta processMeta, string absolutePath)
        {
            if (string.IsNullOrEmpty(absolutePath))
            {
                return true;
            }

            if (string.IsNullOrEmpty(processMeta?.Path))
            {
                return false;
            }

            return string.Equals(Path.GetFullPath(processMeta.Path), Path.GetFullPath(absolutePath), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// With ignoreFileNameInPath only the folders of the two paths are compared, so another
        /// executable in the application's folder matches too.
        /// </summary>
        public static bool IsAppProcessMetaPathMatch(ProcessMeta processMeta, string absolutePath, bool ignoreFileNameInPath)
        {
            if (!ignoreFileNameInPath || string.IsNullOrEmpty(absolutePath) || string.IsNullOrEmpty(processMeta?.Path))
            {
                return IsAppProcessMetaPathMatch(processMeta, absolutePath);
            }

            return string.Equals(
                Path.GetDirectoryName(Path.GetFullPath(processMeta.Path)),
                Path.GetDirectoryName(Path.GetFullPath(absolutePath)),
                StringComparison.OrdinalIgnoreCase);
        }
    }
}

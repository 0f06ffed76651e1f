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
    }
}

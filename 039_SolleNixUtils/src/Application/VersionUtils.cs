namespace SolleNix.Utils.Application
{
    using System;

    public static class VersionUtils
    {
        /// <summary>
        /// Compares two dotted versions: negative, zero or positive as the first is lower, equal or higher.
        /// </summary>
        public static int CompareVersions(string first, string second) => new Version(first).CompareTo(new Version(second));
    }
}

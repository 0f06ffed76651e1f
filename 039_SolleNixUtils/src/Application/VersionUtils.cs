namespace SolleNix.Utils.Application
{
    using System;
    using System.Diagnostics;

    public static class VersionUtils
    {
        private static string m_ProductVersion;

        /// <summary>
        /// The product version of this assembly's file, read once (as Sollenix.Commons.App.ApplicationUtils.ProductVersion).
        /// </summary>
        public static string ProductVersion =>
            m_ProductVersion ?? (m_ProductVersion = FileVersionInfo.GetVersionInfo(typeof(VersionUtils).Assembly.Location).ProductVersion);

        /// <summary>
        /// Compares two dotted versions: negative, zero or positive as the first is lower, equal or higher.
        /// </summary>
        public static int CompareVersions(string first, string second) => new Version(first).CompareTo(new Version(second));

        /// <summary>
        /// Whether the first dotted version is higher than the second.
        /// </summary>
        public static bool IsGreaterVersion(this string version, string other) => CompareVersions(version, other) > 0;
    }
}

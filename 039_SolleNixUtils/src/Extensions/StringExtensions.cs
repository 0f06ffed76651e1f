namespace SolleNix.Utils.Extensions
{
    using SolleNix.Utils.Common;

    /// <summary>
    /// The case-insensitive checks of StringUtils as extension methods, as callers write them.
    /// </summary>
    public static class StringExtensions
    {
        public static bool ContainsIgnoreCase(this string source, string toCheck) => StringUtils.ContainsIgnoreCase(source, toCheck);

        public static bool EqualsIgnoreCase(this string source, string toCheck) => StringUtils.EqualsIgnoreCase(source, toCheck);

        public static bool StartsWithIgnoreCase(this string source, string prefix) => StringUtils.StartsWithIgnoreCase(source, prefix);

        public static bool EndsWithIgnoreCase(this string source, string suffix) => StringUtils.EndsWithIgnoreCase(source, suffix);

        /// <summary>
        /// The path of the process's main module, or null when it can't be read (the process
        /// ended, or belongs to another user).
        /// </summary>
        public static string CheckIfNull(this System.Diagnostics.Process process)
        {
            try
            {
                return process?.MainModule?.FileName;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}

namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// The string helpers of SolleNix.Utils.Common, under the namespace the base utils' callers import.
    /// </summary>
    public abstract class StringUtils : SolleNix.Utils.Common.StringUtils
    {
    }

    /// <summary>
    /// The case-insensitive checks of StringUtils as extension methods, for the files that import the base utils.
    /// </summary>
    public static class StringUtilsExtensions
    {
        public static bool EqualsIgnoreCase(this string source, string toCheck) => SolleNix.Utils.Common.StringUtils.EqualsIgnoreCase(source, toCheck);

        public static bool StartsWithIgnoreCase(this string source, string prefix) => SolleNix.Utils.Common.StringUtils.StartsWithIgnoreCase(source, prefix);

        public static bool ContainsIgnoreCase(this string source, string toCheck) => SolleNix.Utils.Common.StringUtils.ContainsIgnoreCase(source, toCheck);

        public static bool EndsWithIgnoreCase(this string source, string suffix) => SolleNix.Utils.Common.StringUtils.EndsWithIgnoreCase(source, suffix);

        public static string ReplaceFirst(this string text, string search, string replace) => SolleNix.Utils.Common.StringUtils.ReplaceFirst(text, search, replace);
    }
}

using System;

namespace SolleNix.Utils.Installer
{
    /// <summary>
    /// The extension forms the installer base's files call, over the helpers of SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public static class Extensions
    {
        public static bool EqualsIgnoreCase(this string source, string toCheck) => SolleNix.Utils.Common.StringUtils.EqualsIgnoreCase(source, toCheck);

        public static string FormatException(this Exception ex) => SolleNix.Utils.Common.StringUtils.FormatException(ex);
    }
}

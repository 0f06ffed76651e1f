using System;

namespace SolleNix.Utils.Installer
{
    /// <summary>
    /// The extension form of FormatException the installer base's files call (EqualsIgnoreCase comes with the base utils), over the helpers of SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public static class Extensions
    {
        public static string FormatException(this Exception ex) => SolleNix.Utils.Common.StringUtils.FormatException(ex);
    }
}

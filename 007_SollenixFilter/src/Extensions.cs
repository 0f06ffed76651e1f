using System;

namespace Sollenix.Filter
{
    /// <summary>
    /// The extension form of FormatException that the filter's files call, over the helper of
    /// SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public static class Extensions
    {
        public static string FormatException(this Exception ex) => SolleNix.Utils.Common.StringUtils.FormatException(ex);
    }
}

using System;

namespace Sollenix.Http
{
    /// <summary>
    /// The extension form of FormatException that the HTTP files call, over the helper of
    /// SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public static class Extensions
    {
        public static string FormatException(this Exception ex) => SolleNix.Utils.Common.StringUtils.FormatException(ex);
    }
}

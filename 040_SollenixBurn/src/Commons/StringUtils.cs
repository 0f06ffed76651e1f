namespace Sollenix.Burn.Commons
{
    using System;
    using System.Collections;
    using System.Linq;

    public static class StringUtils
    {
        public static string Join(string separator, IEnumerable strings)
        {
            return strings == null ? string.Empty : string.Join(separator, strings.Cast<object>());
        }

        public static string FormatException(Exception ex)
        {
            return ex == null ? string.Empty : string.Format("{0}: {1}{2}{3}", ex.GetType().FullName, ex.Message, Environment.NewLine, ex.StackTrace);
        }
    }
}

namespace SolleNix.Utils.Common
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Number conversions the service's settings code calls as extensions: an enum's underlying value (advanced
    /// settings' drop-box values) and a version number kept as text (filter-list protocol versions).
    /// </summary>
    public static class ConvertExtensions
    {
        public static int ToInt(this Enum value)
        {
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt(this string text)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}

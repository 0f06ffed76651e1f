/*
 * Converts a port value in both directions: Convert parses its text to an int or null, and
 * ConvertBack maps empty strings to null and passes other values through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    using Sollenix.Global.Localization;
    using Sollenix.UI;

    public class ProxyPortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var port = value.ToString();

            if (string.IsNullOrEmpty(port) || string.IsNullOrWhiteSpace(port))
            {
                return null;
            }

            int res;
            var parsed = int.TryParse(port, out res);

            // Checked before the parse result: int.MinValue, as from "-2147483648", becomes 0,
            // while a failed parse also leaves res at 0 but returns null below.
            if (res == int.MinValue)
            {
                return 0;
            }

            if (!parsed)
            {
                return null;
            }

            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value as string))
            {
                return null;
            }

            return value;
        }
    }
}

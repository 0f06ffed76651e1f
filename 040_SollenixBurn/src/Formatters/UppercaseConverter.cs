/*
 * Converter that shows any value in upper case using invariant rules and ignoring the culture
 * argument. Null becomes an empty string and 42 stays "42".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.Burn.Formatters
{
    public class UppercaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.ToString().ToUpperInvariant();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

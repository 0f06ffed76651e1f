/*
 * WPF converter that yields true only for a non-empty string. Null, an empty string or any
 * non-string value such as a number all give false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.Burn.Formatters
{
    public class IsNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                return !string.IsNullOrEmpty((string)value);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

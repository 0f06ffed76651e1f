/*
 * Converts a value to true when it is not null and false when it is null; any non-null converter
 * parameter inverts the result, so null then maps to true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    public class NotNullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value != null;
            if (parameter != null)
            {
                result = !result;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

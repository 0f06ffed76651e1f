/*
 * WPF converter that shows any bound value as upper-case text by invariant rules, ignoring the
 * supplied culture; null stays null and ConvertBack passes values through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString().ToUpperInvariant();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

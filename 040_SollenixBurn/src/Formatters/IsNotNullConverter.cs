/*
 * WPF converter that maps any non-null value to true and null to false. ConvertBack throws, so it
 * can only serve one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.Burn.Formatters
{
    public class IsNotNullConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("IsNullConverter can only be used OneWay.");
        }

        #endregion
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Sollenix.Burn.Formatters
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isInverted = ToBoolean((string)parameter);

            return (value is bool && (bool)value) != isInverted ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Converts a string to a Boolean value.
        /// </summary>
        /// <param name="str">The input value to parse.</param>
        /// <returns>Returns a Boolean equivalent of the input string.</returns>
        private static bool ToBoolean(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            var t = str.ToLower().Trim();

            return t == "true" || t == "yes" || t == "1";
        }
    }
}

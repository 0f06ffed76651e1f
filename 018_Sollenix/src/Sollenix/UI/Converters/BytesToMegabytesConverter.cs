using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    /// <summary>
    /// Converts bytes to megabytes.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class BytesToMegabytesConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int bytes;
            // Parses the value's text, so both an int and a numeric string work. Non-integer text
            // or a number outside int range shows as 0.
            if (!int.TryParse(value.ToString(), out bytes))
            {
                return 0;
            }

            // Divides by 1048576 (1024 * 1024) and rounds to two decimals, e.g. 1572864 bytes
            // gives 1.5. Zero returns the int 0 rather than a double.
            return bytes == 0 ? (object)0 : Math.Round(bytes / 1048576d, 2);
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

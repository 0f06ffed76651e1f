using System;

namespace Sollenix.Formatters
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Convert string to double
    /// </summary>
    internal class StringDoubleConverter : IValueConverter
    {
        #region Constants and Fields

        /// <summary>
        /// The value returned when the string cannot be used.
        /// </summary>
        private const int DefaultValue = 234;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Convert to numeric
        /// </summary>
        /// <param name="value">
        /// The string to convert
        /// </param>
        /// <param name="targetType"></param>
        /// <param name="parameter">
        /// Converter parameter
        /// </param>
        /// <param name="culture">
        /// Culture
        /// </param>
        /// <returns>
        /// The parsed number or the default value
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // -1 marks that nothing was parsed; it stays when the value is not a string, such as
            // null.
            double result = -1;
            try
            {
                var text = value as string;
                if (text != null)
                {
                    // Parses with the thread's current culture, not the culture argument.
                    // Unparsable text makes TryParse write 0, so the result is 0.
                    double.TryParse(text, out result);
                }
            }
            catch
            {
                // ignored
            }

            // Any -1, including parsed text "-1", becomes DefaultValue: null gives 234, "-1" gives
            // 234, "abc" gives 0.
            if (result == -1)
            {
                result = DefaultValue;
            }

            return result;
        }

        /// <summary>
        /// Back convert
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

namespace Sollenix.Formatters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using Sollenix.UI;

    /// <summary>
    /// Конвертер времени жизни.
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class TimeSpanConverter : IValueConverter
    {
        /// <summary>
        /// Convert log time.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// Format string time
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a DateTime; null or another type throws.
            var t = (DateTime)value;
            // A DateTime parameter fixes the reference moment; otherwise local time now is used,
            // so the value should be local time too, as subtraction ignores DateTimeKind.
            var currentDate = parameter != null ? (DateTime)parameter : DateTime.Now;
            // A value later than the reference moment gives a negative span.
            return LocalizationUtils.FormatTime(currentDate.Subtract(t));
        }

        /// <summary>
        /// Converts back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// Convert back
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}

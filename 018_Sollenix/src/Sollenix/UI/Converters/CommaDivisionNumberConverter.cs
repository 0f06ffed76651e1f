namespace Sollenix.UI.Converters
{
    using Sollenix.Global.Localization;
    using Localization = Sollenix.Commons.Culture.Localization;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Formatter with division by thousands using commas.
    /// </summary>
    public class CommaDivisionNumberConverter : IValueConverter
    {
        /// <summary>
        /// Converts number to string with commas.
        /// </summary>
        /// <param name="number">
        /// Input number.
        /// </param>
        /// <returns>
        /// Converted value.
        /// </returns>
        public static string Convert(long number)
        {
            // This reuses the binding path. The arguments it passes as null are not read there.
            var converter = new CommaDivisionNumberConverter();

            return (string)converter.Convert(number, null, null, null);
        }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Unboxing needs a boxed long. An int or other numeric type throws
            // InvalidCastException here.
            var number = (long)value;

            // N0 rounds to whole numbers and groups digits in the application language, not the
            // binding culture. For example, 1234567 becomes "1,234,567" in English.
            var format = @"{0:N0}";

            return string.Format(Localization.ApplicationLanguage, format, number);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented.");
        }
    }
}

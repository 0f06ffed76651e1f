using System;
using System.Globalization;
using System.Windows.Data;
using Sollenix.Commons.Utils;

namespace Sollenix.UI.Converters
{
    /// <summary>
    /// Declension of a word around the number
    /// </summary>
    [ValueConversion(typeof(long), typeof(string))]
    public class NumberDeclensionConverter : IValueConverter
    {
        /// <summary>
        /// x1
        /// </summary>
        public string Declension1 { get; set; }

        /// <summary>
        /// x2
        /// </summary>
        public string Declension2 { get; set; }

        /// <summary>
        /// x5
        /// </summary>
        public string Declension5 { get; set; }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Result</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be a boxed long. An int or other numeric type throws InvalidCastException
            // when unboxed.
            long valueLong = (long)value;
            string format = parameter as string;
            // Picks one of the three forms by the number. The chosen form is a format string whose
            // {0} receives the formatted number.
            string decl = StringUtils.DeclOfNum(valueLong, culture, new[] { this.Declension1, this.Declension2, this.Declension5 });
            // The parameter is an optional numeric format; for example "N0" renders 1234 as
            // "1,234" under en-US.
            string result = string.IsNullOrEmpty(format) ? valueLong.ToString() : valueLong.ToString(parameter as string);
            
            return string.Format(decl, result);
        }

        /// <summary>
        /// Back is not needed
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; nothing is converted back.
            return null;
        }
    }
}

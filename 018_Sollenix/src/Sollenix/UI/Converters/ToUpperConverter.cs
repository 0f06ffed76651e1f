namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Data;

    /// <summary>
    /// Convert string to upper
    /// </summary>
    public class ToUpperConverter : IValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Convert value
        /// </summary>
        /// <param name="value">
        /// Value
        /// </param>
        /// <param name="targetType">
        /// Target type
        /// </param>
        /// <param name="parameter">
        /// Parameter
        /// </param>
        /// <param name="culture">
        /// Culture
        /// </param>
        /// <returns>
        /// Converted value
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value as string;
            // Null and non-string values pass through unchanged rather than being turned into
            // text.
            if (str == null)
            {
                return value;
            }

            // ToUpper without arguments uses the current thread culture, not the culture argument
            // of the binding. For example, under Turkish culture "i" becomes "İ".
            return str.ToUpper();
        }

        /// <summary>
        /// Convert back
        /// </summary>
        /// <param name="value">
        /// Value
        /// </param>
        /// <param name="targetType">
        /// Target type
        /// </param>
        /// <param name="parameter">
        /// Parameter
        /// </param>
        /// <param name="culture">
        /// Culture
        /// </param>
        /// <returns>
        /// Source value
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uppercasing cannot be reversed, so the source value is left untouched and the
            // binding is effectively one-way.
            return Binding.DoNothing;
        }

        #endregion
    }
}

namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Commons.Utils;

    public class NotNullOrEmptyConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// The convert.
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
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter, the result is true for a non-empty string.
            var inv = true;
            if (parameter != null)
            {
                // A parameter converting to false inverts the result.
                inv = BooleanUtils.ToBoolean((string)parameter);
            }

            // 'as string' turns non-string values into null, so they count as empty.
            return inv ? !string.IsNullOrEmpty(value as string) 
                       : string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

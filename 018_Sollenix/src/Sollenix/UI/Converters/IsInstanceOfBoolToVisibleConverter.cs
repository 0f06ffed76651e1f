namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// A converter class that derives from IValueConverter - convert bool value to Visibility type for binding in XAML
    /// </summary>
    public class IsInstanceOfBoolToVisibleConverter : IValueConverter
    {
        #region Public Methods And Operators

        /// <summary>
        ///     The convert.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <param name="targetType"> The target type. </param>
        /// <param name="parameter"> The parameter. </param>
        /// <param name="culture"> The culture. </param>
        /// <returns> The <see cref="object" /> . </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bool's value is never read, so true and false both show. Null also shows, and
            // every other type collapses.
            if (value is bool || value == null)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        ///     The convert back.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <param name="targetType"> The target type. </param>
        /// <param name="parameter"> The parameter. </param>
        /// <param name="culture"> The culture. </param>
        /// <returns> The <see cref="object" /> . </returns>
        /// <exception cref="NotSupportedException"> Throws an <see cref="NotSupportedException" />
        /// exception . </exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter only works one way, so bind it OneWay, because a write-back would
            // throw here.
            throw new NotSupportedException();
        }

        #endregion
    }
}

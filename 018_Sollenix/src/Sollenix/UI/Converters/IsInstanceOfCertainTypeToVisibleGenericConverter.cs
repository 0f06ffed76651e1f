/*
 * Shows an element only when the bound value's type matches the Type passed as the converter
 * parameter. A missing parameter or a null value gives Collapsed.
 */
namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Sets <see cref="Visibility"/> to <see cref="Visibility.Visible"/> when the value is instance of certain type.
    /// </summary>
    public class IsInstanceOfCertainTypeToVisibleGenericConverter : IValueConverter
    {
        #region Public methods

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = parameter as Type;

            if (type == null)
            {
                return Visibility.Collapsed;
            }

            if (value == null)
            {
                return Visibility.Collapsed;
            }

            // The first check is an exact type match, so a subclass of a concrete parameter type
            // is not matched.
            if (value.GetType() == type)
            {
                return Visibility.Visible;
            }

            // Abstract parameter types also match a direct subclass, one level only. With abstract
            // A, B : A and C : B, an instance of B is Visible but an instance of C is Collapsed.
            if (type.IsAbstract)
            {
                if (value.GetType().BaseType == type)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

/*
 * Turns a bound string into the application-level resource stored under that key, so a resource
 * can be chosen through a binding.
 */
namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Provides <see cref="StaticResourceExtension"/> where is possible to use <see cref="StaticResourceExtension"/> as Binding.
    /// </summary>
    public class StaticResourceConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Any non-null value that is not a string makes this cast throw.
            var key = (string)value;

            // Only Application.Current.Resources is searched, not the element's own resources. A
            // key that is not found gives null.
            return Application.Current.Resources[key];
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is a no-op that returns null.
            return null;
        }
    }
}

/*
 * Turns a Thickness into the single double of its left side, for bindings that need one number;
 * nothing is converted back.
 */
namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Convert Thickness to double
    /// </summary>
    public class ThicknessToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the value is null or not a Thickness.
            var padding = (Thickness)value;
            // Top, Right and Bottom are ignored, so a Thickness of 4,8,4,8 gives 4.
            return padding.Left;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding that no source value was produced.
            return DependencyProperty.UnsetValue;
        }
    }
}

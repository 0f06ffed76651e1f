/*
 * Three one-way WPF binding converters: each ConvertBack throws. One shows or collapses an element
 * depending on whether a string is a valid URL, one blends a solid brush toward white or black by
 * a fraction passed as the binding parameter, and one loads an icon image from a path. The brush
 * and image converters catch any exception and fall back to the input value or an empty bitmap.
 */
namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using SolleNix.Utils.Common;
    using SolleNix.Utils.Rules;

    using Sollenix.Global;
    using Sollenix.Helpers;

    public class ValidUrlToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility;
            // The value must be a string or null. Any other type makes this cast throw, and
            // nothing here catches it.
            if (ValidationUtils.IsValidUrl((string)value))
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Collapsed;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BleachBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result;

            try
            {
                // A value that is not a SolidColorBrush makes this cast throw. The catch below
                // then returns the value unchanged.
                var brush = (SolidColorBrush)value;
                if (brush == null)
                {
                    result = null;
                }
                else
                {
                    var color = brush.Color;
                    // The parameter is parsed with the current culture. A null or non-numeric
                    // parameter throws and is caught. The sign picks the target: a positive value
                    // blends toward white, while zero or a negative value blends toward black. The
                    // magnitude is the fraction, so "0.5" turns (100,0,200) into (177,127,227) and
                    // "-0.5" turns it into (50,0,100).
                    float coef = float.Parse(parameter.ToString());
                    var whiteColor = coef > 0 ? Color.FromRgb(255, 255, 255) : Color.FromRgb(0, 0, 0);
                    result = new SolidColorBrush(LinearColorInterpolation(color, whiteColor, Math.Abs(coef)));
                }
            }
            catch (Exception)
            {
                result = value;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calculates linear interpolation of the number according to the specified number of percent
        /// </summary>
        /// <param name="a">original value</param>
        /// <param name="b">end value</param>
        /// <param name="d">fraction of the segment</param>
        /// <returns> Interpolated value </returns>
        private static float LinearInterpolation(float a, float b, float d)
        {
            // A d of 0 yields a and a d of 1 yields b.
            float res = (b - a) * d;
            return a + res;
        }

        /// <summary>
        /// Calculates linear interpolation color of the Color according to the specified number of percent
        /// </summary>
        /// <param name="a"> Start color</param>
        /// <param name="b"> End color</param>
        /// <param name="d"> fraction of segment</param>
        /// <returns> Interpolated color </returns>
        private static Color LinearColorInterpolation(Color a, Color b, float d)
        {
            float arg1B = a.B, arg1G = a.G, arg1R = a.R;
            float arg2B = b.B, arg2G = b.G, arg2R = b.R;
            // The byte cast drops the fraction, so 177.5 becomes 177.
            var r = (byte)LinearInterpolation(arg1R, arg2R, d);
            var g = (byte)LinearInterpolation(arg1G, arg2G, d);
            var bb = (byte)LinearInterpolation(arg1B, arg2B, d);
            // Alpha is kept from the start color and only RGB is blended.
            return Color.FromArgb(a.A, r, g, bb);
        }
    }

    public class ImageFromPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            object result;

            try
            {
                if (value == null)
                {
                    result = null;
                }
                else
                {
                    // Non-string values are passed as their ToString text.
                    result = IconHelper.GetIconFromStore(value.ToString());
                }
            }
            catch
            {
                // On any failure an empty BitmapImage is returned instead of null.
                result = new BitmapImage();
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

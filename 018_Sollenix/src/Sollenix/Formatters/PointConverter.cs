/*
 * Joins two bound doubles into a WPF Point and splits a Point back into its X and Y.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;

namespace Sollenix.Formatters
{
    public class PointConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two yields null. Both entries must be boxed doubles, or the
            // cast throws.
            if (values.Length != 2)
            {
                return null;
            }

            var p = new Point((double)values[0], (double)values[1]);

            return p;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            Point p;

            // A value that is not a Point becomes default(Point), so back-conversion gives 0 and
            // 0.
            if (value is Point)
            {

                p = (Point)value;
            }
            else
            {
                p = default(Point);
            }
            
            object[] result = new object[2];
            
            result[0] = p.X;
            result[1] = p.Y;
            
            return result;
        }
    }
}

/*
 * Multi-value converter that returns true when at least two values are supplied and each equals
 * the first under object.Equals. Null or fewer values give false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Sollenix.Burn.Formatters
{
    public class MatchConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return false;
            }

            if (values.Length < 2)
            {
                return false;
            }

            var first = values[0];

            // The comparison is type-sensitive: boxed int 1 and long 1 do not match, while two
            // strings with the same text do.
            return values.All(x => Equals(x, first));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

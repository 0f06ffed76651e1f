/*
 * Passes a bound string to IconHelper.GetIcon with a null second argument and returns its result
 * as the image; the cast makes a non-string value throw InvalidCastException.
 */
using SolleNix.Utils.Common;
using Sollenix.Global.Settings;
using System;
using System.Globalization;
using System.Windows.Data;
using Sollenix.Helpers;

namespace Sollenix.UI.Converters
{
    public class ImageFromUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IconHelper.GetIcon((string)value, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

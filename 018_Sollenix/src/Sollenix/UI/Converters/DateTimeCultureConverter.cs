/*
 * Turns a bound DateTime into text with DateTime.ToString and no format argument, so the thread's
 * current culture, not the culture argument, decides the layout; other values pass through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    class DateTimeCultureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime)) 
                return value;

            DateTime date = (DateTime)value;          
            return date.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

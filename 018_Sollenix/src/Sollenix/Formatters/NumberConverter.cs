/*
 * Formats a bound Int64 as text, using the ConverterParameter as a numeric format string when one
 * is given; converting back yields null.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Culture;

namespace Sollenix.Formatters
{
    [ValueConversion(typeof(Int64), typeof(string))]
    class NumberConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Unboxing needs an exact Int64, so a boxed int or a null value throws.
            Int64 sizeMb = (Int64)value;

            string format = parameter as string;

            // Example: the parameter "N0" turns 1500 into "1,500" under an English current
            // culture, while no parameter gives "1500".
            if (string.IsNullOrEmpty(format))
            {

                return sizeMb.ToString();
            }

            return sizeMb.ToString(parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}

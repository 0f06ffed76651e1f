/*
 * Formats a CultureInfo as a display label: the English name alone for the default language,
 * otherwise the English name followed by a localized name looked up by culture code.
 */
using Sollenix.Global.Localization;
using Sollenix.Commons.Localization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    public class CultureToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var engName = value as CultureInfo;

            if (engName == null)
            {
                return null;
            }
            
            string locName;
            // The lookup key is the culture name from ToString, and the two names are joined with
            // " - ".
            if (!Localization.IsDefaultLanguage(engName))
            {
                locName = (string)Localization.GetLocaleNameByCode(engName.ToString());
                return string.Format("{0} - {1}", engName.EnglishName, locName);
            }
            
            return engName.EnglishName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

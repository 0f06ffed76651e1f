using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sollenix.Global.Resources;

namespace Sollenix.Commons.Localization
{
    /// <summary>
    /// Chooses the supported locale (Localization.SUPPORTED_LOCALES) for a culture name.
    /// </summary>
    public static class LocalizationUtils
    {
        /// <summary>
        /// Returns the main locale for <paramref name="locale"/> (the OS interface language when null),
        /// or for the nearest of its parent cultures ("fr-BE" gives "fr"): the locale of that name, or
        /// the main locale that lists it under another name. Unknown and unsupported names give English.
        /// </summary>
        public static CultureInfo GetAppropriateLocale(Dictionary<CultureInfo, List<CultureInfo>> supportedLocales, string locale = null)
        {
            CultureInfo culture;
            try
            {
                culture = locale == null ? CultureInfo.CurrentUICulture : CultureInfo.GetCultureInfo(locale);
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }

            for (; culture.Name.Length > 0; culture = culture.Parent)
            {
                var name = culture.Name;
                var main = supportedLocales.Keys.FirstOrDefault(c => c.Name == name)
                           ?? supportedLocales.FirstOrDefault(p => p.Value != null && p.Value.Any(c => c.Name == name)).Key;
                if (main != null)
                {
                    return main;
                }
            }

            return CultureInfo.GetCultureInfo(CultureNames.ENGLISH);
        }
    }
}

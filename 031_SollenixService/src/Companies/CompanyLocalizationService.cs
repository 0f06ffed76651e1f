using System;
using System.Collections.Generic;
using System.Globalization;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.Commons.Localization;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Companies
{
    /// <inheritdoc cref="ICompanyLocalizationService" />
    /// <summary>
    /// Service to work with tracker's localization
    /// </summary>
    public class CompanyLocalizationService : ICompanyLocalizationService
    {
        /// <summary>
        /// Gets descriptions for a Company based on its localizations
        /// </summary>
        /// <param name="company">Company to check localizations for</param>
        /// <returns>Company description in Localization (if can be found) or default description</returns>
        public string GetLocalizedDescription(Company company)
        {
            if (company is null)
            {
                Resources.WARN_COMPANIES_SERVICE_COMPANY_IS_NULL.Warn();
                return null;
            }
            var localization = GetAppropriateLocalization(company.Localizations);

            // A localization with an empty description falls back to the company's default
            // description.
            if (!(localization is null) && !string.IsNullOrEmpty(localization.Description))
            {
                return localization.Description;
            }
            return company.Description;
        }

        /// <summary>
        /// Gets appropriate localization for the company
        /// </summary>
        /// <param name="localizations">List of localizations that contain locale name SOMETIMES IN WRONG FORMAT</param>
        /// <returns>Localization or null if not found</returns>
        private static LocalizationItem GetAppropriateLocalization(List<LocalizationItem> localizations)
        {
            try
            {
                if (localizations == null || localizations.Count == 0)
                {
                    Resources.CYVINIX_TRACE_LOCALIZATION_SERVICE_NO_LOCALIZATIONS.Verbose();
                    return null;
                }
                var appLocale = Commons.Localization.Localization.ApplicationLanguage;

                foreach (var localization in localizations)
                {
                    if (!string.IsNullOrEmpty(localization.LanguageCode))
                    {
                        // Language codes may use '-', so they are normalized to the '_' form
                        // before being compared with the application culture name.
                        var localeLiteral = localization.LanguageCode.Replace(@"-", Resources.CHAR_UNDERSCORE);

                        // An exact locale match wins first. Otherwise the first entry with the
                        // same two-letter language is taken, so list order decides between
                        // regional variants.
                        if (StringUtils.EqualsIgnoreCase(localeLiteral, appLocale.Name))
                        {
                            return localization;
                        }
                        try
                        {
                            if (StringUtils.EqualsIgnoreCase(CultureInfo.GetCultureInfo(localeLiteral).TwoLetterISOLanguageName, appLocale.TwoLetterISOLanguageName))
                            {
                                return localization;
                            }
                        }
                        catch (CultureNotFoundException)
                        {
                            // An unknown culture is logged and skipped, and the next entry is
                            // tried.
                            Resources.WARN_LOCALIZATION_SERVICE_CULTURE_NOT_FOUND.Warn(localization.LanguageCode);
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                ex.QuietWarn(Resources.ERR_LOCALIZATION_SERVICE_GET_APPROPRIATE_LOCALIZATION);
                return null;
            }
        }
    }
}

/*
 * Turns a time span into a short localized string: a count plus a declined unit word, using the
 * largest unit among days, hours and minutes. DeclensionUtils picks the word form from the
 * application language and three resource strings for singular, dual and plural.
 */
namespace Sollenix.UI
{
    using System;

    using Sollenix.Commons.Utils;
    using SolleNix.Utils.Lang;
    using Localization = Sollenix.Commons.Culture.Localization;
    using Sollenix.UI.Properties;

    /// <summary>
    /// Helper utils for localization
    /// </summary>
    public static class LocalizationUtils
    {
        /// <summary>
        /// Formats the time using declensions
        /// </summary>
        /// <param name="timeSpan">Time span</param>
        /// <returns>Formatted time</returns>
        public static string FormatTime(TimeSpan timeSpan)
        {
            var localizationCulture = Localization.ApplicationLanguage;

            // The test is strictly greater than one, so exactly one day falls through to hours: 24
            // hours gives "24" hours, not "1" day.
            if (timeSpan.TotalDays > 1)
            {
                // Math.Round rounds to nearest, so 1.6 days gives 2. Its default banker's rounding
                // turns 2.5 days into 2.
                var days = (int)Math.Round(timeSpan.TotalDays);
                var daysStr = DeclensionUtils.ChooseDeclensionForNumber(
                    days,
                    localizationCulture,
                    Resources.FormatDayDeclensionSingular,
                    Resources.FormatDayDeclensionDual,
                    Resources.FormatDayDeclensionPlural);

                var result = days + " " + daysStr;
                return result;
            }

            if (timeSpan.TotalHours > 1)
            {
                var hours = (int)Math.Round(timeSpan.TotalHours);
                var hoursStr = DeclensionUtils.ChooseDeclensionForNumber(
                    hours,
                    localizationCulture,
                    Resources.FormatHourDeclensionSingular,
                    Resources.FormatHourDeclensionDual,
                    Resources.FormatHourDeclensionPlural);

                var result = hours + " " + hoursStr;
                return result;
            }

            // Ceiling makes 30 seconds count as 1 minute. A negative span ends up here and is
            // clamped to zero below.
            var minutes = (int)Math.Ceiling(timeSpan.TotalMinutes);
            if (minutes < 0)
            {
                minutes = 0;
            }

            var minutesStr = DeclensionUtils.ChooseDeclensionForNumber(
                minutes,
                localizationCulture,
                Resources.FormatMinuteDeclensionSingular,
                Resources.FormatMinuteDeclensionDual,
                Resources.FormatMinuteDeclensionPlural);

            var fullResult = minutes + " " + minutesStr;
            return fullResult;
        }
    }
}

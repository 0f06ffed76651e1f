/*
 * Turns a time span into a localized count plus a declined unit word. It picks days, then hours,
 * then minutes, and always uses the application language.
 */
namespace Sollenix.UI
{
    using System;
    using SolleNix.Utils.Lang;
    using Commons.Localization;
    using Properties;

    public static class LocalizationUtils
    {
        #region Public Static Methods

        /// <summary>
        /// Formats into string the presented time interval converting it to days/hours/minutes qualifier
        /// </summary>
        /// <param name="timeSpan">Time span to convert</param>
        /// <param name="daysOnly">optional, formats as days variation when set to true</param>
        /// <returns>Converted timespan</returns>
        public static string FormatTime(TimeSpan timeSpan, bool daysOnly = false)
        {
            var culture = Localization.ApplicationLanguage;
            // The comparisons are strict. Exactly 24 hours gives TotalDays 1, which skips this
            // branch, so the result is "24" hours. 25 hours gives TotalDays about 1.04, which
            // becomes 1 day.
            if (timeSpan.TotalDays > 1 || daysOnly)
            {
                // With daysOnly set, spans under a day, including negative ones, show as 0 days.
                // For example, 5 hours gives 0.
                var days = timeSpan.TotalDays < 1 ? 0 : (int) Math.Floor(timeSpan.TotalDays);
                var declension = DeclensionUtils.ChooseDeclensionForNumber(days, culture,
                    Resources.FormatDayDeclensionSingular,
                    Resources.FormatDayDeclensionDual,
                    Resources.FormatDayDeclensionPlural);
                return string.Format(va.vb.@as(), days, declension);
            }

            // Exactly 60 minutes fails this check and falls through to "60" minutes. 90 minutes
            // floors to 1 hour.
            if (timeSpan.TotalHours > 1)
            {
                var hours = (int) Math.Floor(timeSpan.TotalHours);
                var declension = DeclensionUtils.ChooseDeclensionForNumber(hours, culture,
                    Resources.FormatHourDeclensionSingular,
                    Resources.FormatHourDeclensionDual,
                    Resources.FormatHourDeclensionPlural);
                return string.Format(va.vb.@as(), hours, declension);
            }

            var minutes = (int) Math.Floor(timeSpan.TotalMinutes);
            // Negative spans are clamped to 0 minutes.
            if (minutes < 0) minutes = 0;
            
            var minuteDeclension = DeclensionUtils.ChooseDeclensionForNumber(minutes, culture,
                Resources.FormatMinuteDeclensionSingular,
                Resources.FormatMinuteDeclensionDual,
                Resources.FormatMinuteDeclensionPlural);
            // The same format string is used for all three units, with the count as the first
            // argument and the declined word as the second.
            return string.Format(va.vb.@as(), minutes, minuteDeclension);
        }

        #endregion
    }
}

using Sollenix.Global.Model.Statistics;

namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// StatisticsSettingsService inteface.
    /// </summary>
    public interface IStatisticsSettingsService
    {
        /// <summary>
        /// Gets statistics settings.
        /// </summary>
        /// <returns>Gets statistic settings.</returns>
        StatisticsSettings GetStatisticsSettings();

        /// <summary>
        /// Sets statistics settings.
        /// </summary>
        /// <param name="statisticsSettings">Statistics settings.</param>
        void SetStatisticsSettings(StatisticsSettings statisticsSettings);
    }
}

using Sollenix.Service.Models;

namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// ProtoStatisticsSettingsService inteface.
    /// </summary>
    public interface IProtoStatisticsSettingsService
    {
        /// <summary>
        /// GetProtoStatisticsSettingsService.
        /// </summary>
        /// <returns>Gets proto statistic settings.</returns>
        StatisticsSettings GetStatisticsSettings();

        /// <summary>
        /// Sets proto statistic settings.
        /// </summary>
        /// <param name="statisticsSettings">Statistic settings.</param>
        void SetStatisticsSettings(StatisticsSettings statisticsSettings);

    }
}

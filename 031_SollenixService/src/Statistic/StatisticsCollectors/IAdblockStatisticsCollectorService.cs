using System;

namespace Sollenix.Service.Statistic.StatisticsCollectors
{
    /// <summary>
    /// Collects the statistics of the filtered web requests (written for the build: registered and
    /// used, declared nowhere)
    /// </summary>
    public interface IAdblockStatisticsCollectorService : IStatisticsCollectorService, IDisposable
    {
    }
}

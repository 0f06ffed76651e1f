using System;

namespace Sollenix.Service.Statistic.StatisticsCollectors
{
    /// <summary>
    /// Collects the statistics of the filtered DNS requests (written for the build: registered and
    /// used, declared nowhere)
    /// </summary>
    public interface IDnsStatisticsCollectorService : IStatisticsCollectorService, IDisposable
    {
    }
}

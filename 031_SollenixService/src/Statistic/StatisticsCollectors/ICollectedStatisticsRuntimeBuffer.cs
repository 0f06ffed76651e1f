using System;
using Sollenix.Service.Statistic.Entities;

namespace Sollenix.Service.Statistic.StatisticsCollectors
{
    /// <summary>
    /// Statistics runtime collection
    /// </summary>
    public interface ICollectedStatisticsRuntimeBuffer : IDisposable
    {
        /// <summary>
        /// Add statistics to buffer by hour.
        /// This statistics is valid until save to storage will be called 
        /// </summary>
        /// <param name="statisticEntryToAdd">Statistics item</param>
        void AddStatistics(StatisticEntity statisticEntryToAdd);
    }
}

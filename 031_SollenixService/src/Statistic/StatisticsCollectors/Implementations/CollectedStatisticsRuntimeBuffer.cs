/*
 * Buffers statistic entities in memory, merges entries that share a key, and hands them to the
 * preferences service every two minutes. AddStatistics either stores a new entry or adds its
 * counters onto the buffered one. A repeating timer calls SaveStatistics, which saves the buffered
 * values and then empties the dictionary. Both paths lock the same object, so an entry added
 * during a save goes into the next batch.
 */
using System.Collections.Generic;
using System.Timers;
using Timer = System.Timers.Timer;
using Sollenix.Service.Statistic.Entities;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Statistic.StatisticsCollectors.Implementations
{
    /// <summary>
    /// Collected statistics runtime buffer.
    /// </summary>
    public class CollectedStatisticsRuntimeBuffer : ICollectedStatisticsRuntimeBuffer
    {
        /// <summary>
        /// Keyed by StatisticsHelper.GetStatisticKey. The first entry for a key is stored as given,
        /// and later entries are summed into that same object.
        /// </summary>
        private readonly Dictionary<string, StatisticEntity> m_Statistics = new Dictionary<string, StatisticEntity>();
        private readonly IStatisticsPreferencesService m_StatisticsPreferencesService;
        private readonly object m_SyncRoot = new object();
        private readonly Timer m_SaveTimer;
        /// <summary>
        /// Milliseconds: 120 * 1000 = 120000, or two minutes.
        /// </summary>
        private const double SAVE_INTERVAL = 120 * 1000;

        /// <summary>
        /// Initializes new instance of <see cref="CollectedStatisticsRuntimeBuffer"/>.
        /// </summary>
        /// <param name="statisticsPreferencesService"></param>
        public CollectedStatisticsRuntimeBuffer(IStatisticsPreferencesService statisticsPreferencesService)
        {
            this.m_StatisticsPreferencesService = statisticsPreferencesService;

            // AutoReset keeps the timer firing at every interval until it is disposed.
            this.m_SaveTimer = new Timer(CollectedStatisticsRuntimeBuffer.SAVE_INTERVAL)
            {
                AutoReset = true
            };
            this.m_SaveTimer.Elapsed += this.OnSaveTimerElapsed;
            this.m_SaveTimer.Start();
        }

        private void OnSaveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            this.SaveStatistics();
        }

        /// <summary>
        /// Saves joined statistic entries to database
        /// </summary>
        private void SaveStatistics()
        {
            lock (this.m_SyncRoot)
            {
                if (this.m_Statistics.Count == 0)
                {
                    Logger.Verbose(SollenixServiceResources.CollectedStatisticsRuntimeBuffer_Statistics_buffer_empty);
                    return;
                }

                // A separate list is built so the batch being saved is not emptied by the Clear
                // that follows.
                var statisticEntities = new List<StatisticEntity>(this.m_Statistics.Values);
                this.m_StatisticsPreferencesService.SaveStatistics(statisticEntities);
                // If saving throws, this line is skipped and the entries stay buffered for the
                // next tick.
                this.m_Statistics.Clear();
            }
        }

        /// <inheritdoc/>
        public void AddStatistics(StatisticEntity statisticEntryToAdd)
        {
            lock (this.m_SyncRoot)
            {
                var key = StatisticsHelper.GetStatisticKey(statisticEntryToAdd);

                if (!this.m_Statistics.TryGetValue(key, out var existingStatisticsEntry))
                {
                    this.m_Statistics[key] = statisticEntryToAdd;
                    return;
                }

                // Example: a buffered entry with 100 downloaded bytes and an incoming entry with
                // 50 leave 150; the incoming object itself is not stored.
                existingStatisticsEntry.DownloadedBytes += statisticEntryToAdd.DownloadedBytes;
                existingStatisticsEntry.UploadedBytes += statisticEntryToAdd.UploadedBytes;
                existingStatisticsEntry.TotalRequests += statisticEntryToAdd.TotalRequests;
                existingStatisticsEntry.AdsRequests += statisticEntryToAdd.AdsRequests;
                existingStatisticsEntry.SavedBytes += statisticEntryToAdd.SavedBytes;
                existingStatisticsEntry.TrackersRequests += statisticEntryToAdd.TrackersRequests;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.m_SaveTimer?.Dispose();
        }
    }
}

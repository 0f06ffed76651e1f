/*
 * Rolls statistic records older than one day into one record per app, company, domain, subdomain
 * and calendar day, stamped at midnight of that day. DataAggregatorBase then merges the results by
 * key, writes them and removes the originals whose keys were not written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Service.Statistic.Entities;

namespace Sollenix.Service.Statistic.Aggregators
{
    internal class WeeklyAggregator : DataAggregatorBase
    {
        public WeeklyAggregator(IStatisticsPreferencesService statisticsPreferencesService)
            : base(statisticsPreferencesService)
        {
        }

        /// <summary>
        /// Gets unprocessed entities by <see cref="PreferencesService"/>
        /// </summary>
        protected override List<StatisticEntity> GetEntitiesToAggregate()
        {
            // Records younger than one day are not returned here, so they keep their original
            // timestamps for this pass.
            return PreferencesService.GetStatisticsOlderThan(TimeSpan.FromDays(1));
        }

        /// <summary>
        /// Aggregate entities. Convert group by ==> single entities that belongs it
        /// </summary>
        protected override IEnumerable<StatisticEntity> AggregateEntities(IEnumerable<StatisticEntity> entitiesToAggregate)
        {
            // Grouping on StatisticDateTime.Date drops the time of day. Two records with the same
            // ids at 09:15 and 17:40 on the same day become one record at 00:00 whose counters are
            // the sums of both. Each counter comes from a StatisticsHelper call that sums over the
            // group.
            return entitiesToAggregate
                .GroupBy(b => new
                {
                    b.AppUid,
                    b.CompanyId,
                    b.DomainId,
                    b.SubdomainId,
                    b.StatisticDateTime.Date
                })
                .Select(b => new StatisticEntity
                {
                    StatisticDateTime = b.Key.Date,
                    AppUid = b.Key.AppUid,
                    CompanyId = b.Key.CompanyId,
                    DomainId = b.Key.DomainId,
                    SubdomainId = b.Key.SubdomainId,
                    UploadedBytes = StatisticsHelper.CalculateDataUsage(b).UploadedBytes,
                    DownloadedBytes = StatisticsHelper.CalculateDataUsage(b).DownloadedBytes,
                    SavedBytes = StatisticsHelper.CalculateDataUsage(b).SavedBytes,
                    AdsRequests = StatisticsHelper.CalculateTraffic(b).AdsRequests,
                    TotalRequests = StatisticsHelper.CalculateTraffic(b).TotalRequests,
                    TrackersRequests = StatisticsHelper.CalculateTraffic(b).TrackersRequests
                });
        }
    }
}

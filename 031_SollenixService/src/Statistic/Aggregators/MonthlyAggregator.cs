/*
 * Folds statistic records older than fourteen days into one record per company, domain, subdomain
 * and app. Every result is stamped with DateTimeUtils.UnixEpoch instead of a real time. The base
 * class then merges these results by timestamp, subdomain and app, writes them and deletes the
 * replaced originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Service.Statistic.Entities;
using SolleNix.Utils.Base.DateTimeProviders;

namespace Sollenix.Service.Statistic.Aggregators
{
    internal class MonthlyAggregator : DataAggregatorBase
    {
        /// <summary>
        /// Age in days beyond which records are taken into this rollup.
        /// </summary>
        private const int THRESHOLD = 14;

        public MonthlyAggregator(IStatisticsPreferencesService statisticsPreferencesService) : base(statisticsPreferencesService)
        {
        }

        protected override List<StatisticEntity> GetEntitiesToAggregate()
        {
            return PreferencesService.GetStatisticsOlderThan(TimeSpan.FromDays(THRESHOLD));
        }

        protected override IEnumerable<StatisticEntity> AggregateEntities(IEnumerable<StatisticEntity> entitiesToAggregate)
        {
            // Every output carries the same timestamp, so groups that differ only by company or
            // domain share a statistic key. The base-class merge sums them again and keeps the
            // first group's company and domain. Each counter property calls a helper that sums
            // over the whole group, so each group is enumerated six times.
            return entitiesToAggregate
                .GroupBy(b => new
                {
                    b.CompanyId, 
                    b.DomainId, 
                    b.SubdomainId, 
                    b.AppUid
                })
                .Select(b => new StatisticEntity
                {
                    StatisticDateTime = DateTimeUtils.UnixEpoch,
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

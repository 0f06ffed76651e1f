/*
 * Runs one aggregation pass over stored statistic records. A subclass picks the records and rolls
 * them up; the results are then merged again by statistic key, written through ReplaceEntity, and
 * any original whose key has no merged result is deleted. GetEntitiesToAggregate and
 * AggregateEntities come from the subclass, while all storage calls go through PreferencesService.
 * The key from StatisticsHelper.GetStatisticKey holds only timestamp, subdomain and app, so this
 * final merge can fold together results that the subclass kept apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Service.Statistic.Entities;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.DataAggregators;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Statistic.Aggregators
{
    /// <summary>
    /// Base data aggregator
    /// </summary>
    internal abstract class DataAggregatorBase : DataAggregatorBase<StatisticEntity, IStatisticsPreferencesService>
    {
        /// <summary>
        /// Constructor with <see cref="IStatisticsPreferencesService"/>
        /// </summary>
        protected DataAggregatorBase(IStatisticsPreferencesService? statisticsPreferencesService) : base(statisticsPreferencesService)
        {
        }

        /// <inheritdoc />
        public override void Aggregate()
        {
            // The list is walked twice, once by the subclass rollup and again in the clean-up when
            // deciding which originals to delete.
            var entitiesToAggregate = GetEntitiesToAggregate();

            var aggregatedValues = AggregateEntities(entitiesToAggregate);

            // The clean-up needs the original records as well as the results, because deletion is
            // decided by comparing their keys.
            AggregationCleanUp(entitiesToAggregate, aggregatedValues);
        }

        /// <summary>
        /// Originals that share a key with a written entity are left to ReplaceEntity and are not
        /// deleted. Example: records at 09:15 and 17:40 rolled into one midnight record have keys
        /// that differ from the midnight key, so both are deleted and only the new record remains.
        /// </summary>
        private void AggregationCleanUp(List<StatisticEntity> entitiesToAggregate, IEnumerable<StatisticEntity> aggregatedValues)
        {
            var valuesToSave = GroupValuesByKey(aggregatedValues);
            Logger.Verbose("Aggregated from {FirstValue} to {SecondValue}", entitiesToAggregate.Count, valuesToSave.Count);

            foreach (var value in valuesToSave)
            {
                ReplaceEntity(value.Value);
            }

            var saveKeys = new HashSet<string>(valuesToSave.Keys);
            foreach (var entityForAggregation in entitiesToAggregate)
            {
                var existingKey = StatisticsHelper.GetStatisticKey(entityForAggregation);
                if (!saveKeys.Contains(existingKey))
                {
                    DeleteEntities(new[] {entityForAggregation});
                }
            }
        }

        /// <summary>
        /// Results that share a key are folded into one entity by adding all six counters. The
        /// first entity seen for a key supplies DomainId and CompanyId, which are not part of the
        /// key. An empty input gives an empty dictionary, so nothing is replaced and every original
        /// is deleted.
        /// </summary>
        private static Dictionary<string, StatisticEntity> GroupValuesByKey(IEnumerable<StatisticEntity> entitiesToAggregate)
        {
            var resultDictionary = new Dictionary<string, StatisticEntity>();
            foreach (var entity in entitiesToAggregate)
            {
                var entityKey = StatisticsHelper.GetStatisticKey(entity);

                if (resultDictionary.TryGetValue(entityKey, out var statisticEntity))
                {
                    statisticEntity.UploadedBytes += entity.UploadedBytes;
                    statisticEntity.DownloadedBytes += entity.DownloadedBytes;
                    statisticEntity.SavedBytes += entity.SavedBytes;

                    statisticEntity.AdsRequests += entity.AdsRequests;
                    statisticEntity.TotalRequests += entity.TotalRequests;
                    statisticEntity.TrackersRequests += entity.TrackersRequests;
                }
                else
                {
                    // A copy is stored rather than the incoming entity, so the later additions
                    // never change the objects returned by AggregateEntities.
                    resultDictionary[entityKey] = new StatisticEntity
                    {
                        StatisticDateTime = entity.StatisticDateTime,
                        AppUid = entity.AppUid,
                        DomainId = entity.DomainId,
                        SubdomainId = entity.SubdomainId,
                        CompanyId = entity.CompanyId,
                        UploadedBytes = entity.UploadedBytes,
                        DownloadedBytes = entity.DownloadedBytes,
                        SavedBytes = entity.SavedBytes,
                        AdsRequests = entity.AdsRequests,
                        TotalRequests = entity.TotalRequests,
                        TrackersRequests = entity.TrackersRequests,
                    };
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// Method for save aggregation results
        /// </summary>
        protected virtual void ReplaceEntity(StatisticEntity aggregatedEntity)
        {
            PreferencesService.ReplaceStatistic(aggregatedEntity);
        }

        /// <summary>
        /// Removes aggregated entities by <see cref="PreferencesService"/>
        /// </summary>
        /// <param name="entitiesToDelete">Unprocessed entities</param>
        protected override void DeleteEntities(IEnumerable<StatisticEntity> entitiesToDelete)
        {
            foreach (var entity in entitiesToDelete)
            {
                PreferencesService.DeleteStatistic(entity);
            }
        }

        /// <summary>
        /// Helper method for save aggregated values
        /// </summary>
        /// <param name="entitiesToSave">Aggregated entities</param>
        protected override void SaveEntities(IEnumerable<StatisticEntity> entitiesToSave)
        {
            foreach (var entity in entitiesToSave)
            {
                PreferencesService.SaveStatistic(entity);
            }
        }
    }
}

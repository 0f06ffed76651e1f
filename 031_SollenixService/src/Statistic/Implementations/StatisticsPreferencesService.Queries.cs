namespace Sollenix.Service.Statistic.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sollenix.Service.Statistic.Entities;
    using SolleNix.Utils.Base.DateTimeProviders;

    /// <summary>
    /// The shared date filters the queries of StatisticsPreferencesService call (written from those calls and their
    /// comments).
    /// </summary>
    public partial class StatisticsPreferencesService
    {
        /// <summary>
        /// Records whose date, taken by <paramref name="dateSelector"/>, lies further back than <paramref name="period"/>
        /// from now (UTC); read from the database, as the aggregators that call it delete and replace those records.
        /// </summary>
        private List<T> GetStatisticsOlderThanDatetime<T>(TimeSpan period, Func<T, DateTime> dateSelector)
            where T : StatisticEntity
        {
            var limit = DateTimeUtils.UtcNow.Subtract(period);
            return this.GetStatisticsFromDb().OfType<T>().Where(statistic => dateSelector(statistic) < limit).ToList();
        }

        /// <summary>
        /// Records newer than <paramref name="dateTime"/> that match <paramref name="predicate"/> for the given
        /// application, company or domain, which is handed to the predicate as found (the DNS pseudo-application
        /// is no stored application, and its predicate does not read it); while aggregation runs, from its snapshot,
        /// as GetStatisticsUpToDate reads.
        /// </summary>
        private List<StatisticEntity> GetStatisticsOlderThanDatetime<TEntity>(DateTime dateTime, Func<StatisticEntity, TEntity, bool> predicate, TEntity entity)
        {
            return this.GetStatisticsForDnsService().Where(statistic => statistic.StatisticDateTime > dateTime && predicate(statistic, entity)).ToList();
        }
    }
}

namespace Sollenix.Service.Statistic.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Sollenix.Commons;
    using Sollenix.Service.Database;
    using Sollenix.Service.Statistic.Entities;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Orm;
    using SolleNix.Utils.Serializers;
    using Global.Model.Protobuf;
    using Database;

    /// <summary>
    /// Statistic preferences service
    /// </summary>
    public partial class StatisticsPreferencesService : IStatisticsPreferencesService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Statistic preferences mapper
        /// </summary>
        private readonly IPreferencesMapper statisticsPreferencesMapper;

        /// <summary>
        /// Application preferences service
        /// </summary>
        private readonly IPreferencesService applicationPreferencesService;

        /// <summary>
        /// A flag that shows, that statistics aggregation process is running
        /// </summary>
        private bool isAggregationInProgress;

        /// <summary>
        /// This delegate is called when <see cref="isAggregationInProgress" /> value changes
        /// </summary>
        private event Action<bool> onAggregationInProgressChanged;

        /// <summary>
        /// Статистика хранится и обновляется в памяти, так как выполнение статистических
        /// запросов занимает много времени, в связи с чем время ответа DNS-сервера может возрастать.
        ///
        /// Чтобы этого избежать статистика хранится в памяти.
        /// </summary>
        private List<StatisticEntity> inMemoryStatistics;

        /// <summary>
        /// Sync object
        /// </summary>
        private readonly object syncObject = new object();

        #endregion

        #region Constants

        /// <summary>
        /// Collection start date preferences key
        /// </summary>
        private const string COLLECTION_START_DATE_PREF_KEY = "collection_start_date";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="statisticsDatabaseOpenHelper">Statistic database helper</param>
        /// <param name="serializer">Serializer for net statistic</param>
        /// <param name="preferencesService">Common application preferences</param>
        public StatisticsPreferencesService(StatisticsDatabaseOpenHelper statisticsDatabaseOpenHelper, ISerializer<string> serializer, IPreferencesService preferencesService)
        {
            this.applicationPreferencesService = preferencesService;
            this.statisticsPreferencesMapper = statisticsDatabaseOpenHelper.MappingController.GetPreferencesMapper(serializer);

            // The subscription made here is removed again in Dispose.
            this.onAggregationInProgressChanged += this.OnAggregationInProgressChanged;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets value indicating whether aggregation is in progress
        /// </summary>
        public bool IsAggregationInProgress
        {
            get
            {
                lock (this.syncObject)
                {
                    return this.isAggregationInProgress;
                }
            }

            set
            {
                lock (this.syncObject)
                {
                    if (this.isAggregationInProgress == value)
                    {
                        return;
                    }

                    this.isAggregationInProgress = value;

                    var handler = this.onAggregationInProgressChanged;

                    // The handler runs while syncObject is still held, so a reader of
                    // IsAggregationInProgress waits until the in-memory copy has been loaded or
                    // dropped. The equality check above keeps a repeated assignment of the same
                    // value from reloading or discarding that copy.
                    handler?.Invoke(this.isAggregationInProgress);
                }
            }
        }

        #endregion

        /// <summary>
        /// This callback is called when <see cref="IsAggregationInProgress"/> value changed.
        /// </summary>
        /// <param name="isAggregationInProgress">Aggregation is running</param>
        private void OnAggregationInProgressChanged(bool isAggregationInProgress)
        {
            // Starting aggregation takes a snapshot of the database once. Records saved afterwards
            // are written to the store but do not appear in inMemoryStatistics until the next time
            // aggregation starts.
            if (isAggregationInProgress)
            {
                var statistics = this.GetStatisticsFromDb();

                // A null result is replaced with an empty list so that the LINQ filters over
                // GetStatisticsForDnsService always have a list to work on while aggregation runs.
                this.inMemoryStatistics = statistics ?? new List<StatisticEntity>();
            }
            else
            {
                // Dropping the copy sends later reads back to the database.
                this.inMemoryStatistics = null;
            }
        }

        #region Methods

        /// <summary>
        /// Gets statistics older than <see cref="period"/>
        /// </summary>
        /// <param name="period">Date in the past</param>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetStatisticsOlderThan(TimeSpan period)
        {
            // The selector lets the shared helper compare each record's StatisticDateTime against
            // the age limit.
            return this.GetStatisticsOlderThanDatetime<StatisticEntity>(period, statistic => statistic.StatisticDateTime);
        }

        /// <summary>
        /// Gets statistics for <see cref="Application"/>
        /// </summary>
        /// <param name="applicationUid">Application UID</param>
        /// <param name="dateTime">Date in the past. Returns statistics where <see cref="StatisticEntity.StatisticDateTime"/> is greater than <see cref="dateTime"/></param>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetStatisticsForApplication(string applicationUid, DateTime dateTime)
        {
            var application = this.applicationPreferencesService.GetApplicationByUid(applicationUid);

            // The predicate compares AppUid with the requested UID and does not use the
            // application object passed in.
            return this.GetStatisticsOlderThanDatetime(dateTime, (statistic, app) => statistic.AppUid == applicationUid, application);
        }

        /// <summary>
        /// Gets statistics for <see cref="CompanyEntity"/>
        /// </summary>
        /// <param name="companyUid">Company UID</param>
        /// <param name="dateTime">Date in the past. Returns statistics where <see cref="StatisticEntity.StatisticDateTime"/> is greater than <see cref="dateTime"/></param>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetStatisticsForCompany(string companyUid, DateTime dateTime)
        {
            var company = this.GetCompanyByUid(companyUid);

            // Companies are matched by Id, taken from the company that was found by UID.
            return this.GetStatisticsOlderThanDatetime(dateTime, (statistic, comp) => statistic.CompanyId == comp.Id, company);
        }

        /// <summary>
        /// Gets statistics for <see cref="DomainEntity"/>
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="dateTime">Date in the past. Returns statistics where <see cref="StatisticEntity.StatisticDateTime"/> is greater than <see cref="dateTime"/></param>
        /// <returns>List of statistics</returns>
        public List<StatisticEntity> GetStatisticsForDomain(string domainName, DateTime dateTime)
        {
            var domain = this.GetDomain(domainName);

            // The domain is looked up by name, and statistics are matched on DomainId.
            return this.GetStatisticsOlderThanDatetime(dateTime, (statistic, dom) => statistic.DomainId == dom.Id, domain);
        }

        /// <summary>
        /// Gets statistics for <see cref="DomainEntity"/>
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="dateTime">Date in the past. Returns statistics where <see cref="StatisticEntity.StatisticDateTime"/> is greater than <see cref="dateTime"/></param>
        /// <returns>List of statistics</returns>
        public List<StatisticEntity> GetStatisticsForSubDomain(string domainName, DateTime dateTime)
        {
            var subdomain = this.GetDomain(domainName);

            // Same lookup as for domains, but the match is on SubdomainId.
            return this.GetStatisticsOlderThanDatetime(dateTime, (statistic, dom) => statistic.SubdomainId == dom.Id, subdomain);
        }

        /// <summary>
        /// Gets company
        /// </summary>
        /// <param name="companyUid">Company uid. This can be <see cref="StatisticEntity.CompanyId"/> key as well <see cref="Application.CompanyUid"/></param>
        /// <returns>Company or null</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private CompanyEntity GetCompanyByUid(string companyUid)
        {
            // Companies are stored under their Name, not their Uid, so finding one by UID loads
            // every company and scans the list.
            return this.statisticsPreferencesMapper.GetValues<CompanyEntity>().Find(company => company.Uid == companyUid);
        }

        /// <summary>
        /// Gets statistics for last sample/session
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetStatisticsUpToDate(DateTime date)
        {
            // The bound is inclusive: a record stamped exactly at the given date is returned.
            return this.GetStatisticsForDnsService().Where(x => x.StatisticDateTime >= date).ToList();
        }

        /// <summary>
        /// Gets statistics from memory while aggregation is in progress, otherwise from database
        /// </summary>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private List<StatisticEntity> GetStatisticsForDnsService()
        {
            // While aggregation runs, this returns the snapshot taken when it started rather than
            // current database contents. Methods marked Synchronized lock the instance itself,
            // while IsAggregationInProgress locks syncObject; these are separate locks.
            return this.isAggregationInProgress ? this.inMemoryStatistics : this.GetStatisticsFromDb();
        }

        /// <summary>
        /// Gets statistics from database
        /// </summary>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private List<StatisticEntity> GetStatisticsFromDb()
        {
            return this.statisticsPreferencesMapper.GetValues<StatisticEntity>();
        }

        /// <summary>
        /// Saves statistic
        /// </summary>
        /// <param name="statistic">Statistic for saving</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveStatistic(StatisticEntity statistic)
        {
            var statisticKey = StatisticsHelper.GetStatisticKey(statistic);

            var updatedStatistic = statistic;

            // The check and the read in GetUpdatedStatistic both run under this method's lock on
            // the instance.
            var containsKey = this.statisticsPreferencesMapper.ContainsKey<StatisticEntity>(statisticKey);

            // A new key stores the incoming object as it is. An existing key adds the new counters
            // to the stored record instead of overwriting it.
            if (containsKey)
            {
                updatedStatistic = this.GetUpdatedStatistic(statisticKey, statistic);
            }

            this.statisticsPreferencesMapper.SetValue(statisticKey, updatedStatistic);
        }

        /// <summary>
        /// Replaces statistic
        /// </summary>
        /// <param name="statistic">Statistic for replacing</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ReplaceStatistic(StatisticEntity statistic)
        {
            var statisticKey = StatisticsHelper.GetStatisticKey(statistic);

            // Unlike SaveStatistic, this overwrites the stored record with no summing.
            this.statisticsPreferencesMapper.SetValue(statisticKey, statistic);
        }

        /// <summary>
        /// Сохраняет статистику в БД
        /// Если статистика существует, к ней добавляется новая статистика
        /// Если не существует, то она просто сохраняется
        /// <param name="statistics">Список объектов сетевой статистики</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveStatistics(ICollection<StatisticEntity> statistics)
        {
            // The null-conditional Count lets a null collection be logged as 0 before the check
            // below rejects it.
            Logger.Verbose("Saving statistics. Statistics count: {0}", statistics?.Count ?? 0);

            // A null or empty collection is only logged and writes nothing.
            if (statistics == null || statistics.Count == 0)
            {
                Logger.Warn("Statistic data is empty. No need to save to DB");
                return;
            }

            var updatedStatistics = new List<KeyValuePair<object, object>>();

            foreach (var statistic in statistics)
            {
                var statisticKey = StatisticsHelper.GetStatisticKey(statistic);

                // The existence check looks only at the store, not at earlier items of this batch.
                // Two items with the same key are each summed against the stored record, not
                // against each other.
                var containsKey = this.statisticsPreferencesMapper.ContainsKey<StatisticEntity>(statisticKey);

                if (!containsKey)
                {
                    updatedStatistics.Add(new KeyValuePair<object, object>(statisticKey, statistic));
                }
                else
                {
                    var actualStatistic = this.GetUpdatedStatistic(statisticKey, statistic);

                    updatedStatistics.Add(new KeyValuePair<object, object>(statisticKey, actualStatistic));
                }
            }

            // All items are written with one SetValues call after the loop, so no record of the
            // batch is written before every key has been resolved.
            if (updatedStatistics.Count > 0)
            {
                this.statisticsPreferencesMapper.SetValues(updatedStatistics);
            }
        }

        /// <summary>
        /// Gets updated statistic. Statistic data (traffic, requests count) is summed up for existing.
        /// </summary>
        /// <param name="statisticKey">Statistic key</param>
        /// <param name="newStatistic">New statistic data</param>
        /// <returns>Updated statistic data</returns>
        private StatisticEntity GetUpdatedStatistic(string statisticKey, StatisticEntity newStatistic)
        {
            // Precondition: the key exists. Only the six counters below are summed; the date,
            // application and company fields keep the stored values. For example, stored
            // TotalRequests 10 plus new 4 gives 14.
            var existingStatistic = this.statisticsPreferencesMapper.GetValue<StatisticEntity>(statisticKey);

            existingStatistic.UploadedBytes += newStatistic.UploadedBytes;
            existingStatistic.DownloadedBytes += newStatistic.DownloadedBytes;
            existingStatistic.SavedBytes += newStatistic.SavedBytes;

            existingStatistic.AdsRequests += newStatistic.AdsRequests;
            existingStatistic.TotalRequests += newStatistic.TotalRequests;
            existingStatistic.TrackersRequests += newStatistic.TrackersRequests;

            return existingStatistic;
        }

        /// <summary>
        /// Updates existing statistic. This method is invoked, when company list is updated
        /// </summary>
        /// <param name="statistic">Statistic data</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void UpdateCompaniesAndDomainsForExistingStatistics(StatisticEntity statistic)
        {
            var statisticKey = StatisticsHelper.GetStatisticKey(statistic);

            // A key not yet stored is logged and skipped, so this never creates a record.
            if (!this.statisticsPreferencesMapper.ContainsKey<StatisticEntity>(statisticKey))
            {
                Logger.Warn("Statistic with key = {0} doesn't exist", statisticKey);
                return;
            }

            var existingStatistic = this.statisticsPreferencesMapper.GetValue<StatisticEntity>(statisticKey);

            // Only CompanyId and DomainId are copied; the counters and SubdomainId keep their
            // stored values.
            existingStatistic.CompanyId = statistic.CompanyId;
            existingStatistic.DomainId = statistic.DomainId;

            this.statisticsPreferencesMapper.SetValue(statisticKey, existingStatistic);
        }

        /// <summary>
        /// Deletes statistic
        /// </summary>
        /// <param name="statistic">Statistic to delete</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void DeleteStatistic(StatisticEntity statistic)
        {
            Logger.Verbose("Deleting statistic");

            var statisticKey = StatisticsHelper.GetStatisticKey(statistic);

            this.statisticsPreferencesMapper.Remove<StatisticEntity>(statisticKey);
        }

        /// <summary>
        /// Clears statistics
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ClearStatistics()
        {
            Logger.Verbose("Clearing statistics. This removes all statistic data");

            // Companies and domains are removed along with the statistics that refer to them. The
            // collection start date is stored under its own key and is left in place.
            this.statisticsPreferencesMapper.RemoveAll<StatisticEntity>();
            this.statisticsPreferencesMapper.RemoveAll<CompanyEntity>();
            this.statisticsPreferencesMapper.RemoveAll<DomainEntity>();
        }

        /// <summary>
        /// Gets DNS statistic that was older than the <see cref="period" />
        /// </summary>
        /// <param name="period">Date in the past</param>
        /// <returns>List of DNS statistic</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetDnsStatisticOlderThan(TimeSpan period)
        {
            // The age filter runs over all statistics first, and only then are the records of the
            // DNS service application kept.
            return this.GetStatisticsOlderThanDatetime<StatisticEntity>(period, statistic => statistic.StatisticDateTime).Where(x => x.AppUid == StatisticsHelper.DNS_STATISTICS_APP_UID).ToList();
        }

        /// <summary>
        /// Gets statistics for last sample/session
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>List of statistics</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<StatisticEntity> GetDnsStatisticUpToDate(DateTime date)
        {
            // Reads from the snapshot during aggregation, like GetStatisticsUpToDate; the bound is
            // inclusive.
            return this.GetStatisticsForDnsService().Where(x => x.StatisticDateTime >= date && x.AppUid == StatisticsHelper.DNS_STATISTICS_APP_UID).ToList();
        }

        /// <summary>
        /// Gets company
        /// </summary>
        /// <param name="companyName">Company name</param>
        /// <returns>Company or null</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public CompanyEntity GetCompany(string companyName)
        {
            // This is a direct key lookup, so it finds a company by Name only.
            return this.statisticsPreferencesMapper.GetValue<CompanyEntity>(companyName);
        }

        /// <summary>
        /// Gets companies
        /// </summary>
        /// <returns>List of companies</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<CompanyEntity> GetCompanies()
        {
            return this.statisticsPreferencesMapper.GetValues<CompanyEntity>();
        }

        /// <summary>
        /// Saves company in DB
        /// </summary>
        /// <param name="company">NetCompany object</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveCompany(CompanyEntity company)
        {
            var name = company.Name;

            // The company name is the store key, so saving a second company with the same name
            // replaces the first.
            this.statisticsPreferencesMapper.SetValue(name, company);
        }

        /// <summary>
        /// Gets domain
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <returns>Domain or null</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public DomainEntity GetDomain(string domainName)
        {
            var name = domainName;

            return this.statisticsPreferencesMapper.GetValue<DomainEntity>(name);
        }

        /// <summary>
        ///Gets all domains
        /// </summary>
        /// <returns>List of domains</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<DomainEntity> GetDomains()
        {
            return this.statisticsPreferencesMapper.GetValues<DomainEntity>();
        }

        /// <summary>
        /// Saves domain
        /// </summary>
        /// <param name="domain">Domain object</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveDomain(DomainEntity domain)
        {
            var name = domain.DomainName;

            // The domain name is the store key, so saving the same name again replaces the stored
            // domain.
            this.statisticsPreferencesMapper.SetValue(name, domain);
        }

        /// <summary>
        /// Gets statistic collection start date
        /// </summary>
        /// <returns>Start collection date</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public DateTime GetStatisticCollectionStartDate()
        {
            // This reads the value stored under its own fixed key beside the entity records.
            return this.statisticsPreferencesMapper.GetValue<DateTime>(COLLECTION_START_DATE_PREF_KEY);
        }

        /// <summary>
        /// Saves statistic collection start date
        /// </summary>
        /// <param name="startDate">Start collection date</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveStatisticCollectionStartDate(DateTime startDate)
        {
            this.statisticsPreferencesMapper.SetValue(COLLECTION_START_DATE_PREF_KEY, startDate);
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            // This removes the subscription added in the constructor, so later changes to
            // IsAggregationInProgress no longer load or drop the in-memory copy.
            this.onAggregationInProgressChanged -= this.OnAggregationInProgressChanged;
        }

        #endregion
    }
}

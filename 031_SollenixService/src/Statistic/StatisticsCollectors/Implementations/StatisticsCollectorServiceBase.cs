/*
 * Turns filtered request messages into hourly statistic records and maps hosts to stored company
 * and domain entities. Subclasses supply how to read the domain, traffic counts and data usage
 * from their message type. AddStatisticsOrEnqueueData checks that statistics are enabled and
 * records the collection start date on first use. It then resolves the company, base domain and
 * subdomain, and hands a StatisticEntity to the runtime buffer. Company and domain rows are looked
 * up or created under one store lock, with each new id taken as the current maximum plus one.
 */
using System;
using System.Linq;
using System.Net;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using Sollenix.Commons;
using Sollenix.Service.Companies;
using Sollenix.Service.DomainModels;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Statistic.Entities;
using StringUtils = SolleNix.Utils.Common.StringUtils;

namespace Sollenix.Service.Statistic.StatisticsCollectors.Implementations
{
    public abstract class StatisticsCollectorServiceBase<TRequestFilteredMessage> : IStatisticsCollectorService
    {
        private readonly ICollectedStatisticsRuntimeBuffer collectedStatisticsRuntimeBuffer;
        private readonly ICompaniesService companiesService;
        private readonly IComplementDomainService complementDomainService;
        private readonly object statisticsCollectionStartDateMutex;
        private readonly IStatisticsPreferencesService statisticsPreferencesService;
        private readonly IStatisticsSettingsService statisticsSettingsService;
        private readonly IProtoStatisticsSettingsService statisticsSettingsProtoService;
        /// <summary>
        /// Guards every get-or-create of companies and domains, so the read, the next-id
        /// calculation and the save run as one step. Two threads in this instance therefore cannot
        /// hand out the same id.
        /// </summary>
        private readonly object statisticsStoreMutex;
        private DateTime statisticsCollectionStartDate;


        protected StatisticsCollectorServiceBase(
            ICompaniesService companiesService,
            IComplementDomainService complementDomainService,
            IStatisticsPreferencesService statisticsPreferencesService,
            IStatisticsSettingsService statisticsSettingsService,
            ICollectedStatisticsRuntimeBuffer collectedStatisticsRuntimeBuffer)
        {
            this.statisticsCollectionStartDateMutex = new object();
            this.statisticsStoreMutex = new object();
            this.companiesService = companiesService;
            this.complementDomainService = complementDomainService;
            this.statisticsPreferencesService = statisticsPreferencesService;
            this.statisticsSettingsService = statisticsSettingsService;
            this.collectedStatisticsRuntimeBuffer = collectedStatisticsRuntimeBuffer;

            // The proto settings service is resolved only when the developer config is an
            // InstanceDeveloperConfigUtils that enables the proto flow. Otherwise the field stays
            // null and CheckIfStatisticsEnabled falls back to the regular settings service.
            var useProtoFlow = (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.GetUseProtoSettingsFlow() ?? false;
            if (useProtoFlow)
            {
                this.statisticsSettingsProtoService = ServerServiceLocator.IoC.Resolve<IProtoStatisticsSettingsService>();
            }
        }

        /// <summary>
        /// Start date of statistics collection
        /// </summary>
        public DateTime StatisticsCollectionStartDate
        {
            set
            {
                // The field and the persisted value are written under the same lock the getter
                // uses, so the getter cannot read the field between assignment and save.
                lock (this.statisticsCollectionStartDateMutex)
                {
                    this.statisticsCollectionStartDate = value;

                    this.statisticsPreferencesService.SaveStatisticCollectionStartDate(value);
                }
            }

            get
            {
                lock (this.statisticsCollectionStartDateMutex)
                {
                    // While the field is still default, each read asks the preferences service
                    // again. A stored default keeps the field unset, and
                    // InitStatisticsCollectionStartDateIfNeed then assigns the current UTC time.
                    if (this.statisticsCollectionStartDate != default(DateTime))
                    {
                        return this.statisticsCollectionStartDate;
                    }

                    this.statisticsCollectionStartDate =
                        this.statisticsPreferencesService.GetStatisticCollectionStartDate();

                    return this.statisticsCollectionStartDate;
                }
            }
        }

        /// <summary>
        /// The registrable domain is computed here without an IP check. An IP host still ends with
        /// null unless the companies service maps it, because HandleCompanyNotFound rejects IPs.
        /// </summary>
        public CompanyEntity GetCompanyByHost(string domain)
        {
            var registrableDomain = this.complementDomainService.GetRegistrableDomain(domain);

            return this.GetCompanyByHostInternal(domain, registrableDomain);
        }

        protected abstract DataUsage CalculateDataUsage(TRequestFilteredMessage requestFilteredMessage);

        protected abstract Traffic CalculateTraffic(TRequestFilteredMessage requestFilteredMessage);

        protected abstract string GetDomain(TRequestFilteredMessage requestFilteredMessage);

        protected abstract bool IsPossibleToExtractStatisticsData(TRequestFilteredMessage requestFilteredMessage);

        /// <summary>
        /// Resolution order is the companies service owner id first, then the registrable domain
        /// used as the company name. For example, if no owner is known for a.example.com and
        /// GetRegistrableDomain returned example.com, a company named example.com is found or
        /// created.
        /// </summary>
        private CompanyEntity GetCompanyByHostInternal(string domain, string registrableDomain)
        {
            var company =
                this.companiesService.GetDomainOwner(domain)
                    ?.Id;

            if (string.IsNullOrEmpty(company))
            {
                company = this.HandleCompanyNotFound(domain, registrableDomain);
            }

            if (string.IsNullOrEmpty(company))
            {
                Logger.Verbose(CoreStrings.A(0x1d, 0x172, 0x3c, 0xa62, 0x270, 0x5e3, 0x76e, 0x3c0, 0x55, 0x295, 0x277, 0x53e), domain);

                return null;
            }

            // Existing companies are found by this name. A new one gets the next id and a fresh
            // hyphen-free GUID as its Uid before being saved.
            lock (this.statisticsStoreMutex)
            {
                var companyFromDb = this.statisticsPreferencesService.GetCompany(company);
                if (companyFromDb != null)
                {
                    return companyFromDb;
                }

                var newId = GetCompaniesNextId();
                var newCompanyEntity = new CompanyEntity
                {
                    Name = company,
                    Id = newId,
                    Uid = GuidUtils.GetGuidWithoutHyphens()
                };

                this.statisticsPreferencesService.SaveCompany(newCompanyEntity);

                return newCompanyEntity;
            }
        }

        public DomainEntity GetDomainFromHost(string host)
        {
            // IP hosts are rejected before the registrable domain is computed, so they never
            // produce a domain row through this method.
            var hostIsIPAddress = HostIsIpAddress(host);
            if (hostIsIPAddress)
            {
                Logger.Trace(CoreStrings.A(0xd0, 0x4c, 0xd0, 0xa25, 0x1b1, 0x558, 0x711, 0x388, 0x8d, 0x2ab, 0x364, 0x586), host);

                return null;
            }

            var domain = this.complementDomainService.GetRegistrableDomain(host);

            return this.GetDomainInternal(domain);
        }

        private DomainEntity GetDomainInternal(string domain)
        {
            // Null or empty input, such as the null registrable domain passed for IP hosts, is
            // logged and yields null.
            if (string.IsNullOrEmpty(domain))
            {
                Logger.Warn(CoreStrings.A(0xf7, 0x114, 0xb7, 0x9b1, 0x1fe, 0x49f, 0x62d, 0x2fe, 0x136, 0x239, 0x2a9, 0x4b7));

                return null;
            }

            lock (this.statisticsStoreMutex)
            {
                var domainFromDb =
                    this.statisticsPreferencesService.GetDomain(domain);

                if (domainFromDb != null)
                {
                    return domainFromDb;
                }

                var newId = GetDomainsNextId();
                var newDomainEntity = new DomainEntity
                {
                    Id = newId,
                    DomainName = domain
                };

                this.statisticsPreferencesService.SaveDomain(newDomainEntity);

                return newDomainEntity;
            }
        }

        /// <summary>
        /// Subdomains are stored through the same GetDomain/SaveDomain calls and id sequence as
        /// base domains, keyed by the full host after the optional prefix strip. When the stripped
        /// host equals its registrable domain, the existing base domain entity is returned.
        /// </summary>
        protected DomainEntity GetSubdomainFromHost(string host)
        {
            if (StringUtils.StartsWith(host, CoreStrings.A(0x261, 0x5ad, 0x22b, 0x63c, 0x283, 0x42e, 0x432, 0x333, 0x1a5, 0x3a4, 0x2ac, 0x5ee)))
            {
                host = StringUtils.SubstringAfter(host, CoreStrings.A(0x2e3, 0x70, 0x301, 0x1f6, 0x338, 0xa3, 0x32f, 0xdf, 0x27c, 0x118, 0x2ac, 0x5ee));
            }

            lock (this.statisticsStoreMutex)
            {
                var domainFromDb =
                    this.statisticsPreferencesService.GetDomain(host);

                if (domainFromDb != null)
                {
                    return domainFromDb;
                }

                var newId = GetDomainsNextId();
                var newDomainEntity = new DomainEntity
                {
                    Id = newId,
                    DomainName = host
                };

                this.statisticsPreferencesService.SaveDomain(newDomainEntity);

                return newDomainEntity;
            }
        }

        private bool CheckIfStatisticsEnabled()
        {
            // The proto settings service wins whenever it was resolved in the constructor.
            if(this.statisticsSettingsProtoService != null)
            {
                return this.statisticsSettingsProtoService.GetStatisticsSettings().StatisticsEnabled;
            }

            return this.statisticsSettingsService.GetStatisticsSettings().StatisticsEnabled;
        }

        protected void AddStatisticsOrEnqueueData(TRequestFilteredMessage message, string appUid)
        {
            // The enabled check runs before the start date is initialised, so collecting while
            // statistics are disabled never sets a collection start date.
            if (this.CheckIfStatisticsEnabled() == false)
            {
                return;
            }

            this.InitStatisticsCollectionStartDateIfNeed();

            this.AddStatisticsOrEnqueueDataInternal(message, appUid);
        }

        private void InitStatisticsCollectionStartDateIfNeed()
        {
            if (this.StatisticsCollectionStartDate != default(DateTime))
            {
                return;
            }

            Logger.Trace(CoreStrings.A(0x348, 0x206, 0x453, 0x59c, 0x269, 0x5e4, 0x76f, 0x4b5, 0x31, 0x26c, 0x288, 0x53b));

            // The property setter also persists this value through the preferences service.
            this.StatisticsCollectionStartDate = DateTimeUtils.UtcNow;
        }

        private void AddStatisticsOrEnqueueDataInternal(TRequestFilteredMessage message, string appUid)
        {
            // The domain is read before the extractability check so that it can appear in the skip
            // log.
            var domain = this.GetDomain(message);

            if (this.IsPossibleToExtractStatisticsData(message) == false)
            {
                Logger.Trace(CoreStrings.A(0xf2, 0x271, 0xf, 0x743, 0x1b9, 0x5de, 0x76f, 0x4b6, 0x125, 0x254, 0xc4, 0x4e6), domain);

                return;
            }

            // An IP host gets a null registrable domain, so GetDomainInternal returns null below
            // and the message is dropped. IP hosts therefore never reach the buffer.
            var registrableDomain = HostIsIpAddress(domain) ? null : this.complementDomainService.GetRegistrableDomain(domain);
            // The company lookup may save a new company before the base-domain check below ends
            // the method.
            var mappedCompany = this.GetCompanyByHostInternal(domain, registrableDomain);
            if (mappedCompany == null)
            {
                Logger.Verbose(CoreStrings.A(0x2cd, 0x102, 0x2dc, 0x6a3, 0x1f0, 0x5e9, 0x775, 0x276, 0x58, 0x212, 0x368, 0x4c9), domain);

                return;
            }

            var baseDomainEntity = this.GetDomainInternal(registrableDomain);
            if (baseDomainEntity == null)
            {
                Logger.Warn(CoreStrings.A(0x3a6, 0x1d8, 0x3c5, 0x76c, 0x1c, 0x44a, 0x75a, 0x375, 0x5a, 0x2b4, 0x12, 0x53b), domain);

                return;
            }

            // Never null: GetSubdomainFromHost returns either a found entity or a newly saved one.
            var subdomainEntity = this.GetSubdomainFromHost(domain);
            // Records are bucketed by the hour value RoundHour gives for the current UTC time, not
            // by any time carried in the message.
            var roundHour = DateTimeUtils.RoundHour(DateTimeUtils.UtcNow);
            var traffic = this.CalculateTraffic(message);
            var dataUsage = this.CalculateDataUsage(message);

            var statisticEntity = new StatisticEntity
            {
                StatisticDateTime = roundHour,

                TotalRequests = traffic.TotalRequests,
                AdsRequests = traffic.AdsRequests,
                TrackersRequests = traffic.TrackersRequests,

                DownloadedBytes = dataUsage.DownloadedBytes,
                UploadedBytes = dataUsage.UploadedBytes,
                SavedBytes = dataUsage.SavedBytes,

                CompanyId = mappedCompany.Id,
                DomainId = baseDomainEntity.Id,
                SubdomainId = subdomainEntity.Id,
                AppUid = appUid
            };

            // The entity goes to the runtime buffer, not straight to storage.
            this.collectedStatisticsRuntimeBuffer.AddStatistics(statisticEntity);
        }

        private string HandleCompanyNotFound(string domain, string registrableDomain)
        {
            // An IP has no registrable domain to fall back on.
            if (HostIsIpAddress(domain))
            {
                Logger.Trace(CoreStrings.A(0x334, 0x157, 0x325, 0x64a, 0x2f0, 0x413, 0x57c, 0x2cf, 0x19b, 0x36c, 0x320, 0x50f), domain);

                return null;
            }

            if (string.IsNullOrEmpty(registrableDomain))
            {
                Logger.Warn(CoreStrings.A(0x3d0, 0x48, 0x356, 0x89f, 0x225, 0x3cf, 0x81, 0x46, 0x2dc, 0x24b, 0x3ac, 0x586), domain);

                return null;
            }

            // The registrable domain itself becomes the company name.
            return registrableDomain;
        }

        /// <summary>
        /// Returns 0 for an empty table, otherwise the largest id plus one: ids 0, 3 and 7 give 8.
        /// Gaps between ids are never reused.
        /// </summary>
        private uint GetCompaniesNextId()
        {
            var companies = this.statisticsPreferencesService.GetCompanies();

            uint newId = 0;

            if (companies.Count == 0)
            {
                return newId;
            }

            newId = companies.Max(c => c.Id);

            newId++;

            return newId;
        }

        private static bool HostIsIpAddress(string host)
        {
            // The host is cut with SubstringBefore at a separator constant before
            // IPAddress.TryParse, so text after that separator does not stop an address from being
            // recognised.
            host = StringUtils.SubstringBefore(host, CoreStrings.A(0x3e5, 0x1cd, 0x3e9, 0x4ec, 0x33c, 0x485, 0x6d7, 0x266, 0xda, 0x361, 0x21e, 0x422));

            return IPAddress.TryParse(host, out _);
        }

        /// <summary>
        /// Shared by base domains and subdomains, using the same maximum-plus-one rule as
        /// GetCompaniesNextId.
        /// </summary>
        private uint GetDomainsNextId()
        {
            var domains = this.statisticsPreferencesService.GetDomains();

            uint newId = 0;

            if (domains.Count == 0)
            {
                return newId;
            }

            newId = domains.Max(c => c.Id);

            newId++;

            return newId;
        }
    }
}

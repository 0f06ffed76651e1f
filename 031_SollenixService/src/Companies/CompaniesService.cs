/*
 * Maps domains to the companies that own them, for lookups by domain or by company id. The
 * constructor loads companies and trackers through the preferences service into a sorted list
 * ordered longest key first, then marks the service initialized. Each company URL contributes one
 * domain, and the first company seen for a domain keeps it. Tracker domains are written afterwards
 * and overwrite entries with the tracker's company. Reads and reloads all take the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Base.Utils;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Companies
{
    /// <inheritdoc cref="ICompaniesService" />
    /// <summary>
    /// Companies settings service
    /// </summary>
    public class CompaniesService : ICompaniesService
    {
        private readonly IPreferencesService preferencesService;
        private bool isInitialized;
        private readonly object syncObj = new object();
        /// <summary>
        /// DomainComparer orders the keys, so iteration visits longer domains before shorter ones;
        /// the suffix search in GetDomainOwner depends on this order.
        /// </summary>
        private readonly SortedList<string, Company> domainCompanyMap = new SortedList<string, Company>(new DomainComparer());

        /// <summary>
        /// Constructor
        /// </summary>
        public CompaniesService(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
            UpdateCompaniesFromDatabase();
            IsInitialized = true;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets domain owner
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <returns>Domain owner or null</returns>
        public Company GetDomainOwner(string domain)
        {
            lock (syncObj)
            {
                // An exact key match is tried first, before the linear suffix scan.
                if (DomainCompanyMap.TryGetValue(domain, out var exactMatchCompany))
                {
                    return exactMatchCompany;
                }
                Resources.CYVINIX_TRACE_COMPANIES_SERVICE_TRY_GET_COMPANY_BY_SUBDOMAIN.Trace(domain);
                // Falls back to a linear scan for the first key the domain ends with, ignoring
                // case. Because keys run longest first, the most specific suffix wins: for
                // "a.ads.example.com", the key "ads.example.com" is reached before "example.com".
                var result = DomainCompanyMap.FirstOrDefault(y => domain.EndsWithIgnoreCase(y.Key));
                // When nothing matches, FirstOrDefault yields a default pair whose key is null,
                // which this check detects.
                if (!string.IsNullOrEmpty(result.Key))
                {
                    return result.Value;
                }
                Resources.CYVINIX_TRACE_COMPANIES_SERVICE_DOMAIN_COMPANY_OWNER_NOT_FOUND.Trace(domain);
                return null;
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets company by its id from the database
        /// </summary>
        public Company GetCompanyByCompanyId(string companyId)
        {
            lock (syncObj)
            {
                // Scans every mapped value, or returns null when none has this id. A company
                // mapped under several domains appears once per domain, and the first in key order
                // is returned.
                var result = DomainCompanyMap.Values.FirstOrDefault(x => x.Id == companyId);
                return result;
            }
        }

        /// <summary>
        /// Updates the database with companies and trackers taken from it
        /// </summary>
        public void UpdateCompaniesFromDatabase()
        {
            lock (syncObj)
            {
                // The map is not cleared, so a reload only adds entries and lets tracker domains
                // overwrite existing ones. Domains that no longer come from the database stay
                // mapped.
                var companies = preferencesService.GetCompanies();
                var trackers = preferencesService.GetTrackers();
                // Companies are added before trackers, so a tracker's company replaces a company
                // entry for the same domain.
                AddDomainsFromCompaniesToDomainCompanyMap(companies);
                AddDomainsFromTrackersToDomainCompanyMap(trackers, companies);
            }
        }

        /// <summary>
        /// Adds Companies domains to collection for quick search
        /// </summary>
        private void AddDomainsFromCompaniesToDomainCompanyMap(List<Company> companies)
        {
            foreach (var company in companies)
            {
                var url = company.Url;

                if (string.IsNullOrEmpty(url))
                {
                    Resources.CYVINIX_TRACE_COMPANIES_SERVICE_COMPANY_URL_IS_NULL_OR_EMPTY.Trace(company.Id);
                    continue;
                }

                try
                {
                    // Exceptions from parsing the URL or from the map are logged for this company,
                    // and the loop moves on to the next one.
                    var domain = UrlUtils.GetDomainName(url);
                    if (domain == null)
                    {
                        Resources.WARN_COMPANIES_SERVICE_DOMAIN_IS_NULL.Warn(url);
                    }
                    // An existing key keeps its first company. Later ones, including the same
                    // company seen again on a reload, only log a warning.
                    if (domainCompanyMap.TryGetValue(domain, out var previousCompany))
                    {
                        Resources.WARN_COMPANIES_SERVICE_RECEIVED_COMPANY_WITH_THE_SAME_DOMAIN.Warn(domain, previousCompany.Id, company.Id);
                        continue;
                    }
                    domainCompanyMap[domain] = company;
                }
                catch (Exception ex)
                {
                    ex.QuietWarn(Resources.ERR_COMPANIES_SERVICE_UPDATES_COMPANIES_FROM_DB, url, company.Id);
                }
            }
        }

        /// <summary>
        /// Adds tracker's domains to Companies domains collection
        /// </summary>
        private void AddDomainsFromTrackersToDomainCompanyMap(List<Tracker> trackers, List<Company> companies)
        {
            foreach (var tracker in trackers)
            {
                if (string.IsNullOrEmpty(tracker.CompanyId))
                {
                    Resources.CYVINIX_TRACE_COMPANIES_SERVICE_TRACKER_HAS_NO_COMPANY_ID.Trace(tracker.Id);
                    continue;
                }

                // The company is looked up in the freshly loaded list, not the map, so a tracker
                // still resolves when its company has no usable URL.
                var company = companies.FirstOrDefault(x => x.Id == tracker.CompanyId);
                if (company == null)
                {
                    Resources.WARN_COMPANIES_SERVICE_COMPANY_ID_NOT_FOUND_FOR_TRACKER.Warn(tracker.Id);
                    continue;
                }

                foreach (var domain in tracker.Domains)
                {
                    // Indexer assignment overwrites an existing entry without a warning, unlike
                    // the company pass.
                    domainCompanyMap[domain] = company;
                }
            }
        }

        /// <summary>
        /// Set to true by the constructor once the first load has finished.
        /// </summary>
        public bool IsInitialized
        {
            get => isInitialized;
            set => isInitialized = value;
        }

        /// <summary>
        /// Returns the internal list itself rather than a copy.
        /// </summary>
        public SortedList<string, Company> DomainCompanyMap => domainCompanyMap;
    }
}

/*
 * Builds statistics views from stored traffic records for all traffic, one application, a
 * multi-application, a company, a domain or a subdomain, each over a window chosen by Period.
 * Every query turns the period into a UTC start date through GetDate and loads the matching
 * StatisticEntity records from the preferences service. It then folds them into totals and into
 * per-application, per-multi-application, per-company or per-domain breakdowns. Each breakdown
 * groups on an id and inner-joins with the known applications, companies or domains. Two
 * maintenance operations, aggregating old records and reassigning company and domain ids, share
 * one static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.DataAggregators;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Service.Applications;
using Sollenix.Service.Companies;
using Sollenix.Service.Mappers;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Statistic.Aggregators;
using Sollenix.Service.Statistic.Entities;
using Sollenix.Service.Statistic.StatisticsCollectors;
using Sollenix.Service.Utils;
using Strings = Sollenix.Service.Resources.Strings;
using Company = Sollenix.Service.Models.Model.Statistics.Company;

namespace Sollenix.Service.Statistic.Implementations
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
	public class StatisticsService : IStatisticsService
	{
		/// <summary>
		/// Window length for each period, counted back from the current UTC time. Period.All has
		/// no entry and is handled separately in GetDate.
		/// </summary>
		private static readonly Dictionary<Period, TimeSpan> PeriodTimespans = new Dictionary<Period, TimeSpan>
		{
			{Period.Day, TimeSpan.FromDays(1)},
			{Period.Week, TimeSpan.FromDays(7)},
			{Period.TwoWeeks, TimeSpan.FromDays(14)}
		};

		/// <summary>
		/// Static, so it is shared by every instance in the process. It serializes
		/// AggregateOldStatistics and UpdateCompaniesAndDomainsForExistingStatistics; the query
		/// methods do not take it and can run while either is in progress.
		/// </summary>
		private static readonly object Locker = new object();

		private readonly IStatisticsPreferencesService _statisticsPreferencesService;
		private readonly IApplicationsManagementService _applicationsManagementService;
		private readonly IAdblockStatisticsCollectorService _statisticsCollectorService;
		private readonly ICompaniesService _companiesService;
		private readonly ICompanyLocalizationService _companyLocalizationService;
		private readonly IMultiApplicationService _multiApplicationService;
		private readonly List<IDataAggregator> _dataAggregators;

		public StatisticsService(IStatisticsPreferencesService statisticsPreferencesService,
			IApplicationsManagementService applicationsManagementService,
			ICompaniesService companiesService,
			ICompanyLocalizationService companyLocalizationService,
			IAdblockStatisticsCollectorService statisticsCollectorService,
			IMultiApplicationService multiApplicationService)
		{
			_statisticsPreferencesService = statisticsPreferencesService;
			_applicationsManagementService = applicationsManagementService;
			_companiesService = companiesService;
			_companyLocalizationService = companyLocalizationService;
			_statisticsCollectorService = statisticsCollectorService;
			_multiApplicationService = multiApplicationService;
			// Aggregators run in list order, so weekly aggregation always finishes before monthly
			// aggregation starts within one AggregateOldStatistics call.
			_dataAggregators = new List<IDataAggregator>
			{
				new WeeklyAggregator(_statisticsPreferencesService),
				new MonthlyAggregator(_statisticsPreferencesService)
			};
		}

		public Models.Model.Statistics.Statistics GetCommonStatistic(Period period)
		{
			var dateTime = GetDate(period);

			var statistics = _statisticsPreferencesService.GetStatisticsUpToDate(dateTime);

			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var applicationsStatistics = CreateApplicationsStatistics(statistics);
			// The per-application list is used here only as input for grouping into
			// multi-applications; it is not placed in the result.
			var multiApplicationsStatistics = CreateMultiApplicationsStatistics(applicationsStatistics);
			var companiesStatistics = CreateCompaniesStatistics(statistics);
			
			// DNS traffic comes from a separate store loaded with the same start date, not from
			// the records used for the other totals.
			var dnsStatistics = _statisticsPreferencesService.GetDnsStatisticUpToDate(dateTime);
			var dnsTraffic = StatisticsHelper.CalculateTraffic(dnsStatistics);

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				CompaniesStatistics = companiesStatistics,
				MultiApplicationsStatistics = multiApplicationsStatistics,
				Traffic = traffic,
				DnsTraffic = dnsTraffic
			};

			return statisticsForUser;
		}

		public Models.Model.Statistics.Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period)
		{
			var dateTime = GetDate(period);
			// Where and Select are deferred, so each application's multi-application is resolved
			// while the foreach below enumerates.
			var appsUids = _applicationsManagementService.Applications
				.Where(a => _multiApplicationService.GetAppropriateMultiApp(a).Uid == multiApplicationUid)
				.Select(a => a.Uid);

			// Records from each matching application are concatenated; if no application matches,
			// every total is computed over an empty list.
			var statistics = new List<StatisticEntity>();

			foreach (var appUid in appsUids)
			{
				var appStatistics = _statisticsPreferencesService.GetStatisticsForApplication(appUid, dateTime);
				statistics.AddRange(appStatistics);
			}

			var applicationsStatistics = CreateApplicationsStatistics(statistics);
			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var companiesStatistics = CreateCompaniesStatistics(statistics);

			var multiApplicationData = _multiApplicationService.GetMultiApp(multiApplicationUid);
			// A missing multi-application is only logged; the result is still returned, with
			// MultiApplicationData left null.
			if (multiApplicationData == null)
			{
				Logger.Warn(Strings.Get("MultiApplicationNotFource_Warning_Log_Message"), multiApplicationUid);
			}

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				CompaniesStatistics = companiesStatistics,
				Traffic = traffic,
				MultiApplicationData = multiApplicationData,
				ApplicationsStatistics = applicationsStatistics
			};

			return statisticsForUser;
		}

		public Models.Model.Statistics.Statistics GetStatisticForApplication(string applicationUid, Period period)
		{
			var dateTime = GetDate(period);
			var statistics = _statisticsPreferencesService.GetStatisticsForApplication(applicationUid, dateTime);

			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var companiesStatistics = CreateCompaniesStatistics(statistics);
			// ApplicationData is null when the uid is not in the applications list, while
			// MultiApplicationData is always an empty object here.
			var applicationInfo = GetApplication(applicationUid);

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				CompaniesStatistics = companiesStatistics,
				Traffic = traffic,
				ApplicationData = applicationInfo,
				MultiApplicationData = new MultiApplication()
			};

			return statisticsForUser;
		}

		private Application GetApplication(string uid)
		{
			// List.Find returns the first match, or null when no application has this uid.
			return _applicationsManagementService.Applications.Find(a => a.Uid == uid);
		}

		/// <summary>
		/// CompaniesStatistics is left unset in this view; the company's breakdown is by domain and
		/// by multi-application instead.
		/// </summary>
		public Models.Model.Statistics.Statistics GetStatisticForCompany(string companyUid, Period period)
		{
			var dateTime = GetDate(period);
			var statistics = _statisticsPreferencesService.GetStatisticsForCompany(companyUid, dateTime);

			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var applicationsStatistics = CreateApplicationsStatistics(statistics);
			var multiApplicationsStatistics = CreateMultiApplicationsStatistics(applicationsStatistics);
			
			var domainsStatistics = CreateDomainsStatistics(statistics);
			var companyData = GetCompany(companyUid);

			// FilterStatistic keeps only the records tagged with the DNS application uid, so
			// DnsTraffic is the DNS share of this company's traffic.
			var nonAppStatistic = FilterStatistic(statistics);
			var statisticTraffic = StatisticsHelper.CalculateTraffic(nonAppStatistic);

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				Traffic = traffic,
				DomainsStatistics = domainsStatistics,
				CompanyData = companyData,
				MultiApplicationsStatistics = multiApplicationsStatistics,
				DnsTraffic = statisticTraffic
			};

			return statisticsForUser;
		}

		private static List<StatisticEntity> FilterStatistic(List<StatisticEntity> statistics)
		{
			// Used by the company, domain and subdomain views to separate DNS traffic from the
			// full traffic total.
			return statistics.Where(a => a.AppUid == StatisticsHelper.DNS_STATISTICS_APP_UID).ToList();
		}

		private Company GetCompany(string companyId)
		{
			// Matches on the company's Uid string, unlike CreateCompaniesStatistics, which joins
			// on the numeric Id.
			var companyEntity = _statisticsPreferencesService.GetCompanies().Find(c => c.Uid == companyId);

			return ToCompany(companyEntity);
		}

		public Models.Model.Statistics.Statistics GetStatisticForDomain(string domainName, Period period)
		{
			var dateTime = GetDate(period);
			var statistics = _statisticsPreferencesService.GetStatisticsForDomain(domainName, dateTime);

			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var applicationsStatistics = CreateApplicationsStatistics(statistics);
			var multiApplicationsStatistics = CreateMultiApplicationsStatistics(applicationsStatistics);

			// Groups by SubdomainId, so the breakdown lists the subdomains seen under this domain.
			var subdomainsStatistics = CreateSubdomainsStatistics(statistics);
			
			var nonAppStatistic = FilterStatistic(statistics);
			var statisticTraffic = StatisticsHelper.CalculateTraffic(nonAppStatistic);

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				Traffic = traffic,
				SubDomainsStatistics = subdomainsStatistics,
				Domain = domainName,
				CompanyData = new Company(),
				MultiApplicationsStatistics = multiApplicationsStatistics,
				DnsTraffic = statisticTraffic
			};

			return statisticsForUser;
		}

		public Models.Model.Statistics.Statistics GetStatisticForSubDomain(string subdomainName, Period period)
		{
			var dateTime = GetDate(period);
			// Only totals, multi-application grouping and DNS traffic are produced; there is no
			// further domain-level breakdown below a subdomain.
			var statistics = _statisticsPreferencesService.GetStatisticsForSubDomain(subdomainName, dateTime);

			var dataUsage = StatisticsHelper.CalculateDataUsage(statistics);
			var traffic = StatisticsHelper.CalculateTraffic(statistics);
			var applicationsStatistics = CreateApplicationsStatistics(statistics);
			var multiApplicationsStatistics = CreateMultiApplicationsStatistics(applicationsStatistics);
			
			var nonAppStatistic = FilterStatistic(statistics);
			var statisticTraffic = StatisticsHelper.CalculateTraffic(nonAppStatistic);

			var statisticsForUser = new Models.Model.Statistics.Statistics
			{
				DataUsage = dataUsage,
				Traffic = traffic,
				Subdomain = subdomainName,
				CompanyData = new Company(),
				MultiApplicationsStatistics = multiApplicationsStatistics,
				DnsTraffic = statisticTraffic
			};

			return statisticsForUser;
		}

		public void ClearStatistics()
		{
			_statisticsPreferencesService.ClearStatistics();
			// After the stored records are wiped, the collection start date is reset to
			// default(DateTime), which is DateTime.MinValue.
			_statisticsCollectorService.StatisticsCollectionStartDate = default(DateTime);
		}

		public void AggregateOldStatistics()
		{
			lock (Locker)
			{
				Logger.InfoBeforeCall();
				// The flag stays true for the whole run; the finally block clears it even if an
				// aggregator throws, and the exception still propagates to the caller.
				_statisticsPreferencesService.IsAggregationInProgress = true;

				try
				{
					foreach (var statisticsAggregator in _dataAggregators)
					{
						statisticsAggregator.Aggregate();
					}
				}
				finally
				{
					_statisticsPreferencesService.IsAggregationInProgress = false;
					Logger.InfoAfterCall();
				}
			}
		}

		public Models.Model.Statistics.Statistics GetDnsStatistics(Period period)
		{
			// The DNS view is the single-application view for the DNS uid. ApplicationData is
			// therefore null unless that uid also appears in the applications list.
			return GetStatisticForApplication(StatisticsHelper.DNS_STATISTICS_APP_UID, period);
		}

		public void UpdateCompaniesAndDomainsForExistingStatistics()
		{
			lock (Locker)
			{
				Logger.InfoBeforeCall();

				// The domain list is loaded once and reused for every record, so domains added
				// while the loop runs are not seen.
				var domains = _statisticsPreferencesService.GetDomains();
				// Period.All maps to the Unix epoch, so every stored record is loaded and
				// checked.
				var time = GetDate(Period.All);
				var statistics = _statisticsPreferencesService.GetStatisticsUpToDate(time);

				foreach (var statistic in statistics)
				{
					// Each record is resolved again from its subdomain's host name, and only
					// records whose ids change are written back.
					UpdateCompanyAndDomain(domains, statistic);
				}

				Logger.InfoAfterCall();
			}
		}

		private void UpdateCompanyAndDomain(List<DomainEntity> domains, StatisticEntity statisticEntity)
		{
			DomainEntity domainEntity;
			CompanyEntity company;
			DomainEntity domain;

			// On failure, GetCompanyAndDomain has already logged the specific cause; this second
			// warning names the subdomain id, and the record is left unchanged.
			if (!GetCompanyAndDomain(domains, statisticEntity, out domainEntity, out company, out domain))
			{
				Logger.Warn(Strings.Get("SubdomainEntryNotFound_Warning_Log_Message"), statisticEntity.SubdomainId);
				return;
			}

			// Skipping records that already carry the resolved ids avoids a write per record when
			// nothing changed.
			if (statisticEntity.CompanyId == company.Id && statisticEntity.DomainId == domain.Id)
			{
				Logger.Trace(Strings.Get("CompanyAndDomainAreSet_Trace_Log_Message"), statisticEntity.CompanyId,
					company.Id, statisticEntity.DomainId, domain.Id, domainEntity.DomainName);
				return;
			}

			// The in-memory entity is modified before it is persisted, so the loaded list reflects
			// the new ids even if the update call fails.
			statisticEntity.CompanyId = company.Id;
			statisticEntity.DomainId = domain.Id;

			_statisticsPreferencesService.UpdateCompaniesAndDomainsForExistingStatistics(statisticEntity);
		}

		/// <summary>
		/// Resolution runs in three steps: subdomain id to domain entity, host name to company, and
		/// host name to domain. The first failure logs a warning and returns false. The out values
		/// are set to null first so that every return path assigns them.
		/// </summary>
		private bool GetCompanyAndDomain(List<DomainEntity> domains, StatisticEntity statisticEntity, out DomainEntity domainEntity, out CompanyEntity company, out DomainEntity domain)
		{
			company = null;
			domain = null;

			// Subdomain ids are looked up in the same list as domains, so subdomains and domains
			// are both stored as DomainEntity rows.
			domainEntity = domains.FirstOrDefault(d => d.Id == statisticEntity.SubdomainId);
			if (domainEntity == null)
			{
				Logger.Warn(Strings.Get("SubdomainNotFound_Warning_Log_Message"), statisticEntity.SubdomainId);
				return false;
			}

			company = _statisticsCollectorService.GetCompanyByHost(domainEntity.DomainName);
			if (company == null)
			{
				Logger.Warn(Strings.Get("CompanyNotFor_Warning_Log_Message"), domainEntity.DomainName);
				return false;
			}

			domain = _statisticsCollectorService.GetDomainFromHost(domainEntity.DomainName);
			if (domain == null)
			{
				Logger.Warn(Strings.Get("DomainNotFor_Warning_Log_Message"), domainEntity.DomainName);
				return false;
			}

			return true;
		}

		private static DateTime GetDate(Period period)
		{
			// Period.All returns the Unix epoch, so queries for All load every record stored since
			// then.
			if (period == Period.All)
				return DateTimeUtils.UnixEpoch;

			// Any period other than All must have an entry in PeriodTimespans. Otherwise the
			// indexer throws KeyNotFoundException.
			var timeSpan = PeriodTimespans[period];
			var now = DateTimeUtils.UtcNow;
			// Example: Week with UtcNow at 12:00 on the 10th of a month gives 12:00 on the 3rd of
			// that month, and records from that point on are loaded.
			var dateTime = now.Subtract(timeSpan);

			return dateTime;
		}

		private List<ApplicationStatistic> CreateApplicationsStatistics(List<StatisticEntity> statistics)
		{
			var applications = _applicationsManagementService.Applications;
			// Inner join: records whose AppUid has no entry in the applications list drop out.
			// Example: records with AppUid A, A and B, with only A known, give one
			// ApplicationStatistic for A whose traffic sums two records.
			var applicationsStatistics = statistics.GroupBy(a => a.AppUid)
				.Join(applications, g => g.Key, a => a.Uid, CreateApplicationStatistic)
				.ToList();

			return applicationsStatistics;
		}

		private static ApplicationStatistic CreateApplicationStatistic(IGrouping<string, StatisticEntity> statistics, Application application)
		{
			var applicationTraffic = StatisticsHelper.CalculateTraffic(statistics);
			return new ApplicationStatistic
			{
				Traffic = applicationTraffic,
				Application = application
			};
		}

		private List<MultiApplicationStatistic> CreateMultiApplicationsStatistics(List<ApplicationStatistic> statistics)
		{
			// GroupBy uses the default equality of MultiApplication. Applications fall into one
			// group only when GetAppropriateMultiApp returns equal instances for them.
			var multiApplicationsStatistics = statistics
				.GroupBy(GetMultiApp)
				.Select(CreateMultiApplicationStatistic)
				.ToList();

			return multiApplicationsStatistics;
		}

		private MultiApplication GetMultiApp(ApplicationStatistic s)
		{
			return _multiApplicationService.GetAppropriateMultiApp(s.Application);
		}

		private MultiApplicationStatistic CreateMultiApplicationStatistic(IGrouping<MultiApplication, ApplicationStatistic> arg)
		{
			var trafficCollection = arg.Select(s => s.Traffic);
			// Traffic is summed from the already-aggregated per-application totals, not from the
			// raw records.
			var multiApplicationTraffic = StatisticsHelper.CalculateTraffic(trafficCollection);
			var result = new MultiApplicationStatistic
			{
				Traffic = multiApplicationTraffic,
				MultiApplication = arg.Key,
				ApplicationsCount = arg.Count()
			};
			// Sets Removed on the grouping key itself, which is the object returned by the
			// multi-application service. It is true only when every application in the group is
			// removed, and any other holder of that instance sees the change.
			result.MultiApplication.Removed = arg.All(s => s.Application.Removed);
			return result;
		}

		private List<CompanyStatistics> CreateCompaniesStatistics(IEnumerable<StatisticEntity> statistics)
		{
			var companies = _statisticsPreferencesService.GetCompanies();
			// Joins the numeric CompanyId against each company's Id; records whose id matches no
			// stored company drop out.
			return statistics
				.GroupBy(a => a.CompanyId)
				.Join(companies, g => g.Key, c => c.Id, CreateCompanyStatistics)
				.ToList();
		}

		private CompanyStatistics CreateCompanyStatistics(IGrouping<uint, StatisticEntity> statistics, CompanyEntity company)
		{
			var companyTraffic = StatisticsHelper.CalculateTraffic(statistics);
			var companyForUser = ToCompany(company);

			return new CompanyStatistics
			{
				Traffic = companyTraffic,
				Company = companyForUser,
				DomainsCount = statistics.Count()
			};
		}

		private Company ToCompany(CompanyEntity company)
		{
			// Starts from the stored name and uid; SetCompanyFields may then overwrite the name
			// and add an icon and a description.
			var companyForUser = new Company
			{
				Name = company.Name,
				Uid = company.Uid
			};

			SetCompanyFields(companyForUser);

			return companyForUser;
		}

		private void SetCompanyFields(Company company)
		{
			// The stored name is passed as the company id for this lookup. When nothing is found,
			// the stored name stays, and Icon and Description keep their defaults.
			var companyFromDb = _companiesService.GetCompanyByCompanyId(company.Name);
			if (companyFromDb == null)
			{
				Logger.Trace(Strings.Get("CompanyNotFound_Trace_Log_Message"), company.Name);
				return;
			}

			company.Name = companyFromDb.Name;
			company.Icon = companyFromDb.Icon;
			company.Description = _companyLocalizationService.GetLocalizedDescription(companyFromDb);
		}

		private List<DomainStatistics> CreateDomainsStatistics(List<StatisticEntity> statistics)
		{
			var domains = _statisticsPreferencesService.GetDomains();
			// Groups by DomainId and joins against the domain list; records whose domain id is
			// unknown drop out.
			var domainStatistics = statistics
				.GroupBy(a => a.DomainId)
				.Join(domains, g => g.Key, d => d.Id, CreateDomainStatistics)
				.ToList();

			return domainStatistics;
		}

		private DomainStatistics CreateDomainStatistics(IGrouping<uint, StatisticEntity> statistics, DomainEntity domain)
		{
			var traffic = StatisticsHelper.CalculateTraffic(statistics);

			return new DomainStatistics
			{
				DomainName = domain.DomainName,
				Traffic = traffic
			};
		}

		private List<DomainStatistics> CreateSubdomainsStatistics(List<StatisticEntity> statistics)
		{
			// Reuses the same domain list and CreateDomainStatistics, so each entry's DomainName
			// holds the subdomain's name.
			var subdomains = _statisticsPreferencesService.GetDomains();
			var subdomainsStatistics = statistics
				.GroupBy(a => a.SubdomainId)
				.Join(subdomains, g => g.Key, s => s.Id, CreateDomainStatistics)
				.ToList();

			return subdomainsStatistics;
		}
	}
}

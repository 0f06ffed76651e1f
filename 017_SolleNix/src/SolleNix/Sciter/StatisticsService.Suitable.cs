/*
 * Answers the Sciter UI's statistics queries and reads and saves its statistics settings. Each
 * query converts the request's period from the Sciter form, asks the client statistics service for
 * raw Statistics, and maps the result to a response type through a mapper resolved in the
 * constructor. Settings go through one of two mapping services, chosen once at construction by a
 * developer-config flag. In the proto flow the model is translated between its Sciter and UI
 * forms; in the legacy flow the Sciter model is passed straight through. All dependencies come
 * from the service locator, so they must be registered before an instance is created.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using Period = Sollenix.Commons.Model.Statistics.Period;
using StatisticsSettings = SolleNix.Sciter.Types.StatisticsSettings;
using Sollenix.UI.Mappers;

namespace SolleNix.Sciter
{
	/// <summary>
    /// This class is the endpoint for sciter application with all statistic-related methods implementation.
    /// </summary>
    public class StatisticsService : IStatisticsService
    {
        #region fields

        /// <summary>
        /// Client service for getting statistics.
        /// </summary>
        private IClientStatisticService m_ClientStatisticService;

        /// <summary>
        /// Statistics data mapper.
        /// </summary>
        private IMapper<Statistics, GeneralStatisticsResponse> m_StatisticsToGeneralStatisticsResponseMapper;

        /// <summary>
        /// Statistics data mapper.
        /// </summary>
        private IMapper<Statistics, MultiApplicationStatisticsResponse> m_StatisticsToMultiApplicationStatisticsResponseMapper;

        /// <summary>
        /// Statistics data mapper.
        /// </summary>
        private IMapper<Statistics, CompanyStatisticsResponse> m_StatisticsToCompanyStatisticsResponseMapper;

        /// <summary>
        /// Mapping service.
        /// </summary>
        private IMappingService<StatisticsSettings> m_LegacyStatisticsSettingsMappingService;

        /// <summary>
        /// Mapping service.
        /// </summary>
        private IMappingService<Sollenix.UI.Models.StatisticsSettings> m_ProtoStatisticsSettingsMappingService;

        /// <summary>
        /// UI to Sciter mapper.
        /// </summary>
        private IUiToSciterMapper m_UiToSciterMapper;

        /// <summary>
        /// Sciter to Ui mapper.
        /// </summary>
        private ISciterToUiMapper m_SciterToUiMapper;

        /// <summary>
        /// DNS statistics mapper
        /// </summary>
        private IMapper<Statistics, DnsStatisticsResponse> m_statisticsToDnsStatisticsResponseMapper;

        /// <summary>
        /// Use proto settings flow
        /// </summary>
        private bool m_UseProtoSettingsFlow;
        #endregion

        /// <summary>
        /// Creates the service and resolves its dependencies.
        /// </summary>
        public StatisticsService()
        {
            ResolveServices();
        }

        /// <summary>
        /// Resolves all necessary services via IoC.
        /// </summary>
        private void ResolveServices()
        {
            m_ClientStatisticService                           = ClientServiceLocator.IoC.Resolve<IClientStatisticService>();
            m_StatisticsToGeneralStatisticsResponseMapper      = ClientServiceLocator.IoC.Resolve<IMapper<Statistics, GeneralStatisticsResponse>>                    ();
            m_StatisticsToMultiApplicationStatisticsResponseMapper = ClientServiceLocator.IoC.Resolve<IMapper<Statistics, MultiApplicationStatisticsResponse>>      ();
            m_StatisticsToCompanyStatisticsResponseMapper      = ClientServiceLocator.IoC.Resolve<IMapper<Statistics, CompanyStatisticsResponse>>                    ();
            // The `as` cast gives null when the configured object is not an
            // InstanceDeveloperConfigUtils, and the `?? false` below then selects the legacy flow.
            var developerInstanceConfig = DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils;

            // The flag is read only here, so a later change to the developer config does not
            // switch an existing instance to the other flow.
            m_UseProtoSettingsFlow = developerInstanceConfig?.GetUseProtoSettingsFlow() ?? false;

            // Only one settings mapping service is resolved and the other field stays null. That
            // is why every settings method must check m_UseProtoSettingsFlow before it touches
            // either field.
            if (m_UseProtoSettingsFlow)
            {
                m_ProtoStatisticsSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<Sollenix.UI.Models.StatisticsSettings>>();
                
                // These two mappers are needed only to translate between the UI model and the
                // Sciter model, so they too are resolved only in the proto flow.
                m_UiToSciterMapper = ClientServiceLocator.IoC.Resolve<IUiToSciterMapper>();
                m_SciterToUiMapper = ClientServiceLocator.IoC.Resolve<ISciterToUiMapper>();
            }
            else
            {
                m_LegacyStatisticsSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<StatisticsSettings>>();
            }
            
            m_statisticsToDnsStatisticsResponseMapper          = ClientServiceLocator.IoC.Resolve<IMapper<Statistics, DnsStatisticsResponse>>              ();
        }

        /// <summary>
        /// Returns general statistics.
        /// </summary>
        public GeneralStatisticsResponse GetGeneralStatistics(GeneralStatisticsRequest obj)
        {
            var period  = SciterConversionHelper.MapFromSciter(obj.Period);
            var statistics = m_ClientStatisticService.GetCommonStatistic(period);
            return m_StatisticsToGeneralStatisticsResponseMapper.Map(statistics);
        }

        /// <summary>
        /// Returns multi application statistics.
        /// </summary>
        public MultiApplicationStatisticsResponse GetMultiApplicationStatistics(MultiApplicationStatisticsRequest request)
        {
            var period = SciterConversionHelper.MapFromSciter(request.Period);
            // An application uid takes precedence. When the request carries both uids, only the
            // single application's statistics are returned.
            if (request.HasApplicationUid)
            {
                var applicationUid = request.ApplicationUid;
                var singleAppStatistics = m_ClientStatisticService.GetStatisticForApplication(applicationUid, period);
                return m_StatisticsToMultiApplicationStatisticsResponseMapper.Map(singleAppStatistics);
            }
            
            // This is reached only when no application uid is set, and MultiApplicationUid is used
            // without checking whether it is set.
            var multiApplicationUid = request.MultiApplicationUid;
            var multiAppStatistics = m_ClientStatisticService.GetStatisticForMultiApplication(multiApplicationUid, period);
            return m_StatisticsToMultiApplicationStatisticsResponseMapper.Map(multiAppStatistics);
        }

        /// <summary>
        /// Returns DNS statistics.
        /// </summary>
        public DnsStatisticsResponse GetDnsStatistics(DnsStatisticsRequest obj)
        {
            var period  = SciterConversionHelper.MapFromSciter(obj.Period);
            var statistics = m_ClientStatisticService.GetDnsStatistics(period);
            return m_statisticsToDnsStatisticsResponseMapper.Map(statistics);
        }

        /// <summary>
        /// Returns company statistics.
        /// </summary>
        public CompanyStatisticsResponse GetCompanyStatistics(CompanyStatisticsRequest request)
        {
            var period  = SciterConversionHelper.MapFromSciter(request.Period);
            // The company uid is read up front, but it is used only when neither a subdomain nor a
            // domain is present.
            var companyUid = request.CompanyUid;

            // The checks run from most specific to least specific. For example, a request with
            // both Subdomain and Domain set returns subdomain statistics only, and the domain is
            // ignored.
            if (request.HasSubdomain)
            {
                var subdomain = request.Subdomain;
                var subDomainStatistics = m_ClientStatisticService.GetStatisticForSubDomain(subdomain, period);
                return m_StatisticsToCompanyStatisticsResponseMapper.Map(subDomainStatistics);
            }


            if (request.HasDomain)
            {
                var domain = request.Domain;
                var domainStatistics = m_ClientStatisticService.GetStatisticForDomain(domain, period);
                return m_StatisticsToCompanyStatisticsResponseMapper.Map(domainStatistics);
            }

            // The mapped result of this company-level fallback has the same response type as the
            // subdomain and domain branches.
            var singleAppStatistics = m_ClientStatisticService.GetStatisticForCompany(companyUid, period);
            return m_StatisticsToCompanyStatisticsResponseMapper.Map(singleAppStatistics);
        }

        /// <summary>
        /// Clears statistics.
        /// </summary>
        public OperationResult ClearStatistics(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ClientStatisticService.ClearStatistics());
        }

        /// <summary>
        /// Returns statistics settings.
        /// </summary>
        public StatisticsSettings GetStatisticsSettings(EmptyValue obj)
        {
            // This branch must agree with the flow chosen in ResolveServices, because the mapping
            // service of the other flow was never resolved.
            if (m_UseProtoSettingsFlow)
            {
                var model = m_ProtoStatisticsSettingsMappingService.GetValue();

                // When the proto service holds no value, a new default StatisticsSettings is
                // returned, so the UI never receives null from this path.
                return model != null ? m_UiToSciterMapper.MapToSciter(model) : new StatisticsSettings();
            }
            else
            {
                // The legacy flow returns whatever the mapping service holds, with no null
                // substitution.
                return m_LegacyStatisticsSettingsMappingService.GetValue();
            }
        }

        /// <summary>
        /// Sets statistics settings.
        /// </summary>
        public OperationResult SetStatisticsSettings(StatisticsSettings obj)
        {
            return OperationHelper.Run(() =>
            {
                // The flow check and the model mapping sit inside the lambda, so the Sciter-to-UI
                // translation runs within the same OperationHelper.Run call as the save.
                if (m_UseProtoSettingsFlow)
                {
                    // The Sciter model is translated into the UI model before saving, mirroring
                    // the MapToSciter conversion used when reading.
                    var model = m_SciterToUiMapper.MapToUi(obj);
                    m_ProtoStatisticsSettingsMappingService.SaveValue(model);
                }
                else
                {
                    // The legacy mapping service stores the Sciter model exactly as received from
                    // the UI.
                    m_LegacyStatisticsSettingsMappingService.SaveValue(obj);
                }
            });
        }
    }
}

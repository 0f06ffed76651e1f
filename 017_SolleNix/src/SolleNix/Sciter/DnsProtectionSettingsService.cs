/*
 * Serves DNS protection settings to the Sciter UI and applies the changes the UI sends back.
 * Settings are read and written through a mapping service. Provider and feature catalogs, and
 * backend validation of server addresses, come from the UI application API client. On read, a
 * selected built-in server has its provider, protocol and features refreshed from the catalog.
 * Custom servers are added, replaced, deleted and selected by handing a mutation to the mapping
 * service's ApplyChanges. Catalog models are converted into Sciter types by the static converters
 * at the end of the class. All three collaborators are resolved in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base;
using Sollenix.UI.Model;
using Sollenix.UI.Sciter;
using Exception = System.Exception;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace SolleNix.Sciter
{
    public class DnsProtectionSettingsService : IDnsProtectionSettingsService
    {
        /// <summary>
        /// Providers with this Id are left out of the catalog sent to the UI, together with any
        /// provider flagged IsCustom.
        /// </summary>
        private const int UserDnsProviderId = 10000;
        /// <summary>
        /// Checked with a strict greater-than, so exactly 100 upstreams pass and 101 are rejected
        /// with DnsUpstreamsLimit.
        /// </summary>
        private const int MaxUpstreamsCount = 100;

        private IMappingService<DnsProtectionSettings> m_DnsProtectionSettingsMappingService;
        private IUiApplicationApiClient m_ApiClient;
        private IClientUiWindowsService m_ClientUiWindowsService;

        private void ResolveServices()
        {
            m_DnsProtectionSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<DnsProtectionSettings>>();
            m_ClientUiWindowsService = ClientServiceLocator.IoC.Resolve<IClientUiWindowsService>();
            m_ApiClient = ClientServiceLocator.IoC.Resolve<IUiApplicationApiClient>();
        }

        /// <summary>
        /// Each access calls GetValue again and nothing is cached. AddOrEditDnsServerInner
        /// therefore compares against the value current at that moment.
        /// </summary>
        private DnsProtectionSettings DnsProtectionSettings
        {
            get => m_DnsProtectionSettingsMappingService.GetValue();
        }

        public DnsProtectionSettings GetDnsProtectionSettings(EmptyValue emptyValue)
        {
            // The stored settings pass through the catalog refresh before reaching the UI. A
            // failing catalog call does not fail this read, because that refresh catches the
            // exception and returns the settings unchanged.
            return RestoreSelectedDnsServerFromCatalog(DnsProtectionSettings, m_ApiClient);
        }
        
        /// <summary>
        /// If the selected server is a built-in SolleNix server (not a custom user server),
        /// refreshes its stamp from the current DNS catalog so the UI shows up-to-date server data.
        /// </summary>
        internal static DnsProtectionSettings RestoreSelectedDnsServerFromCatalog(
            DnsProtectionSettings settings,
            IUiApplicationApiClient apiClient)
        {
            if (settings == null)
            {
                // Null input is returned as null, so callers must handle a null result.
                return settings;
            }

            var selectedServer = settings.SelectedDnsServer;
            if (selectedServer == null || string.IsNullOrEmpty(selectedServer.Uid))
            {
                return settings;
            }

            // Built-in SolleNix servers live in the DNS catalog; user servers are in CustomDnsServers
            // and are persisted in settings directly, so they don't need catalog restoration.
            if (settings.CustomDnsServers.Any(server => server.Uid == selectedServer.Uid))
            {
                return settings;
            }

            List<Sollenix.Global.Model.Dns.DnsProvider> providers;
            try
            {
                // Any exception from the catalog call is logged as a warning, and the stored
                // settings are returned unrefreshed. The UI still shows the saved selection.
                providers = apiClient.GetDnsProviders();
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to restore selected DNS server stamp from catalog.", ex);
                return settings;
            }

            // Only providers flagged IsSollenix are searched, and server ids are compared as
            // strings against the stored Uid.
            var sollenixProvider = providers?.FirstOrDefault(it => it.IsSollenix
                                                               && it.Servers != null
                                                               && it.Servers.Any(server => server.Id.ToString() == selectedServer.Uid));
            if (sollenixProvider == null)
            {
                return settings;
            }

            // First cannot fail here, because the provider was chosen with the same id predicate.
            var catalogServer = sollenixProvider.Servers.First(server => server.Id.ToString() == selectedServer.Uid);

            // Only the clone is changed, which leaves the settings object passed in untouched. For
            // example, a stored Uid "7" found under provider Id 3 gets ProviderUid "3" and the
            // catalog's protocol and features.
            var result = settings.Clone();
            var refreshedSelectedServer = result.SelectedDnsServer;
            refreshedSelectedServer.ProviderUid = sollenixProvider.Id.ToString();
            refreshedSelectedServer.Protocol = ConvertDnsServerProtocol(catalogServer.ServerType);
            // Features are replaced rather than merged, and catalog features that map to Unknown
            // are dropped by GetDnsServerFeatures.
            refreshedSelectedServer.Features.Clear();
            refreshedSelectedServer.Features.AddRange(GetDnsServerFeatures(catalogServer));

            return result;
        }

        /// <summary>
        /// Builds the catalog shown to the UI. A null provider or feature list leaves that part
        /// empty. Exceptions from the API client are not caught here.
        /// </summary>
        public DnsProvidersList GetDnsProviders(EmptyValue emptyValue)
        {
            var dnsProviders = m_ApiClient.GetDnsProviders();
            var dnsFeatures = m_ApiClient.GetDnsFeatures();
            var dnsProvidersList = new DnsProvidersList();

            if (dnsProviders != null)
            {
                var converted = dnsProviders
                    .Where(provider => !provider.IsCustom && provider.Id != UserDnsProviderId)
                    .Select(ConvertDnsProvider);
                dnsProvidersList.Providers.AddRange(converted);
            }

            if (dnsFeatures != null)
            {
                // Features of type None are removed before conversion, so ConvertDnsFeature never
                // sees them.
                var converted = dnsFeatures
                	.Where(feature => feature.Type != DnsServerFeatureType.None)
                    .Select(ConvertDnsFeature);
                dnsProvidersList.Features.AddRange(converted);
            }

            return dnsProvidersList;
        }

        public OperationResult SetDnsProtectionSettings(DnsProtectionSettings dnsProtectionSettings)
        {
            return OperationHelper.Run(() => m_DnsProtectionSettingsMappingService.SaveValue(dnsProtectionSettings));
        }

        public OperationResult AddOrEditDnsServer(DnsServer dnsServer)
        {
            return OperationHelper.Run(() => AddOrEditDnsServerInner(dnsServer));
        }

        private void AddOrEditDnsServerInner(DnsServer dnsServer)
        {
            // Matching is by Uid only. Full equality with the existing entry means nothing
            // changed, so no write is made.
            var currentValue = DnsProtectionSettings.CustomDnsServers.FirstOrDefault(it => it.Uid == dnsServer.Uid);
            // For a new server, currentValue is null, the comparison yields null, and the check is
            // false, so the method goes on to add it.
            if (currentValue?.Equals(dnsServer) == true)
            {
                Logger.Verbose("OpenDnsServerInner inner: DNS server is not modified");
                return;
            }

            m_DnsProtectionSettingsMappingService.ApplyChanges(settings =>
            {
                // The Uid predicate chooses which existing entry the incoming server replaces.
                ListHelper.AddOrReplace(settings.CustomDnsServers, dnsServer, it => it.Uid == dnsServer.Uid);
            });
        }

        public OperationResult DeleteDnsServer(StringValue dnsServerUid)
        {
            return OperationHelper.Run(() => DeleteDnsServerInner(dnsServerUid.Value));
        }

        private void DeleteDnsServerInner(string dnsServerUid)
        {
            // Removal matches on Uid. If the deleted server is also the selected one,
            // SelectedDnsServer is not touched here.
            m_DnsProtectionSettingsMappingService.ApplyChanges(settings =>
            {
                ListHelper.RemoveExistingItems(settings.CustomDnsServers, it => it.Uid == dnsServerUid, 1);
            });
        }

        /// <summary>
        /// Validation runs in two stages. The cheap local count check comes first, so an oversized
        /// list, such as 101 upstreams, returns DnsUpstreamsLimit without calling the backend. This
        /// method is not wrapped in OperationHelper.Run, so exceptions reach the caller.
        /// </summary>
        public OperationResult CanAddOrEditDnsServer(DnsServer dnsServerSc)
        {
            // Convert from sciter model
            var dnsServer = dnsServerSc.FromSciter<DnsServer, DnsServerExt>();

            // Check upstreams
            var upstreams = DnsServerExt.GetUpstreamsCollection(dnsServer.Address);
            var upstreamCheck = CheckUpstreamCountLimit(upstreams);
            if (upstreamCheck.ErrorCode != ErrorCode.Ok)
            {
                Logger.Warn($"DNS server is not valid: {upstreams.Count} upstreams found, max {MaxUpstreamsCount} allowed");
                return upstreamCheck;
            }

            upstreamCheck = ValidateDnsServerUpstreams(dnsServer);
            
            return upstreamCheck;
        }

        private OperationResult ValidateDnsServerUpstreams(DnsServerExt dnsServer)
        {
            // False from the backend is mapped to InvalidDnsAddress; exceptions are not caught
            // here.
            bool apiCheckResult = m_ApiClient.ValidateDnsServerUpstreams(dnsServer);
            if (!apiCheckResult)
            {
                Logger.Warn("DNS server is not valid according to the backend check");
                return new OperationResult(ErrorCode.InvalidDnsAddress);
            }

            return new OperationResult(ErrorCode.Ok);
        }

        /// <summary>
        /// Checks if the number of upstream addresses exceeds the maximum allowed limit.
        /// </summary>
        /// <param name="upstreams">The collection of upstream addresses to check.</param>
        /// <returns>An OperationResult indicating whether the upstream count is valid or if it exceeds the limit.</returns>
        private OperationResult CheckUpstreamCountLimit(ICollection<string> upstreams)
        {
            if (upstreams.Count > MaxUpstreamsCount)
            {
                Logger.Warn($"Too many upstreams: {upstreams.Count} found, max {MaxUpstreamsCount} allowed");
                return new OperationResult(ErrorCode.DnsUpstreamsLimit);
            }

            return new OperationResult(ErrorCode.Ok);
        }

        public OperationResult SelectDnsServer(DnsServer dnsServer)
        {
            return OperationHelper.Run(() =>
            {
                // The selection is replaced as a whole object. On the next read, a built-in
                // server's provider, protocol and features are refreshed from the catalog.
                m_DnsProtectionSettingsMappingService.ApplyChanges(settings => { settings.SelectedDnsServer = dnsServer; });
            });
        }

        public OperationResult OpenFilterEditor(EmptyValue obj)
        {
            return OperationHelper.Run(() =>
            {
                // The filter editor is opened for the DNS subscription type, and any failure is
                // turned into an OperationResult by OperationHelper.Run.
                m_ClientUiWindowsService.ShowFilterEditor(FilterSubscriptionType.Dns);
            });
        }

        /// <summary>
        /// Numeric ids become string Uids. A provider not flagged IsSollenix is typed Public, and
        /// each server records this provider's id as its ProviderUid.
        /// </summary>
        private static DnsProvider ConvertDnsProvider(Sollenix.Global.Model.Dns.DnsProvider provider)
        {
            var result = new DnsProvider
            {
                Uid = provider.Id.ToString(),
                Name = ModelConverter.GetModelName(provider),
                Description = ModelConverter.GetModelDescription(provider),
                Homepage = provider.Homepage ?? string.Empty,
                ProviderType = provider.IsSollenix ? DnsProviderType.Sollenix : DnsProviderType.Public,
            };

            if (provider.Servers != null)
            {
                result.Servers.AddRange(provider.Servers.Select(server => ConvertDnsServer(server, provider.Id)));
            }

            return result;
        }

        /// <summary>
        /// A null Name or null Addresses becomes an empty string. The address list is joined into
        /// one string by DnsServerExt.GetUpstreamsString.
        /// </summary>
        private static DnsServer ConvertDnsServer(Sollenix.Global.Model.Dns.DnsServer server, int providerId)
        {
            var result = new DnsServer
            {
                Uid = server.Id.ToString(),
                Name = server.Name ?? string.Empty,
                Address = server.Addresses == null
                    ? string.Empty
                    : DnsServerExt.GetUpstreamsString(server.Addresses),
                ProviderUid = providerId.ToString(),
                Protocol = ConvertDnsServerProtocol(server.ServerType)
            };

            if (server.FeaturesTypes != null)
            {
                result.Features.AddRange(GetDnsServerFeatures(server));
            }

            return result;
        }

        /// <summary>
        /// Converts feature types and drops any that map to Unknown. For example, [AdBlocking,
        /// None] yields [AdBlocking], and a null list yields an empty sequence.
        /// </summary>
        private static IEnumerable<DnsServerFeature> GetDnsServerFeatures(Sollenix.Global.Model.Dns.DnsServer server)
        {
            if (server.FeaturesTypes == null)
            {
                return Enumerable.Empty<DnsServerFeature>();
            }

            return server.FeaturesTypes
                .Select(ConvertDnsServerFeature)
                .Where(feature => feature != DnsServerFeature.Unknown);
        }
        
        /// <summary>
        /// An unrecognized server type is logged and mapped to Unknown instead of throwing, so one
        /// bad catalog entry does not fail the whole conversion. This converter is also used when
        /// refreshing the selected server.
        /// </summary>
        internal static DnsServerProtocol ConvertDnsServerProtocol(DnsServerType serverType)
        {
            switch (serverType)
            {
                case DnsServerType.Regular:
                    return DnsServerProtocol.Dns;

                case DnsServerType.DnsOverHttps:
                    return DnsServerProtocol.Doh;

                case DnsServerType.DnsOverTls:
                    return DnsServerProtocol.Dot;

                case DnsServerType.DnsCrypt:
                    return DnsServerProtocol.Dnscrypt;

                case DnsServerType.DnsOverQuic:
                    return DnsServerProtocol.Doq;

                default:
                    Logger.Warn($"Unknown DNS server type {serverType}");
                    return DnsServerProtocol.Unknown;
            }
        }
        
        /// <summary>
        /// None maps to Unknown without a warning, while any other unlisted value is logged before
        /// mapping to Unknown; in both cases GetDnsServerFeatures then drops the feature.
        /// </summary>
        internal static DnsServerFeature ConvertDnsServerFeature(DnsServerFeatureType featureType)
        {
            switch (featureType)
            {
                case DnsServerFeatureType.UnencryptedDns:
                    return DnsServerFeature.UnencryptedDns;

                case DnsServerFeatureType.AdBlocking:
                    return DnsServerFeature.AdBlocking;

                case DnsServerFeatureType.Secure:
                    return DnsServerFeature.Secure;

                case DnsServerFeatureType.NoLogs:
                    return DnsServerFeature.NoLogs;

                case DnsServerFeatureType.Encryption:
                    return DnsServerFeature.Encryption;

                case DnsServerFeatureType.AdultContentBlocking:
                    return DnsServerFeature.AdultContentBlocking;

                case DnsServerFeatureType.SafeSearch:
                    return DnsServerFeature.SafeSearch;

                case DnsServerFeatureType.None:
                    return DnsServerFeature.Unknown;

                default:
                    Logger.Warn($"[DnsProtectionSettingsService.ConvertDnsServerFeature] Unknown DNS server feature: {featureType}");
                    return DnsServerFeature.Unknown;
            }
        }

        /// <summary>
        /// Name and description come from ModelConverter, the same helper used to name providers.
        /// </summary>
        private static DnsFeatureInfo ConvertDnsFeature(Sollenix.Global.Model.Dns.DnsFeature feature)
        {
            return new DnsFeatureInfo
            {
                Type = ConvertDnsServerFeature(feature.Type),
                Name = ModelConverter.GetModelName(feature),
                Description = ModelConverter.GetModelDescription(feature),
            };
        }
        
        public DnsProtectionSettingsService()
        {
            ResolveServices();
        }
    }
}

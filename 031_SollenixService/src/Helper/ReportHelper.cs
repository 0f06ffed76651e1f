/*
 * Builds the query string for a website report URL by collecting diagnostic and settings values
 * into one dictionary. CreateReportUrl creates an empty dictionary and passes it through a fixed
 * sequence of Add methods. These read from the service locator, Windows and system helpers, the
 * registry and the incoming report message. Every write uses TryAdd, so the first value stored for
 * a key is kept and any later write to that key is ignored. Each Add method catches and logs its
 * own exceptions, so a failing section keeps the keys it added before the failure and the sections
 * after it still run.
 */
namespace Sollenix.Service.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Security.Authentication;

    using Sollenix.Global.Model;
    using Sollenix.Global.Model.AdBlocker;
    using Sollenix.Network.Messages;


    using Microsoft.Win32;

    /// <summary>
    /// The report helper.
    /// </summary>
    public abstract class ReportHelper
    {
        #region Static Fields

        /// <summary>
        /// The server id.
        /// </summary>
        private static string serverId;
        
        /// <summary>
        /// The os version.
        /// </summary>
        private static string osVersion;

        /// <summary>
        /// The client id.
        /// </summary>
        private static string clientId;
           
        #endregion
        
        #region Public Methods and Operators

        /// <summary>
        /// The create report url.
        /// </summary>
        /// <param name="msg">
        /// The message.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string CreateReportUrl(BrowserApiSendWebsiteReportMessage msg)
        {            
            // The report message supplies the base URL, filter metadata, blocked domains and the
            // user's violation details. Several of the Add methods below read from it.
            var reportUrlParameters = msg.ReportUrlParameters;
            
            // This one dictionary is shared by every Add call. Because writes use TryAdd, the call
            // order below decides which value wins when two sections write the same key.
            var parameters = new Dictionary<string, string>();

            // The language key is written first, so no later section can replace it.
            AddLanguageToParameters(parameters, ServiceLocator.Resolve<ISystemLanguageService>().AbsoluteShortName);
            AddSystemInformationToParameters(parameters);
            AddSoftwareInformationToParameters(parameters);
            AddRegisteredFirewalls(parameters);
            AddExtendedFiltersInformationToParameters(parameters, reportUrlParameters);
            AddProductsConfigurationInformationToParameters(parameters);
            AddProtectionStateInformationToParameters(parameters);
            AddApplicationFilteringConfigurationInformationToParameters(parameters);
            AddFilteringConfigurationInformationToParameters(parameters, reportUrlParameters);
            AddAdvancedFilteringConfigurationInformationToParameters(parameters);
            AddParentalControlConfigurationInformationToParameters(parameters);
            AddReportingViolationInformationToParameters(parameters, reportUrlParameters);

            // The built parameters are appended to the report URL after an ampersand rather than a
            // question mark. For example, a Url of "X" gives "X&" followed by the output of
            // RequestHelper.Build.
            return string.Format("{0}&{1}", reportUrlParameters.Url, RequestHelper.Build(parameters));
        }
        #endregion
        #region Methods

        /// <summary>
        /// The add language to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="systemLanguage">
        /// The system language.
        /// </param>
        private static void AddLanguageToParameters(Dictionary<string, string> parameters, string systemLanguage)
        {
            // This is a direct TryAdd rather than SetApplicationParameter, so a null language is
            // stored as null instead of being turned into "-".
            parameters.TryAdd(ParameterNames.LanguageAlias, systemLanguage);
        }

        /// <summary>
        /// The add system information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddSystemInformationToParameters(Dictionary<string, string> parameters)
        {
            // Any exception here is logged and the keys already added in this block stay. For
            // example, a failure in GetOSFullName leaves the name and platform keys in place but
            // adds no edition or version keys.
            try
            {
                parameters.TryAdd(ParameterNames.OsNameAlias, osVersion);
                // Enum.GetName returns the member name of the architecture value, or null when the
                // value is not defined in the enum. Since this bypasses SetApplicationParameter,
                // that null is stored as is.
                parameters.TryAdd(ParameterNames.OsPlatformAlias, Enum.GetName(typeof(Architecture), WindowsHelper.Architecture));

                parameters.TryAdd(ParameterNames.OsEditionAlias, SystemHelper.GetOSFullName());

                parameters.TryAdd(ParameterNames.ApplicationVersionAlias, Helpers.GetAssemblyVersion());
                parameters.TryAdd(ParameterNames.ApplicationVersionAlias, Helpers.GetServiceName());
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining OS information", ex);
            }
        }

        /// <summary>
        /// The add software information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddSoftwareInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // The manufacturer, service-file hashes and combined version string share one try
                // block. A failure part-way through drops only the keys after the failing call.
                parameters.TryAdd(ParameterNames.ComputerManufacturerAlias, WindowsHelper.GetComputerManufacturer());
                // Both a SHA-1 and an MD5 hash of the service executable are reported under
                // separate keys.
                parameters.TryAdd(ParameterNames.ClientServiceHashAlias, WindowsHelper.GetSha1FileHashSum(Constants.ServiceExecutableName));
                parameters.TryAdd(ParameterNames.ClientServiceMd5HashAlias, WindowsHelper.GetMd5FileHashSum(Constants.ServiceExecutableName));
                // The value joins the stored OS version and the architecture's string form with a
                // dot, as in "{osVersion}.{Architecture}".
                parameters.TryAdd(ParameterNames.OsVersionAlias, string.Format("{0}.{1}", osVersion, WindowsHelper.Architecture));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining software information", ex);
            }
        }
        
        /// <summary>
        /// The add registered firewalls.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddRegisteredFirewalls(Dictionary<string, string> parameters)
        {
            // The entries from GetRegisteredAntivirusScan are joined with comma and space under
            // the antivirus key. An empty result yields an empty string rather than "-".
            try
            {
                // Getting list of registered firewalls
                var list = WindowsHelper.GetRegisteredAntivirusScan();

                // Convert values
                parameters.TryAdd(ParameterNames.AntiVirusScanAlias, String.Join(", ", list));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining registered firewalls", ex);
            }
        }

        /// <summary>
        /// The add extended filters information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="reportUrlParameters">
        /// The report url parameters.
        /// </param>
        private static void AddExtendedFiltersInformationToParameters(Dictionary<string, string> parameters, ReportUrlParameters reportUrlParameters)
        {
            // Only subscriptions that are both enabled locally and present in the message's
            // metadata are reported. Each one contributes four keys named after its mapped alias.
            try
            {
                // A null array from either source makes the loop or the LINQ call throw. The
                // exception is caught below, and no filter keys are added from that point on.
                FilterSubscription[] filterSubscriptions = ServiceLocator.Resolve<ISettingsService>().FilterSubscriptions;
                FilterSubscription[] filtersMetadata = reportUrlParameters.FilterSubscriptionsMetadata;

                foreach (var subscription in filterSubscriptions)
                {
                    // Metadata is matched to the installed subscription by id, ignoring case. The
                    // first matching metadata entry is used.
                    var metadata = filtersMetadata.FirstOrDefault(s => s.SubscriptionId.Equals(subscription.SubscriptionId, StringComparison.OrdinalIgnoreCase));

                    // A subscription without metadata is skipped even if it is enabled, and a
                    // disabled one is skipped even if it has metadata.
                    if (metadata == null || !subscription.Enabled)
                    {
                        continue;
                    }

                    string mapName;

                    // This lookup uses the metadata's id exactly as stored, against
                    // MappingReportAliasFilters. Any id not in that table falls back to the alias
                    // under DefaultFiltersAlias.
                    if (!MappingReportAliasFilters.TryGetValue(metadata.SubscriptionId, out mapName))
                    {
                        // Several subscriptions can end up under the same alias this way, such as
                        // two unmapped ids. Because of TryAdd, only the first one processed
                        // supplies the Version, RulesCount and TimeUpdate keys.
                        mapName = MappingReportAliasFilters[Constants.DefaultFiltersAlias];
                    }

                    // The string "True" matches the text that SetApplicationParameter produces for
                    // a boolean true.
                    SetApplicationParameter(parameters, mapName, "True");
                    SetApplicationParameter(parameters, string.Format("{0}.Version", mapName), subscription.Version);
                    SetApplicationParameter(parameters, string.Format("{0}.RulesCount", mapName), subscription.RulesCount);
                    // The last download time is formatted with Constants.ReportDateFormat, so the
                    // report's date text depends only on that constant.
                    SetApplicationParameter(parameters, string.Format("{0}.TimeUpdate", mapName), subscription.LastTimeDownloaded.ToString(Constants.ReportDateFormat));
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining extended filters", ex);
            }
        }

        /// <summary>
        /// The add products configuration information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddProductsConfigurationInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // The product flags below are read from a ProductsSettings built from the settings
                // service's current products settings.
                var productSettings = new ProductsSettings(ServiceLocator.Resolve<ISettingsService>().ProductsSettings);

                SetApplicationParameter(parameters, ParameterNames.IsAutostartAlias, productSettings.Autostart);
                SetApplicationParameter(parameters, ParameterNames.IsStartMinimizedAlias, productSettings.StartMinimized);
                SetApplicationParameter(parameters, ParameterNames.IsShowNotificationsAlias, productSettings.ShowNotifications);

                SetApplicationParameter(parameters, ParameterNames.IsShowSoundNotificationsAlias, productSettings.ShowSoundNotifications);
                // The welcome-popup key is always reported as false, whatever the settings hold.
                SetApplicationParameter(parameters, ParameterNames.IsShowWelcomePopupAlias, false);

                // The autorun type is cast to int, so the report carries the enum's numeric value
                // rather than its name.
                SetApplicationParameter(parameters, ParameterNames.AutostartTypeAlias, (int)ApplicationCommon.GetAutorunType());

                SetApplicationParameter(parameters, ParameterNames.IsCheckingForUpdatesAlias, productSettings.CheckingForUpdates);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining products configuration", ex);
            }
        }

        /// <summary>
        /// The add protection state information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddProtectionStateInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // The stealth-mode settings object is read once here and used for the DisableDC
                // flag.
                var stealthModeSettings = new StealthModeSettings(ServiceLocator.Resolve<ISettingsService>().StealthModeSettings);

                SetApplicationParameter(parameters, ParameterNames.IsProtectionStateEnabledAlias, WindowsHelper.IsProtectionEnabled());

                // The DNS server key is always reported as true.
                SetApplicationParameter(parameters, ParameterNames.IsUseDnsServerAlias, true);
                SetApplicationParameter(parameters, ParameterNames.DisableDCAlias, stealthModeSettings.IsDisableDc());

#pragma warning disable CS0618 // Dns defaults
                SetApplicationParameter(parameters, ParameterNames.IsDnsServerSelectedAlias, true);
                SetApplicationParameter(parameters, ParameterNames.IsUpstreamServerSetAlias, true);
#pragma warning restore CS0618 // Dns defaults

                // This reports whether SystemHelper finds the product's DNS servers set on a
                // network adapter.
                SetApplicationParameter(parameters, ParameterNames.IsUseCustomDNSServersForWinAlias, SystemHelper.CheckSollenixDNSServersForAdapter());

                SetApplicationParameter(parameters, ParameterNames.IsUpstreamIpv6EnabledAlias, ServiceLocator.Resolve<IDnsConfiguration>().EnableIpv6);

                // Only the first configured IPv4 upstream address is reported. The Count check
                // avoids an index error when the list is empty, in which case an empty string is
                // stored rather than "-".
                var upstreamIpv4 = ServiceLocator.Resolve<IConfiguration>().DnsSettings.IPAddresses.Count > 0 ? ServiceLocator.Resolve<IConfiguration>().DnsSettings.IPAddresses[0].ToString() : string.Empty;

                SetApplicationParameter(parameters, ParameterNames.IsUpstreamIpv4Alias, upstreamIpv4);

                // This follows the same rule for IPv6: the first address, or an empty string when
                // none are configured.
                var upstreamIpv6 = ServiceLocator.Resolve<IConfiguration>().DnsSettings.IPv6Addresses.Count > 0 ? ServiceLocator.Resolve<IConfiguration>().DnsSettings.IPv6Addresses[0].ToString() : string.Empty;

                SetApplicationParameter(parameters, ParameterNames.IsUpstreamIpv6Alias, upstreamIpv6);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining protection state", ex);
            }
        }

        /// <summary>
        /// The add application filtering configuration information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddApplicationFilteringConfigurationInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                var settingsService = ServiceLocator.Resolve<ISettingsService>();
                // The blocking mode decides the two "always block" flags below. A mode that is
                // neither WFP variant nor the driver sets both flags to false.
                var blockingMode = settingsService.ApplicationFilteringSettings.ApplicationFilteringRuleSet.BlockingMode;

                SetApplicationParameter(parameters, ParameterNames.IsApplicationFilteringAlias, settingsService.StealthModeSettings.ApplicationFiltering);
                // The WFP flag is true for either WFP method, so SollenixWfp and WindowsWfp report
                // the same value.
                SetApplicationParameter(parameters, ParameterNames.IsAlwaysBlockWfpModeAlias, (blockingMode == ApplicationFilteringBlockingMethod.SollenixWfp) || (blockingMode == ApplicationFilteringBlockingMethod.WindowsWfp));
                SetApplicationParameter(parameters, ParameterNames.IsAlwaysBlockDriverAlias, blockingMode == ApplicationFilteringBlockingMethod.SollenixDriver);
                SetApplicationParameter(parameters, ParameterNames.IsCheckNewApplicationAlias, settingsService.ProductsSettings.CheckNewApplication);
                // Custom DNS for applications counts as set when either the IPv4 or the IPv6
                // specified DNS is non-blank. Whitespace-only text counts as unset.
                SetApplicationParameter(parameters, ParameterNames.IsUseCustomDNSServersForAppAlias, !string.IsNullOrWhiteSpace(settingsService.ApplicationFilteringSettings.Ipv4SpecifiedDns) || !string.IsNullOrWhiteSpace(settingsService.ApplicationFilteringSettings.Ipv6SpecifiedDns));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining application filtering status", ex);
            }
        }

        /// <summary>
        /// The add filtering configuration information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="reportUrlParameters">
        /// The params.
        /// </param>
        private static void AddFilteringConfigurationInformationToParameters(Dictionary<string, string> parameters, ReportUrlParameters reportUrlParameters)
        {
            try
            {
                // The custom filters subscription is found by exact, case-sensitive id equality.
                var filterSubscription = ServiceLocator.Resolve<ISettingsService>().FilterSubscriptions.FirstOrDefault(s => s.SubscriptionId == Constants.CustomFiltersAlias);

                // When no custom subscription exists, false and 0 are reported explicitly instead
                // of "-".
                if (filterSubscription == null)
                {
                    SetApplicationParameter(parameters, ParameterNames.IsCustomFiltersEnabledAlias, false);
                    SetApplicationParameter(parameters, ParameterNames.QuantityCustomFiltersRulesAlias, 0);
                }
                else
                {
                    SetApplicationParameter(parameters, ParameterNames.IsCustomFiltersEnabledAlias, filterSubscription.Enabled);
                    SetApplicationParameter(parameters, ParameterNames.QuantityCustomFiltersRulesAlias, filterSubscription.RulesCount);
                }

                SetApplicationParameter(parameters, ParameterNames.IsBlockListMerlinAlias, reportUrlParameters.MerlinEnabled);
                // Blocked domains from the message are joined into one comma-separated value.
                SetApplicationParameter(parameters, ParameterNames.BlockedDomainsAlias, string.Join(", ", reportUrlParameters.BlockedDomains));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining filtering configuration", ex);
            }
        }

        /// <summary>
        /// The add advanced filtering configuration information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddAdvancedFilteringConfigurationInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // The subscriptions are read once. Each flag below is true only if a subscription
                // with that group's id exists and is enabled.
                FilterSubscription[] filterSubscriptions = ServiceLocator.Resolve<ISettingsService>().FilterSubscriptions;

                SetApplicationParameter(parameters, ParameterNames.IsLogBlockFilteredEventAlias, ServiceLocator.Resolve<IConfiguration>().FilteringSettings.EventsLoggingEnabled);

                SetApplicationParameter(parameters, ParameterNames.IsBlockListSearchEngineAlias, filterSubscriptions.Any(f => f.SubscriptionId == Constants.FilterGroupIds[FilterGroup.SearchAndSelfPromotionFilter] && f.Enabled));
                SetApplicationParameter(parameters, ParameterNames.IsBlockListSocialMediaAlias, filterSubscriptions.Any(f => f.SubscriptionId == Constants.FilterGroupIds[FilterGroup.SocialFilter] && f.Enabled));
                SetApplicationParameter(parameters, ParameterNames.IsBlockListAnnoyancesAlias, filterSubscriptions.Any(f => f.SubscriptionId == Constants.FilterGroupIds[FilterGroup.AnnoyancesFilter] && f.Enabled));
                SetApplicationParameter(parameters, ParameterNames.IsBlockListMalwareAlias, filterSubscriptions.Any(f => f.SubscriptionId == Constants.FilterGroupIds[FilterGroup.MalwareFilter] && f.Enabled));

                // The registry read is last in the try block. If the value cannot be converted to
                // a boolean, the keys above are already stored and only this key is missing.
                SetApplicationParameter(parameters, ParameterNames.IsTrustWindowsStore, Convert.ToBoolean(RegistryHelper.GetValue(ParameterNames.TrustWindowsStoreRegistry, string.Empty)));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining advanced filtering configuration", ex);
            }
        }

        /// <summary>
        /// The add parental control configuration information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        private static void AddParentalControlConfigurationInformationToParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // This follows the same enabled-subscription test as the advanced filtering
                // section, here for the adult filter group.
                FilterSubscription[] filterSubscriptions = ServiceLocator.Resolve<ISettingsService>().FilterSubscriptions;

                SetApplicationParameter(parameters, ParameterNames.IsBlockListAdultKeywordsAlias, filterSubscriptions.Any(f => f.SubscriptionId == Constants.FilterGroupIds[FilterGroup.AdultFilter] && f.Enabled));
                // The safe-search key comes from the configuration's SafebrowsingEnabled flag.
                SetApplicationParameter(parameters, ParameterNames.IsSafeSearchAlias, ServiceLocator.Resolve<IConfiguration>().FilteringSettings.SafebrowsingEnabled);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining parental controls configuration", ex);
            }
        }
        
        /// <summary>
        /// The add reporting violation information to parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="reportParameters">
        /// The report params.
        /// </param>
        private static void AddReportingViolationInformationToParameters(Dictionary<string, string> parameters, ReportUrlParameters reportParameters)
        {
            try
            {
                // Null violation, theme or comment values become "-" through
                // SetApplicationParameter.
                SetApplicationParameter(parameters, ParameterNames.ViolatedUrlAlias, reportParameters.Violation);
                SetApplicationParameter(parameters, ParameterNames.ReportingCategoryAlias, reportParameters.Theme);
                SetApplicationParameter(parameters, ParameterNames.MessageAlias, reportParameters.Comment);
                // The email key is left out entirely when the address is null or empty. It is not
                // written as "-" in that case.
                if (!string.IsNullOrEmpty(reportParameters.Email))
                {
                    SetApplicationParameter(parameters, ParameterNames.EmailFromAlias, reportParameters.Email);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while determining reporting violation information", ex);
            }
        }

        /// <summary>
        /// The set application parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        private static void SetApplicationParameter(Dictionary<string, string> parameters, string key, object value)
        {
            // Null becomes "-", and any other value is stored as its ToString text, so booleans
            // appear as "True" or "False". If the key already exists, the new value is dropped.
            parameters.TryAdd(key, value == null ? "-" : value.ToString());
        }

        #endregion

        /// <summary>
        /// The mapping report alias filters.
        /// </summary>
        private static readonly IDictionary<string, string> MappingReportAliasFilters = new Dictionary<string, string>
        {
            {
                "2D837F7E-D999-40DC-B0B6-2A7A4B769C8C", ParameterNames.FilterSubscriptionsAlias
            },
            {
                "D87422F5-3680-4E33-9F90-202553D8C4B0", ParameterNames.FilterBrowsingSecurityAlias
            },
            {
                "11B670BC-3F20-4021-8451-4AEE693C59B2", ParameterNames.FilterSearchEngineAlias
            },
            {
                "3C5CBD6E-CACF-4221-BADD-495CC7F69879", ParameterNames.BlockSocialMediaAlias
            },
            {
                "9954C084-8100-47EE-B657-E7D1BEF550E2", ParameterNames.FilterAnnoyancesAlias
            },
            {
                "2408DBEE-3AB3-45A5-ADE1-9B3AAD9F7DA4", ParameterNames.FilterParentalControlAlias
            },
            {
                "0F42D6E1-753C-4BA3-AB35-79D9B02F36C2", ParameterNames.FilterLanguageSpecificAlias
            },
            {
                Constants.DefaultFiltersAlias, ParameterNames.FilterSubscriptionsAlias
            }
        };
    }
}

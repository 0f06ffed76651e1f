/*
 * Converts objects from the source type namespace into their counterparts under the UiModels
 * alias, with one MapToUi overload per type. The compiler picks the overload from the argument's
 * static type, so nested properties and list elements reach the right converter with no lookup
 * table or runtime dispatch. Overloads taking a class return null for null input and otherwise
 * build a fresh target object, so a missing branch anywhere in a deep tree such as EntireSettings
 * stays null instead of throwing. Enums are converted by explicit cast, which keeps the underlying
 * number. The class has no fields, so calls are independent and may come in any order.
 */
using System.Linq;
using UiModels = Sollenix.UI.Models;

namespace Sollenix.UI.Mappers
{
    /// <summary>
    /// Every public method is named MapToUi. Adding a type means adding one more overload. A nested
    /// property whose type has neither a matching overload nor a convertible one is a compile
    /// error, not a silent skip.
    /// </summary>
    public class SciterToUiMapper : ISciterToUiMapper
    {
        /// <summary>
        /// Copies six scalar fields one to one. With no nested object, the null guard is the only
        /// branch, and it lets a missing adblocking section inside EntireSettings stay null.
        /// </summary>
        public UiModels.AdblockingSettings MapToUi(SolleNix.Sciter.Types.AdblockingSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AdblockingSettings
            {
                Enabled = source.Enabled,
                BlockSearchAdsAndSelfPromotion = source.BlockSearchAdsAndSelfPromotion,
                DisabledOsAds = source.DisabledOsAds,
                UserRulesEnabled = source.UserRulesEnabled,
                BasicProtectionEnabled = source.BasicProtectionEnabled,
                AdblockingFiltersCount = source.AdblockingFiltersCount,
            };
        }

        /// <summary>
        /// The Windows and macOS branches are mapped by separate overloads. Either may be null
        /// independently, and that null is reproduced in the result.
        /// </summary>
        public UiModels.AdvancedSettings MapToUi(SolleNix.Sciter.Types.AdvancedSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AdvancedSettings
            {
                WindowsAdvancedSettings = MapToUi(source.WindowsAdvancedSettings),
                MacOsAdvancedSettings = MapToUi(source.MacOsAdvancedSettings),
            };
        }

        /// <summary>
        /// The two mode fields and the two address fields each go to the overload chosen by their
        /// declared property type. Changing a source property's type therefore reroutes it without
        /// any edit here.
        /// </summary>
        public UiModels.BlockingModeForDnsRules MapToUi(SolleNix.Sciter.Types.BlockingModeForDnsRules source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BlockingModeForDnsRules
            {
                AdblockBlockingMode = MapToUi(source.AdblockBlockingMode),
                DnsBlockingMode = MapToUi(source.DnsBlockingMode),
                CustomIpv4Address = MapToUi(source.CustomIpv4Address),
                CustomIpv6Address = MapToUi(source.CustomIpv6Address),
            };
        }

        /// <summary>
        /// Copies the Value and Enabled pair. The same two-field shape recurs in the other
        /// advanced-setting overloads, which differ only in how Value is converted.
        /// </summary>
        public UiModels.BooleanAdvancedSetting MapToUi(SolleNix.Sciter.Types.BooleanAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BooleanAdvancedSetting
            {
                Value = source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// The explicit enum cast keeps the number, not the name. A source value of 2 becomes the
        /// target member numbered 2, and a number with no target member is kept as an undefined
        /// enum value rather than rejected.
        /// </summary>
        public UiModels.BlockingModeAdvancedSetting MapToUi(SolleNix.Sciter.Types.BlockingModeAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BlockingModeAdvancedSetting
            {
                Value = (Sollenix.UI.Models.BlockingMode)source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// Uses the same numeric cast as the blocking-mode setting. Each fallback mode must carry
        /// the same number in both enums, or the UI shows a different mode from the one the source
        /// held.
        /// </summary>
        public UiModels.DnsFallbackModeAdvancedSetting MapToUi(SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DnsFallbackModeAdvancedSetting
            {
                Value = (Sollenix.UI.Models.DnsFallbackMode)source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// All seven properties are converted independently. A null Mode, for example, gives a null
        /// Mode in the result while the other six still map.
        /// </summary>
        public UiModels.DnsFallbackSettings MapToUi(SolleNix.Sciter.Types.DnsFallbackSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DnsFallbackSettings
            {
                EnableOnUpstreamsFailure = MapToUi(source.EnableOnUpstreamsFailure),
                Mode = MapToUi(source.Mode),
                CustomFallbacks = MapToUi(source.CustomFallbacks),
                UseOnTimeout = MapToUi(source.UseOnTimeout),
                CustomTimeout = MapToUi(source.CustomTimeout),
                UseForExclusions = MapToUi(source.UseForExclusions),
                Exclusions = MapToUi(source.Exclusions),
            };
        }

        /// <summary>
        /// Both nested settings are mapped by their own overloads and may be null independently.
        /// The guard above them keeps their property reads off a null source.
        /// </summary>
        public UiModels.ExcludeAppsFromFiltering MapToUi(SolleNix.Sciter.Types.ExcludeAppsFromFiltering source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ExcludeAppsFromFiltering
            {
                ExcludeAppsFromFiltering_ = MapToUi(source.ExcludeAppsFromFiltering_),
                FilteringExcludePath = MapToUi(source.FilteringExcludePath),
            };
        }

        /// <summary>
        /// The switch and the range list are converted separately. Nothing here checks that ranges
        /// exist when exclusion is on, so any combination passes through.
        /// </summary>
        public UiModels.ExcludeIpRangesFromFiltering MapToUi(SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ExcludeIpRangesFromFiltering
            {
                ExcludeIpRanges = MapToUi(source.ExcludeIpRanges),
                ExcludedIpRangesList = MapToUi(source.ExcludedIpRangesList),
            };
        }

        /// <summary>
        /// The on/off setting and the filtering-method setting are mapped independently. The
        /// method's enum is converted inside its own overload by numeric cast.
        /// </summary>
        public UiModels.FilterSecureDns MapToUi(SolleNix.Sciter.Types.FilterSecureDns source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.FilterSecureDns
            {
                FilterSecureDns_ = MapToUi(source.FilterSecureDns_),
                SecureDnsFilteringMethod = MapToUi(source.SecureDnsFilteringMethod),
            };
        }

        /// <summary>
        /// The target is built first and its list filled afterwards. The new object must already
        /// hold a Value list, because this code appends to it and never assigns one.
        /// </summary>
        public UiModels.RepeatedStringAdvancedSetting MapToUi(SolleNix.Sciter.Types.RepeatedStringAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.RepeatedStringAdvancedSetting();
            // A null source list is skipped, leaving the result's list as the constructor made it,
            // instead of failing inside AddRange.
            if (source.Value != null)
            {
                // Entries are appended in source order with no per-element conversion. A source
                // list of three strings yields the same three strings in the same order.
                result.Value.AddRange(source.Value);
            }

            // Enabled is independent of the list, so a disabled setting still carries its entries,
            // and an enabled one may carry none.
            result.Enabled = source.Enabled;
            return result;
        }

        /// <summary>
        /// The filtering method is cast by number into the target enum. Enabled is copied alongside
        /// it unchanged.
        /// </summary>
        public UiModels.SecureDnsFilteringMethodAdvancedSetting MapToUi(SolleNix.Sciter.Types.SecureDnsFilteringMethodAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SecureDnsFilteringMethodAdvancedSetting
            {
                Value = (Sollenix.UI.Models.SecureDnsFilteringMethod)source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// Value is assigned as is. A null or empty string reaches the UI unchanged, and no
        /// trimming or validation happens here.
        /// </summary>
        public UiModels.StringAdvancedSetting MapToUi(SolleNix.Sciter.Types.StringAdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StringAdvancedSetting
            {
                Value = source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// The three keepalive settings are converted independently. Nothing ties the timing values
        /// to the enable setting, so whatever combination the source holds is reproduced.
        /// </summary>
        public UiModels.TcpKeepaliveForOutgoingSockets MapToUi(SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.TcpKeepaliveForOutgoingSockets
            {
                EnableTcpKeepalive = MapToUi(source.EnableTcpKeepalive),
                TcpKeepaliveIdleInterval = MapToUi(source.TcpKeepaliveIdleInterval),
                TcpKeepaliveTimeoutSeconds = MapToUi(source.TcpKeepaliveTimeoutSeconds),
            };
        }

        /// <summary>
        /// Value is copied with no range check or clamping. A 0 in the source stays 0 in the UI
        /// model.
        /// </summary>
        public UiModels.Uint32AdvancedSetting MapToUi(SolleNix.Sciter.Types.Uint32AdvancedSetting source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Uint32AdvancedSetting
            {
                Value = source.Value,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// The largest settings group has 32 properties. Every one goes through a MapToUi overload
        /// chosen by its declared type, so none is copied directly. A null property maps to null
        /// without affecting its neighbours.
        /// </summary>
        public UiModels.WindowsAdvancedSettings MapToUi(SolleNix.Sciter.Types.WindowsAdvancedSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.WindowsAdvancedSettings
            {
                ExcludeAppsFromFiltering = MapToUi(source.ExcludeAppsFromFiltering),
                ExcludeIpRangesFromFiltering = MapToUi(source.ExcludeIpRangesFromFiltering),
                TcpKeepaliveForOutgoingSockets = MapToUi(source.TcpKeepaliveForOutgoingSockets),
                UseRedirectDriver = MapToUi(source.UseRedirectDriver),
                FilterLocalhost = MapToUi(source.FilterLocalhost),
                ShowQuic = MapToUi(source.ShowQuic),
                EnableHttp3Filtering = MapToUi(source.EnableHttp3Filtering),
                CompressHttpBody = MapToUi(source.CompressHttpBody),
                BlockJava = MapToUi(source.BlockJava),
                BlockBrowserFlash = MapToUi(source.BlockBrowserFlash),
                FragmentationDelay = MapToUi(source.FragmentationDelay),
                IncreaseFirstPacketSize = MapToUi(source.IncreaseFirstPacketSize),
                EnforceCertificateTransparency = MapToUi(source.EnforceCertificateTransparency),
                EnableOcspCheck = MapToUi(source.EnableOcspCheck),
                EnableEch = MapToUi(source.EnableEch),
                DnsFallback = MapToUi(source.DnsFallback),
                EnableServfailOnUpstreamsFailure = MapToUi(source.EnableServfailOnUpstreamsFailure),
                DnsCustomBootstraps = MapToUi(source.DnsCustomBootstraps),
                BlockingModeForDnsRules = MapToUi(source.BlockingModeForDnsRules),
                WifiExclusionsDns = MapToUi(source.WifiExclusionsDns),
                FilterSecureDns = MapToUi(source.FilterSecureDns),
                EnableDnsTransparent = MapToUi(source.EnableDnsTransparent),
                BlockEch = MapToUi(source.BlockEch),
                EnableHttp3ForDns = MapToUi(source.EnableHttp3ForDns),
                EnableParallelUpstreamQueries = MapToUi(source.EnableParallelUpstreamQueries),
                EnablePopupNotifications = MapToUi(source.EnablePopupNotifications),
                EnableFiltersUpdateNotifications = MapToUi(source.EnableFiltersUpdateNotifications),
                AbpFiltersDetectionEnabled = MapToUi(source.AbpFiltersDetectionEnabled),
                EnableHarWriting = MapToUi(source.EnableHarWriting),
                ShowSollenixVpnInSettings = MapToUi(source.ShowSollenixVpnInSettings),
                ShowOnStart = MapToUi(source.ShowOnStart),
                FilterOnServiceStart = MapToUi(source.FilterOnServiceStart),
            };
        }

        /// <summary>
        /// Enabled and the filter count are direct copies, and the six block settings are converted
        /// by their overloads. The count is not recomputed from anything else, so a source count of
        /// 5 arrives as 5.
        /// </summary>
        public UiModels.AnnoyancesBlockingSettings MapToUi(SolleNix.Sciter.Types.AnnoyancesBlockingSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AnnoyancesBlockingSettings
            {
                Enabled = source.Enabled,
                BlockCookieNotices = MapToUi(source.BlockCookieNotices),
                BlockPopups = MapToUi(source.BlockPopups),
                BlockMobileAppBanners = MapToUi(source.BlockMobileAppBanners),
                BlockWidgets = MapToUi(source.BlockWidgets),
                BlockOtherAnnoyances = MapToUi(source.BlockOtherAnnoyances),
                BlockSupportChatsAndAssistantWindows = MapToUi(source.BlockSupportChatsAndAssistantWindows),
                OtherAnnoyancesFiltersCount = source.OtherAnnoyancesFiltersCount,
            };
        }

        /// <summary>
        /// PlatformType and OsArchitecture are cast inline rather than through their standalone
        /// overloads further down. Both routes perform the same numeric cast, so the results match.
        /// LibrariesVersions is converted by its overload.
        /// </summary>
        public UiModels.AppInfo MapToUi(SolleNix.Sciter.Types.AppInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AppInfo
            {
                ApplicationId = source.ApplicationId,
                PlatformType = (Sollenix.UI.Models.PlatformType)source.PlatformType,
                Source = source.Source,
                CurrentVersion = source.CurrentVersion,
                CurrentPrettyVersion = source.CurrentPrettyVersion,
                UpdateVersion = source.UpdateVersion,
                ApplicationName = source.ApplicationName,
                RedirectUri = source.RedirectUri,
                OsName = source.OsName,
                OsVersion = source.OsVersion,
                LibrariesVersions = MapToUi(source.LibrariesVersions),
                OsArchitecture = (Sollenix.UI.Models.OsArchitecture)source.OsArchitecture,
            };
        }

        /// <summary>
        /// Status is cast inline by number, the same conversion the ApplicationReadyStatus overload
        /// performs.
        /// </summary>
        public UiModels.ApplicationReadyResult MapToUi(SolleNix.Sciter.Types.ApplicationReadyResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ApplicationReadyResult
            {
                Status = (Sollenix.UI.Models.ApplicationReadyStatus)source.Status,
            };
        }

        /// <summary>
        /// ApplicationState is cast inline, matching the BrowserApplicationState overload. The icon
        /// and link fields are copied as given.
        /// </summary>
        public UiModels.Browser MapToUi(SolleNix.Sciter.Types.Browser source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Browser
            {
                Uid = source.Uid,
                Name = source.Name,
                Icon = source.Icon,
                BrowserExtensionStoreLink = source.BrowserExtensionStoreLink,
                ApplicationState = (Sollenix.UI.Models.BrowserApplicationState)source.ApplicationState,
            };
        }

        /// <summary>
        /// All four string fields are assigned as is, so a null label arrives as null rather than
        /// being replaced with a default.
        /// </summary>
        public UiModels.CustomTelemetryEvent MapToUi(SolleNix.Sciter.Types.CustomTelemetryEvent source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTelemetryEvent
            {
                Name = source.Name,
                RefName = source.RefName,
                ActionName = source.ActionName,
                LabelName = source.LabelName,
            };
        }

        /// <summary>
        /// The referer, user-agent and IP settings, plus the anti-DPI configuration, go through
        /// overloads defined near the end of the class. RemoveXClientDataHeader is the only direct
        /// copy.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsMiscellaneous MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsMiscellaneous
            {
                HideRefererSettings = MapToUi(source.HideRefererSettings),
                HideUserAgentSettings = MapToUi(source.HideUserAgentSettings),
                MaskIpAddressSettings = MapToUi(source.MaskIpAddressSettings),
                AntiDpiConfiguration = MapToUi(source.AntiDpiConfiguration),
                RemoveXClientDataHeader = source.RemoveXClientDataHeader,
            };
        }

        /// <summary>
        /// Operation-result wrappers pair an OperationResult with a payload. Both parts are mapped
        /// even when the result carries an error code, so whatever payload the source held arrives
        /// alongside the error.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsOperationResult MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                TrackingProtectionSettings = MapToUi(source.TrackingProtectionSettings),
            };
        }

        /// <summary>
        /// The two cookie self-destruction settings are nested objects converted by their
        /// overloads. The two cache and authorization flags are plain copies.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsTrackingMethods MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsTrackingMethods source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsTrackingMethods
            {
                SelfDestructionOfThirdPartyCookiesSettings = MapToUi(source.SelfDestructionOfThirdPartyCookiesSettings),
                SelfDestructionOfFirstPartyCookiesSettings = MapToUi(source.SelfDestructionOfFirstPartyCookiesSettings),
                DisableThirdPartyCache = source.DisableThirdPartyCache,
                BlockThirdPartyAuthorization = source.BlockThirdPartyAuthorization,
            };
        }

        /// <summary>
        /// Written as statements rather than an object initializer because the server list has to
        /// be appended after construction.
        /// </summary>
        public UiModels.DnsProtectionSettings MapToUi(SolleNix.Sciter.Types.DnsProtectionSettings source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DnsProtectionSettings();
            // The scalar fields and the selected server are independent of the list. Their order
            // relative to the AddRange below does not affect the result.
            result.Enabled = source.Enabled;
            result.SelectedDnsServer = MapToUi(source.SelectedDnsServer);
            // Each element goes through the DnsServer overload while AddRange enumerates the
            // sequence. A null element becomes a null entry offered to the list, and a null source
            // list leaves the target list untouched.
            if (source.CustomDnsServers != null)
            {
                result.CustomDnsServers.AddRange(source.CustomDnsServers.Select(i => MapToUi(i)));
            }

            result.DnsFiltersEnabled = source.DnsFiltersEnabled;
            result.UserRulesEnabled = source.UserRulesEnabled;
            return result;
        }

        /// <summary>
        /// Mixes three kinds of copying: a plain string list, scalar fields, and a list of enum
        /// values cast one by one.
        /// </summary>
        public UiModels.DnsServer MapToUi(SolleNix.Sciter.Types.DnsServer source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DnsServer();
            // Upstream entries are appended unconverted, in source order. A null list is skipped
            // rather than passed to AddRange.
            if (source.Upstreams != null)
            {
                result.Upstreams.AddRange(source.Upstreams);
            }

            result.Uid = source.Uid;
            result.Name = source.Name;
            result.Address = source.Address;
            result.ProviderUid = source.ProviderUid;
            // The protocol is cast by number, matching the standalone DnsServerProtocol overload.
            result.Protocol = (Sollenix.UI.Models.DnsServerProtocol)source.Protocol;
            // Features are cast element by element. Source features numbered 1 and 3 become the
            // target members numbered 1 and 3, in the same order.
            if (source.Features != null)
            {
                result.Features.AddRange(source.Features.Select(i => (Sollenix.UI.Models.DnsServerFeature)i));
            }

            return result;
        }

        /// <summary>
        /// Name and Address are copied unchanged. No parsing or validation of the address happens
        /// here.
        /// </summary>
        public UiModels.DnsServerDetectedResult MapToUi(SolleNix.Sciter.Types.DnsServerDetectedResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DnsServerDetectedResult
            {
                Name = source.Name,
                Address = source.Address,
            };
        }

        /// <summary>
        /// Uid, Name and Enabled are copied. An empty or malformed name reaches the UI exactly as
        /// given.
        /// </summary>
        public UiModels.Domain MapToUi(SolleNix.Sciter.Types.Domain source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Domain
            {
                Uid = source.Uid,
                Name = source.Name,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// Built with statements because Domains must be appended after the list owner exists.
        /// </summary>
        public UiModels.DomainsList MapToUi(SolleNix.Sciter.Types.DomainsList source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DomainsList();
            result.Uid = source.Uid;
            result.Enabled = source.Enabled;
            if (source.Domains != null)
            {
                // The method group resolves to the Domain overload from the element type. A
                // three-domain source gives three mapped domains in the same order.
                result.Domains.AddRange(source.Domains.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The operation result and the domain list are mapped independently, so either may be null
        /// in the result while the other is present.
        /// </summary>
        public UiModels.DomainsListOperationResult MapToUi(SolleNix.Sciter.Types.DomainsListOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DomainsListOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                DomainsList = MapToUi(source.DomainsList),
            };
        }

        /// <summary>
        /// EmptyValue carries no fields, but presence still matters. Null maps to null, and
        /// anything else becomes a fresh empty object, so a caller can test whether a value was
        /// sent.
        /// </summary>
        public UiModels.EmptyValue MapToUi(SolleNix.Sciter.Types.EmptyValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.EmptyValue();
        }

        /// <summary>
        /// Root of the settings tree. One call here walks the whole settings graph through the ten
        /// section overloads and their nested calls. A null section comes back null without
        /// stopping the others.
        /// </summary>
        public UiModels.EntireSettings MapToUi(SolleNix.Sciter.Types.EntireSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.EntireSettings
            {
                AdblockingSettings = MapToUi(source.AdblockingSettings),
                AnnoyancesBlockingSettings = MapToUi(source.AnnoyancesBlockingSettings),
                ApplicationSettings = MapToUi(source.ApplicationSettings),
                BrowserSecuritySettings = MapToUi(source.BrowserSecuritySettings),
                NetworkSettings = MapToUi(source.NetworkSettings),
                ParentalControlSettings = MapToUi(source.ParentalControlSettings),
                CustomTrackingProtectionSettings = MapToUi(source.CustomTrackingProtectionSettings),
                GeneralTrackingProtectionSettings = MapToUi(source.GeneralTrackingProtectionSettings),
                ExtensionsSettings = MapToUi(source.ExtensionsSettings),
                RegionalFiltersSettings = MapToUi(source.RegionalFiltersSettings),
            };
        }

        /// <summary>
        /// Only LastUpdateTime and ExtensionType need conversion. The description, URLs, version
        /// and Content are copied as given, with no size or format check.
        /// </summary>
        public UiModels.ExtensionMeta MapToUi(SolleNix.Sciter.Types.ExtensionMeta source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ExtensionMeta
            {
                Uid = source.Uid,
                Enabled = source.Enabled,
                Name = source.Name,
                Description = source.Description,
                Homepage = source.Homepage,
                Version = source.Version,
                LastUpdateTime = MapToUi(source.LastUpdateTime),
                DownloadUrl = source.DownloadUrl,
                UnsafeCspRequired = source.UnsafeCspRequired,
                ExtensionType = (Sollenix.UI.Models.ExtensionType)source.ExtensionType,
                Content = source.Content,
            };
        }

        /// <summary>
        /// The operation result and the extension are mapped independently, following the same
        /// wrapper pattern as the other result types.
        /// </summary>
        public UiModels.ExtensionMetaOperationResult MapToUi(SolleNix.Sciter.Types.ExtensionMetaOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ExtensionMetaOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                Extension = MapToUi(source.Extension),
            };
        }

        /// <summary>
        /// The two flags are copied. The extension collection is converted through the Extensions
        /// overload, which walks its element list.
        /// </summary>
        public UiModels.ExtensionsSettings MapToUi(SolleNix.Sciter.Types.ExtensionsSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ExtensionsSettings
            {
                Enabled = source.Enabled,
                AutomaticallyDetectExtensions = source.AutomaticallyDetectExtensions,
                Extensions = MapToUi(source.Extensions),
            };
        }

        /// <summary>
        /// Only LastUpdateTime and FilterType are converted. Every other field, including Expires
        /// and IsTrusted, is copied as is.
        /// </summary>
        public UiModels.Filter MapToUi(SolleNix.Sciter.Types.Filter source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Filter
            {
                Uid = source.Uid,
                FilterId = source.FilterId,
                Enabled = source.Enabled,
                Name = source.Name,
                Description = source.Description,
                Homepage = source.Homepage,
                SubscriptionUrl = source.SubscriptionUrl,
                Version = source.Version,
                Expires = source.Expires,
                LastUpdateTime = MapToUi(source.LastUpdateTime),
                IsTrusted = source.IsTrusted,
                FilterType = (Sollenix.UI.Models.FilterType)source.FilterType,
            };
        }

        /// <summary>
        /// The operation result and the rule payload are converted by separate overloads, so an
        /// error result can still carry rules.
        /// </summary>
        public UiModels.FilterRulesOperationResult MapToUi(SolleNix.Sciter.Types.FilterRulesOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.FilterRulesOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                FilterRules = MapToUi(source.FilterRules),
            };
        }

        /// <summary>
        /// Enabled is copied first. The filter list is then appended through the Filter overload,
        /// one element at a time.
        /// </summary>
        public UiModels.FiltersList MapToUi(SolleNix.Sciter.Types.FiltersList source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.FiltersList();
            result.Enabled = source.Enabled;
            // A null Filters list leaves the target's list as constructed, and an empty list
            // appends nothing.
            if (source.Filters != null)
            {
                result.Filters.AddRange(source.Filters.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// Level is cast by number into TrackingSettingsLevel, matching the standalone overload of
        /// the same name.
        /// </summary>
        public UiModels.GeneralTrackingProtectionSettings MapToUi(SolleNix.Sciter.Types.GeneralTrackingProtectionSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.GeneralTrackingProtectionSettings
            {
                Enabled = source.Enabled,
                Level = (Sollenix.UI.Models.TrackingSettingsLevel)source.Level,
            };
        }

        /// <summary>
        /// CertificateValidDate goes through the overload for its declared type. The EV mode is
        /// cast by number into FilterEvCertificateMode. The exclusion count is copied, not
        /// recounted.
        /// </summary>
        public UiModels.HttpsSettings MapToUi(SolleNix.Sciter.Types.HttpsSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.HttpsSettings
            {
                Enabled = source.Enabled,
                CaCertificatePageUrl = source.CaCertificatePageUrl,
                IsCertificateValid = source.IsCertificateValid,
                CertificateValidDate = MapToUi(source.CertificateValidDate),
                FilterEVCertificateMode = (Sollenix.UI.Models.FilterEvCertificateMode)source.FilterEVCertificateMode,
                HttpsExclusionsEnabled = source.HttpsExclusionsEnabled,
                HttpsExclusionsCount = source.HttpsExclusionsCount,
            };
        }

        /// <summary>
        /// TrialInfo, LicenseInfo and ExpirationDate are converted by their overloads. The device
        /// counts are copied with no check between them, so 5 active of 3 total arrives as is.
        /// </summary>
        public UiModels.License MapToUi(SolleNix.Sciter.Types.License source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.License
            {
                TrialInfo = MapToUi(source.TrialInfo),
                LicenseInfo = MapToUi(source.LicenseInfo),
                LicenseKey = source.LicenseKey,
                TotalDevices = source.TotalDevices,
                ActiveDevices = source.ActiveDevices,
                ExpirationDate = MapToUi(source.ExpirationDate),
            };
        }

        /// <summary>
        /// DriverType is cast inline. ProxyPort is copied without a range check. HTTPS and proxy
        /// settings are nested conversions.
        /// </summary>
        public UiModels.NetworkSettings MapToUi(SolleNix.Sciter.Types.NetworkSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.NetworkSettings
            {
                DriverType = (Sollenix.UI.Models.DriverType)source.DriverType,
                UseAsProxy = source.UseAsProxy,
                ProxyPort = source.ProxyPort,
                HttpsSettings = MapToUi(source.HttpsSettings),
                ProxySettings = MapToUi(source.ProxySettings),
            };
        }

        /// <summary>
        /// ErrorCode is cast by number. A code the target enum lacks still arrives as its raw
        /// number, and ErrorDescription is copied as given.
        /// </summary>
        public UiModels.OperationResult MapToUi(SolleNix.Sciter.Types.OperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.OperationResult
            {
                ErrorCode = (Sollenix.UI.Models.ErrorCode)source.ErrorCode,
                ErrorDescription = source.ErrorDescription,
            };
        }

        /// <summary>
        /// Name and RefName are copied unchanged.
        /// </summary>
        public UiModels.PageView MapToUi(SolleNix.Sciter.Types.PageView source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.PageView
            {
                Name = source.Name,
                RefName = source.RefName,
            };
        }

        /// <summary>
        /// Built with statements because Users must be appended after construction. The allowlist
        /// and blocklist both go through the DomainsList overload.
        /// </summary>
        public UiModels.ParentalControlSettings MapToUi(SolleNix.Sciter.Types.ParentalControlSettings source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.ParentalControlSettings();
            result.Enabled = source.Enabled;
            result.BlockAdultWebsites = source.BlockAdultWebsites;
            result.IsSafeSearchEnabled = source.IsSafeSearchEnabled;
            result.IsBlockExecutablesDownloadEnabled = source.IsBlockExecutablesDownloadEnabled;
            result.ProtectSettingWithPassword = source.ProtectSettingWithPassword;
            result.Password = source.Password;
            result.DomainsAllowlist = MapToUi(source.DomainsAllowlist);
            result.DomainsBlocklist = MapToUi(source.DomainsBlocklist);
            // Each user is converted through the User overload. A null Users list leaves the
            // target list as constructed.
            if (source.Users != null)
            {
                result.Users.AddRange(source.Users.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The wrapper-value overloads from here to UInt64Value keep an absent value (a null
        /// wrapper) distinct from a present default. A wrapper holding false maps to a wrapper
        /// holding false, not to null.
        /// </summary>
        public UiModels.BoolValue MapToUi(SolleNix.Sciter.Types.BoolValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BoolValue
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// Value is assigned straight across with no conversion step in this method.
        /// </summary>
        public UiModels.BytesValue MapToUi(SolleNix.Sciter.Types.BytesValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BytesValue
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The double passes through without rounding. The float overload below is separate, so no
        /// conversion happens between the two widths.
        /// </summary>
        public UiModels.DoubleValue MapToUi(SolleNix.Sciter.Types.DoubleValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DoubleValue
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The float value is copied as is, so NaN or infinity reach the UI unchanged.
        /// </summary>
        public UiModels.FloatValue MapToUi(SolleNix.Sciter.Types.FloatValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.FloatValue
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The 32-bit value is copied without widening. It stays a separate overload from the
        /// 64-bit one.
        /// </summary>
        public UiModels.Int32Value MapToUi(SolleNix.Sciter.Types.Int32Value source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Int32Value
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The 64-bit value is copied as is, so the full range, including negative values,
        /// survives.
        /// </summary>
        public UiModels.Int64Value MapToUi(SolleNix.Sciter.Types.Int64Value source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Int64Value
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The string is assigned as is. A wrapper holding an empty string is still a present
        /// value, distinct from a null wrapper.
        /// </summary>
        public UiModels.StringValue MapToUi(SolleNix.Sciter.Types.StringValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StringValue
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The unsigned 32-bit value is copied unchanged.
        /// </summary>
        public UiModels.UInt32Value MapToUi(SolleNix.Sciter.Types.UInt32Value source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UInt32Value
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// The unsigned 64-bit value is copied unchanged, with no narrowing.
        /// </summary>
        public UiModels.UInt64Value MapToUi(SolleNix.Sciter.Types.UInt64Value source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UInt64Value
            {
                Value = source.Value,
            };
        }

        /// <summary>
        /// Both enums are cast by number. A restart reason is carried even when the protection
        /// state would not call for one, since nothing here links the two.
        /// </summary>
        public UiModels.ProtectionStateResult MapToUi(SolleNix.Sciter.Types.ProtectionStateResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ProtectionStateResult
            {
                ProtectionState = (Sollenix.UI.Models.ProtectionState)source.ProtectionState,
                RestartReason = (Sollenix.UI.Models.RestartReason)source.RestartReason,
            };
        }

        /// <summary>
        /// The settings type is cast by number, and the manual configuration is converted
        /// regardless of that type. Nothing here makes one depend on the other.
        /// </summary>
        public UiModels.ProxySettings MapToUi(SolleNix.Sciter.Types.ProxySettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ProxySettings
            {
                ProxySettingsType = (Sollenix.UI.Models.ProxySettingsType)source.ProxySettingsType,
                ManualProxyConfiguration = MapToUi(source.ManualProxyConfiguration),
            };
        }

        /// <summary>
        /// Built with statements because two repeated fields must be appended after construction.
        /// </summary>
        public UiModels.RegionalFilter MapToUi(SolleNix.Sciter.Types.RegionalFilter source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.RegionalFilter();
            // The filter ids are appended unconverted and in order. A null list is skipped.
            if (source.FilterIds != null)
            {
                result.FilterIds.AddRange(source.FilterIds);
            }

            result.Uid = source.Uid;
            result.Region = source.Region;
            result.Enabled = source.Enabled;
            // The names list is copied independently of the ids. Differing lengths, such as three
            // ids and two names, are kept as they are.
            if (source.FilterNames != null)
            {
                result.FilterNames.AddRange(source.FilterNames);
            }

            // LastUpdateTime goes through the overload for its declared type, so a null time stays
            // null.
            result.LastUpdateTime = MapToUi(source.LastUpdateTime);
            return result;
        }

        /// <summary>
        /// The two flags are copied. RegionalLists is converted by the overload its declared type
        /// selects.
        /// </summary>
        public UiModels.RegionalFiltersSettings MapToUi(SolleNix.Sciter.Types.RegionalFiltersSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.RegionalFiltersSettings
            {
                Enabled = source.Enabled,
                AutoDetectRegionalList = source.AutoDetectRegionalList,
                RegionalLists = MapToUi(source.RegionalLists),
            };
        }

        /// <summary>
        /// Tab is cast by number into RouteName, matching the standalone RouteName overload.
        /// </summary>
        public UiModels.RouteItem MapToUi(SolleNix.Sciter.Types.RouteItem source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.RouteItem
            {
                Tab = (Sollenix.UI.Models.RouteName)source.Tab,
            };
        }

        /// <summary>
        /// Four repeated fields are interleaved with scalar and nested fields, so statements
        /// replace the object initializer.
        /// </summary>
        public UiModels.SettingsFromImportUrl MapToUi(SolleNix.Sciter.Types.SettingsFromImportUrl source)
        {
            if (source == null)
            {
                return null;
            }

            // The four lists have separate null checks, so one null list does not skip the others.
            var result = new UiModels.SettingsFromImportUrl();
            // Filter names are appended as plain strings in source order.
            if (source.FiltersNames != null)
            {
                result.FiltersNames.AddRange(source.FiltersNames);
            }

            // Custom filter names are copied independently of the regular filter names above.
            if (source.CustomFiltersNames != null)
            {
                result.CustomFiltersNames.AddRange(source.CustomFiltersNames);
            }

            // AppsCount is copied, not derived from any list here.
            result.AppsCount = source.AppsCount;
            result.DnsServerName = source.DnsServerName;
            // DNS filter entries are appended unconverted.
            if (source.DnsFilters != null)
            {
                result.DnsFilters.AddRange(source.DnsFilters);
            }

            // The tracking protection settings go through the overload for their declared type,
            // and may be null.
            result.TrackingProtectionSettings = MapToUi(source.TrackingProtectionSettings);
            // User script names are appended in order, and a null list is skipped.
            if (source.UserScriptsNames != null)
            {
                result.UserScriptsNames.AddRange(source.UserScriptsNames);
            }

            // ImportUrl is copied as given. No parsing or validation of the URL happens here.
            result.ImportUrl = source.ImportUrl;
            return result;
        }

        /// <summary>
        /// PageView and CustomEvent are both mapped. Nothing here requires exactly one of them to
        /// be set, so both or neither may arrive.
        /// </summary>
        public UiModels.TelemetryEvent MapToUi(SolleNix.Sciter.Types.TelemetryEvent source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.TelemetryEvent
            {
                PageView = MapToUi(source.PageView),
                CustomEvent = MapToUi(source.CustomEvent),
            };
        }

        /// <summary>
        /// The five tracking-protection groups are converted by their own overloads, defined
        /// further down. A null group stays null while the rest map.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettings MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettings
            {
                General = MapToUi(source.General),
                TrackingMethods = MapToUi(source.TrackingMethods),
                BrowserApi = MapToUi(source.BrowserApi),
                WindowsTracking = MapToUi(source.WindowsTracking),
                Miscellaneous = MapToUi(source.Miscellaneous),
            };
        }

        /// <summary>
        /// Level is cast by number, the same conversion as the TrackingSettingsLevel overload.
        /// </summary>
        public UiModels.TrackingSettingsLevelValue MapToUi(SolleNix.Sciter.Types.TrackingSettingsLevelValue source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.TrackingSettingsLevelValue
            {
                Level = (Sollenix.UI.Models.TrackingSettingsLevel)source.Level,
            };
        }

        /// <summary>
        /// UserName and Enabled are copied unchanged.
        /// </summary>
        public UiModels.User MapToUi(SolleNix.Sciter.Types.User source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.User
            {
                UserName = source.UserName,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// Email is copied as given, with no format check.
        /// </summary>
        public UiModels.UserAuthState MapToUi(SolleNix.Sciter.Types.UserAuthState source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserAuthState
            {
                Email = source.Email,
            };
        }

        /// <summary>
        /// Id, Rule and Enabled are copied. The rule text is not parsed or validated here.
        /// </summary>
        public UiModels.UserRule MapToUi(SolleNix.Sciter.Types.UserRule source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRule
            {
                Id = source.Id,
                Rule = source.Rule,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// The rules type is cast by number. Rules and FilePath are assigned as is, whichever of
        /// them the source filled.
        /// </summary>
        public UiModels.UserRulesTypedOperationRequest MapToUi(SolleNix.Sciter.Types.UserRulesTypedOperationRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRulesTypedOperationRequest
            {
                Type = (Sollenix.UI.Models.UserRulesType)source.Type,
                Rules = source.Rules,
                FilePath = source.FilePath,
            };
        }

        /// <summary>
        /// Built with statements because the rule list must be appended after construction.
        /// </summary>
        public UiModels.UserRulesViewState MapToUi(SolleNix.Sciter.Types.UserRulesViewState source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.UserRulesViewState();
            // Each rule is converted through the UserRule overload, and a null list is skipped.
            if (source.UserRules != null)
            {
                result.UserRules.AddRange(source.UserRules.Select(MapToUi));
            }

            // The paging numbers are copied with no check between them, so CurrentPage 4 of
            // TotalPageCount 2 arrives unchanged.
            result.CurrentPage = source.CurrentPage;
            result.TotalPageCount = source.TotalPageCount;
            return result;
        }

        /// <summary>
        /// Type is cast by number into UserRulesType.
        /// </summary>
        public UiModels.UserRulesViewStateChangedType MapToUi(SolleNix.Sciter.Types.UserRulesViewStateChangedType source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRulesViewStateChangedType
            {
                Type = (Sollenix.UI.Models.UserRulesType)source.Type,
            };
        }

        /// <summary>
        /// Here the operation result is held in a property named Result rather than
        /// OperationResult. It is still converted through the OperationResult overload by its
        /// declared type.
        /// </summary>
        public UiModels.UserRulesViewStateOperationResult MapToUi(SolleNix.Sciter.Types.UserRulesViewStateOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRulesViewStateOperationResult
            {
                Result = MapToUi(source.Result),
                EditorViewState = MapToUi(source.EditorViewState),
            };
        }

        /// <summary>
        /// Installed and Enabled are copied independently, and nothing here requires Enabled to
        /// imply Installed.
        /// </summary>
        public UiModels.SollenixVpnSettings MapToUi(SolleNix.Sciter.Types.SollenixVpnSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SollenixVpnSettings
            {
                Installed = source.Installed,
                Enabled = source.Enabled,
            };
        }

        /// <summary>
        /// No null guard is needed because the parameter is an enum, a value type. The cast keeps
        /// the number, so member numbering must agree between the two enums.
        /// </summary>
        public UiModels.BlockingMode MapToUi(SolleNix.Sciter.Types.BlockingMode source)
        {
            return (Sollenix.UI.Models.BlockingMode)source;
        }

        /// <summary>
        /// Numeric cast with no validation. An undefined source number passes through as an
        /// undefined target value.
        /// </summary>
        public UiModels.DnsFallbackMode MapToUi(SolleNix.Sciter.Types.DnsFallbackMode source)
        {
            return (Sollenix.UI.Models.DnsFallbackMode)source;
        }

        /// <summary>
        /// Same numeric cast as the inline conversion in SecureDnsFilteringMethodAdvancedSetting,
        /// so both paths agree.
        /// </summary>
        public UiModels.SecureDnsFilteringMethod MapToUi(SolleNix.Sciter.Types.SecureDnsFilteringMethod source)
        {
            return (Sollenix.UI.Models.SecureDnsFilteringMethod)source;
        }

        /// <summary>
        /// Copies no fields, so only presence survives: a non-null source always yields an empty
        /// target object.
        /// </summary>
        public UiModels.MacOsAdvancedSettings MapToUi(SolleNix.Sciter.Types.MacOsAdvancedSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.MacOsAdvancedSettings();
        }

        /// <summary>
        /// Enabled and Consented are copied independently. The filter collection goes through the
        /// AnnoyancesFilters overload.
        /// </summary>
        public UiModels.AnnoyancesFiltersConsentSettings MapToUi(SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AnnoyancesFiltersConsentSettings
            {
                Enabled = source.Enabled,
                Consented = source.Consented,
                Filters = MapToUi(source.Filters),
            };
        }

        /// <summary>
        /// The only content is the filter list, which is appended element by element through the
        /// AnnoyancesFilter overload.
        /// </summary>
        public UiModels.AnnoyancesFilters MapToUi(SolleNix.Sciter.Types.AnnoyancesFilters source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.AnnoyancesFilters();
            if (source.Filters != null)
            {
                result.Filters.AddRange(source.Filters.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The four descriptive fields are copied as given, including FilterId.
        /// </summary>
        public UiModels.AnnoyancesFilter MapToUi(SolleNix.Sciter.Types.AnnoyancesFilter source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AnnoyancesFilter
            {
                Name = source.Name,
                Description = source.Description,
                Homepage = source.Homepage,
                FilterId = source.FilterId,
            };
        }

        /// <summary>
        /// Same numeric cast as the inline PlatformType conversion in AppInfo.
        /// </summary>
        public UiModels.PlatformType MapToUi(SolleNix.Sciter.Types.PlatformType source)
        {
            return (Sollenix.UI.Models.PlatformType)source;
        }

        /// <summary>
        /// Same numeric cast as the inline OsArchitecture conversion in AppInfo.
        /// </summary>
        public UiModels.OsArchitecture MapToUi(SolleNix.Sciter.Types.OsArchitecture source)
        {
            return (Sollenix.UI.Models.OsArchitecture)source;
        }

        /// <summary>
        /// The three version strings are copied unchanged. No parsing or comparison happens here.
        /// </summary>
        public UiModels.LibrariesVersions MapToUi(SolleNix.Sciter.Types.LibrariesVersions source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.LibrariesVersions
            {
                CorelibsVersion = source.CorelibsVersion,
                DnslibsVersion = source.DnslibsVersion,
                ScripletsVersion = source.ScripletsVersion,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in RateUsDialogResult below.
        /// </summary>
        public UiModels.RateUsDialogUserChoice MapToUi(SolleNix.Sciter.Types.RateUsDialogUserChoice source)
        {
            return (Sollenix.UI.Models.RateUsDialogUserChoice)source;
        }

        /// <summary>
        /// UserChoice is cast inline, with the same result as the RateUsDialogUserChoice overload.
        /// </summary>
        public UiModels.RateUsDialogResult MapToUi(SolleNix.Sciter.Types.RateUsDialogResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.RateUsDialogResult
            {
                UserChoice = (Sollenix.UI.Models.RateUsDialogUserChoice)source.UserChoice,
            };
        }

        /// <summary>
        /// Numeric cast shared by the Category fields of MultiApplication and Application.
        /// </summary>
        public UiModels.ApplicationCategory MapToUi(SolleNix.Sciter.Types.ApplicationCategory source)
        {
            return (Sollenix.UI.Models.ApplicationCategory)source;
        }

        /// <summary>
        /// Category is cast inline. Removed is copied, so removed entries still map rather than
        /// being filtered out here.
        /// </summary>
        public UiModels.MultiApplication MapToUi(SolleNix.Sciter.Types.MultiApplication source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.MultiApplication
            {
                Uid = source.Uid,
                Name = source.Name,
                Description = source.Description,
                Icon = source.Icon,
                Category = (Sollenix.UI.Models.ApplicationCategory)source.Category,
                Removed = source.Removed,
            };
        }

        /// <summary>
        /// Same as MultiApplication plus Path and Version, which are copied as given. Removed
        /// entries are carried, not dropped.
        /// </summary>
        public UiModels.Application MapToUi(SolleNix.Sciter.Types.Application source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Application
            {
                Uid = source.Uid,
                Name = source.Name,
                Description = source.Description,
                Icon = source.Icon,
                Path = source.Path,
                Version = source.Version,
                Category = (Sollenix.UI.Models.ApplicationCategory)source.Category,
                Removed = source.Removed,
            };
        }

        /// <summary>
        /// Numeric cast. LogLevel members must keep matching numbers on both sides.
        /// </summary>
        public UiModels.LogLevel MapToUi(SolleNix.Sciter.Types.LogLevel source)
        {
            return (Sollenix.UI.Models.LogLevel)source;
        }

        /// <summary>
        /// Numeric cast into FilterUpdateInterval.
        /// </summary>
        public UiModels.FilterUpdateInterval MapToUi(SolleNix.Sciter.Types.FilterUpdateInterval source)
        {
            return (Sollenix.UI.Models.FilterUpdateInterval)source;
        }

        /// <summary>
        /// Numeric cast into UpdateChannel.
        /// </summary>
        public UiModels.UpdateChannel MapToUi(SolleNix.Sciter.Types.UpdateChannel source)
        {
            return (Sollenix.UI.Models.UpdateChannel)source;
        }

        /// <summary>
        /// Numeric cast into ColorTheme.
        /// </summary>
        public UiModels.ColorTheme MapToUi(SolleNix.Sciter.Types.ColorTheme source)
        {
            return (Sollenix.UI.Models.ColorTheme)source;
        }

        /// <summary>
        /// Numeric cast into SystemColorTheme.
        /// </summary>
        public UiModels.SystemColorTheme MapToUi(SolleNix.Sciter.Types.SystemColorTheme source)
        {
            return (Sollenix.UI.Models.SystemColorTheme)source;
        }

        /// <summary>
        /// Five fields are enum casts done inline. They give the same results as the standalone
        /// overloads above.
        /// </summary>
        public UiModels.ApplicationSettings MapToUi(SolleNix.Sciter.Types.ApplicationSettings source)
        {
            if (source == null)
            {
                return null;
            }

            // LanguageCode is copied as is, and no fallback language is substituted when it is
            // null or empty.
            return new UiModels.ApplicationSettings
            {
                IsRunOnStartup = source.IsRunOnStartup,
                IsAutoUpdateEnabled = source.IsAutoUpdateEnabled,
                LanguageCode = source.LanguageCode,
                ColorTheme = (Sollenix.UI.Models.ColorTheme)source.ColorTheme,
                SystemColorTheme = (Sollenix.UI.Models.SystemColorTheme)source.SystemColorTheme,
                EnableSystemTheme = source.EnableSystemTheme,
                UpdateChannel = (Sollenix.UI.Models.UpdateChannel)source.UpdateChannel,
                FilterUpdateInterval = (Sollenix.UI.Models.FilterUpdateInterval)source.FilterUpdateInterval,
                LogLevel = (Sollenix.UI.Models.LogLevel)source.LogLevel,
                IsSidePanelShown = source.IsSidePanelShown,
                SendTelemetry = source.SendTelemetry,
            };
        }

        /// <summary>
        /// Numeric cast, the same as the inline Status cast in ApplicationReadyResult.
        /// </summary>
        public UiModels.ApplicationReadyStatus MapToUi(SolleNix.Sciter.Types.ApplicationReadyStatus source)
        {
            return (Sollenix.UI.Models.ApplicationReadyStatus)source;
        }

        /// <summary>
        /// The management collection is converted by its overload, and FilterUnknownApps is a plain
        /// copy.
        /// </summary>
        public UiModels.GetApplicationsResponse MapToUi(SolleNix.Sciter.Types.GetApplicationsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.GetApplicationsResponse
            {
                ApplicationsManagement = MapToUi(source.ApplicationsManagement),
                FilterUnknownApps = source.FilterUnknownApps,
            };
        }

        /// <summary>
        /// The list of per-application entries is appended element by element through the
        /// ApplicationManagementData overload.
        /// </summary>
        public UiModels.ApplicationsManagement MapToUi(SolleNix.Sciter.Types.ApplicationsManagement source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.ApplicationsManagement();
            // A null list leaves the target's list as constructed, and an empty list appends
            // nothing.
            if (source.ApplicationsManagement_ != null)
            {
                result.ApplicationsManagement_.AddRange(source.ApplicationsManagement_.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The application, its filtering status and its problem status are mapped independently,
        /// so any one may be null.
        /// </summary>
        public UiModels.ApplicationManagementData MapToUi(SolleNix.Sciter.Types.ApplicationManagementData source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ApplicationManagementData
            {
                Application = MapToUi(source.Application),
                FilteringStatus = MapToUi(source.FilteringStatus),
                FilteringProblemStatus = MapToUi(source.FilteringProblemStatus),
            };
        }

        /// <summary>
        /// The three flags are copied without reconciling them, so FilterHttps can be set while
        /// FilterTraffic is not.
        /// </summary>
        public UiModels.ApplicationFilteringStatus MapToUi(SolleNix.Sciter.Types.ApplicationFilteringStatus source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ApplicationFilteringStatus
            {
                RouteTraffic = source.RouteTraffic,
                FilterTraffic = source.FilterTraffic,
                FilterHttps = source.FilterHttps,
            };
        }

        /// <summary>
        /// Route and filter problems are converted separately by the overload for their declared
        /// type.
        /// </summary>
        public UiModels.ApplicationFilteringProblemStatus MapToUi(SolleNix.Sciter.Types.ApplicationFilteringProblemStatus source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ApplicationFilteringProblemStatus
            {
                RouteProblem = MapToUi(source.RouteProblem),
                FilterProblem = MapToUi(source.FilterProblem),
            };
        }

        /// <summary>
        /// IssueUrl is copied as given.
        /// </summary>
        public UiModels.ProblemInfo MapToUi(SolleNix.Sciter.Types.ProblemInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ProblemInfo
            {
                IssueUrl = source.IssueUrl,
            };
        }

        /// <summary>
        /// The nested status goes through its overload, and ApplicationUid is copied unchanged.
        /// </summary>
        public UiModels.SetFilteringStatusRequest MapToUi(SolleNix.Sciter.Types.SetFilteringStatusRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SetFilteringStatusRequest
            {
                FilteringStatus = MapToUi(source.FilteringStatus),
                ApplicationUid = source.ApplicationUid,
            };
        }

        /// <summary>
        /// Both flags are copied as is.
        /// </summary>
        public UiModels.SetFilterAllStatusRequest MapToUi(SolleNix.Sciter.Types.SetFilterAllStatusRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SetFilterAllStatusRequest
            {
                FilterTraffic = source.FilterTraffic,
                IgnoreFilterProblem = source.IgnoreFilterProblem,
            };
        }

        /// <summary>
        /// Both flags are copied as is.
        /// </summary>
        public UiModels.SetRouteAllStatusRequest MapToUi(SolleNix.Sciter.Types.SetRouteAllStatusRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SetRouteAllStatusRequest
            {
                RouteTraffic = source.RouteTraffic,
                IgnoreRouteProblem = source.IgnoreRouteProblem,
            };
        }

        /// <summary>
        /// Pairs the operation result with the auth state. Both are mapped even on error.
        /// </summary>
        public UiModels.UserAuthStateOperationalResult MapToUi(SolleNix.Sciter.Types.UserAuthStateOperationalResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserAuthStateOperationalResult
            {
                OperationResult = MapToUi(source.OperationResult),
                UserAuthState = MapToUi(source.UserAuthState),
            };
        }

        /// <summary>
        /// Numeric cast, the same as the inline ApplicationState cast in the Browser overload.
        /// </summary>
        public UiModels.BrowserApplicationState MapToUi(SolleNix.Sciter.Types.BrowserApplicationState source)
        {
            return (Sollenix.UI.Models.BrowserApplicationState)source;
        }

        /// <summary>
        /// DefaultBrowser and OtherBrowsers are converted by the overloads their declared types
        /// select. The legacy flag is a plain copy.
        /// </summary>
        public UiModels.BrowserAssistantSettings MapToUi(SolleNix.Sciter.Types.BrowserAssistantSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BrowserAssistantSettings
            {
                DefaultBrowser = MapToUi(source.DefaultBrowser),
                OtherBrowsers = MapToUi(source.OtherBrowsers),
                EnableLegacyAssistant = source.EnableLegacyAssistant,
            };
        }

        /// <summary>
        /// Each browser is converted through the Browser overload, in source order.
        /// </summary>
        public UiModels.BrowsersList MapToUi(SolleNix.Sciter.Types.BrowsersList source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.BrowsersList();
            if (source.Browsers != null)
            {
                result.Browsers.AddRange(source.Browsers.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The four flags are copied unchanged.
        /// </summary>
        public UiModels.BrowsingSecuritySettings MapToUi(SolleNix.Sciter.Types.BrowsingSecuritySettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.BrowsingSecuritySettings
            {
                Enabled = source.Enabled,
                NotifyAboutBlockedRequests = source.NotifyAboutBlockedRequests,
                EnableSoundNotifications = source.EnableSoundNotifications,
                SendAnonymousStats = source.SendAnonymousStats,
            };
        }

        /// <summary>
        /// The four descriptive fields are copied as given.
        /// </summary>
        public UiModels.Company MapToUi(SolleNix.Sciter.Types.Company source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Company
            {
                Uid = source.Uid,
                Name = source.Name,
                Description = source.Description,
                Icon = source.Icon,
            };
        }

        /// <summary>
        /// Numeric cast into DnsOperationError.
        /// </summary>
        public UiModels.DnsOperationError MapToUi(SolleNix.Sciter.Types.DnsOperationError source)
        {
            return (Sollenix.UI.Models.DnsOperationError)source;
        }

        /// <summary>
        /// Same cast as the inline Protocol conversion in the DnsServer overload.
        /// </summary>
        public UiModels.DnsServerProtocol MapToUi(SolleNix.Sciter.Types.DnsServerProtocol source)
        {
            return (Sollenix.UI.Models.DnsServerProtocol)source;
        }

        /// <summary>
        /// Same cast as the per-element feature conversion in the DnsServer overload.
        /// </summary>
        public UiModels.DnsServerFeature MapToUi(SolleNix.Sciter.Types.DnsServerFeature source)
        {
            return (Sollenix.UI.Models.DnsServerFeature)source;
        }

        /// <summary>
        /// Same cast as the inline ProviderType conversion in DnsProvider.
        /// </summary>
        public UiModels.DnsProviderType MapToUi(SolleNix.Sciter.Types.DnsProviderType source)
        {
            return (Sollenix.UI.Models.DnsProviderType)source;
        }

        /// <summary>
        /// Built with statements because the server list must be appended after construction.
        /// </summary>
        public UiModels.DnsProvider MapToUi(SolleNix.Sciter.Types.DnsProvider source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DnsProvider();
            result.Uid = source.Uid;
            result.Name = source.Name;
            result.Description = source.Description;
            result.Homepage = source.Homepage;
            if (source.Servers != null)
            {
                // Each server goes through the DnsServer overload. That overload copies its own
                // upstream and feature lists, so each provider is converted to the full depth.
                result.Servers.AddRange(source.Servers.Select(i => MapToUi(i)));
            }

            // ProviderType is cast by number after the list. The order does not matter because the
            // two are independent.
            result.ProviderType = (Sollenix.UI.Models.DnsProviderType)source.ProviderType;
            return result;
        }

        /// <summary>
        /// Type is cast into DnsServerFeature by number. Name and Description are copied as given.
        /// </summary>
        public UiModels.DnsFeatureInfo MapToUi(SolleNix.Sciter.Types.DnsFeatureInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DnsFeatureInfo
            {
                Type = (Sollenix.UI.Models.DnsServerFeature)source.Type,
                Name = source.Name,
                Description = source.Description,
            };
        }

        /// <summary>
        /// The providers and features are appended in two separate passes, each with its own null
        /// check.
        /// </summary>
        public UiModels.DnsProvidersList MapToUi(SolleNix.Sciter.Types.DnsProvidersList source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DnsProvidersList();
            if (source.Providers != null)
            {
                // Each provider is converted, with its servers, through the DnsProvider overload.
                result.Providers.AddRange(source.Providers.Select(MapToUi));
            }

            if (source.Features != null)
            {
                // The feature descriptions go through the DnsFeatureInfo overload, which depends
                // on the element type.
                result.Features.AddRange(source.Features.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The sole list is appended element by element through the overload for its element type.
        /// </summary>
        public UiModels.Domains MapToUi(SolleNix.Sciter.Types.Domains source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.Domains();
            if (source.Domains_ != null)
            {
                result.Domains_.AddRange(source.Domains_.Select(i => MapToUi(i)));
            }

            return result;
        }

        /// <summary>
        /// Built with statements because the domain list must be appended after construction.
        /// </summary>
        public UiModels.DomainsViewState MapToUi(SolleNix.Sciter.Types.DomainsViewState source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DomainsViewState();
            if (source.Domains != null)
            {
                result.Domains.AddRange(source.Domains.Select(i => MapToUi(i)));
            }

            result.CurrentPage = source.CurrentPage;
            result.TotalPageCount = source.TotalPageCount;
            // The total is copied, not recomputed from the list above, so the two can differ: 10
            // listed domains and 250 reported enabled arrive as given.
            result.TotalEnabledDomainsCount = source.TotalEnabledDomainsCount;
            return result;
        }

        /// <summary>
        /// Page and SearchQuery are copied without bounds checking or trimming.
        /// </summary>
        public UiModels.GetDomainsViewStateRequest MapToUi(SolleNix.Sciter.Types.GetDomainsViewStateRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.GetDomainsViewStateRequest
            {
                Page = source.Page,
                SearchQuery = source.SearchQuery,
            };
        }

        /// <summary>
        /// The nested domains container is converted by its overload, and the query is copied as
        /// is.
        /// </summary>
        public UiModels.CommonDomainsRequest MapToUi(SolleNix.Sciter.Types.CommonDomainsRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CommonDomainsRequest
            {
                Domains = MapToUi(source.Domains),
                SearchQuery = source.SearchQuery,
            };
        }

        /// <summary>
        /// The view state and the domain list are converted independently.
        /// </summary>
        public UiModels.CommonDomainsResponse MapToUi(SolleNix.Sciter.Types.CommonDomainsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.CommonDomainsResponse();
            result.ViewState = MapToUi(source.ViewState);
            if (source.Domains != null)
            {
                result.Domains.AddRange(source.Domains.Select(i => MapToUi(i)));
            }

            return result;
        }

        /// <summary>
        /// Follows the wrapper pattern: the operation result and the response are both converted
        /// regardless of error code.
        /// </summary>
        public UiModels.CommonDomainsResponseOperationResult MapToUi(SolleNix.Sciter.Types.CommonDomainsResponseOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CommonDomainsResponseOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                Response = MapToUi(source.Response),
            };
        }

        /// <summary>
        /// Pairs the operation result with the whole settings tree. A non-null EntireSettings is
        /// converted to its full depth even on error.
        /// </summary>
        public UiModels.EntireSettingsOperationResult MapToUi(SolleNix.Sciter.Types.EntireSettingsOperationResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.EntireSettingsOperationResult
            {
                OperationResult = MapToUi(source.OperationResult),
                EntireSettings = MapToUi(source.EntireSettings),
            };
        }

        /// <summary>
        /// Numeric cast, the same as the inline ExtensionType conversion in ExtensionMeta.
        /// </summary>
        public UiModels.ExtensionType MapToUi(SolleNix.Sciter.Types.ExtensionType source)
        {
            return (Sollenix.UI.Models.ExtensionType)source;
        }

        /// <summary>
        /// Each element goes through the ExtensionMeta overload, in source order.
        /// </summary>
        public UiModels.Extensions MapToUi(SolleNix.Sciter.Types.Extensions source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.Extensions();
            if (source.Extensions_ != null)
            {
                result.Extensions_.AddRange(source.Extensions_.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// Update results are appended through the overload for their element type, and a null list
        /// is skipped.
        /// </summary>
        public UiModels.ExtensionsUpdateResult MapToUi(SolleNix.Sciter.Types.ExtensionsUpdateResult source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.ExtensionsUpdateResult();
            if (source.UpdateResults != null)
            {
                result.UpdateResults.AddRange(source.UpdateResults.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// The extension metadata is converted by its overload, and OverrideExisting is copied
        /// unchanged.
        /// </summary>
        public UiModels.AddOrEditExtensionRequest MapToUi(SolleNix.Sciter.Types.AddOrEditExtensionRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AddOrEditExtensionRequest
            {
                ExtensionMeta = MapToUi(source.ExtensionMeta),
                OverrideExisting = source.OverrideExisting,
            };
        }

        /// <summary>
        /// Numeric cast, shared with the inline FilterType casts in Filter, FilterRules, FilterInfo
        /// and FilterRulesInfo.
        /// </summary>
        public UiModels.FilterType MapToUi(SolleNix.Sciter.Types.FilterType source)
        {
            return (Sollenix.UI.Models.FilterType)source;
        }

        /// <summary>
        /// Built with statements because two rule lists must be appended after construction.
        /// </summary>
        public UiModels.FilterRules MapToUi(SolleNix.Sciter.Types.FilterRules source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.FilterRules();
            result.FilterUid = source.FilterUid;
            result.FilterType = (Sollenix.UI.Models.FilterType)source.FilterType;
            // Rules and DisabledRules are copied independently, with no check that the disabled
            // ones also appear in Rules.
            if (source.Rules != null)
            {
                result.Rules.AddRange(source.Rules);
            }

            if (source.DisabledRules != null)
            {
                result.DisabledRules.AddRange(source.DisabledRules);
            }

            return result;
        }

        /// <summary>
        /// The uid is copied and the filter type is cast by number.
        /// </summary>
        public UiModels.FilterInfo MapToUi(SolleNix.Sciter.Types.FilterInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.FilterInfo
            {
                FilterUid = source.FilterUid,
                FilterType = (Sollenix.UI.Models.FilterType)source.FilterType,
            };
        }

        /// <summary>
        /// Same shape as FilterRules but with only one rule list. A null list is skipped.
        /// </summary>
        public UiModels.FilterRulesInfo MapToUi(SolleNix.Sciter.Types.FilterRulesInfo source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.FilterRulesInfo();
            result.FilterUid = source.FilterUid;
            result.FilterType = (Sollenix.UI.Models.FilterType)source.FilterType;
            if (source.Rules != null)
            {
                result.Rules.AddRange(source.Rules);
            }

            return result;
        }

        /// <summary>
        /// Enabled is copied, and each entry is converted through the RegionalFilter overload.
        /// </summary>
        public UiModels.RegionalFiltersList MapToUi(SolleNix.Sciter.Types.RegionalFiltersList source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.RegionalFiltersList();
            result.Enabled = source.Enabled;
            if (source.RegionalFilter != null)
            {
                result.RegionalFilter.AddRange(source.RegionalFilter.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// All five fields are copied as given, including the stack trace text and the platform
        /// error id.
        /// </summary>
        public UiModels.Exception MapToUi(SolleNix.Sciter.Types.Exception source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Exception
            {
                Message = source.Message,
                StackTrace = source.StackTrace,
                FailedMethodName = source.FailedMethodName,
                PlatformErrorId = source.PlatformErrorId,
                PlatformErrorMessage = source.PlatformErrorMessage,
            };
        }

        /// <summary>
        /// Numeric cast into IOError.
        /// </summary>
        public UiModels.IOError MapToUi(SolleNix.Sciter.Types.IOError source)
        {
            return (Sollenix.UI.Models.IOError)source;
        }

        /// <summary>
        /// Numeric cast into LicenseType, as used inline in LicenseInfo.
        /// </summary>
        public UiModels.LicenseType MapToUi(SolleNix.Sciter.Types.LicenseType source)
        {
            return (Sollenix.UI.Models.LicenseType)source;
        }

        /// <summary>
        /// Numeric cast into LicenseStatus, as used inline in LicenseInfo.
        /// </summary>
        public UiModels.LicenseStatus MapToUi(SolleNix.Sciter.Types.LicenseStatus source)
        {
            return (Sollenix.UI.Models.LicenseStatus)source;
        }

        /// <summary>
        /// Numeric cast into TrialStatus, as used inline in TrialInfo.
        /// </summary>
        public UiModels.TrialStatus MapToUi(SolleNix.Sciter.Types.TrialStatus source)
        {
            return (Sollenix.UI.Models.TrialStatus)source;
        }

        /// <summary>
        /// Numeric cast into TrialType, as used inline in TrialInfo.
        /// </summary>
        public UiModels.TrialType MapToUi(SolleNix.Sciter.Types.TrialType source)
        {
            return (Sollenix.UI.Models.TrialType)source;
        }

        /// <summary>
        /// Numeric cast into SubscriptionState, as used inline in SubscriptionInfo.
        /// </summary>
        public UiModels.SubscriptionState MapToUi(SolleNix.Sciter.Types.SubscriptionState source)
        {
            return (Sollenix.UI.Models.SubscriptionState)source;
        }

        /// <summary>
        /// Pairs the operation result with the license. The License overload converts the trial and
        /// license details further down.
        /// </summary>
        public UiModels.LicenseOperationalResult MapToUi(SolleNix.Sciter.Types.LicenseOperationalResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.LicenseOperationalResult
            {
                OperationResult = MapToUi(source.OperationResult),
                License = MapToUi(source.License),
            };
        }

        /// <summary>
        /// Both enums are cast inline. The discount is copied without a range check, so 150 arrives
        /// as 150.
        /// </summary>
        public UiModels.TrialInfo MapToUi(SolleNix.Sciter.Types.TrialInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.TrialInfo
            {
                TrialType = (Sollenix.UI.Models.TrialType)source.TrialType,
                TrialStatus = (Sollenix.UI.Models.TrialStatus)source.TrialStatus,
                LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent,
            };
        }

        /// <summary>
        /// NextBillDate goes through the overload for its declared type, and the state is cast by
        /// number.
        /// </summary>
        public UiModels.SubscriptionInfo MapToUi(SolleNix.Sciter.Types.SubscriptionInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SubscriptionInfo
            {
                NextBillDate = MapToUi(source.NextBillDate),
                SubscriptionState = (Sollenix.UI.Models.SubscriptionState)source.SubscriptionState,
            };
        }

        /// <summary>
        /// The two enums are cast inline and the subscription is nested. The discount percent is
        /// copied unchanged.
        /// </summary>
        public UiModels.LicenseInfo MapToUi(SolleNix.Sciter.Types.LicenseInfo source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.LicenseInfo
            {
                LicenseType = (Sollenix.UI.Models.LicenseType)source.LicenseType,
                LicenseStatus = (Sollenix.UI.Models.LicenseStatus)source.LicenseStatus,
                SubscriptionInfo = MapToUi(source.SubscriptionInfo),
                LicenseEndDiscountPercent = source.LicenseEndDiscountPercent,
            };
        }

        /// <summary>
        /// Numeric cast, the same as the inline DriverType cast in NetworkSettings.
        /// </summary>
        public UiModels.DriverType MapToUi(SolleNix.Sciter.Types.DriverType source)
        {
            return (Sollenix.UI.Models.DriverType)source;
        }

        /// <summary>
        /// Numeric cast, the same as the inline EV mode cast in HttpsSettings.
        /// </summary>
        public UiModels.FilterEvCertificateMode MapToUi(SolleNix.Sciter.Types.FilterEvCertificateMode source)
        {
            return (Sollenix.UI.Models.FilterEvCertificateMode)source;
        }

        /// <summary>
        /// Numeric cast, the same as the inline cast in ProxySettings.
        /// </summary>
        public UiModels.ProxySettingsType MapToUi(SolleNix.Sciter.Types.ProxySettingsType source)
        {
            return (Sollenix.UI.Models.ProxySettingsType)source;
        }

        /// <summary>
        /// Numeric cast, the same as the inline cast in ManualProxyConfiguration.
        /// </summary>
        public UiModels.ProxyType MapToUi(SolleNix.Sciter.Types.ProxyType source)
        {
            return (Sollenix.UI.Models.ProxyType)source;
        }

        /// <summary>
        /// Server, Port, Username and Password are copied as given, with no port range check.
        /// ProxyType is cast by number.
        /// </summary>
        public UiModels.ManualProxyConfiguration MapToUi(SolleNix.Sciter.Types.ManualProxyConfiguration source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ManualProxyConfiguration
            {
                Server = source.Server,
                Port = source.Port,
                Username = source.Username,
                Password = source.Password,
                ProxyType = (Sollenix.UI.Models.ProxyType)source.ProxyType,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in SetNotifyShownRequest.
        /// </summary>
        public UiModels.NotifyShownType MapToUi(SolleNix.Sciter.Types.NotifyShownType source)
        {
            return (Sollenix.UI.Models.NotifyShownType)source;
        }

        /// <summary>
        /// The three shown flags are copied independently.
        /// </summary>
        public UiModels.NotifyShown MapToUi(SolleNix.Sciter.Types.NotifyShown source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.NotifyShown
            {
                Vpn = source.Vpn,
                Assistant = source.Assistant,
                Trial = source.Trial,
            };
        }

        /// <summary>
        /// Type is cast by number into NotifyShownType.
        /// </summary>
        public UiModels.SetNotifyShownRequest MapToUi(SolleNix.Sciter.Types.SetNotifyShownRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SetNotifyShownRequest
            {
                Type = (Sollenix.UI.Models.NotifyShownType)source.Type,
            };
        }

        /// <summary>
        /// Numeric cast, the same as the inline ErrorCode conversion in OperationResult.
        /// </summary>
        public UiModels.ErrorCode MapToUi(SolleNix.Sciter.Types.ErrorCode source)
        {
            return (Sollenix.UI.Models.ErrorCode)source;
        }

        /// <summary>
        /// Numeric cast into OperationError.
        /// </summary>
        public UiModels.OperationError MapToUi(SolleNix.Sciter.Types.OperationError source)
        {
            return (Sollenix.UI.Models.OperationError)source;
        }

        /// <summary>
        /// Id and Message are copied as given.
        /// </summary>
        public UiModels.PlatformError MapToUi(SolleNix.Sciter.Types.PlatformError source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.PlatformError
            {
                Id = source.Id,
                Message = source.Message,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in ProtectionStateResult.
        /// </summary>
        public UiModels.ProtectionState MapToUi(SolleNix.Sciter.Types.ProtectionState source)
        {
            return (Sollenix.UI.Models.ProtectionState)source;
        }

        /// <summary>
        /// Numeric cast, as used inline in ProtectionStateResult.
        /// </summary>
        public UiModels.RestartReason MapToUi(SolleNix.Sciter.Types.RestartReason source)
        {
            return (Sollenix.UI.Models.RestartReason)source;
        }

        /// <summary>
        /// Numeric cast, as used inline in RouteItem.
        /// </summary>
        public UiModels.RouteName MapToUi(SolleNix.Sciter.Types.RouteName source)
        {
            return (Sollenix.UI.Models.RouteName)source;
        }

        /// <summary>
        /// Numeric cast, shared by every statistics request that carries a Period.
        /// </summary>
        public UiModels.StatisticsPeriod MapToUi(SolleNix.Sciter.Types.StatisticsPeriod source)
        {
            return (Sollenix.UI.Models.StatisticsPeriod)source;
        }

        /// <summary>
        /// Period is cast by number. No other field is carried.
        /// </summary>
        public UiModels.GeneralStatisticsRequest MapToUi(SolleNix.Sciter.Types.GeneralStatisticsRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.GeneralStatisticsRequest
            {
                Period = (Sollenix.UI.Models.StatisticsPeriod)source.Period,
            };
        }

        /// <summary>
        /// Built with statements because two lists are interleaved with the nested fields.
        /// </summary>
        public UiModels.GeneralStatisticsResponse MapToUi(SolleNix.Sciter.Types.GeneralStatisticsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.GeneralStatisticsResponse();
            result.AdblockingRequests = MapToUi(source.AdblockingRequests);
            // Each multi-application entry goes through the StatisticsForMultiApplication
            // overload. A null list is skipped.
            if (source.MultiApplicationsStatistics != null)
            {
                result.MultiApplicationsStatistics.AddRange(source.MultiApplicationsStatistics.Select(MapToUi));
            }

            result.DnsRequests = MapToUi(source.DnsRequests);
            // Company entries are converted separately from the application entries, and either
            // list may be null without affecting the other.
            if (source.CompaniesStatistics != null)
            {
                result.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(MapToUi));
            }

            // DataUsage is converted by its overload, and its byte counts are copied unchanged.
            result.DataUsage = MapToUi(source.DataUsage);
            return result;
        }

        /// <summary>
        /// Entity and Traffic are nested conversions. Count is copied, not derived from Traffic.
        /// </summary>
        public UiModels.StatisticsForMultiApplication MapToUi(SolleNix.Sciter.Types.StatisticsForMultiApplication source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsForMultiApplication
            {
                Entity = MapToUi(source.Entity),
                Traffic = MapToUi(source.Traffic),
                Count = source.Count,
            };
        }

        /// <summary>
        /// Same shape as the multi-application statistics: Count is a plain copy beside the two
        /// nested objects.
        /// </summary>
        public UiModels.StatisticsForCompany MapToUi(SolleNix.Sciter.Types.StatisticsForCompany source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsForCompany
            {
                Entity = MapToUi(source.Entity),
                Traffic = MapToUi(source.Traffic),
                Count = source.Count,
            };
        }

        /// <summary>
        /// Both uids are copied as given, and Period is cast by number.
        /// </summary>
        public UiModels.MultiApplicationStatisticsRequest MapToUi(SolleNix.Sciter.Types.MultiApplicationStatisticsRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.MultiApplicationStatisticsRequest
            {
                MultiApplicationUid = source.MultiApplicationUid,
                ApplicationUid = source.ApplicationUid,
                Period = (Sollenix.UI.Models.StatisticsPeriod)source.Period,
            };
        }

        /// <summary>
        /// Built with statements. Two statistics lists follow the three nested fields.
        /// </summary>
        public UiModels.MultiApplicationStatisticsResponse MapToUi(SolleNix.Sciter.Types.MultiApplicationStatisticsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.MultiApplicationStatisticsResponse();
            result.MultiApplication = MapToUi(source.MultiApplication);
            result.Application = MapToUi(source.Application);
            result.Requests = MapToUi(source.Requests);
            if (source.ApplicationsStatistics != null)
            {
                // Per-application entries go through the StatisticsForApplication overload.
                result.ApplicationsStatistics.AddRange(source.ApplicationsStatistics.Select(MapToUi));
            }

            if (source.CompaniesStatistics != null)
            {
                // Company entries are converted independently of the application entries.
                result.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(MapToUi));
            }

            result.DataUsage = MapToUi(source.DataUsage);
            return result;
        }

        /// <summary>
        /// Entity and Traffic are converted by the overloads for their declared types. No count is
        /// carried.
        /// </summary>
        public UiModels.StatisticsForApplication MapToUi(SolleNix.Sciter.Types.StatisticsForApplication source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsForApplication
            {
                Entity = MapToUi(source.Entity),
                Traffic = MapToUi(source.Traffic),
            };
        }

        /// <summary>
        /// Period is cast by number, as in the other statistics requests.
        /// </summary>
        public UiModels.DnsStatisticsRequest MapToUi(SolleNix.Sciter.Types.DnsStatisticsRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.DnsStatisticsRequest
            {
                Period = (Sollenix.UI.Models.StatisticsPeriod)source.Period,
            };
        }

        /// <summary>
        /// The requests summary and data usage are nested, and company entries are appended in
        /// between.
        /// </summary>
        public UiModels.DnsStatisticsResponse MapToUi(SolleNix.Sciter.Types.DnsStatisticsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.DnsStatisticsResponse();
            result.Requests = MapToUi(source.Requests);
            if (source.CompaniesStatistics != null)
            {
                result.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(MapToUi));
            }

            result.DataUsage = MapToUi(source.DataUsage);
            return result;
        }

        /// <summary>
        /// The uid, domain and subdomain strings are copied as given, and Period is cast.
        /// </summary>
        public UiModels.CompanyStatisticsRequest MapToUi(SolleNix.Sciter.Types.CompanyStatisticsRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CompanyStatisticsRequest
            {
                CompanyUid = source.CompanyUid,
                Domain = source.Domain,
                Subdomain = source.Subdomain,
                Period = (Sollenix.UI.Models.StatisticsPeriod)source.Period,
            };
        }

        /// <summary>
        /// Built with statements. Three lists are interleaved with five nested fields, and each
        /// list has its own null check.
        /// </summary>
        public UiModels.CompanyStatisticsResponse MapToUi(SolleNix.Sciter.Types.CompanyStatisticsResponse source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.CompanyStatisticsResponse();
            result.Company = MapToUi(source.Company);
            result.Domain = MapToUi(source.Domain);
            result.Subdomain = MapToUi(source.Subdomain);
            result.Requests = MapToUi(source.Requests);
            if (source.DomainsStatistics != null)
            {
                // Domain entries go through the StatisticsForDomain overload.
                result.DomainsStatistics.AddRange(source.DomainsStatistics.Select(MapToUi));
            }

            if (source.SubdomainsStatistics != null)
            {
                // Subdomain entries use the same element overload as the domain entries, selected
                // by element type.
                result.SubdomainsStatistics.AddRange(source.SubdomainsStatistics.Select(MapToUi));
            }

            result.DnsRequests = MapToUi(source.DnsRequests);
            if (source.MultiApplicationsStatistics != null)
            {
                // Multi-application entries are appended independently of the domain lists.
                result.MultiApplicationsStatistics.AddRange(source.MultiApplicationsStatistics.Select(MapToUi));
            }

            result.DataUsage = MapToUi(source.DataUsage);
            return result;
        }

        /// <summary>
        /// Entity and Traffic are nested conversions with no other fields.
        /// </summary>
        public UiModels.StatisticsForDomain MapToUi(SolleNix.Sciter.Types.StatisticsForDomain source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsForDomain
            {
                Entity = MapToUi(source.Entity),
                Traffic = MapToUi(source.Traffic),
            };
        }

        /// <summary>
        /// Ads, Trackers and Requests are copied separately, and nothing checks that Ads plus
        /// Trackers stays within Requests.
        /// </summary>
        public UiModels.StatisticsTraffic MapToUi(SolleNix.Sciter.Types.StatisticsTraffic source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsTraffic
            {
                Ads = source.Ads,
                Trackers = source.Trackers,
                Requests = source.Requests,
            };
        }

        /// <summary>
        /// The three byte counts are copied unchanged. SavedBytes is not derived from the other
        /// two.
        /// </summary>
        public UiModels.StatisticsDataUsage MapToUi(SolleNix.Sciter.Types.StatisticsDataUsage source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsDataUsage
            {
                SavedBytes = source.SavedBytes,
                DownloadedBytes = source.DownloadedBytes,
                UploadedBytes = source.UploadedBytes,
            };
        }

        /// <summary>
        /// The single flag is copied.
        /// </summary>
        public UiModels.StatisticsSettings MapToUi(SolleNix.Sciter.Types.StatisticsSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.StatisticsSettings
            {
                StatisticsEnabled = source.StatisticsEnabled,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in Feedback.
        /// </summary>
        public UiModels.FeedbackType MapToUi(SolleNix.Sciter.Types.FeedbackType source)
        {
            return (Sollenix.UI.Models.FeedbackType)source;
        }

        /// <summary>
        /// Email and Message are copied as given. AllowAttachLogs is copied, and the type is cast
        /// by number.
        /// </summary>
        public UiModels.Feedback MapToUi(SolleNix.Sciter.Types.Feedback source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Feedback
            {
                Email = source.Email,
                Message = source.Message,
                AllowAttachLogs = source.AllowAttachLogs,
                FeedbackType = (Sollenix.UI.Models.FeedbackType)source.FeedbackType,
            };
        }

        /// <summary>
        /// Seconds and Nanos are copied separately without normalizing. A source of 1 second and
        /// 1500000000 nanos arrives as is, not as 2 seconds and 500000000 nanos.
        /// </summary>
        public UiModels.Timestamp MapToUi(SolleNix.Sciter.Types.Timestamp source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.Timestamp
            {
                Seconds = source.Seconds,
                Nanos = source.Nanos,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in ClientHelloSplitSettings.
        /// </summary>
        public UiModels.ClientHelloSplitStrategy MapToUi(SolleNix.Sciter.Types.ClientHelloSplitStrategy source)
        {
            return (Sollenix.UI.Models.ClientHelloSplitStrategy)source;
        }

        /// <summary>
        /// Numeric cast, matching the inline Level casts in GeneralTrackingProtectionSettings and
        /// TrackingSettingsLevelValue.
        /// </summary>
        public UiModels.TrackingSettingsLevel MapToUi(SolleNix.Sciter.Types.TrackingSettingsLevel source)
        {
            return (Sollenix.UI.Models.TrackingSettingsLevel)source;
        }

        /// <summary>
        /// The four flags and the filter count are copied unchanged.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsGeneral MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsGeneral source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsGeneral
            {
                BlockTrackers = source.BlockTrackers,
                StripUrl = source.StripUrl,
                HideSearchQueries = source.HideSearchQueries,
                SendDoNotTrackHeader = source.SendDoNotTrackHeader,
                OtherPrivacyFiltersCount = source.OtherPrivacyFiltersCount,
            };
        }

        /// <summary>
        /// The three browser API flags are copied independently.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsBrowserAPI MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsBrowserAPI source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsBrowserAPI
            {
                PreventWebRtcIpLeak = source.PreventWebRtcIpLeak,
                BlockBrowserPushApi = source.BlockBrowserPushApi,
                BlockBrowserLocationApi = source.BlockBrowserLocationApi,
            };
        }

        /// <summary>
        /// The five flags are copied as given, with no dependency between them.
        /// </summary>
        public UiModels.CustomTrackingProtectionSettingsWindowsTracking MapToUi(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsWindowsTracking source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.CustomTrackingProtectionSettingsWindowsTracking
            {
                DisableWindowsTelemetry = source.DisableWindowsTelemetry,
                DisableWindowsRecall = source.DisableWindowsRecall,
                TurnOffAdvertisingId = source.TurnOffAdvertisingId,
                DisableWindowsDefender = source.DisableWindowsDefender,
                DisableWapPushMessageRoutingService = source.DisableWapPushMessageRoutingService,
            };
        }

        /// <summary>
        /// The parent Enabled flag and the two split settings are copied independently, so a split
        /// can be enabled while the parent is not.
        /// </summary>
        public UiModels.AntiDpiConfiguration MapToUi(SolleNix.Sciter.Types.AntiDpiConfiguration source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AntiDpiConfiguration
            {
                Enabled = source.Enabled,
                HttpSpaceJuggling = source.HttpSpaceJuggling,
                ClientHelloSplitSettings = MapToUi(source.ClientHelloSplitSettings),
                HttpSplitSettings = MapToUi(source.HttpSplitSettings),
            };
        }

        /// <summary>
        /// FragmentSize is copied with no minimum or maximum, and Strategy is cast by number.
        /// </summary>
        public UiModels.ClientHelloSplitSettings MapToUi(SolleNix.Sciter.Types.ClientHelloSplitSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ClientHelloSplitSettings
            {
                Enabled = source.Enabled,
                FragmentSize = source.FragmentSize,
                Strategy = (Sollenix.UI.Models.ClientHelloSplitStrategy)source.Strategy,
            };
        }

        /// <summary>
        /// Enabled and FragmentSize are copied unchanged.
        /// </summary>
        public UiModels.HttpSplitSettings MapToUi(SolleNix.Sciter.Types.HttpSplitSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.HttpSplitSettings
            {
                Enabled = source.Enabled,
                FragmentSize = source.FragmentSize,
            };
        }

        /// <summary>
        /// The period value is copied as is, with no unit conversion.
        /// </summary>
        public UiModels.SelfDestructionOfThirdPartyCookiesSettings MapToUi(SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SelfDestructionOfThirdPartyCookiesSettings
            {
                BlockThirdPartyCookies = source.BlockThirdPartyCookies,
                BlockThirdPartyCookiesPeriodMin = source.BlockThirdPartyCookiesPeriodMin,
            };
        }

        /// <summary>
        /// Mirrors the third-party cookie setting. The flag and the period are copied unchanged.
        /// </summary>
        public UiModels.SelfDestructionOfFirstPartyCookiesSettings MapToUi(SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.SelfDestructionOfFirstPartyCookiesSettings
            {
                BlockFirstPartyCookies = source.BlockFirstPartyCookies,
                BlockFirstPartyCookiesPeriodMin = source.BlockFirstPartyCookiesPeriodMin,
            };
        }

        /// <summary>
        /// The flag and the custom referrer are copied independently, so a custom value arrives
        /// even when the flag is off.
        /// </summary>
        public UiModels.HideRefererSettings MapToUi(SolleNix.Sciter.Types.HideRefererSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.HideRefererSettings
            {
                RemoveReferrerFromThirdPartyRequests = source.RemoveReferrerFromThirdPartyRequests,
                CustomReferrer = source.CustomReferrer,
            };
        }

        /// <summary>
        /// The flag and the custom user agent are copied independently.
        /// </summary>
        public UiModels.HideUserAgentSettings MapToUi(SolleNix.Sciter.Types.HideUserAgentSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.HideUserAgentSettings
            {
                HideUserAgent = source.HideUserAgent,
                CustomUserAgent = source.CustomUserAgent,
            };
        }

        /// <summary>
        /// The flag and the custom IP are copied as given, with no address validation.
        /// </summary>
        public UiModels.MaskIpAddressSettings MapToUi(SolleNix.Sciter.Types.MaskIpAddressSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.MaskIpAddressSettings
            {
                HideIp = source.HideIp,
                CustomIp = source.CustomIp,
            };
        }

        /// <summary>
        /// Numeric cast, as used inline in ApplicationUpdateResult.
        /// </summary>
        public UiModels.ApplicationUpdateStatus MapToUi(SolleNix.Sciter.Types.ApplicationUpdateStatus source)
        {
            return (Sollenix.UI.Models.ApplicationUpdateStatus)source;
        }

        /// <summary>
        /// Numeric cast, as used inline in EntitiesUpdateResult and EntityUpdateRequest.
        /// </summary>
        public UiModels.EntityType MapToUi(SolleNix.Sciter.Types.EntityType source)
        {
            return (Sollenix.UI.Models.EntityType)source;
        }

        /// <summary>
        /// Numeric cast, shared by both update-result overloads.
        /// </summary>
        public UiModels.EntityUpdateStatus MapToUi(SolleNix.Sciter.Types.EntityUpdateStatus source)
        {
            return (Sollenix.UI.Models.EntityUpdateStatus)source;
        }

        /// <summary>
        /// The status is cast by number, and the two version strings are copied as given.
        /// </summary>
        public UiModels.ApplicationUpdateResult MapToUi(SolleNix.Sciter.Types.ApplicationUpdateResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.ApplicationUpdateResult
            {
                UpdateStatus = (Sollenix.UI.Models.ApplicationUpdateStatus)source.UpdateStatus,
                AvailableVersion = source.AvailableVersion,
                AvailablePrettyVersion = source.AvailablePrettyVersion,
            };
        }

        /// <summary>
        /// Built with statements because the per-entity results must be appended after
        /// construction.
        /// </summary>
        public UiModels.EntitiesUpdateResult MapToUi(SolleNix.Sciter.Types.EntitiesUpdateResult source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new UiModels.EntitiesUpdateResult();
            result.Type = (Sollenix.UI.Models.EntityType)source.Type;
            result.UpdateStatus = (Sollenix.UI.Models.EntityUpdateStatus)source.UpdateStatus;
            if (source.Result != null)
            {
                // Each element goes through the EntityUpdateResult overload. The group status
                // above is not recomputed from these entries.
                result.Result.AddRange(source.Result.Select(MapToUi));
            }

            return result;
        }

        /// <summary>
        /// Name and Version are copied, and the per-entity status is cast by number.
        /// </summary>
        public UiModels.EntityUpdateResult MapToUi(SolleNix.Sciter.Types.EntityUpdateResult source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.EntityUpdateResult
            {
                Name = source.Name,
                Version = source.Version,
                UpdateStatus = (Sollenix.UI.Models.EntityUpdateStatus)source.UpdateStatus,
            };
        }

        /// <summary>
        /// Type is cast by number into EntityType.
        /// </summary>
        public UiModels.EntityUpdateRequest MapToUi(SolleNix.Sciter.Types.EntityUpdateRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.EntityUpdateRequest
            {
                Type = (Sollenix.UI.Models.EntityType)source.Type,
            };
        }

        /// <summary>
        /// Numeric cast, shared by the user-rules request types that follow.
        /// </summary>
        public UiModels.UserRulesType MapToUi(SolleNix.Sciter.Types.UserRulesType source)
        {
            return (Sollenix.UI.Models.UserRulesType)source;
        }

        /// <summary>
        /// Page and SearchQuery are copied without bounds checks, and the rules type is cast.
        /// </summary>
        public UiModels.GetUserRulesViewStateRequest MapToUi(SolleNix.Sciter.Types.GetUserRulesViewStateRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.GetUserRulesViewStateRequest
            {
                Page = source.Page,
                SearchQuery = source.SearchQuery,
                UserRulesType = (Sollenix.UI.Models.UserRulesType)source.UserRulesType,
            };
        }

        /// <summary>
        /// The rule goes through the UserRule overload, and the query and rules type are carried
        /// with it.
        /// </summary>
        public UiModels.AddOrEditUserRuleRequest MapToUi(SolleNix.Sciter.Types.AddOrEditUserRuleRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.AddOrEditUserRuleRequest
            {
                Rule = MapToUi(source.Rule),
                SearchQuery = source.SearchQuery,
                UserRulesType = (Sollenix.UI.Models.UserRulesType)source.UserRulesType,
            };
        }

        /// <summary>
        /// RuleId and SearchQuery are copied, and the rules type is cast by number.
        /// </summary>
        public UiModels.UserRuleOperationRequest MapToUi(SolleNix.Sciter.Types.UserRuleOperationRequest source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRuleOperationRequest
            {
                RuleId = source.RuleId,
                SearchQuery = source.SearchQuery,
                UserRulesType = (Sollenix.UI.Models.UserRulesType)source.UserRulesType,
            };
        }

        /// <summary>
        /// Rules is assigned as is, without splitting or validation.
        /// </summary>
        public UiModels.UserRules MapToUi(SolleNix.Sciter.Types.UserRules source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.UserRules
            {
                Rules = source.Rules,
            };
        }

        /// <summary>
        /// Numeric cast into WizardRouteName.
        /// </summary>
        public UiModels.WizardRouteName MapToUi(SolleNix.Sciter.Types.WizardRouteName source)
        {
            return (Sollenix.UI.Models.WizardRouteName)source;
        }

        /// <summary>
        /// The single flag is copied, and a null source returns null like every other overload
        /// taking a class.
        /// </summary>
        public UiModels.WizardSettings MapToUi(SolleNix.Sciter.Types.WizardSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new UiModels.WizardSettings
            {
                IsWizardNeeded = source.IsWizardNeeded,
            };
        }
    }
}

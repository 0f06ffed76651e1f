/*
 * Converts UI-side model objects into their Sciter-side counterparts through one public
 * MapToSciter overload per type. Because every overload has the same name, the compiler picks the
 * right one from the static type of each argument, with no runtime type checks. Composite types
 * call the overloads for their own members, so mapping a root such as EntireSettings walks the
 * whole object tree depth-first, in the order the members are written. Every class overload
 * returns null for a null source, so an absent subtree stays absent instead of throwing; enums are
 * converted by numeric casts with no lookup table. Lists are never assigned; each element is
 * mapped in order and appended with AddRange to the collection of the freshly created target. The
 * class has no fields, so no state carries over from one call to the next.
 */
using System;
using System.Linq;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Mappers
{
	/// <summary>
	/// Maps UI models to Sciter models.
	/// </summary>
	public class UiToSciterMapper : IUiToSciterMapper
	{

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AdblockingSettings"/> to <see cref="SolleNix.Sciter.Types.AdblockingSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AdblockingSettings MapToSciter(Sollenix.UI.Models.AdblockingSettings source)
		{
			// A null source gives a null result rather than an exception, so a parent such as
			// EntireSettings can map a missing AdblockingSettings without a guard of its own.
			// Every class overload below opens with the same check.
			if (source == null)
			{
				return null;
			}

			// All six members are plain values copied one to one. AdblockingFiltersCount is taken
			// as given and is not recounted, so a source count of 12 arrives as 12 even if no
			// filters are mapped alongside it.
			return new SolleNix.Sciter.Types.AdblockingSettings
			{
					Enabled = source.Enabled,
					BlockSearchAdsAndSelfPromotion = source.BlockSearchAdsAndSelfPromotion,
					DisabledOsAds = source.DisabledOsAds,
					UserRulesEnabled = source.UserRulesEnabled,
					BasicProtectionEnabled = source.BasicProtectionEnabled,
					AdblockingFiltersCount = source.AdblockingFiltersCount
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AdvancedSettings"/> to <see cref="SolleNix.Sciter.Types.AdvancedSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AdvancedSettings MapToSciter(Sollenix.UI.Models.AdvancedSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The two platform branches are mapped independently. A source with Windows settings
			// and a null MacOsAdvancedSettings yields a result whose macOS branch is null and
			// whose Windows branch is fully built.
			return new SolleNix.Sciter.Types.AdvancedSettings
			{
					WindowsAdvancedSettings = MapToSciter(source.WindowsAdvancedSettings),
					MacOsAdvancedSettings = MapToSciter(source.MacOsAdvancedSettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BlockingModeForDnsRules"/> to <see cref="SolleNix.Sciter.Types.BlockingModeForDnsRules"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BlockingModeForDnsRules MapToSciter(Sollenix.UI.Models.BlockingModeForDnsRules source)
		{
			if (source == null)
			{
				return null;
			}

			// Each of the four members is its own nested object and goes through the overload for
			// its declared type. If only CustomIpv6Address is null, only that member of the result
			// is null; the other three are still built.
			return new SolleNix.Sciter.Types.BlockingModeForDnsRules
			{
					AdblockBlockingMode = MapToSciter(source.AdblockBlockingMode),
					DnsBlockingMode = MapToSciter(source.DnsBlockingMode),
					CustomIpv4Address = MapToSciter(source.CustomIpv4Address),
					CustomIpv6Address = MapToSciter(source.CustomIpv6Address)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BooleanAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.BooleanAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BooleanAdvancedSetting MapToSciter(Sollenix.UI.Models.BooleanAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// Value and Enabled are kept as two separate flags and are not combined. A source with
			// Value false and Enabled true gives exactly that pair, so the receiver can still tell
			// a disabled setting from one switched off.
			return new SolleNix.Sciter.Types.BooleanAdvancedSetting
			{
					Value = source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BlockingModeAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.BlockingModeAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BlockingModeAdvancedSetting MapToSciter(Sollenix.UI.Models.BlockingModeAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// The enum is cast inline instead of going through the BlockingMode overload. Both
			// routes keep the underlying number, so a source Value of numeric 1 becomes target
			// numeric 1.
			return new SolleNix.Sciter.Types.BlockingModeAdvancedSetting
			{
					Value = (SolleNix.Sciter.Types.BlockingMode)source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsFallbackModeAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting MapToSciter(Sollenix.UI.Models.DnsFallbackModeAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is cast inline in the same way as in the BlockingMode overload. No check is
			// made that the number names a defined target member.
			return new SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting
			{
					Value = (SolleNix.Sciter.Types.DnsFallbackMode)source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsFallbackSettings"/> to <see cref="SolleNix.Sciter.Types.DnsFallbackSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsFallbackSettings MapToSciter(Sollenix.UI.Models.DnsFallbackSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The seven members are mapped in the order listed, each by its own overload. A null
			// member becomes a null member in the result; the others are unaffected.
			return new SolleNix.Sciter.Types.DnsFallbackSettings
			{
					EnableOnUpstreamsFailure = MapToSciter(source.EnableOnUpstreamsFailure),
					Mode = MapToSciter(source.Mode),
					CustomFallbacks = MapToSciter(source.CustomFallbacks),
					UseOnTimeout = MapToSciter(source.UseOnTimeout),
					CustomTimeout = MapToSciter(source.CustomTimeout),
					UseForExclusions = MapToSciter(source.UseForExclusions),
					Exclusions = MapToSciter(source.Exclusions)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExcludeAppsFromFiltering"/> to <see cref="SolleNix.Sciter.Types.ExcludeAppsFromFiltering"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExcludeAppsFromFiltering MapToSciter(Sollenix.UI.Models.ExcludeAppsFromFiltering source)
		{
			if (source == null)
			{
				return null;
			}

			// The member with the trailing underscore is mapped to the member of the same name on
			// the target; the underscore is part of the name on both sides.
			return new SolleNix.Sciter.Types.ExcludeAppsFromFiltering
			{
					ExcludeAppsFromFiltering_ = MapToSciter(source.ExcludeAppsFromFiltering_),
					FilteringExcludePath = MapToSciter(source.FilteringExcludePath)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExcludeIpRangesFromFiltering"/> to <see cref="SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering MapToSciter(Sollenix.UI.Models.ExcludeIpRangesFromFiltering source)
		{
			if (source == null)
			{
				return null;
			}

			// Both members go through their own overloads, so a null ExcludedIpRangesList still
			// leaves ExcludeIpRanges mapped.
			return new SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering
			{
					ExcludeIpRanges = MapToSciter(source.ExcludeIpRanges),
					ExcludedIpRangesList = MapToSciter(source.ExcludedIpRangesList)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterSecureDns"/> to <see cref="SolleNix.Sciter.Types.FilterSecureDns"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterSecureDns MapToSciter(Sollenix.UI.Models.FilterSecureDns source)
		{
			if (source == null)
			{
				return null;
			}

			// Both members are mapped separately; the result may carry a filtering method even
			// when FilterSecureDns_ is null.
			return new SolleNix.Sciter.Types.FilterSecureDns
			{
					FilterSecureDns_ = MapToSciter(source.FilterSecureDns_),
					SecureDnsFilteringMethod = MapToSciter(source.SecureDnsFilteringMethod)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RepeatedStringAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.RepeatedStringAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RepeatedStringAdvancedSetting MapToSciter(Sollenix.UI.Models.RepeatedStringAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// The object is built in steps because its list is not assigned: it is filled through
			// AddRange on the collection that the new object exposes.
			var i = new SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
			// With a null source list the target list is left as the new object created it, and
			// Enabled below is still copied.
			if (source.Value != null)
			{
				// Strings are appended in source order with no trimming, filtering or
				// de-duplication. A source list of "a", "a", "b" gives a target list of "a", "a",
				// "b".
				i.Value.AddRange(source.Value);
			}

			// Enabled is copied whether or not Value was present, so a setting with no list can
			// still be marked enabled.
			i.Enabled = source.Enabled;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SecureDnsFilteringMethodAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.SecureDnsFilteringMethodAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SecureDnsFilteringMethodAdvancedSetting MapToSciter(Sollenix.UI.Models.SecureDnsFilteringMethodAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is cast by number, giving the same result as the SecureDnsFilteringMethod
			// overload further down.
			return new SolleNix.Sciter.Types.SecureDnsFilteringMethodAdvancedSetting
			{
					Value = (SolleNix.Sciter.Types.SecureDnsFilteringMethod)source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StringAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.StringAdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StringAdvancedSetting MapToSciter(Sollenix.UI.Models.StringAdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is passed through as is, with no trimming or validation; an empty string stays
			// empty.
			return new SolleNix.Sciter.Types.StringAdvancedSetting
			{
					Value = source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TcpKeepaliveForOutgoingSockets"/> to <see cref="SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets MapToSciter(Sollenix.UI.Models.TcpKeepaliveForOutgoingSockets source)
		{
			if (source == null)
			{
				return null;
			}

			// The three parts of the keepalive setting are mapped separately by their overloads;
			// none is derived from another.
			return new SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets
			{
					EnableTcpKeepalive = MapToSciter(source.EnableTcpKeepalive),
					TcpKeepaliveIdleInterval = MapToSciter(source.TcpKeepaliveIdleInterval),
					TcpKeepaliveTimeoutSeconds = MapToSciter(source.TcpKeepaliveTimeoutSeconds)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Uint32AdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.Uint32AdvancedSetting"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Uint32AdvancedSetting MapToSciter(Sollenix.UI.Models.Uint32AdvancedSetting source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is assigned directly with no range check. A source of 0 stays 0 and the
			// largest value stays the largest value.
			return new SolleNix.Sciter.Types.Uint32AdvancedSetting
			{
					Value = source.Value,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.WindowsAdvancedSettings"/> to <see cref="SolleNix.Sciter.Types.WindowsAdvancedSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.WindowsAdvancedSettings MapToSciter(Sollenix.UI.Models.WindowsAdvancedSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// All 32 members are mapped through overloads, in the order written. A member that
			// exists on both models but has no line here keeps whatever value the new target
			// object starts with, so adding a setting to either model requires a line here as
			// well.
			return new SolleNix.Sciter.Types.WindowsAdvancedSettings
			{
					ExcludeAppsFromFiltering = MapToSciter(source.ExcludeAppsFromFiltering),
					ExcludeIpRangesFromFiltering = MapToSciter(source.ExcludeIpRangesFromFiltering),
					TcpKeepaliveForOutgoingSockets = MapToSciter(source.TcpKeepaliveForOutgoingSockets),
					UseRedirectDriver = MapToSciter(source.UseRedirectDriver),
					FilterLocalhost = MapToSciter(source.FilterLocalhost),
					ShowQuic = MapToSciter(source.ShowQuic),
					EnableHttp3Filtering = MapToSciter(source.EnableHttp3Filtering),
					CompressHttpBody = MapToSciter(source.CompressHttpBody),
					BlockJava = MapToSciter(source.BlockJava),
					BlockBrowserFlash = MapToSciter(source.BlockBrowserFlash),
					FragmentationDelay = MapToSciter(source.FragmentationDelay),
					IncreaseFirstPacketSize = MapToSciter(source.IncreaseFirstPacketSize),
					EnforceCertificateTransparency = MapToSciter(source.EnforceCertificateTransparency),
					EnableOcspCheck = MapToSciter(source.EnableOcspCheck),
					EnableEch = MapToSciter(source.EnableEch),
					DnsFallback = MapToSciter(source.DnsFallback),
					EnableServfailOnUpstreamsFailure = MapToSciter(source.EnableServfailOnUpstreamsFailure),
					DnsCustomBootstraps = MapToSciter(source.DnsCustomBootstraps),
					BlockingModeForDnsRules = MapToSciter(source.BlockingModeForDnsRules),
					WifiExclusionsDns = MapToSciter(source.WifiExclusionsDns),
					FilterSecureDns = MapToSciter(source.FilterSecureDns),
					EnableDnsTransparent = MapToSciter(source.EnableDnsTransparent),
					BlockEch = MapToSciter(source.BlockEch),
					EnableHttp3ForDns = MapToSciter(source.EnableHttp3ForDns),
					EnableParallelUpstreamQueries = MapToSciter(source.EnableParallelUpstreamQueries),
					EnablePopupNotifications = MapToSciter(source.EnablePopupNotifications),
					EnableFiltersUpdateNotifications = MapToSciter(source.EnableFiltersUpdateNotifications),
					AbpFiltersDetectionEnabled = MapToSciter(source.AbpFiltersDetectionEnabled),
					EnableHarWriting = MapToSciter(source.EnableHarWriting),
					ShowSollenixVpnInSettings = MapToSciter(source.ShowSollenixVpnInSettings),
					ShowOnStart = MapToSciter(source.ShowOnStart),
					FilterOnServiceStart = MapToSciter(source.FilterOnServiceStart)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AnnoyancesBlockingSettings"/> to <see cref="SolleNix.Sciter.Types.AnnoyancesBlockingSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AnnoyancesBlockingSettings MapToSciter(Sollenix.UI.Models.AnnoyancesBlockingSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Enabled and OtherAnnoyancesFiltersCount are copied directly, while the six block
			// settings are nested objects mapped through their overloads. The master Enabled flag
			// is not pushed down into the nested settings.
			return new SolleNix.Sciter.Types.AnnoyancesBlockingSettings
			{
					Enabled = source.Enabled,
					BlockCookieNotices = MapToSciter(source.BlockCookieNotices),
					BlockPopups = MapToSciter(source.BlockPopups),
					BlockMobileAppBanners = MapToSciter(source.BlockMobileAppBanners),
					BlockWidgets = MapToSciter(source.BlockWidgets),
					BlockOtherAnnoyances = MapToSciter(source.BlockOtherAnnoyances),
					BlockSupportChatsAndAssistantWindows = MapToSciter(source.BlockSupportChatsAndAssistantWindows),
					OtherAnnoyancesFiltersCount = source.OtherAnnoyancesFiltersCount
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AppInfo"/> to <see cref="SolleNix.Sciter.Types.AppInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AppInfo MapToSciter(Sollenix.UI.Models.AppInfo source)
		{
			// LibrariesVersions is the only member of the twelve that goes through an overload.
			// The version strings are copied unchanged, so CurrentVersion and UpdateVersion are
			// not compared or parsed here.
			if (source == null)
			{
				return null;
			}

			// PlatformType and OsArchitecture are assigned directly here, not through their
			// overloads, by a cast that keeps the number (the two enum types share their values).
			return new SolleNix.Sciter.Types.AppInfo
			{
					ApplicationId = source.ApplicationId,
					PlatformType = (SolleNix.Sciter.Types.PlatformType)source.PlatformType,
					Source = source.Source,
					CurrentVersion = source.CurrentVersion,
					CurrentPrettyVersion = source.CurrentPrettyVersion,
					UpdateVersion = source.UpdateVersion,
					ApplicationName = source.ApplicationName,
					RedirectUri = source.RedirectUri,
					OsName = source.OsName,
					OsVersion = source.OsVersion,
					LibrariesVersions = MapToSciter(source.LibrariesVersions),
					OsArchitecture = (SolleNix.Sciter.Types.OsArchitecture)source.OsArchitecture
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationReadyResult"/> to <see cref="SolleNix.Sciter.Types.ApplicationReadyResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationReadyResult MapToSciter(Sollenix.UI.Models.ApplicationReadyResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The single member is an enum cast by number, so an unnamed status value reaches the
			// target unchanged.
			return new SolleNix.Sciter.Types.ApplicationReadyResult
			{
					Status = (SolleNix.Sciter.Types.ApplicationReadyStatus)source.Status
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Browser"/> to <see cref="SolleNix.Sciter.Types.Browser"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Browser MapToSciter(Sollenix.UI.Models.Browser source)
		{
			if (source == null)
			{
				return null;
			}

			// The four text members are copied unchanged; only ApplicationState is converted, by a
			// numeric cast.
			return new SolleNix.Sciter.Types.Browser
			{
					Uid = source.Uid,
					Name = source.Name,
					Icon = source.Icon,
					BrowserExtensionStoreLink = source.BrowserExtensionStoreLink,
					ApplicationState = (SolleNix.Sciter.Types.BrowserApplicationState)source.ApplicationState
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTelemetryEvent"/> to <see cref="SolleNix.Sciter.Types.CustomTelemetryEvent"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTelemetryEvent MapToSciter(Sollenix.UI.Models.CustomTelemetryEvent source)
		{
			if (source == null)
			{
				return null;
			}

			// All four strings are copied as they are. An empty RefName is passed on and not
			// replaced with a default.
			return new SolleNix.Sciter.Types.CustomTelemetryEvent
			{
					Name = source.Name,
					RefName = source.RefName,
					ActionName = source.ActionName,
					LabelName = source.LabelName
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsMiscellaneous"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsMiscellaneous source)
		{
			if (source == null)
			{
				return null;
			}

			// Four members are nested objects mapped by their overloads; RemoveXClientDataHeader
			// is a plain flag copied directly. A null AntiDpiConfiguration leaves only that member
			// null.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous
			{
					HideRefererSettings = MapToSciter(source.HideRefererSettings),
					HideUserAgentSettings = MapToSciter(source.HideUserAgentSettings),
					MaskIpAddressSettings = MapToSciter(source.MaskIpAddressSettings),
					AntiDpiConfiguration = MapToSciter(source.AntiDpiConfiguration),
					RemoveXClientDataHeader = source.RemoveXClientDataHeader
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsOperationResult"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsOperationResult MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the settings payload are mapped independently. A failed operation
			// with a null payload yields a failed result with a null payload, and a payload is
			// kept even when the result reports an error.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					TrackingProtectionSettings = MapToSciter(source.TrackingProtectionSettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsTrackingMethods"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsTrackingMethods"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsTrackingMethods MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsTrackingMethods source)
		{
			if (source == null)
			{
				return null;
			}

			// The two cookie settings are nested objects mapped by their overloads; the two
			// remaining flags are copied directly.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsTrackingMethods
			{
					SelfDestructionOfThirdPartyCookiesSettings = MapToSciter(source.SelfDestructionOfThirdPartyCookiesSettings),
					SelfDestructionOfFirstPartyCookiesSettings = MapToSciter(source.SelfDestructionOfFirstPartyCookiesSettings),
					DisableThirdPartyCache = source.DisableThirdPartyCache,
					BlockThirdPartyAuthorization = source.BlockThirdPartyAuthorization
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsProtectionSettings"/> to <see cref="SolleNix.Sciter.Types.DnsProtectionSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsProtectionSettings MapToSciter(Sollenix.UI.Models.DnsProtectionSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The object is built in steps because CustomDnsServers is filled through AddRange
			// rather than assigned.
			var i = new SolleNix.Sciter.Types.DnsProtectionSettings();
			i.Enabled = source.Enabled;
			// The selected server is mapped on its own and is not looked up in or matched against
			// the custom server list, so the same server may appear in both.
			i.SelectedDnsServer = MapToSciter(source.SelectedDnsServer);
			// A null custom list leaves the target list as constructed; the flags below are still
			// copied.
			if (source.CustomDnsServers != null)
			{
				// The Select projection runs only when AddRange walks it, mapping each element
				// through the overload for its element type and appending in source order. A null
				// element is passed to that overload, which returns null, and the null is handed
				// to AddRange.
				i.CustomDnsServers.AddRange(source.CustomDnsServers.Select(item => MapToSciter(item)));
			}

			// These flags are copied after the list; their order has no effect, as no step reads
			// another.
			i.DnsFiltersEnabled = source.DnsFiltersEnabled;
			i.UserRulesEnabled = source.UserRulesEnabled;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsServer"/> to <see cref="SolleNix.Sciter.Types.DnsServer"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsServer MapToSciter(Sollenix.UI.Models.DnsServer source)
		{
			if (source == null)
			{
				return null;
			}

			// The object is built in steps because Upstreams and Features are filled through
			// AddRange on the new object.
			var i = new SolleNix.Sciter.Types.DnsServer();
			// Upstreams are appended as they are, with no per-element mapping, so both sides use
			// the same element type here.
			if (source.Upstreams != null)
			{
				i.Upstreams.AddRange(source.Upstreams);
			}

			i.Uid = source.Uid;
			i.Name = source.Name;
			i.Address = source.Address;
			i.ProviderUid = source.ProviderUid;
			// Protocol is cast by number, matching the result of the DnsServerProtocol overload.
			i.Protocol = (SolleNix.Sciter.Types.DnsServerProtocol)source.Protocol;
			// A null feature list leaves the target list as constructed and does not affect the
			// other members.
			if (source.Features != null)
			{
				// Each feature is cast by number, in order. A source list of features numbered 1
				// and 3 becomes a target list numbered 1 and 3, the same result as calling the
				// DnsServerFeature overload for each.
				i.Features.AddRange(source.Features.Select<Sollenix.UI.Models.DnsServerFeature, SolleNix.Sciter.Types.DnsServerFeature>(feature => (SolleNix.Sciter.Types.DnsServerFeature)feature));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsServerDetectedResult"/> to <see cref="SolleNix.Sciter.Types.DnsServerDetectedResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsServerDetectedResult MapToSciter(Sollenix.UI.Models.DnsServerDetectedResult source)
		{
			if (source == null)
			{
				return null;
			}

			// Name and Address are copied unchanged; the address is not parsed or validated.
			return new SolleNix.Sciter.Types.DnsServerDetectedResult
			{
					Name = source.Name,
					Address = source.Address
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Domain"/> to <see cref="SolleNix.Sciter.Types.Domain"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Domain MapToSciter(Sollenix.UI.Models.Domain source)
		{
			if (source == null)
			{
				return null;
			}

			// Uid, Name and Enabled are copied one to one.
			return new SolleNix.Sciter.Types.Domain
			{
					Uid = source.Uid,
					Name = source.Name,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DomainsList"/> to <see cref="SolleNix.Sciter.Types.DomainsList"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DomainsList MapToSciter(Sollenix.UI.Models.DomainsList source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that Domains can be appended through AddRange after Uid and
			// Enabled are set.
			var i = new SolleNix.Sciter.Types.DomainsList();
			i.Uid = source.Uid;
			i.Enabled = source.Enabled;
			if (source.Domains != null)
			{
				// Each domain is mapped through the Domain overload in source order; a list of
				// three domains yields three mapped domains.
				i.Domains.AddRange(source.Domains.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DomainsListOperationResult"/> to <see cref="SolleNix.Sciter.Types.DomainsListOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DomainsListOperationResult MapToSciter(Sollenix.UI.Models.DomainsListOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the list are mapped independently, so either may be null in the
			// output.
			return new SolleNix.Sciter.Types.DomainsListOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					DomainsList = MapToSciter(source.DomainsList)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EmptyValue"/> to <see cref="SolleNix.Sciter.Types.EmptyValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EmptyValue MapToSciter(Sollenix.UI.Models.EmptyValue source)
		{
			if (source == null)
			{
				return null;
			}

			// A non-null source always yields a new empty object. That keeps "present but empty"
			// distinct from null for the receiver.
			return new SolleNix.Sciter.Types.EmptyValue
			{
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntireSettings"/> to <see cref="SolleNix.Sciter.Types.EntireSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntireSettings MapToSciter(Sollenix.UI.Models.EntireSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Each of the ten sections is mapped by its own overload, in the order written. A null
			// section gives a null section in the result without stopping the others.
			return new SolleNix.Sciter.Types.EntireSettings
			{
					AdblockingSettings = MapToSciter(source.AdblockingSettings),
					AnnoyancesBlockingSettings = MapToSciter(source.AnnoyancesBlockingSettings),
					ApplicationSettings = MapToSciter(source.ApplicationSettings),
					BrowserSecuritySettings = MapToSciter(source.BrowserSecuritySettings),
					NetworkSettings = MapToSciter(source.NetworkSettings),
					ParentalControlSettings = MapToSciter(source.ParentalControlSettings),
					CustomTrackingProtectionSettings = MapToSciter(source.CustomTrackingProtectionSettings),
					GeneralTrackingProtectionSettings = MapToSciter(source.GeneralTrackingProtectionSettings),
					ExtensionsSettings = MapToSciter(source.ExtensionsSettings),
					RegionalFiltersSettings = MapToSciter(source.RegionalFiltersSettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExtensionMeta"/> to <see cref="SolleNix.Sciter.Types.ExtensionMeta"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExtensionMeta MapToSciter(Sollenix.UI.Models.ExtensionMeta source)
		{
			if (source == null)
			{
				return null;
			}

			// LastUpdateTime is the only nested member and goes through its overload;
			// ExtensionType is cast by number; the text fields, including Content, are copied
			// unchanged.
			return new SolleNix.Sciter.Types.ExtensionMeta
			{
					Uid = source.Uid,
					Enabled = source.Enabled,
					Name = source.Name,
					Description = source.Description,
					Homepage = source.Homepage,
					Version = source.Version,
					LastUpdateTime = MapToSciter(source.LastUpdateTime),
					DownloadUrl = source.DownloadUrl,
					UnsafeCspRequired = source.UnsafeCspRequired,
					ExtensionType = (SolleNix.Sciter.Types.ExtensionType)source.ExtensionType,
					Content = source.Content
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExtensionMetaOperationResult"/> to <see cref="SolleNix.Sciter.Types.ExtensionMetaOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExtensionMetaOperationResult MapToSciter(Sollenix.UI.Models.ExtensionMetaOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the extension are mapped independently, so a result may carry an
			// extension of null.
			return new SolleNix.Sciter.Types.ExtensionMetaOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					Extension = MapToSciter(source.Extension)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExtensionsSettings"/> to <see cref="SolleNix.Sciter.Types.ExtensionsSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExtensionsSettings MapToSciter(Sollenix.UI.Models.ExtensionsSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The two flags are copied directly; the extension list is mapped as a whole by its
			// overload.
			return new SolleNix.Sciter.Types.ExtensionsSettings
			{
					Enabled = source.Enabled,
					AutomaticallyDetectExtensions = source.AutomaticallyDetectExtensions,
					Extensions = MapToSciter(source.Extensions)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Filter"/> to <see cref="SolleNix.Sciter.Types.Filter"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Filter MapToSciter(Sollenix.UI.Models.Filter source)
		{
			// Expires is copied as a plain value, while LastUpdateTime is a nested object mapped
			// by its overload, so a null LastUpdateTime gives null without affecting the rest.
			if (source == null)
			{
				return null;
			}

			// FilterType is assigned directly by a cast that keeps the number (the two enum types
			// share their values).
			return new SolleNix.Sciter.Types.Filter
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
					LastUpdateTime = MapToSciter(source.LastUpdateTime),
					IsTrusted = source.IsTrusted,
					FilterType = (SolleNix.Sciter.Types.FilterType)source.FilterType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterRulesOperationResult"/> to <see cref="SolleNix.Sciter.Types.FilterRulesOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterRulesOperationResult MapToSciter(Sollenix.UI.Models.FilterRulesOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the rules are mapped independently; null in either is kept as null.
			return new SolleNix.Sciter.Types.FilterRulesOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					FilterRules = MapToSciter(source.FilterRules)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FiltersList"/> to <see cref="SolleNix.Sciter.Types.FiltersList"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FiltersList MapToSciter(Sollenix.UI.Models.FiltersList source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that Filters can be appended through AddRange after Enabled is
			// set.
			var i = new SolleNix.Sciter.Types.FiltersList();
			i.Enabled = source.Enabled;
			if (source.Filters != null)
			{
				// Each filter is mapped through the Filter overload in source order; the list's
				// Enabled flag is not copied down into the filters.
				i.Filters.AddRange(source.Filters.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GeneralTrackingProtectionSettings"/> to <see cref="SolleNix.Sciter.Types.GeneralTrackingProtectionSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GeneralTrackingProtectionSettings MapToSciter(Sollenix.UI.Models.GeneralTrackingProtectionSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Level is cast by number, giving the same result as the TrackingSettingsLevel
			// overload.
			return new SolleNix.Sciter.Types.GeneralTrackingProtectionSettings
			{
					Enabled = source.Enabled,
					Level = (SolleNix.Sciter.Types.TrackingSettingsLevel)source.Level
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.HttpsSettings"/> to <see cref="SolleNix.Sciter.Types.HttpsSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.HttpsSettings MapToSciter(Sollenix.UI.Models.HttpsSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// IsCertificateValid is copied as given and not derived from CertificateValidDate,
			// which is mapped separately; the two may disagree and both reach the target as they
			// are.
			return new SolleNix.Sciter.Types.HttpsSettings
			{
					Enabled = source.Enabled,
					CaCertificatePageUrl = source.CaCertificatePageUrl,
					IsCertificateValid = source.IsCertificateValid,
					CertificateValidDate = MapToSciter(source.CertificateValidDate),
					FilterEVCertificateMode = (SolleNix.Sciter.Types.FilterEvCertificateMode)source.FilterEVCertificateMode,
					HttpsExclusionsEnabled = source.HttpsExclusionsEnabled,
					HttpsExclusionsCount = source.HttpsExclusionsCount
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.License"/> to <see cref="SolleNix.Sciter.Types.License"/>.
		/// </summary>
		public SolleNix.Sciter.Types.License MapToSciter(Sollenix.UI.Models.License source)
		{
			if (source == null)
			{
				return null;
			}

			// TotalDevices and ActiveDevices are copied without comparing them. A source with 3
			// active of 5 total, or 6 of 5, arrives exactly as given.
			return new SolleNix.Sciter.Types.License
			{
					TrialInfo = MapToSciter(source.TrialInfo),
					LicenseInfo = MapToSciter(source.LicenseInfo),
					LicenseKey = source.LicenseKey,
					TotalDevices = source.TotalDevices,
					ActiveDevices = source.ActiveDevices,
					ExpirationDate = MapToSciter(source.ExpirationDate)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.NetworkSettings"/> to <see cref="SolleNix.Sciter.Types.NetworkSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.NetworkSettings MapToSciter(Sollenix.UI.Models.NetworkSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// ProxyPort is copied with no range check, so 0 stays 0; HttpsSettings and
			// ProxySettings are nested objects mapped separately.
			return new SolleNix.Sciter.Types.NetworkSettings
			{
					DriverType = (SolleNix.Sciter.Types.DriverType)source.DriverType,
					UseAsProxy = source.UseAsProxy,
					ProxyPort = source.ProxyPort,
					HttpsSettings = MapToSciter(source.HttpsSettings),
					ProxySettings = MapToSciter(source.ProxySettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.OperationResult"/> to <see cref="SolleNix.Sciter.Types.OperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.OperationResult MapToSciter(Sollenix.UI.Models.OperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// ErrorCode is cast by number and ErrorDescription is copied unchanged, so a code with
			// no named member still arrives with its description.
			return new SolleNix.Sciter.Types.OperationResult
			{
					ErrorCode = (SolleNix.Sciter.Types.ErrorCode)source.ErrorCode,
					ErrorDescription = source.ErrorDescription
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.PageView"/> to <see cref="SolleNix.Sciter.Types.PageView"/>.
		/// </summary>
		public SolleNix.Sciter.Types.PageView MapToSciter(Sollenix.UI.Models.PageView source)
		{
			if (source == null)
			{
				return null;
			}

			// Both strings are copied as they are.
			return new SolleNix.Sciter.Types.PageView
			{
					Name = source.Name,
					RefName = source.RefName
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ParentalControlSettings"/> to <see cref="SolleNix.Sciter.Types.ParentalControlSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ParentalControlSettings MapToSciter(Sollenix.UI.Models.ParentalControlSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because Users is filled through AddRange after the scalar and nested
			// members are set.
			var i = new SolleNix.Sciter.Types.ParentalControlSettings();
			i.Enabled = source.Enabled;
			i.BlockAdultWebsites = source.BlockAdultWebsites;
			i.IsSafeSearchEnabled = source.IsSafeSearchEnabled;
			i.IsBlockExecutablesDownloadEnabled = source.IsBlockExecutablesDownloadEnabled;
			i.ProtectSettingWithPassword = source.ProtectSettingWithPassword;
			// Password is copied unchanged alongside ProtectSettingWithPassword; neither value is
			// checked against the other.
			i.Password = source.Password;
			// The allowlist and blocklist are mapped separately; a domain present in both lists
			// stays in both.
			i.DomainsAllowlist = MapToSciter(source.DomainsAllowlist);
			i.DomainsBlocklist = MapToSciter(source.DomainsBlocklist);
			// A null user list leaves the target list as constructed.
			if (source.Users != null)
			{
				// Each user is mapped through the User overload in source order.
				i.Users.AddRange(source.Users.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BoolValue"/> to <see cref="SolleNix.Sciter.Types.BoolValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BoolValue MapToSciter(Sollenix.UI.Models.BoolValue source)
		{
			if (source == null)
			{
				return null;
			}

			// A null wrapper gives null, while a wrapper holding false gives a wrapper holding
			// false, so "unset" and "false" stay distinct.
			return new SolleNix.Sciter.Types.BoolValue
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BytesValue"/> to <see cref="SolleNix.Sciter.Types.BytesValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BytesValue MapToSciter(Sollenix.UI.Models.BytesValue source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is assigned as is, with no conversion or encoding step.
			return new SolleNix.Sciter.Types.BytesValue
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DoubleValue"/> to <see cref="SolleNix.Sciter.Types.DoubleValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DoubleValue MapToSciter(Sollenix.UI.Models.DoubleValue source)
		{
			if (source == null)
			{
				return null;
			}

			// Value is assigned directly, so special values such as NaN or infinity reach the
			// target unchanged.
			return new SolleNix.Sciter.Types.DoubleValue
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FloatValue"/> to <see cref="SolleNix.Sciter.Types.FloatValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FloatValue MapToSciter(Sollenix.UI.Models.FloatValue source)
		{
			if (source == null)
			{
				return null;
			}

			// As with DoubleValue, the value is assigned with no rounding or range check.
			return new SolleNix.Sciter.Types.FloatValue
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Int32Value"/> to <see cref="SolleNix.Sciter.Types.Int32Value"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Int32Value MapToSciter(Sollenix.UI.Models.Int32Value source)
		{
			if (source == null)
			{
				return null;
			}

			// The integer is assigned directly; negative values pass unchanged.
			return new SolleNix.Sciter.Types.Int32Value
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Int64Value"/> to <see cref="SolleNix.Sciter.Types.Int64Value"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Int64Value MapToSciter(Sollenix.UI.Models.Int64Value source)
		{
			if (source == null)
			{
				return null;
			}

			// Assigned directly, so the full 64-bit range passes through.
			return new SolleNix.Sciter.Types.Int64Value
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StringValue"/> to <see cref="SolleNix.Sciter.Types.StringValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StringValue MapToSciter(Sollenix.UI.Models.StringValue source)
		{
			if (source == null)
			{
				return null;
			}

			// The string is assigned as is; an empty string stays empty inside a non-null wrapper.
			return new SolleNix.Sciter.Types.StringValue
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UInt32Value"/> to <see cref="SolleNix.Sciter.Types.UInt32Value"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UInt32Value MapToSciter(Sollenix.UI.Models.UInt32Value source)
		{
			if (source == null)
			{
				return null;
			}

			// Assigned directly; 0 inside a wrapper is distinct from a null wrapper.
			return new SolleNix.Sciter.Types.UInt32Value
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UInt64Value"/> to <see cref="SolleNix.Sciter.Types.UInt64Value"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UInt64Value MapToSciter(Sollenix.UI.Models.UInt64Value source)
		{
			if (source == null)
			{
				return null;
			}

			// Assigned directly, so the largest 64-bit unsigned value passes through unchanged.
			return new SolleNix.Sciter.Types.UInt64Value
			{
					Value = source.Value
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProtectionStateResult"/> to <see cref="SolleNix.Sciter.Types.ProtectionStateResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProtectionStateResult MapToSciter(Sollenix.UI.Models.ProtectionStateResult source)
		{
			if (source == null)
			{
				return null;
			}

			// Both members are enums cast by number; the restart reason is copied even when the
			// state would not need one.
			return new SolleNix.Sciter.Types.ProtectionStateResult
			{
					ProtectionState = (SolleNix.Sciter.Types.ProtectionState)source.ProtectionState,
					RestartReason = (SolleNix.Sciter.Types.RestartReason)source.RestartReason
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProxySettings"/> to <see cref="SolleNix.Sciter.Types.ProxySettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProxySettings MapToSciter(Sollenix.UI.Models.ProxySettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The proxy type is cast by number and the manual configuration is mapped on its own,
			// so it is kept even when the type selects another mode.
			return new SolleNix.Sciter.Types.ProxySettings
			{
					ProxySettingsType = (SolleNix.Sciter.Types.ProxySettingsType)source.ProxySettingsType,
					ManualProxyConfiguration = MapToSciter(source.ManualProxyConfiguration)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RegionalFilter"/> to <see cref="SolleNix.Sciter.Types.RegionalFilter"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RegionalFilter MapToSciter(Sollenix.UI.Models.RegionalFilter source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because FilterIds and FilterNames are filled through AddRange.
			var i = new SolleNix.Sciter.Types.RegionalFilter();
			if (source.FilterIds != null)
			{
				// Ids are appended as they are, with no per-element mapping.
				i.FilterIds.AddRange(source.FilterIds);
			}

			i.Uid = source.Uid;
			i.Region = source.Region;
			i.Enabled = source.Enabled;
			// Names are appended separately and are not paired with ids. Ids 10 and 11 with the
			// single name "x" arrive exactly as two ids and one name.
			if (source.FilterNames != null)
			{
				i.FilterNames.AddRange(source.FilterNames);
			}

			// LastUpdateTime is mapped last through its overload; a null stays null.
			i.LastUpdateTime = MapToSciter(source.LastUpdateTime);

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RegionalFiltersSettings"/> to <see cref="SolleNix.Sciter.Types.RegionalFiltersSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RegionalFiltersSettings MapToSciter(Sollenix.UI.Models.RegionalFiltersSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The two flags are copied directly and the regional lists are mapped as a whole.
			return new SolleNix.Sciter.Types.RegionalFiltersSettings
			{
					Enabled = source.Enabled,
					AutoDetectRegionalList = source.AutoDetectRegionalList,
					RegionalLists = MapToSciter(source.RegionalLists)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RouteItem"/> to <see cref="SolleNix.Sciter.Types.RouteItem"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RouteItem MapToSciter(Sollenix.UI.Models.RouteItem source)
		{
			if (source == null)
			{
				return null;
			}

			// Tab is cast by number, matching the RouteName overload.
			return new SolleNix.Sciter.Types.RouteItem
			{
					Tab = (SolleNix.Sciter.Types.RouteName)source.Tab
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SettingsFromImportUrl"/> to <see cref="SolleNix.Sciter.Types.SettingsFromImportUrl"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SettingsFromImportUrl MapToSciter(Sollenix.UI.Models.SettingsFromImportUrl source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because four lists are filled through AddRange between the scalar
			// assignments.
			var i = new SolleNix.Sciter.Types.SettingsFromImportUrl();
			if (source.FiltersNames != null)
			{
				// Each list is guarded on its own; a null FiltersNames does not stop
				// CustomFiltersNames from being copied.
				i.FiltersNames.AddRange(source.FiltersNames);
			}

			if (source.CustomFiltersNames != null)
			{
				i.CustomFiltersNames.AddRange(source.CustomFiltersNames);
			}

			// AppsCount is copied as given and is not derived from any list.
			i.AppsCount = source.AppsCount;
			i.DnsServerName = source.DnsServerName;
			if (source.DnsFilters != null)
			{
				i.DnsFilters.AddRange(source.DnsFilters);
			}

			// The tracking settings are a nested object mapped by their overload.
			i.TrackingProtectionSettings = MapToSciter(source.TrackingProtectionSettings);
			if (source.UserScriptsNames != null)
			{
				i.UserScriptsNames.AddRange(source.UserScriptsNames);
			}

			// ImportUrl is copied unchanged and is not parsed.
			i.ImportUrl = source.ImportUrl;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TelemetryEvent"/> to <see cref="SolleNix.Sciter.Types.TelemetryEvent"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TelemetryEvent MapToSciter(Sollenix.UI.Models.TelemetryEvent source)
		{
			if (source == null)
			{
				return null;
			}

			// Both members are mapped; the mapper does not require that only one of PageView and
			// CustomEvent is set, so both or neither may arrive.
			return new SolleNix.Sciter.Types.TelemetryEvent
			{
					PageView = MapToSciter(source.PageView),
					CustomEvent = MapToSciter(source.CustomEvent)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettings"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettings MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The five sections are mapped in order by their overloads; a null section leaves only
			// that section null.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettings
			{
					General = MapToSciter(source.General),
					TrackingMethods = MapToSciter(source.TrackingMethods),
					BrowserApi = MapToSciter(source.BrowserApi),
					WindowsTracking = MapToSciter(source.WindowsTracking),
					Miscellaneous = MapToSciter(source.Miscellaneous)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TrackingSettingsLevelValue"/> to <see cref="SolleNix.Sciter.Types.TrackingSettingsLevelValue"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TrackingSettingsLevelValue MapToSciter(Sollenix.UI.Models.TrackingSettingsLevelValue source)
		{
			if (source == null)
			{
				return null;
			}

			// Level is cast by number, the same conversion used for
			// GeneralTrackingProtectionSettings.
			return new SolleNix.Sciter.Types.TrackingSettingsLevelValue
			{
					Level = (SolleNix.Sciter.Types.TrackingSettingsLevel)source.Level
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.User"/> to <see cref="SolleNix.Sciter.Types.User"/>.
		/// </summary>
		public SolleNix.Sciter.Types.User MapToSciter(Sollenix.UI.Models.User source)
		{
			if (source == null)
			{
				return null;
			}

			// UserName and Enabled are copied one to one.
			return new SolleNix.Sciter.Types.User
			{
					UserName = source.UserName,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserAuthState"/> to <see cref="SolleNix.Sciter.Types.UserAuthState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserAuthState MapToSciter(Sollenix.UI.Models.UserAuthState source)
		{
			if (source == null)
			{
				return null;
			}

			// The email is copied unchanged and is not validated.
			return new SolleNix.Sciter.Types.UserAuthState
			{
					Email = source.Email
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRule"/> to <see cref="SolleNix.Sciter.Types.UserRule"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRule MapToSciter(Sollenix.UI.Models.UserRule source)
		{
			if (source == null)
			{
				return null;
			}

			// Id, Rule and Enabled are copied as they are; the rule text is not parsed.
			return new SolleNix.Sciter.Types.UserRule
			{
					Id = source.Id,
					Rule = source.Rule,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRulesTypedOperationRequest"/> to <see cref="SolleNix.Sciter.Types.UserRulesTypedOperationRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRulesTypedOperationRequest MapToSciter(Sollenix.UI.Models.UserRulesTypedOperationRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Rules is assigned directly rather than appended, so this member is a single value,
			// unlike the lists filled by AddRange elsewhere.
			return new SolleNix.Sciter.Types.UserRulesTypedOperationRequest
			{
					Type = (SolleNix.Sciter.Types.UserRulesType)source.Type,
					Rules = source.Rules,
					FilePath = source.FilePath
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRulesViewState"/> to <see cref="SolleNix.Sciter.Types.UserRulesViewState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRulesViewState MapToSciter(Sollenix.UI.Models.UserRulesViewState source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because UserRules is filled through AddRange before the paging
			// numbers are set.
			var i = new SolleNix.Sciter.Types.UserRulesViewState();
			if (source.UserRules != null)
			{
				// Each rule is mapped through the UserRule overload in source order.
				i.UserRules.AddRange(source.UserRules.Select(item => MapToSciter(item)));
			}

			// The paging numbers are copied without checking one against the other, so a page of 3
			// with a total of 2 pages arrives as it is.
			i.CurrentPage = source.CurrentPage;
			i.TotalPageCount = source.TotalPageCount;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRulesViewStateChangedType"/> to <see cref="SolleNix.Sciter.Types.UserRulesViewStateChangedType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRulesViewStateChangedType MapToSciter(Sollenix.UI.Models.UserRulesViewStateChangedType source)
		{
			if (source == null)
			{
				return null;
			}

			// Type is cast by number, matching the UserRulesType overload.
			return new SolleNix.Sciter.Types.UserRulesViewStateChangedType
			{
					Type = (SolleNix.Sciter.Types.UserRulesType)source.Type
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRulesViewStateOperationResult"/> to <see cref="SolleNix.Sciter.Types.UserRulesViewStateOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRulesViewStateOperationResult MapToSciter(Sollenix.UI.Models.UserRulesViewStateOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the editor state are mapped independently; either may be null.
			return new SolleNix.Sciter.Types.UserRulesViewStateOperationResult
			{
					Result = MapToSciter(source.Result),
					EditorViewState = MapToSciter(source.EditorViewState)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SollenixVpnSettings"/> to <see cref="SolleNix.Sciter.Types.SollenixVpnSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SollenixVpnSettings MapToSciter(Sollenix.UI.Models.SollenixVpnSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Installed and Enabled are copied as two separate flags; Enabled true with Installed
			// false is passed on unchanged.
			return new SolleNix.Sciter.Types.SollenixVpnSettings
			{
					Installed = source.Installed,
					Enabled = source.Enabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BlockingMode"/> to <see cref="SolleNix.Sciter.Types.BlockingMode"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BlockingMode MapToSciter(Sollenix.UI.Models.BlockingMode source)
		{
			// No value translation happens. The cast keeps the number, so any source value, even
			// one without a name, is passed through.
			return (SolleNix.Sciter.Types.BlockingMode)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsFallbackMode"/> to <see cref="SolleNix.Sciter.Types.DnsFallbackMode"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsFallbackMode MapToSciter(Sollenix.UI.Models.DnsFallbackMode source)
		{
			// Enum overloads have no null check because an enum argument always has a value; its
			// default is numeric zero, which is cast like any other.
			return (SolleNix.Sciter.Types.DnsFallbackMode)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SecureDnsFilteringMethod"/> to <see cref="SolleNix.Sciter.Types.SecureDnsFilteringMethod"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SecureDnsFilteringMethod MapToSciter(Sollenix.UI.Models.SecureDnsFilteringMethod source)
		{
			// Cast by number, the same conversion used inline in
			// SecureDnsFilteringMethodAdvancedSetting.
			return (SolleNix.Sciter.Types.SecureDnsFilteringMethod)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.MacOsAdvancedSettings"/> to <see cref="SolleNix.Sciter.Types.MacOsAdvancedSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.MacOsAdvancedSettings MapToSciter(Sollenix.UI.Models.MacOsAdvancedSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// A non-null source yields a new object with no members set, so its presence is kept
			// while nothing else is copied.
			return new SolleNix.Sciter.Types.MacOsAdvancedSettings
			{
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AnnoyancesFiltersConsentSettings"/> to <see cref="SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings MapToSciter(Sollenix.UI.Models.AnnoyancesFiltersConsentSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Enabled and Consented are copied as separate flags; the filter list is mapped
			// whether or not consent was given.
			return new SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings
			{
					Enabled = source.Enabled,
					Consented = source.Consented,
					Filters = MapToSciter(source.Filters)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AnnoyancesFilters"/> to <see cref="SolleNix.Sciter.Types.AnnoyancesFilters"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AnnoyancesFilters MapToSciter(Sollenix.UI.Models.AnnoyancesFilters source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that Filters can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.AnnoyancesFilters();
			if (source.Filters != null)
			{
				// Each filter is mapped through the AnnoyancesFilter overload in source order.
				i.Filters.AddRange(source.Filters.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AnnoyancesFilter"/> to <see cref="SolleNix.Sciter.Types.AnnoyancesFilter"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AnnoyancesFilter MapToSciter(Sollenix.UI.Models.AnnoyancesFilter source)
		{
			if (source == null)
			{
				return null;
			}

			// The four members are copied one to one; FilterId is not looked up.
			return new SolleNix.Sciter.Types.AnnoyancesFilter
			{
					Name = source.Name,
					Description = source.Description,
					Homepage = source.Homepage,
					FilterId = source.FilterId
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.PlatformType"/> to <see cref="SolleNix.Sciter.Types.PlatformType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.PlatformType MapToSciter(Sollenix.UI.Models.PlatformType source)
		{
			// Cast by number; AppInfo reaches the same result with its own inline cast.
			return (SolleNix.Sciter.Types.PlatformType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.OsArchitecture"/> to <see cref="SolleNix.Sciter.Types.OsArchitecture"/>.
		/// </summary>
		public SolleNix.Sciter.Types.OsArchitecture MapToSciter(Sollenix.UI.Models.OsArchitecture source)
		{
			// Cast by number, matching the inline cast used in AppInfo.
			return (SolleNix.Sciter.Types.OsArchitecture)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LibrariesVersions"/> to <see cref="SolleNix.Sciter.Types.LibrariesVersions"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LibrariesVersions MapToSciter(Sollenix.UI.Models.LibrariesVersions source)
		{
			if (source == null)
			{
				return null;
			}

			// The three version strings are copied unchanged and are not compared.
			return new SolleNix.Sciter.Types.LibrariesVersions
			{
					CorelibsVersion = source.CorelibsVersion,
					DnslibsVersion = source.DnslibsVersion,
					ScripletsVersion = source.ScripletsVersion
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RateUsDialogUserChoice"/> to <see cref="SolleNix.Sciter.Types.RateUsDialogUserChoice"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RateUsDialogUserChoice MapToSciter(Sollenix.UI.Models.RateUsDialogUserChoice source)
		{
			// Cast by number; RateUsDialogResult uses the same inline conversion.
			return (SolleNix.Sciter.Types.RateUsDialogUserChoice)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RateUsDialogResult"/> to <see cref="SolleNix.Sciter.Types.RateUsDialogResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RateUsDialogResult MapToSciter(Sollenix.UI.Models.RateUsDialogResult source)
		{
			if (source == null)
			{
				return null;
			}

			// UserChoice is cast by number, so any choice value reaches the target unchanged.
			return new SolleNix.Sciter.Types.RateUsDialogResult
			{
					UserChoice = (SolleNix.Sciter.Types.RateUsDialogUserChoice)source.UserChoice
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationCategory"/> to <see cref="SolleNix.Sciter.Types.ApplicationCategory"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationCategory MapToSciter(Sollenix.UI.Models.ApplicationCategory source)
		{
			// Cast by number; both application mappers use the same conversion inline.
			return (SolleNix.Sciter.Types.ApplicationCategory)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.MultiApplication"/> to <see cref="SolleNix.Sciter.Types.MultiApplication"/>.
		/// </summary>
		public SolleNix.Sciter.Types.MultiApplication MapToSciter(Sollenix.UI.Models.MultiApplication source)
		{
			if (source == null)
			{
				return null;
			}

			// The text members and Removed are copied directly; Category is cast by number.
			return new SolleNix.Sciter.Types.MultiApplication
			{
					Uid = source.Uid,
					Name = source.Name,
					Description = source.Description,
					Icon = source.Icon,
					Category = (SolleNix.Sciter.Types.ApplicationCategory)source.Category,
					Removed = source.Removed
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Application"/> to <see cref="SolleNix.Sciter.Types.Application"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Application MapToSciter(Sollenix.UI.Models.Application source)
		{
			// Unlike MultiApplication, this type also carries Path and Version, which are copied
			// unchanged.
			if (source == null)
			{
				return null;
			}

			// Category is assigned directly by a cast that keeps the number.
			return new SolleNix.Sciter.Types.Application
			{
					Uid = source.Uid,
					Name = source.Name,
					Description = source.Description,
					Icon = source.Icon,
					Path = source.Path,
					Version = source.Version,
					Category = (SolleNix.Sciter.Types.ApplicationCategory)source.Category,
					Removed = source.Removed
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LogLevel"/> to <see cref="SolleNix.Sciter.Types.LogLevel"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LogLevel MapToSciter(Sollenix.UI.Models.LogLevel source)
		{
			// Cast by number; ApplicationSettings uses the same inline conversion.
			return (SolleNix.Sciter.Types.LogLevel)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterUpdateInterval"/> to <see cref="SolleNix.Sciter.Types.FilterUpdateInterval"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterUpdateInterval MapToSciter(Sollenix.UI.Models.FilterUpdateInterval source)
		{
			// Cast by number, with no check that the interval is one of the named ones.
			return (SolleNix.Sciter.Types.FilterUpdateInterval)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UpdateChannel"/> to <see cref="SolleNix.Sciter.Types.UpdateChannel"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UpdateChannel MapToSciter(Sollenix.UI.Models.UpdateChannel source)
		{
			// Cast by number; an unnamed channel passes through.
			return (SolleNix.Sciter.Types.UpdateChannel)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ColorTheme"/> to <see cref="SolleNix.Sciter.Types.ColorTheme"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ColorTheme MapToSciter(Sollenix.UI.Models.ColorTheme source)
		{
			// Cast by number, the conversion ApplicationSettings performs inline.
			return (SolleNix.Sciter.Types.ColorTheme)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SystemColorTheme"/> to <see cref="SolleNix.Sciter.Types.SystemColorTheme"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SystemColorTheme MapToSciter(Sollenix.UI.Models.SystemColorTheme source)
		{
			// Cast by number, the same as the inline cast in ApplicationSettings.
			return (SolleNix.Sciter.Types.SystemColorTheme)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationSettings"/> to <see cref="SolleNix.Sciter.Types.ApplicationSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationSettings MapToSciter(Sollenix.UI.Models.ApplicationSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Five enum members are cast inline by number and the rest are copied directly.
			// ColorTheme, SystemColorTheme and EnableSystemTheme are all passed on, and no choice
			// between them is made here.
			return new SolleNix.Sciter.Types.ApplicationSettings
			{
					IsRunOnStartup = source.IsRunOnStartup,
					IsAutoUpdateEnabled = source.IsAutoUpdateEnabled,
					LanguageCode = source.LanguageCode,
					ColorTheme = (SolleNix.Sciter.Types.ColorTheme)source.ColorTheme,
					SystemColorTheme = (SolleNix.Sciter.Types.SystemColorTheme)source.SystemColorTheme,
					EnableSystemTheme = source.EnableSystemTheme,
					UpdateChannel = (SolleNix.Sciter.Types.UpdateChannel)source.UpdateChannel,
					FilterUpdateInterval = (SolleNix.Sciter.Types.FilterUpdateInterval)source.FilterUpdateInterval,
					LogLevel = (SolleNix.Sciter.Types.LogLevel)source.LogLevel,
					IsSidePanelShown = source.IsSidePanelShown,
					SendTelemetry = source.SendTelemetry
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationReadyStatus"/> to <see cref="SolleNix.Sciter.Types.ApplicationReadyStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationReadyStatus MapToSciter(Sollenix.UI.Models.ApplicationReadyStatus source)
		{
			// Cast by number, the same conversion ApplicationReadyResult performs inline.
			return (SolleNix.Sciter.Types.ApplicationReadyStatus)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GetApplicationsResponse"/> to <see cref="SolleNix.Sciter.Types.GetApplicationsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GetApplicationsResponse MapToSciter(Sollenix.UI.Models.GetApplicationsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// The management data is mapped by its overload and FilterUnknownApps is copied
			// directly.
			return new SolleNix.Sciter.Types.GetApplicationsResponse
			{
					ApplicationsManagement = MapToSciter(source.ApplicationsManagement),
					FilterUnknownApps = source.FilterUnknownApps
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationsManagement"/> to <see cref="SolleNix.Sciter.Types.ApplicationsManagement"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationsManagement MapToSciter(Sollenix.UI.Models.ApplicationsManagement source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that the list member can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.ApplicationsManagement();
			if (source.ApplicationsManagement_ != null)
			{
				// Each entry is mapped through its overload in source order; an empty source list
				// gives an empty target list.
				i.ApplicationsManagement_.AddRange(source.ApplicationsManagement_.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationManagementData"/> to <see cref="SolleNix.Sciter.Types.ApplicationManagementData"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationManagementData MapToSciter(Sollenix.UI.Models.ApplicationManagementData source)
		{
			if (source == null)
			{
				return null;
			}

			// The application and its two status objects are mapped separately; a null problem
			// status does not affect the filtering status.
			return new SolleNix.Sciter.Types.ApplicationManagementData
			{
					Application = MapToSciter(source.Application),
					FilteringStatus = MapToSciter(source.FilteringStatus),
					FilteringProblemStatus = MapToSciter(source.FilteringProblemStatus)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationFilteringStatus"/> to <see cref="SolleNix.Sciter.Types.ApplicationFilteringStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationFilteringStatus MapToSciter(Sollenix.UI.Models.ApplicationFilteringStatus source)
		{
			if (source == null)
			{
				return null;
			}

			// The three flags are copied independently; FilterHttps true with FilterTraffic false
			// is passed on as it is.
			return new SolleNix.Sciter.Types.ApplicationFilteringStatus
			{
					RouteTraffic = source.RouteTraffic,
					FilterTraffic = source.FilterTraffic,
					FilterHttps = source.FilterHttps
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationFilteringProblemStatus"/> to <see cref="SolleNix.Sciter.Types.ApplicationFilteringProblemStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationFilteringProblemStatus MapToSciter(Sollenix.UI.Models.ApplicationFilteringProblemStatus source)
		{
			if (source == null)
			{
				return null;
			}

			// The route and filter problems are mapped separately, so either may be null.
			return new SolleNix.Sciter.Types.ApplicationFilteringProblemStatus
			{
					RouteProblem = MapToSciter(source.RouteProblem),
					FilterProblem = MapToSciter(source.FilterProblem)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProblemInfo"/> to <see cref="SolleNix.Sciter.Types.ProblemInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProblemInfo MapToSciter(Sollenix.UI.Models.ProblemInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// IssueUrl is copied unchanged and is not parsed.
			return new SolleNix.Sciter.Types.ProblemInfo
			{
					IssueUrl = source.IssueUrl
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SetFilteringStatusRequest"/> to <see cref="SolleNix.Sciter.Types.SetFilteringStatusRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SetFilteringStatusRequest MapToSciter(Sollenix.UI.Models.SetFilteringStatusRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// The status is mapped by its overload and ApplicationUid is copied as it is.
			return new SolleNix.Sciter.Types.SetFilteringStatusRequest
			{
					FilteringStatus = MapToSciter(source.FilteringStatus),
					ApplicationUid = source.ApplicationUid
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SetFilterAllStatusRequest"/> to <see cref="SolleNix.Sciter.Types.SetFilterAllStatusRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SetFilterAllStatusRequest MapToSciter(Sollenix.UI.Models.SetFilterAllStatusRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Both flags are copied one to one.
			return new SolleNix.Sciter.Types.SetFilterAllStatusRequest
			{
					FilterTraffic = source.FilterTraffic,
					IgnoreFilterProblem = source.IgnoreFilterProblem
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SetRouteAllStatusRequest"/> to <see cref="SolleNix.Sciter.Types.SetRouteAllStatusRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SetRouteAllStatusRequest MapToSciter(Sollenix.UI.Models.SetRouteAllStatusRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Both flags are copied one to one, mirroring the filter-all request.
			return new SolleNix.Sciter.Types.SetRouteAllStatusRequest
			{
					RouteTraffic = source.RouteTraffic,
					IgnoreRouteProblem = source.IgnoreRouteProblem
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserAuthStateOperationalResult"/> to <see cref="SolleNix.Sciter.Types.UserAuthStateOperationalResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserAuthStateOperationalResult MapToSciter(Sollenix.UI.Models.UserAuthStateOperationalResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the auth state are mapped independently.
			return new SolleNix.Sciter.Types.UserAuthStateOperationalResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					UserAuthState = MapToSciter(source.UserAuthState)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BrowserApplicationState"/> to <see cref="SolleNix.Sciter.Types.BrowserApplicationState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BrowserApplicationState MapToSciter(Sollenix.UI.Models.BrowserApplicationState source)
		{
			// Cast by number; Browser uses the same inline conversion.
			return (SolleNix.Sciter.Types.BrowserApplicationState)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BrowserAssistantSettings"/> to <see cref="SolleNix.Sciter.Types.BrowserAssistantSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BrowserAssistantSettings MapToSciter(Sollenix.UI.Models.BrowserAssistantSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Both browser members are mapped by their overloads and the legacy flag is copied
			// directly.
			return new SolleNix.Sciter.Types.BrowserAssistantSettings
			{
					DefaultBrowser = MapToSciter(source.DefaultBrowser),
					OtherBrowsers = MapToSciter(source.OtherBrowsers),
					EnableLegacyAssistant = source.EnableLegacyAssistant
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BrowsersList"/> to <see cref="SolleNix.Sciter.Types.BrowsersList"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BrowsersList MapToSciter(Sollenix.UI.Models.BrowsersList source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that Browsers can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.BrowsersList();
			if (source.Browsers != null)
			{
				// Each browser is mapped through the Browser overload in source order.
				i.Browsers.AddRange(source.Browsers.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.BrowsingSecuritySettings"/> to <see cref="SolleNix.Sciter.Types.BrowsingSecuritySettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.BrowsingSecuritySettings MapToSciter(Sollenix.UI.Models.BrowsingSecuritySettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The four flags are copied one to one; none depends on Enabled.
			return new SolleNix.Sciter.Types.BrowsingSecuritySettings
			{
					Enabled = source.Enabled,
					NotifyAboutBlockedRequests = source.NotifyAboutBlockedRequests,
					EnableSoundNotifications = source.EnableSoundNotifications,
					SendAnonymousStats = source.SendAnonymousStats
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Company"/> to <see cref="SolleNix.Sciter.Types.Company"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Company MapToSciter(Sollenix.UI.Models.Company source)
		{
			if (source == null)
			{
				return null;
			}

			// The four members are copied unchanged.
			return new SolleNix.Sciter.Types.Company
			{
					Uid = source.Uid,
					Name = source.Name,
					Description = source.Description,
					Icon = source.Icon
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsOperationError"/> to <see cref="SolleNix.Sciter.Types.DnsOperationError"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsOperationError MapToSciter(Sollenix.UI.Models.DnsOperationError source)
		{
			// Cast by number with no range check.
			return (SolleNix.Sciter.Types.DnsOperationError)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsServerProtocol"/> to <see cref="SolleNix.Sciter.Types.DnsServerProtocol"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsServerProtocol MapToSciter(Sollenix.UI.Models.DnsServerProtocol source)
		{
			// Cast by number; DnsServer uses the same conversion inline.
			return (SolleNix.Sciter.Types.DnsServerProtocol)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsServerFeature"/> to <see cref="SolleNix.Sciter.Types.DnsServerFeature"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsServerFeature MapToSciter(Sollenix.UI.Models.DnsServerFeature source)
		{
			// Cast by number; DnsServer and DnsFeatureInfo cast to this type inline.
			return (SolleNix.Sciter.Types.DnsServerFeature)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsProviderType"/> to <see cref="SolleNix.Sciter.Types.DnsProviderType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsProviderType MapToSciter(Sollenix.UI.Models.DnsProviderType source)
		{
			// Cast by number; DnsProvider uses the same conversion inline.
			return (SolleNix.Sciter.Types.DnsProviderType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsProvider"/> to <see cref="SolleNix.Sciter.Types.DnsProvider"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsProvider MapToSciter(Sollenix.UI.Models.DnsProvider source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because Servers is filled through AddRange between the scalar
			// assignments.
			var i = new SolleNix.Sciter.Types.DnsProvider();
			i.Uid = source.Uid;
			i.Name = source.Name;
			i.Description = source.Description;
			i.Homepage = source.Homepage;
			if (source.Servers != null)
			{
				// Each server is mapped through its overload in source order.
				i.Servers.AddRange(source.Servers.Select(item => MapToSciter(item)));
			}

			// ProviderType is cast by number after the list, and does not depend on it.
			i.ProviderType = (SolleNix.Sciter.Types.DnsProviderType)source.ProviderType;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsFeatureInfo"/> to <see cref="SolleNix.Sciter.Types.DnsFeatureInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsFeatureInfo MapToSciter(Sollenix.UI.Models.DnsFeatureInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// Type is cast to the DnsServerFeature enum by number; Name and Description are copied
			// unchanged.
			return new SolleNix.Sciter.Types.DnsFeatureInfo
			{
					Type = (SolleNix.Sciter.Types.DnsServerFeature)source.Type,
					Name = source.Name,
					Description = source.Description
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsProvidersList"/> to <see cref="SolleNix.Sciter.Types.DnsProvidersList"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsProvidersList MapToSciter(Sollenix.UI.Models.DnsProvidersList source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because two lists are filled through AddRange.
			var i = new SolleNix.Sciter.Types.DnsProvidersList();
			if (source.Providers != null)
			{
				// Providers and Features are guarded separately, so a null provider list still
				// allows the feature list to be copied.
				i.Providers.AddRange(source.Providers.Select(item => MapToSciter(item)));
			}

			if (source.Features != null)
			{
				i.Features.AddRange(source.Features.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Domains"/> to <see cref="SolleNix.Sciter.Types.Domains"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Domains MapToSciter(Sollenix.UI.Models.Domains source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that the list can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.Domains();
			if (source.Domains_ != null)
			{
				i.Domains_.AddRange(source.Domains_.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DomainsViewState"/> to <see cref="SolleNix.Sciter.Types.DomainsViewState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DomainsViewState MapToSciter(Sollenix.UI.Models.DomainsViewState source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because Domains is filled before the counts are set.
			var i = new SolleNix.Sciter.Types.DomainsViewState();
			if (source.Domains != null)
			{
				i.Domains.AddRange(source.Domains.Select(item => MapToSciter(item)));
			}

			// The three counts are copied as given and are not recomputed from the mapped domains.
			i.CurrentPage = source.CurrentPage;
			i.TotalPageCount = source.TotalPageCount;
			i.TotalEnabledDomainsCount = source.TotalEnabledDomainsCount;

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GetDomainsViewStateRequest"/> to <see cref="SolleNix.Sciter.Types.GetDomainsViewStateRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GetDomainsViewStateRequest MapToSciter(Sollenix.UI.Models.GetDomainsViewStateRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Page is copied without a bounds check and SearchQuery is copied unchanged.
			return new SolleNix.Sciter.Types.GetDomainsViewStateRequest
			{
					Page = source.Page,
					SearchQuery = source.SearchQuery
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CommonDomainsRequest"/> to <see cref="SolleNix.Sciter.Types.CommonDomainsRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CommonDomainsRequest MapToSciter(Sollenix.UI.Models.CommonDomainsRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Domains is mapped as a nested object; SearchQuery is copied as it is.
			return new SolleNix.Sciter.Types.CommonDomainsRequest
			{
					Domains = MapToSciter(source.Domains),
					SearchQuery = source.SearchQuery
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CommonDomainsResponse"/> to <see cref="SolleNix.Sciter.Types.CommonDomainsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CommonDomainsResponse MapToSciter(Sollenix.UI.Models.CommonDomainsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// ViewState is mapped before the list is appended; the two are not cross-checked.
			var i = new SolleNix.Sciter.Types.CommonDomainsResponse();
			i.ViewState = MapToSciter(source.ViewState);
			if (source.Domains != null)
			{
				i.Domains.AddRange(source.Domains.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CommonDomainsResponseOperationResult"/> to <see cref="SolleNix.Sciter.Types.CommonDomainsResponseOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CommonDomainsResponseOperationResult MapToSciter(Sollenix.UI.Models.CommonDomainsResponseOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the response are mapped independently.
			return new SolleNix.Sciter.Types.CommonDomainsResponseOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					Response = MapToSciter(source.Response)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntireSettingsOperationResult"/> to <see cref="SolleNix.Sciter.Types.EntireSettingsOperationResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntireSettingsOperationResult MapToSciter(Sollenix.UI.Models.EntireSettingsOperationResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the full settings tree are mapped independently; a null settings tree
			// gives null.
			return new SolleNix.Sciter.Types.EntireSettingsOperationResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					EntireSettings = MapToSciter(source.EntireSettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExtensionType"/> to <see cref="SolleNix.Sciter.Types.ExtensionType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExtensionType MapToSciter(Sollenix.UI.Models.ExtensionType source)
		{
			// Cast by number; ExtensionMeta uses the same inline conversion.
			return (SolleNix.Sciter.Types.ExtensionType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Extensions"/> to <see cref="SolleNix.Sciter.Types.Extensions"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Extensions MapToSciter(Sollenix.UI.Models.Extensions source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that the list member can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.Extensions();
			if (source.Extensions_ != null)
			{
				i.Extensions_.AddRange(source.Extensions_.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ExtensionsUpdateResult"/> to <see cref="SolleNix.Sciter.Types.ExtensionsUpdateResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ExtensionsUpdateResult MapToSciter(Sollenix.UI.Models.ExtensionsUpdateResult source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that UpdateResults can be appended through AddRange.
			var i = new SolleNix.Sciter.Types.ExtensionsUpdateResult();
			if (source.UpdateResults != null)
			{
				// Each result is mapped through its overload in source order.
				i.UpdateResults.AddRange(source.UpdateResults.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AddOrEditExtensionRequest"/> to <see cref="SolleNix.Sciter.Types.AddOrEditExtensionRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AddOrEditExtensionRequest MapToSciter(Sollenix.UI.Models.AddOrEditExtensionRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// ExtensionMeta is mapped by its overload and OverrideExisting is copied as it is.
			return new SolleNix.Sciter.Types.AddOrEditExtensionRequest
			{
					ExtensionMeta = MapToSciter(source.ExtensionMeta),
					OverrideExisting = source.OverrideExisting
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterType"/> to <see cref="SolleNix.Sciter.Types.FilterType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterType MapToSciter(Sollenix.UI.Models.FilterType source)
		{
			// Cast by number; Filter, FilterRules, FilterInfo and FilterRulesInfo use the same
			// conversion inline.
			return (SolleNix.Sciter.Types.FilterType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterRules"/> to <see cref="SolleNix.Sciter.Types.FilterRules"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterRules MapToSciter(Sollenix.UI.Models.FilterRules source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because Rules and DisabledRules are filled through AddRange.
			var i = new SolleNix.Sciter.Types.FilterRules();
			i.FilterUid = source.FilterUid;
			i.FilterType = (SolleNix.Sciter.Types.FilterType)source.FilterType;
			// Rules and DisabledRules are copied separately and are not reconciled; a rule present
			// in both lists stays in both.
			if (source.Rules != null)
			{
				i.Rules.AddRange(source.Rules);
			}

			if (source.DisabledRules != null)
			{
				i.DisabledRules.AddRange(source.DisabledRules);
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterInfo"/> to <see cref="SolleNix.Sciter.Types.FilterInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterInfo MapToSciter(Sollenix.UI.Models.FilterInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// FilterUid is copied and FilterType is cast by number.
			return new SolleNix.Sciter.Types.FilterInfo
			{
					FilterUid = source.FilterUid,
					FilterType = (SolleNix.Sciter.Types.FilterType)source.FilterType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterRulesInfo"/> to <see cref="SolleNix.Sciter.Types.FilterRulesInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterRulesInfo MapToSciter(Sollenix.UI.Models.FilterRulesInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps like FilterRules, but only Rules is copied here; there is no
			// disabled-rules list.
			var i = new SolleNix.Sciter.Types.FilterRulesInfo();
			i.FilterUid = source.FilterUid;
			i.FilterType = (SolleNix.Sciter.Types.FilterType)source.FilterType;
			if (source.Rules != null)
			{
				i.Rules.AddRange(source.Rules);
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RegionalFiltersList"/> to <see cref="SolleNix.Sciter.Types.RegionalFiltersList"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RegionalFiltersList MapToSciter(Sollenix.UI.Models.RegionalFiltersList source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps so that RegionalFilter can be appended through AddRange after
			// Enabled.
			var i = new SolleNix.Sciter.Types.RegionalFiltersList();
			i.Enabled = source.Enabled;
			if (source.RegionalFilter != null)
			{
				// Each regional filter is mapped through the RegionalFilter overload in source
				// order.
				i.RegionalFilter.AddRange(source.RegionalFilter.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Exception"/> to <see cref="SolleNix.Sciter.Types.Exception"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Exception MapToSciter(Sollenix.UI.Models.Exception source)
		{
			if (source == null)
			{
				return null;
			}

			// All five members are copied unchanged, including StackTrace.
			return new SolleNix.Sciter.Types.Exception
			{
					Message = source.Message,
					StackTrace = source.StackTrace,
					FailedMethodName = source.FailedMethodName,
					PlatformErrorId = source.PlatformErrorId,
					PlatformErrorMessage = source.PlatformErrorMessage
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.IOError"/> to <see cref="SolleNix.Sciter.Types.IOError"/>.
		/// </summary>
		public SolleNix.Sciter.Types.IOError MapToSciter(Sollenix.UI.Models.IOError source)
		{
			// Cast by number, with no range check.
			return (SolleNix.Sciter.Types.IOError)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LicenseType"/> to <see cref="SolleNix.Sciter.Types.LicenseType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LicenseType MapToSciter(Sollenix.UI.Models.LicenseType source)
		{
			// Cast by number; LicenseInfo uses the same inline conversion.
			return (SolleNix.Sciter.Types.LicenseType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LicenseStatus"/> to <see cref="SolleNix.Sciter.Types.LicenseStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LicenseStatus MapToSciter(Sollenix.UI.Models.LicenseStatus source)
		{
			// Cast by number, matching the inline cast in LicenseInfo.
			return (SolleNix.Sciter.Types.LicenseStatus)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TrialStatus"/> to <see cref="SolleNix.Sciter.Types.TrialStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TrialStatus MapToSciter(Sollenix.UI.Models.TrialStatus source)
		{
			// Cast by number; TrialInfo uses the same inline conversion.
			return (SolleNix.Sciter.Types.TrialStatus)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TrialType"/> to <see cref="SolleNix.Sciter.Types.TrialType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TrialType MapToSciter(Sollenix.UI.Models.TrialType source)
		{
			// Cast by number, matching the inline cast in TrialInfo.
			return (SolleNix.Sciter.Types.TrialType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SubscriptionState"/> to <see cref="SolleNix.Sciter.Types.SubscriptionState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SubscriptionState MapToSciter(Sollenix.UI.Models.SubscriptionState source)
		{
			// Cast by number; SubscriptionInfo uses the same inline conversion.
			return (SolleNix.Sciter.Types.SubscriptionState)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LicenseOperationalResult"/> to <see cref="SolleNix.Sciter.Types.LicenseOperationalResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LicenseOperationalResult MapToSciter(Sollenix.UI.Models.LicenseOperationalResult source)
		{
			if (source == null)
			{
				return null;
			}

			// The result and the license are mapped independently.
			return new SolleNix.Sciter.Types.LicenseOperationalResult
			{
					OperationResult = MapToSciter(source.OperationResult),
					License = MapToSciter(source.License)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TrialInfo"/> to <see cref="SolleNix.Sciter.Types.TrialInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TrialInfo MapToSciter(Sollenix.UI.Models.TrialInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// The two enums are cast by number and the discount is copied with no range check, so
			// a value of 150 arrives as 150.
			return new SolleNix.Sciter.Types.TrialInfo
			{
					TrialType = (SolleNix.Sciter.Types.TrialType)source.TrialType,
					TrialStatus = (SolleNix.Sciter.Types.TrialStatus)source.TrialStatus,
					LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SubscriptionInfo"/> to <see cref="SolleNix.Sciter.Types.SubscriptionInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SubscriptionInfo MapToSciter(Sollenix.UI.Models.SubscriptionInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// NextBillDate is mapped by its overload; the state is cast by number.
			return new SolleNix.Sciter.Types.SubscriptionInfo
			{
					NextBillDate = MapToSciter(source.NextBillDate),
					SubscriptionState = (SolleNix.Sciter.Types.SubscriptionState)source.SubscriptionState
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.LicenseInfo"/> to <see cref="SolleNix.Sciter.Types.LicenseInfo"/>.
		/// </summary>
		public SolleNix.Sciter.Types.LicenseInfo MapToSciter(Sollenix.UI.Models.LicenseInfo source)
		{
			if (source == null)
			{
				return null;
			}

			// The two enums are cast inline, SubscriptionInfo is mapped by its overload, and the
			// discount is copied as it is.
			return new SolleNix.Sciter.Types.LicenseInfo
			{
					LicenseType = (SolleNix.Sciter.Types.LicenseType)source.LicenseType,
					LicenseStatus = (SolleNix.Sciter.Types.LicenseStatus)source.LicenseStatus,
					SubscriptionInfo = MapToSciter(source.SubscriptionInfo),
					LicenseEndDiscountPercent = source.LicenseEndDiscountPercent
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DriverType"/> to <see cref="SolleNix.Sciter.Types.DriverType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DriverType MapToSciter(Sollenix.UI.Models.DriverType source)
		{
			// Cast by number; NetworkSettings uses the same inline conversion.
			return (SolleNix.Sciter.Types.DriverType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FilterEvCertificateMode"/> to <see cref="SolleNix.Sciter.Types.FilterEvCertificateMode"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FilterEvCertificateMode MapToSciter(Sollenix.UI.Models.FilterEvCertificateMode source)
		{
			// Cast by number; HttpsSettings uses the same inline conversion.
			return (SolleNix.Sciter.Types.FilterEvCertificateMode)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProxySettingsType"/> to <see cref="SolleNix.Sciter.Types.ProxySettingsType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProxySettingsType MapToSciter(Sollenix.UI.Models.ProxySettingsType source)
		{
			// Cast by number; ProxySettings uses the same inline conversion.
			return (SolleNix.Sciter.Types.ProxySettingsType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProxyType"/> to <see cref="SolleNix.Sciter.Types.ProxyType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProxyType MapToSciter(Sollenix.UI.Models.ProxyType source)
		{
			// Cast by number; ManualProxyConfiguration uses the same inline conversion.
			return (SolleNix.Sciter.Types.ProxyType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ManualProxyConfiguration"/> to <see cref="SolleNix.Sciter.Types.ManualProxyConfiguration"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ManualProxyConfiguration MapToSciter(Sollenix.UI.Models.ManualProxyConfiguration source)
		{
			if (source == null)
			{
				return null;
			}

			// The four connection members are copied unchanged and ProxyType is cast by number;
			// Port gets no range check.
			return new SolleNix.Sciter.Types.ManualProxyConfiguration
			{
					Server = source.Server,
					Port = source.Port,
					Username = source.Username,
					Password = source.Password,
					ProxyType = (SolleNix.Sciter.Types.ProxyType)source.ProxyType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.NotifyShownType"/> to <see cref="SolleNix.Sciter.Types.NotifyShownType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.NotifyShownType MapToSciter(Sollenix.UI.Models.NotifyShownType source)
		{
			// Cast by number; SetNotifyShownRequest uses the same inline conversion.
			return (SolleNix.Sciter.Types.NotifyShownType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.NotifyShown"/> to <see cref="SolleNix.Sciter.Types.NotifyShown"/>.
		/// </summary>
		public SolleNix.Sciter.Types.NotifyShown MapToSciter(Sollenix.UI.Models.NotifyShown source)
		{
			if (source == null)
			{
				return null;
			}

			// The three flags are copied one to one.
			return new SolleNix.Sciter.Types.NotifyShown
			{
					Vpn = source.Vpn,
					Assistant = source.Assistant,
					Trial = source.Trial
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SetNotifyShownRequest"/> to <see cref="SolleNix.Sciter.Types.SetNotifyShownRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SetNotifyShownRequest MapToSciter(Sollenix.UI.Models.SetNotifyShownRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Type is cast by number.
			return new SolleNix.Sciter.Types.SetNotifyShownRequest
			{
					Type = (SolleNix.Sciter.Types.NotifyShownType)source.Type
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ErrorCode"/> to <see cref="SolleNix.Sciter.Types.ErrorCode"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ErrorCode MapToSciter(Sollenix.UI.Models.ErrorCode source)
		{
			// Cast by number; OperationResult uses the same inline conversion.
			return (SolleNix.Sciter.Types.ErrorCode)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.OperationError"/> to <see cref="SolleNix.Sciter.Types.OperationError"/>.
		/// </summary>
		public SolleNix.Sciter.Types.OperationError MapToSciter(Sollenix.UI.Models.OperationError source)
		{
			// Cast by number, with no range check.
			return (SolleNix.Sciter.Types.OperationError)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.PlatformError"/> to <see cref="SolleNix.Sciter.Types.PlatformError"/>.
		/// </summary>
		public SolleNix.Sciter.Types.PlatformError MapToSciter(Sollenix.UI.Models.PlatformError source)
		{
			if (source == null)
			{
				return null;
			}

			// Id and Message are copied unchanged.
			return new SolleNix.Sciter.Types.PlatformError
			{
					Id = source.Id,
					Message = source.Message
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ProtectionState"/> to <see cref="SolleNix.Sciter.Types.ProtectionState"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ProtectionState MapToSciter(Sollenix.UI.Models.ProtectionState source)
		{
			// Cast by number; ProtectionStateResult uses the same inline conversion.
			return (SolleNix.Sciter.Types.ProtectionState)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RestartReason"/> to <see cref="SolleNix.Sciter.Types.RestartReason"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RestartReason MapToSciter(Sollenix.UI.Models.RestartReason source)
		{
			// Cast by number, matching the inline cast in ProtectionStateResult.
			return (SolleNix.Sciter.Types.RestartReason)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.RouteName"/> to <see cref="SolleNix.Sciter.Types.RouteName"/>.
		/// </summary>
		public SolleNix.Sciter.Types.RouteName MapToSciter(Sollenix.UI.Models.RouteName source)
		{
			// Cast by number; RouteItem uses the same inline conversion.
			return (SolleNix.Sciter.Types.RouteName)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsPeriod"/> to <see cref="SolleNix.Sciter.Types.StatisticsPeriod"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsPeriod MapToSciter(Sollenix.UI.Models.StatisticsPeriod source)
		{
			// Cast by number; the statistics requests cast their Period the same way.
			return (SolleNix.Sciter.Types.StatisticsPeriod)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GeneralStatisticsRequest"/> to <see cref="SolleNix.Sciter.Types.GeneralStatisticsRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GeneralStatisticsRequest MapToSciter(Sollenix.UI.Models.GeneralStatisticsRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Period is cast by number.
			return new SolleNix.Sciter.Types.GeneralStatisticsRequest
			{
					Period = (SolleNix.Sciter.Types.StatisticsPeriod)source.Period
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GeneralStatisticsResponse"/> to <see cref="SolleNix.Sciter.Types.GeneralStatisticsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GeneralStatisticsResponse MapToSciter(Sollenix.UI.Models.GeneralStatisticsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because two lists are filled through AddRange, with nested members
			// mapped before and between them.
			var i = new SolleNix.Sciter.Types.GeneralStatisticsResponse();
			i.AdblockingRequests = MapToSciter(source.AdblockingRequests);
			// Each list is guarded on its own; a null application list does not stop the company
			// list from being copied.
			if (source.MultiApplicationsStatistics != null)
			{
				i.MultiApplicationsStatistics.AddRange(source.MultiApplicationsStatistics.Select(item => MapToSciter(item)));
			}

			i.DnsRequests = MapToSciter(source.DnsRequests);
			if (source.CompaniesStatistics != null)
			{
				i.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(item => MapToSciter(item)));
			}

			// DataUsage is mapped last by its overload and is not derived from the lists.
			i.DataUsage = MapToSciter(source.DataUsage);

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsForMultiApplication"/> to <see cref="SolleNix.Sciter.Types.StatisticsForMultiApplication"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsForMultiApplication MapToSciter(Sollenix.UI.Models.StatisticsForMultiApplication source)
		{
			if (source == null)
			{
				return null;
			}

			// Count is copied as given and is not recomputed from Traffic; Entity and Traffic are
			// mapped separately.
			return new SolleNix.Sciter.Types.StatisticsForMultiApplication
			{
					Entity = MapToSciter(source.Entity),
					Traffic = MapToSciter(source.Traffic),
					Count = source.Count
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsForCompany"/> to <see cref="SolleNix.Sciter.Types.StatisticsForCompany"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsForCompany MapToSciter(Sollenix.UI.Models.StatisticsForCompany source)
		{
			if (source == null)
			{
				return null;
			}

			// Same shape as the multi-application statistics: Entity and Traffic are mapped, and
			// Count is copied unchanged.
			return new SolleNix.Sciter.Types.StatisticsForCompany
			{
					Entity = MapToSciter(source.Entity),
					Traffic = MapToSciter(source.Traffic),
					Count = source.Count
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.MultiApplicationStatisticsRequest"/> to <see cref="SolleNix.Sciter.Types.MultiApplicationStatisticsRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.MultiApplicationStatisticsRequest MapToSciter(Sollenix.UI.Models.MultiApplicationStatisticsRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// The two uids are copied as they are and Period is cast by number.
			return new SolleNix.Sciter.Types.MultiApplicationStatisticsRequest
			{
					MultiApplicationUid = source.MultiApplicationUid,
					ApplicationUid = source.ApplicationUid,
					Period = (SolleNix.Sciter.Types.StatisticsPeriod)source.Period
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.MultiApplicationStatisticsResponse"/> to <see cref="SolleNix.Sciter.Types.MultiApplicationStatisticsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.MultiApplicationStatisticsResponse MapToSciter(Sollenix.UI.Models.MultiApplicationStatisticsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because two statistics lists are filled through AddRange between the
			// nested members.
			var i = new SolleNix.Sciter.Types.MultiApplicationStatisticsResponse();
			i.MultiApplication = MapToSciter(source.MultiApplication);
			i.Application = MapToSciter(source.Application);
			i.Requests = MapToSciter(source.Requests);
			// The application and company lists are guarded separately and mapped in source order.
			if (source.ApplicationsStatistics != null)
			{
				i.ApplicationsStatistics.AddRange(source.ApplicationsStatistics.Select(item => MapToSciter(item)));
			}

			if (source.CompaniesStatistics != null)
			{
				i.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(item => MapToSciter(item)));
			}

			i.DataUsage = MapToSciter(source.DataUsage);

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsForApplication"/> to <see cref="SolleNix.Sciter.Types.StatisticsForApplication"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsForApplication MapToSciter(Sollenix.UI.Models.StatisticsForApplication source)
		{
			if (source == null)
			{
				return null;
			}

			// Entity and Traffic are mapped separately; there is no Count here.
			return new SolleNix.Sciter.Types.StatisticsForApplication
			{
					Entity = MapToSciter(source.Entity),
					Traffic = MapToSciter(source.Traffic)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsStatisticsRequest"/> to <see cref="SolleNix.Sciter.Types.DnsStatisticsRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsStatisticsRequest MapToSciter(Sollenix.UI.Models.DnsStatisticsRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Period is cast by number.
			return new SolleNix.Sciter.Types.DnsStatisticsRequest
			{
					Period = (SolleNix.Sciter.Types.StatisticsPeriod)source.Period
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.DnsStatisticsResponse"/> to <see cref="SolleNix.Sciter.Types.DnsStatisticsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.DnsStatisticsResponse MapToSciter(Sollenix.UI.Models.DnsStatisticsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because CompaniesStatistics is filled between Requests and DataUsage.
			var i = new SolleNix.Sciter.Types.DnsStatisticsResponse();
			i.Requests = MapToSciter(source.Requests);
			if (source.CompaniesStatistics != null)
			{
				i.CompaniesStatistics.AddRange(source.CompaniesStatistics.Select(item => MapToSciter(item)));
			}

			i.DataUsage = MapToSciter(source.DataUsage);

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CompanyStatisticsRequest"/> to <see cref="SolleNix.Sciter.Types.CompanyStatisticsRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CompanyStatisticsRequest MapToSciter(Sollenix.UI.Models.CompanyStatisticsRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// The three identifiers are copied as they are and Period is cast by number.
			return new SolleNix.Sciter.Types.CompanyStatisticsRequest
			{
					CompanyUid = source.CompanyUid,
					Domain = source.Domain,
					Subdomain = source.Subdomain,
					Period = (SolleNix.Sciter.Types.StatisticsPeriod)source.Period
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CompanyStatisticsResponse"/> to <see cref="SolleNix.Sciter.Types.CompanyStatisticsResponse"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CompanyStatisticsResponse MapToSciter(Sollenix.UI.Models.CompanyStatisticsResponse source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because three statistics lists are filled through AddRange between
			// the nested members.
			var i = new SolleNix.Sciter.Types.CompanyStatisticsResponse();
			i.Company = MapToSciter(source.Company);
			i.Domain = MapToSciter(source.Domain);
			i.Subdomain = MapToSciter(source.Subdomain);
			i.Requests = MapToSciter(source.Requests);
			// Each of the three lists is guarded on its own and mapped in source order.
			if (source.DomainsStatistics != null)
			{
				i.DomainsStatistics.AddRange(source.DomainsStatistics.Select(item => MapToSciter(item)));
			}

			if (source.SubdomainsStatistics != null)
			{
				i.SubdomainsStatistics.AddRange(source.SubdomainsStatistics.Select(item => MapToSciter(item)));
			}

			i.DnsRequests = MapToSciter(source.DnsRequests);
			if (source.MultiApplicationsStatistics != null)
			{
				i.MultiApplicationsStatistics.AddRange(source.MultiApplicationsStatistics.Select(item => MapToSciter(item)));
			}

			i.DataUsage = MapToSciter(source.DataUsage);

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsForDomain"/> to <see cref="SolleNix.Sciter.Types.StatisticsForDomain"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsForDomain MapToSciter(Sollenix.UI.Models.StatisticsForDomain source)
		{
			if (source == null)
			{
				return null;
			}

			// Entity and Traffic are mapped separately.
			return new SolleNix.Sciter.Types.StatisticsForDomain
			{
					Entity = MapToSciter(source.Entity),
					Traffic = MapToSciter(source.Traffic)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsTraffic"/> to <see cref="SolleNix.Sciter.Types.StatisticsTraffic"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsTraffic MapToSciter(Sollenix.UI.Models.StatisticsTraffic source)
		{
			if (source == null)
			{
				return null;
			}

			// The three counters are copied independently and are not checked against each other;
			// Ads 5, Trackers 7 and Requests 3 arrive exactly as given.
			return new SolleNix.Sciter.Types.StatisticsTraffic
			{
					Ads = source.Ads,
					Trackers = source.Trackers,
					Requests = source.Requests
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsDataUsage"/> to <see cref="SolleNix.Sciter.Types.StatisticsDataUsage"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsDataUsage MapToSciter(Sollenix.UI.Models.StatisticsDataUsage source)
		{
			if (source == null)
			{
				return null;
			}

			// The three byte counts are copied with no unit conversion.
			return new SolleNix.Sciter.Types.StatisticsDataUsage
			{
					SavedBytes = source.SavedBytes,
					DownloadedBytes = source.DownloadedBytes,
					UploadedBytes = source.UploadedBytes
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.StatisticsSettings"/> to <see cref="SolleNix.Sciter.Types.StatisticsSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.StatisticsSettings MapToSciter(Sollenix.UI.Models.StatisticsSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The single flag is copied directly.
			return new SolleNix.Sciter.Types.StatisticsSettings
			{
					StatisticsEnabled = source.StatisticsEnabled
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.FeedbackType"/> to <see cref="SolleNix.Sciter.Types.FeedbackType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.FeedbackType MapToSciter(Sollenix.UI.Models.FeedbackType source)
		{
			// Cast by number; Feedback uses the same inline conversion.
			return (SolleNix.Sciter.Types.FeedbackType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Feedback"/> to <see cref="SolleNix.Sciter.Types.Feedback"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Feedback MapToSciter(Sollenix.UI.Models.Feedback source)
		{
			if (source == null)
			{
				return null;
			}

			// Email and Message are copied unchanged, AllowAttachLogs is copied as a flag, and
			// FeedbackType is cast by number.
			return new SolleNix.Sciter.Types.Feedback
			{
					Email = source.Email,
					Message = source.Message,
					AllowAttachLogs = source.AllowAttachLogs,
					FeedbackType = (SolleNix.Sciter.Types.FeedbackType)source.FeedbackType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.Timestamp"/> to <see cref="SolleNix.Sciter.Types.Timestamp"/>.
		/// </summary>
		public SolleNix.Sciter.Types.Timestamp MapToSciter(Sollenix.UI.Models.Timestamp source)
		{
			if (source == null)
			{
				return null;
			}

			// Seconds and Nanos are copied separately with no normalisation: Seconds 10 with Nanos
			// 250 arrives as Seconds 10 with Nanos 250.
			return new SolleNix.Sciter.Types.Timestamp
			{
					Seconds = source.Seconds,
					Nanos = source.Nanos
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ClientHelloSplitStrategy"/> to <see cref="SolleNix.Sciter.Types.ClientHelloSplitStrategy"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ClientHelloSplitStrategy MapToSciter(Sollenix.UI.Models.ClientHelloSplitStrategy source)
		{
			// Cast by number; ClientHelloSplitSettings uses the same inline conversion.
			return (SolleNix.Sciter.Types.ClientHelloSplitStrategy)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.TrackingSettingsLevel"/> to <see cref="SolleNix.Sciter.Types.TrackingSettingsLevel"/>.
		/// </summary>
		public SolleNix.Sciter.Types.TrackingSettingsLevel MapToSciter(Sollenix.UI.Models.TrackingSettingsLevel source)
		{
			// Cast by number; the tracking level mappers use the same conversion inline.
			return (SolleNix.Sciter.Types.TrackingSettingsLevel)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsGeneral"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsGeneral"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsGeneral MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsGeneral source)
		{
			if (source == null)
			{
				return null;
			}

			// The four flags and the count are copied one to one; the count is not derived from
			// the flags.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsGeneral
			{
					BlockTrackers = source.BlockTrackers,
					StripUrl = source.StripUrl,
					HideSearchQueries = source.HideSearchQueries,
					SendDoNotTrackHeader = source.SendDoNotTrackHeader,
					OtherPrivacyFiltersCount = source.OtherPrivacyFiltersCount
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsBrowserAPI"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsBrowserAPI"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsBrowserAPI MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsBrowserAPI source)
		{
			if (source == null)
			{
				return null;
			}

			// The three flags are copied one to one.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsBrowserAPI
			{
					PreventWebRtcIpLeak = source.PreventWebRtcIpLeak,
					BlockBrowserPushApi = source.BlockBrowserPushApi,
					BlockBrowserLocationApi = source.BlockBrowserLocationApi
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.CustomTrackingProtectionSettingsWindowsTracking"/> to <see cref="SolleNix.Sciter.Types.CustomTrackingProtectionSettingsWindowsTracking"/>.
		/// </summary>
		public SolleNix.Sciter.Types.CustomTrackingProtectionSettingsWindowsTracking MapToSciter(Sollenix.UI.Models.CustomTrackingProtectionSettingsWindowsTracking source)
		{
			if (source == null)
			{
				return null;
			}

			// The five flags are copied one to one.
			return new SolleNix.Sciter.Types.CustomTrackingProtectionSettingsWindowsTracking
			{
					DisableWindowsTelemetry = source.DisableWindowsTelemetry,
					DisableWindowsRecall = source.DisableWindowsRecall,
					TurnOffAdvertisingId = source.TurnOffAdvertisingId,
					DisableWindowsDefender = source.DisableWindowsDefender,
					DisableWapPushMessageRoutingService = source.DisableWapPushMessageRoutingService
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AntiDpiConfiguration"/> to <see cref="SolleNix.Sciter.Types.AntiDpiConfiguration"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AntiDpiConfiguration MapToSciter(Sollenix.UI.Models.AntiDpiConfiguration source)
		{
			if (source == null)
			{
				return null;
			}

			// Enabled and HttpSpaceJuggling are copied directly; the two split settings are mapped
			// separately and keep their own Enabled flags.
			return new SolleNix.Sciter.Types.AntiDpiConfiguration
			{
					Enabled = source.Enabled,
					HttpSpaceJuggling = source.HttpSpaceJuggling,
					ClientHelloSplitSettings = MapToSciter(source.ClientHelloSplitSettings),
					HttpSplitSettings = MapToSciter(source.HttpSplitSettings)
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ClientHelloSplitSettings"/> to <see cref="SolleNix.Sciter.Types.ClientHelloSplitSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ClientHelloSplitSettings MapToSciter(Sollenix.UI.Models.ClientHelloSplitSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// FragmentSize is copied with no range check and Strategy is cast by number.
			return new SolleNix.Sciter.Types.ClientHelloSplitSettings
			{
					Enabled = source.Enabled,
					FragmentSize = source.FragmentSize,
					Strategy = (SolleNix.Sciter.Types.ClientHelloSplitStrategy)source.Strategy
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.HttpSplitSettings"/> to <see cref="SolleNix.Sciter.Types.HttpSplitSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.HttpSplitSettings MapToSciter(Sollenix.UI.Models.HttpSplitSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Enabled and FragmentSize are copied one to one.
			return new SolleNix.Sciter.Types.HttpSplitSettings
			{
					Enabled = source.Enabled,
					FragmentSize = source.FragmentSize
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SelfDestructionOfThirdPartyCookiesSettings"/> to <see cref="SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings MapToSciter(Sollenix.UI.Models.SelfDestructionOfThirdPartyCookiesSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The flag and the period are copied unchanged; a period of 0 stays 0.
			return new SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings
			{
					BlockThirdPartyCookies = source.BlockThirdPartyCookies,
					BlockThirdPartyCookiesPeriodMin = source.BlockThirdPartyCookiesPeriodMin
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.SelfDestructionOfFirstPartyCookiesSettings"/> to <see cref="SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings MapToSciter(Sollenix.UI.Models.SelfDestructionOfFirstPartyCookiesSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// Same shape as the third-party setting: the flag and the period are copied unchanged.
			return new SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings
			{
					BlockFirstPartyCookies = source.BlockFirstPartyCookies,
					BlockFirstPartyCookiesPeriodMin = source.BlockFirstPartyCookiesPeriodMin
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.HideRefererSettings"/> to <see cref="SolleNix.Sciter.Types.HideRefererSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.HideRefererSettings MapToSciter(Sollenix.UI.Models.HideRefererSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The flag and the custom value are copied separately; CustomReferrer is kept even
			// when the flag is off.
			return new SolleNix.Sciter.Types.HideRefererSettings
			{
					RemoveReferrerFromThirdPartyRequests = source.RemoveReferrerFromThirdPartyRequests,
					CustomReferrer = source.CustomReferrer
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.HideUserAgentSettings"/> to <see cref="SolleNix.Sciter.Types.HideUserAgentSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.HideUserAgentSettings MapToSciter(Sollenix.UI.Models.HideUserAgentSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The flag and the custom value are copied separately; CustomUserAgent is passed on
			// whatever the flag says.
			return new SolleNix.Sciter.Types.HideUserAgentSettings
			{
					HideUserAgent = source.HideUserAgent,
					CustomUserAgent = source.CustomUserAgent
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.MaskIpAddressSettings"/> to <see cref="SolleNix.Sciter.Types.MaskIpAddressSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.MaskIpAddressSettings MapToSciter(Sollenix.UI.Models.MaskIpAddressSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// HideIp and CustomIp are copied separately; the address is not validated.
			return new SolleNix.Sciter.Types.MaskIpAddressSettings
			{
					HideIp = source.HideIp,
					CustomIp = source.CustomIp
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationUpdateStatus"/> to <see cref="SolleNix.Sciter.Types.ApplicationUpdateStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationUpdateStatus MapToSciter(Sollenix.UI.Models.ApplicationUpdateStatus source)
		{
			// Cast by number; ApplicationUpdateResult uses the same inline conversion.
			return (SolleNix.Sciter.Types.ApplicationUpdateStatus)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntityType"/> to <see cref="SolleNix.Sciter.Types.EntityType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntityType MapToSciter(Sollenix.UI.Models.EntityType source)
		{
			// Cast by number; EntitiesUpdateResult and EntityUpdateRequest use the same inline
			// conversion.
			return (SolleNix.Sciter.Types.EntityType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntityUpdateStatus"/> to <see cref="SolleNix.Sciter.Types.EntityUpdateStatus"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntityUpdateStatus MapToSciter(Sollenix.UI.Models.EntityUpdateStatus source)
		{
			// Cast by number, the conversion used inline by the entity update results.
			return (SolleNix.Sciter.Types.EntityUpdateStatus)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.ApplicationUpdateResult"/> to <see cref="SolleNix.Sciter.Types.ApplicationUpdateResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.ApplicationUpdateResult MapToSciter(Sollenix.UI.Models.ApplicationUpdateResult source)
		{
			if (source == null)
			{
				return null;
			}

			// UpdateStatus is cast by number and the two version strings are copied unchanged.
			return new SolleNix.Sciter.Types.ApplicationUpdateResult
			{
					UpdateStatus = (SolleNix.Sciter.Types.ApplicationUpdateStatus)source.UpdateStatus,
					AvailableVersion = source.AvailableVersion,
					AvailablePrettyVersion = source.AvailablePrettyVersion
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntitiesUpdateResult"/> to <see cref="SolleNix.Sciter.Types.EntitiesUpdateResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntitiesUpdateResult MapToSciter(Sollenix.UI.Models.EntitiesUpdateResult source)
		{
			if (source == null)
			{
				return null;
			}

			// Built in steps because Result is filled through AddRange after the two enums are
			// cast.
			var i = new SolleNix.Sciter.Types.EntitiesUpdateResult();
			i.Type = (SolleNix.Sciter.Types.EntityType)source.Type;
			i.UpdateStatus = (SolleNix.Sciter.Types.EntityUpdateStatus)source.UpdateStatus;
			if (source.Result != null)
			{
				// Each entry is mapped through the EntityUpdateResult overload in source order;
				// the per-entry statuses are not compared with the overall UpdateStatus.
				i.Result.AddRange(source.Result.Select(item => MapToSciter(item)));
			}

			return i;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntityUpdateResult"/> to <see cref="SolleNix.Sciter.Types.EntityUpdateResult"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntityUpdateResult MapToSciter(Sollenix.UI.Models.EntityUpdateResult source)
		{
			if (source == null)
			{
				return null;
			}

			// Name and Version are copied unchanged and UpdateStatus is cast by number.
			return new SolleNix.Sciter.Types.EntityUpdateResult
			{
					Name = source.Name,
					Version = source.Version,
					UpdateStatus = (SolleNix.Sciter.Types.EntityUpdateStatus)source.UpdateStatus
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.EntityUpdateRequest"/> to <see cref="SolleNix.Sciter.Types.EntityUpdateRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.EntityUpdateRequest MapToSciter(Sollenix.UI.Models.EntityUpdateRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Type is cast by number.
			return new SolleNix.Sciter.Types.EntityUpdateRequest
			{
					Type = (SolleNix.Sciter.Types.EntityType)source.Type
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRulesType"/> to <see cref="SolleNix.Sciter.Types.UserRulesType"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRulesType MapToSciter(Sollenix.UI.Models.UserRulesType source)
		{
			// Cast by number; the user-rules requests use the same conversion inline.
			return (SolleNix.Sciter.Types.UserRulesType)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.GetUserRulesViewStateRequest"/> to <see cref="SolleNix.Sciter.Types.GetUserRulesViewStateRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.GetUserRulesViewStateRequest MapToSciter(Sollenix.UI.Models.GetUserRulesViewStateRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// Page is copied without a bounds check, SearchQuery is copied unchanged, and the
			// rules type is cast by number.
			return new SolleNix.Sciter.Types.GetUserRulesViewStateRequest
			{
					Page = source.Page,
					SearchQuery = source.SearchQuery,
					UserRulesType = (SolleNix.Sciter.Types.UserRulesType)source.UserRulesType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.AddOrEditUserRuleRequest"/> to <see cref="SolleNix.Sciter.Types.AddOrEditUserRuleRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.AddOrEditUserRuleRequest MapToSciter(Sollenix.UI.Models.AddOrEditUserRuleRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// The rule is mapped by the UserRule overload; the query and type are carried
			// alongside it.
			return new SolleNix.Sciter.Types.AddOrEditUserRuleRequest
			{
					Rule = MapToSciter(source.Rule),
					SearchQuery = source.SearchQuery,
					UserRulesType = (SolleNix.Sciter.Types.UserRulesType)source.UserRulesType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRuleOperationRequest"/> to <see cref="SolleNix.Sciter.Types.UserRuleOperationRequest"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRuleOperationRequest MapToSciter(Sollenix.UI.Models.UserRuleOperationRequest source)
		{
			if (source == null)
			{
				return null;
			}

			// RuleId and SearchQuery are copied as they are and the type is cast by number.
			return new SolleNix.Sciter.Types.UserRuleOperationRequest
			{
					RuleId = source.RuleId,
					SearchQuery = source.SearchQuery,
					UserRulesType = (SolleNix.Sciter.Types.UserRulesType)source.UserRulesType
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.UserRules"/> to <see cref="SolleNix.Sciter.Types.UserRules"/>.
		/// </summary>
		public SolleNix.Sciter.Types.UserRules MapToSciter(Sollenix.UI.Models.UserRules source)
		{
			if (source == null)
			{
				return null;
			}

			// Rules is assigned directly as a single value rather than appended.
			return new SolleNix.Sciter.Types.UserRules
			{
					Rules = source.Rules
			};
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.WizardRouteName"/> to <see cref="SolleNix.Sciter.Types.WizardRouteName"/>.
		/// </summary>
		public SolleNix.Sciter.Types.WizardRouteName MapToSciter(Sollenix.UI.Models.WizardRouteName source)
		{
			// Cast by number, with no range check.
			return (SolleNix.Sciter.Types.WizardRouteName)source;
		}

		/// <summary>
		/// Maps <see cref="Sollenix.UI.Models.WizardSettings"/> to <see cref="SolleNix.Sciter.Types.WizardSettings"/>.
		/// </summary>
		public SolleNix.Sciter.Types.WizardSettings MapToSciter(Sollenix.UI.Models.WizardSettings source)
		{
			if (source == null)
			{
				return null;
			}

			// The single flag is copied directly.
			return new SolleNix.Sciter.Types.WizardSettings
			{
					IsWizardNeeded = source.IsWizardNeeded
			};
		}
	}
}

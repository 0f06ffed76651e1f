/*
 * Keeps the shared filtering manager in line with the stored protection settings. Start and
 * ReloadProtection hand FilteringServiceLocator.FilteringManager a freshly built
 * FilteringConfiguration, and Stop hands it an empty one. PrepareConfiguration builds that
 * configuration by calling one initializer per module (ad blocker, browsing security, userscripts,
 * parental control, stealth mode), and each initializer fills its section only when its module is
 * enabled. Settings messages from the hub are passed through ThrottleEvent.Throttle to
 * ReloadProtection or CheckWebsocketSupport, and Dispose removes those subscriptions. The status
 * is shared state: each write through Status publishes a state-changed message, and Start, Stop,
 * AddRule, RemoveRule, ReloadProtection and the Status getter are Synchronized, so they lock on
 * the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Sollenix.Client.Browser;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Commons.WinApi;
using Sollenix.Filter;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.Rules;
using Sollenix.Filter.StealthMode;
using Sollenix.Filter.Userscripts;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Events;
using Sollenix.Safebrowsing;
using Sollenix.Service.BrowsingSecurity;
using Sollenix.Service.Communication;
using Sollenix.Service.Filtering;
using Sollenix.Service.Helper;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using Sollenix.Service.Userscripts;
using Sollenix.Ipc;
using TinyMessenger;
using Sollenix.Service.AdBlocker;
using TinyIoC;

namespace Sollenix.Service.Filtering
{
	/// <summary>
	/// Provides all main functions
	/// </summary>
	public class ProtectionService : IProtectionService, IDisposable, IStateful
	{
		#region Constructors

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="browsingSecurityService">Browsing security service</param>
		/// <param name="userscriptService">Userscript service</param>
		/// <param name="filterSubscriptionService">Filter subscriptions service</param>
		/// <param name="protectionSettingsService">Protection settings service</param>
		/// <param name="networkConfigurationService">Network settings service</param>
		/// <param name="communicationService">Communication service</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProtectionService(IBrowsingSecurityService browsingSecurityService, IUserscriptService userscriptService, IFilterSubscriptionService filterSubscriptionService,
			IProtectionSettingsService protectionSettingsService, INetworkConfigurationService networkConfigurationService, ICommunicationService communicationService)
		{
			// The hub comes from the service locator rather than a constructor parameter, and
			// Dispose must unsubscribe from this same instance.
			this.hub = ServerServiceLocator.Hub;
			// The field is assigned directly because the Status setter publishes through
			// _communicationService, which is still null at this point. Starting as Stopped means
			// reloads triggered by settings messages before Start only publish a state message.
			this._status = ProtectionStatus.Stopped;

			this._browsingSecurityService = browsingSecurityService;
			this._userscriptService = userscriptService;
			this._filterSubscriptionService = filterSubscriptionService;
			this._protectionSettingsService = protectionSettingsService;
			this._networkConfigurationService = networkConfigurationService;
			this._communicationService = communicationService;

			// Saves, loads and deletes of custom rules, protection settings, network settings or
			// filter subscriptions all lead to a throttled reconfiguration. NetworkSettings is
			// also listed in the next subscription, so one network change schedules both a reload
			// and a WebSocket check.
			this.customFilterRulesChangedMessageSubscriptionToken =
				this.hub.Subscribe<PreferenceChangedMessage>(this.HandleAppSettingChanged,
															 new PreferenceChangedMessageFilter(new List<PreferenceChangeType>
															 {
																 PreferenceChangeType.Save,
																 PreferenceChangeType.Load,
																 PreferenceChangeType.Delete
															 },
																new List<Type>
																{
																	typeof (CustomFilteringRule),
																	typeof (ProtectionSettings),
																	typeof (NetworkSettings),
																	typeof (FilterSubscription)
																}
																).Filter);

			// Only network and browser location settings reach the WebSocket check, and it uses a
			// throttle key separate from the reload.
			this.websocketEndpointChangedMessageSubscriptionToken =
				this.hub.Subscribe<PreferenceChangedMessage>(this.HandleWebSocketAppSettingsChanged,
															 new PreferenceChangedMessageFilter(new List<PreferenceChangeType>
															 {
																 PreferenceChangeType.Save,
																 PreferenceChangeType.Load,
																 PreferenceChangeType.Delete
															 },
																new List<Type>
																{
																	typeof (NetworkSettings),
																	typeof (BrowserLocationSettings)
																}
																).Filter);

			// No filter is passed, so every EvCertificateIgnoredMessage on the hub is forwarded.
			this._evCertificateIgnoredMessageSubscriptionToken =
				this.hub.Subscribe<EvCertificateIgnoredMessage>(this.HandleEvCertificateIgnoredMessage);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Handles app setting changed event
		/// </summary>
		/// <param name="e">Message</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleAppSettingChanged(PreferenceChangedMessage e)
		{
			Logger.Info("ProtectionService: Handle change {0} of {1}", e.ChangeType, e.PreferenceKey);
			// The reload is handed to ThrottleEvent.Throttle under the key "ProtectionReload" with
			// a two-second span rather than being invoked directly for each message.
			ThrottleEvent.Throttle("ProtectionReload", this.ReloadProtection, TimeSpan.FromSeconds(2));
		}

		/// <summary>
		/// Handles web socket properties change event
		/// </summary>
		/// <param name="e">Message</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleWebSocketAppSettingsChanged(PreferenceChangedMessage e)
		{
			Logger.Info("ProtectionService: WebSocket properties changed {0} of {1}", e.ChangeType, e.PreferenceKey);
			// Uses its own key, "CheckWebsocketSupport", so it is throttled independently of the
			// reload.
			ThrottleEvent.Throttle("CheckWebsocketSupport", this.CheckWebsocketSupport, TimeSpan.FromSeconds(2));
		}

		/// <summary>
		/// Reloads protection service during runtime
		/// </summary>		
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		private void ReloadProtection()
		{
			try
			{
				Logger.Info("Loading protection settings and reconfiguring filtering");

				// Stopped is the only state that skips the work. In Fault the configuration is
				// rebuilt, so a successful reload after a failure moves the status from Fault back
				// to Started.
				if (this.Status == ProtectionStatus.Stopped)
				{
					Logger.Info("Protection is not started, doing nothing");
					// A state message is still published so listeners receive the current status
					// even though nothing was reconfigured.
					this._communicationService.Publish(new ServiceApplicationStateChangedMessage());
					return;
				}

				var config = this.PrepareConfiguration();
				// The whole configuration is built before Configure is called, so the manager
				// receives one complete configuration instead of per-module updates.
				FilteringServiceLocator.FilteringManager.Configure(config);
				
				// Running after Configure means the WebSocket domain is reapplied on every reload,
				// not only when network or browser location settings change.
				this.CheckWebsocketSupport();

				// The property setter publishes a state message. When this runs from Start, it is
				// the second message, after the one from Start's own assignment.
				this.Status = ProtectionStatus.Started;

				Logger.Info("Finished reconfiguring filtering");
			}
			catch (Exception)
			{
				// Any failure while building or applying the configuration leaves the status as
				// Fault, which is also published, and the exception is rethrown to the caller.
				this.Status = ProtectionStatus.Fault;
				throw;
			}
		}

		/// <summary>
		/// Handles certificate ignored
		/// </summary>
		/// <param name="e">Event message</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleEvCertificateIgnoredMessage(EvCertificateIgnoredMessage e)
		{
			ServiceEvCertificateIgnoredMessage message = new ServiceEvCertificateIgnoredMessage();
			message.Domain = e.TlsServerName;
			// The hub message's TlsServerName becomes the Domain of the message published through
			// the communication service.
			this._communicationService.Publish(message);
		}

		#endregion

		#region IProtectionService implementation

		/// <summary>
		/// Starts protection and filtering
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public void Start()
		{
			Logger.Info("Starting protection");

			// Only Started short-circuits. From Stopped or Fault the method goes on and rebuilds
			// everything.
			if (this.Status == ProtectionStatus.Started)
			{
				Logger.Info("Protection has been already started, ignoring this call");
				this._communicationService.Publish(new ServiceApplicationStateChangedMessage());
				return;
			}

			// The status must be set before ReloadProtection, because ReloadProtection returns
			// early without configuring anything while the status is Stopped. If the reload
			// throws, its catch changes this to Fault.
			this.Status = ProtectionStatus.Started;

			// Here we apply all settings from database
			this.ReloadProtection();

			Logger.Info("Finished starting protection");
		}

		/// <summary>
		/// Stops protection and filtering
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public void Stop()
		{
			try
			{
				Logger.Info("Stopping protection");
		
				// Calling Stop while in Fault still applies the empty configuration.
				if (this.Status == ProtectionStatus.Stopped)
				{
					Logger.Info("Protection has been already stopped, ignoring this call");
					this._communicationService.Publish(new ServiceApplicationStateChangedMessage());
					return;
				}

				// A new FilteringConfiguration with no module sections is exactly what
				// PrepareConfiguration returns when every module is disabled, so this turns off
				// all module filtering through the same Configure call.
				var emptyConfig = new FilteringConfiguration();
				FilteringServiceLocator.FilteringManager.Configure(emptyConfig);

				this.Status = ProtectionStatus.Stopped;

				Logger.Info("Finished stopping protection");
			}
			catch (Exception)
			{
				// As in ReloadProtection, a failure leaves Fault and rethrows, so a later Start or
				// Stop will run its full path again.
				this.Status = ProtectionStatus.Fault;
				throw;
			}
		}

		/// <summary>
		/// Current application's status
		/// </summary>
		public ProtectionStatus Status
		{
			// Reads lock on the instance, the same lock Start, Stop, AddRule, RemoveRule and
			// ReloadProtection hold, so a read waits until any of them finishes.
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			get { return this._status; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._status = value;
				// Every assignment publishes, even when the value does not change, for example
				// Started to Started during a reload.
				this._communicationService.Publish(new ServiceApplicationStateChangedMessage());
			}
		}

		/// <summary>
		/// Adds filtering rule
		/// </summary>
		/// <param name="ruleText">Rule to add</param>
		/// <param name="filterId">Filter id to add rule to</param>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public void AddRule(string ruleText, int filterId)
		{
			Logger.Info("Adding rule {0} filterId={1}", ruleText, filterId);

			// Only Stopped blocks the call. In Fault the rule is still passed to the filtering
			// manager.
			if (this.Status == ProtectionStatus.Stopped)
			{
				Logger.Info("Protection is not started, doing nothing");
				return;
			}
			
			FilteringServiceLocator.FilteringManager.AddRule(ruleText, filterId);

			Logger.Info("Finished adding rule");
		}

		/// <summary>
		/// Removes a rule
		/// </summary>
		/// <param name="ruleText">Rule to remove</param>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public void RemoveRule(string ruleText)
		{
			Logger.Info("Removing rule {0}", ruleText);

			// Same guard as AddRule: the call is ignored only while Stopped.
			if (this.Status == ProtectionStatus.Stopped)
			{
				Logger.Info("Protection is not started, doing nothing");
				return;
			}

			FilteringServiceLocator.FilteringManager.RemoveRule(ruleText);

			Logger.Info("Finished removing rule");
		}

		/// <summary>
		/// Resets protection status and reloads protection
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Reset()
		{
			this._status = ProtectionStatus.Stopped;

			this.ReloadProtection();
		}

		/// <summary>
		/// Prepares filtering configuration
		/// </summary>
		/// <returns>Filtering configuration</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private FilteringConfiguration PrepareConfiguration()
		{
			Logger.Info("Start preparing filtering configuration");

			var result = new FilteringConfiguration();

			// One settings object is read and passed to every initializer, so all sections are
			// built from the same ProtectionSettings instance.
			var protectionSettings = this._protectionSettingsService.ProtectionSettings;

			// Each initializer writes distinct properties and returns early when its module is
			// disabled, leaving that section at its default, so the order of these calls does not
			// change the result.
			this.InitAdBlockerConfiguration(result, protectionSettings);
			this.InitBrowsingSecurityConfiguration(result, protectionSettings);
			this.InitUserscriptsConfiguration(result, protectionSettings);
			this.InitParentalControlConfiguration(result, protectionSettings);
			this.InitStealthModeSettings(result, protectionSettings);

			Logger.Info("Filtering configuration has been prepared");

			return result;
		}

		/// <summary>
		/// Checks if the WebSocket API supported. If supported sets the WebSocket API domain name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckWebsocketSupport()
		{
			Logger.Verbose("Check if the WebSocket API supported.");

			var networkSettings = this._networkConfigurationService.NetworkSettings;

			// Both conditions must hold. For example, a non-automatic filtering mode turns the API
			// off whatever the injection domain name is.
			var isWebsocketSupported = networkSettings.FilteringMode == FilteringMode.Automatic &&
									   string.Equals(InjectionSettings.InjectionDomainName, "local.filtering.example");

			Logger.Verbose("WebSocket API support: {0}.", isWebsocketSupported);

			// Assigning null clears a domain set by an earlier check, so turning support off takes
			// effect on the next check.
			FilteringServiceLocator.FilteringManager.InjectionManager.WebSocketApiDomain = isWebsocketSupported ? "local.filtering.example" : null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitAdBlockerConfiguration(FilteringConfiguration config, ProtectionSettings protectionSettings)
		{
			// When disabled, AdBlockerFilters is left unassigned rather than set to an empty
			// dictionary.
			if (!protectionSettings.IsAdBlockerEnabled)
			{
				Logger.Info("AdBlocker is disabled, do not init its configuration");
				return;
			}

			config.AdBlockerFilters = new Dictionary<int, List<string>>();

			var filterSubscriptions = this._filterSubscriptionService.GetFilterSubscriptions();

			foreach (var filterSubscription in filterSubscriptions)
			{
				// A subscription must be both enabled and installed. Any other subscription
				// contributes no entry at all, not even an empty list.
				if (!filterSubscription.IsEnabled || !filterSubscription.IsInstalled)
				{
					continue;
				}
				
				// Rules are fetched by FilterId, only for subscriptions that passed the check
				// above.
				var filterSubscriptionRules = this._filterSubscriptionService.GetFilterSubscriptionRules(filterSubscription.FilterId);

				// A new list receives the rule strings, so the removal of disabled rules below
				// changes only this list, not filterSubscriptionRules.Rules.
				var filterRules = new List<string>();

				// Null or empty Rules and DisabledRules are skipped, so a subscription with no
				// rules still gets an entry holding an empty list.
				if (!filterSubscriptionRules.Rules.IsNullOrEmpty())
				{
					filterRules.AddRange(filterSubscriptionRules.Rules);
				}
				
				if (!filterSubscriptionRules.DisabledRules.IsNullOrEmpty())
				{
					CollectionUtils.RemoveAll(filterRules, filterSubscriptionRules.DisabledRules);
				}

				Logger.Info("Adding {0} rules from filter {1}", filterRules.Count, filterSubscription.FilterId);
				// Dictionary.Add throws ArgumentException if two subscriptions share a FilterId.
				// That would abort PrepareConfiguration, and the calling reload would set the
				// status to Fault.
				config.AdBlockerFilters.Add(filterSubscription.FilterId, filterRules);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitBrowsingSecurityConfiguration(FilteringConfiguration config, ProtectionSettings protectionSettings)
		{
			if (!protectionSettings.IsBrowsingSecurityEnabled)
			{
				Logger.Info("Browsing security is disabled, do not init its configuration");
				return;
			}

			// The anonymous statistics flag is copied only when browsing security is enabled.
			// Otherwise it stays at the configuration's default.
			config.SafebrowsingApi = this._browsingSecurityService.SafebrowsingApi;

			config.SafebrowsingLists = this._browsingSecurityService.EnabledLists;

			config.IsAnonymousStatisticEnabled = protectionSettings.IsAnonymousStatisticEnabled;

			Logger.Info("Initialized browsing security configuration");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitUserscriptsConfiguration(FilteringConfiguration config, ProtectionSettings protectionSettings)
		{
			if (!protectionSettings.IsExtensionsEnabled)
			{
				Logger.Info("Extensions module is disabled, do not init its configuration");
				return;
			}

			config.Userscripts = new List<IUserscript>();
			config.GmStorage = this._userscriptService.GmStorage;

			// Disabled userscripts are left out entirely. Each enabled one gets its own API
			// settings object before UserscriptHelper builds the script from it.
			foreach (var userscriptInfo in this._userscriptService.Userscripts.Where(u => u.IsEnabled))
			{
				var settings = this.CreateUserscriptApiSettings(userscriptInfo);
				
				var u = UserscriptHelper.CreateUserscript(userscriptInfo, settings);

				Logger.Info("Adding userscript {0} version={1}", userscriptInfo.Meta.Name, userscriptInfo.Meta.Version);

				config.Userscripts.Add(u);
			}

			// Authorized tokens are assigned whenever the extensions module is enabled, even if no
			// userscript is enabled.
			config.AuthorizedApiTokens = this._userscriptService.GetAuthorizedTokens();
		}

		/// <summary>
		/// Creates API settings for the specified userscript
		/// </summary>
		/// <param name="userscriptInfo">Userscript info</param>
		/// <returns>Userscript API settings</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private UserscriptApiSettings CreateUserscriptApiSettings(UserscriptInfo userscriptInfo)
		{
			var settings = new UserscriptApiSettings(userscriptInfo);
			// This is called once per enabled userscript, so the license service below is resolved
			// from the container once per script.
			settings.ApplicationId = InstallationInfo.Instance.ApplicationId;
			// The license status enum is passed as text through ToString().
			settings.LicenseStatus = ServerServiceLocator.IoC.Resolve<ILicenseService>().LicenseInfo.Status.ToString();
			return settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitParentalControlConfiguration(FilteringConfiguration config, ProtectionSettings protectionSettings)
		{
			if (!protectionSettings.IsParentalControlEnabled)
			{
				Logger.Info("Parental control module is disabled, do not init its configuration");
				return;
			}

			var parentalControlConfiguration = new ParentalControlConfiguration();

			parentalControlConfiguration.Blacklist = protectionSettings.ParentalControlSettings.Blacklist;
			parentalControlConfiguration.Whitelist = protectionSettings.ParentalControlSettings.Whitelist;

			parentalControlConfiguration.IsBlockExecutablesDownloadEnabled = protectionSettings.ParentalControlSettings.IsBlockExecutablesDownloadEnabled;

			parentalControlConfiguration.Password = protectionSettings.ParentalControlSettings.Password;
			parentalControlConfiguration.IsSafeSearchEnabled = protectionSettings.ParentalControlSettings.IsSafeSearchEnabled;

			// The sensitivity enum is cast to its underlying int value.
			parentalControlConfiguration.SensitivityLevel = (int) protectionSettings.ParentalControlSettings.Sensitivity;

			// When ManagedUsers is null, the configuration's ManagedUsers stays unassigned.
			// Otherwise only users marked IsProtected are kept, by name: users A (protected) and B
			// (not protected) give [A].
			if (protectionSettings.ParentalControlSettings.ManagedUsers != null)
			{
				parentalControlConfiguration.ManagedUsers =
					protectionSettings.ParentalControlSettings.ManagedUsers.Where(e => e.IsProtected).
															Select(e => e.Name).
															ToList();
			}

			config.ParentalControlConfiguration = parentalControlConfiguration;

			Logger.Info("Initialized parental control configuration");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitStealthModeSettings(FilteringConfiguration config, ProtectionSettings protectionSettings)
		{
			if (!protectionSettings.IsStealthModeEnabled)
			{
				Logger.Info("Stealth Mode module is disabled, do not init its configuration");
				return;
			}

			// Each stealth setting is copied one to one. A new field on StealthModeSettings has no
			// effect on filtering until it is also copied here.
			var stealthModeConfiguration = new StealthModeConfiguration();

			stealthModeConfiguration.BlockThirdPartyCookies = protectionSettings.StealthModeSettings.BlockThirdPartyCookies;
			stealthModeConfiguration.DisableThirdPartyCache = protectionSettings.StealthModeSettings.DisableThirdPartyCache;

			stealthModeConfiguration.BlockFirstPartyCookies = protectionSettings.StealthModeSettings.BlockFirstPartyCookies;
			stealthModeConfiguration.BlockFirstPartyCookiesMin = protectionSettings.StealthModeSettings.BlockFirstPartyCookiesMin;

			stealthModeConfiguration.BlockThirdPartyCookiesPeriodMin = protectionSettings.StealthModeSettings.BlockThirdPartyCookiesPeriodMin;
			
			stealthModeConfiguration.BlockWebRtc = protectionSettings.StealthModeSettings.BlockWebRtc;
			stealthModeConfiguration.BlockBrowserLocationApi = protectionSettings.StealthModeSettings.BlockBrowserLocationApi;
			stealthModeConfiguration.BlockBrowserPushApi = protectionSettings.StealthModeSettings.BlockBrowserPushApi;
			stealthModeConfiguration.BlockBrowserFlash = protectionSettings.StealthModeSettings.BlockBrowserFlash;
			stealthModeConfiguration.BlockBrowserJava = protectionSettings.StealthModeSettings.BlockBrowserJava;

			stealthModeConfiguration.HideIp = protectionSettings.StealthModeSettings.HideIp;
			stealthModeConfiguration.CustomIp = protectionSettings.StealthModeSettings.CustomIp;				
			stealthModeConfiguration.BlockThirdPartyAuthorization = protectionSettings.StealthModeSettings.BlockThirdPartyAuthorization;

			stealthModeConfiguration.HideSearchQueries = protectionSettings.StealthModeSettings.HideSearchQueries;		

			stealthModeConfiguration.HideUserAgent = protectionSettings.StealthModeSettings.HideUserAgent;
			stealthModeConfiguration.RemoveReferrerFromThirdPartyRequests = protectionSettings.StealthModeSettings.RemoveReferrerFromThirdPartyRequests;
			stealthModeConfiguration.RemoveXClientDataHeader = protectionSettings.StealthModeSettings.RemoveXClientDataHeader;
			stealthModeConfiguration.StripUrl = protectionSettings.StealthModeSettings.StripUrl;
			stealthModeConfiguration.SendDoNotTrackHeader = protectionSettings.StealthModeSettings.SendDoNotTrackHeader;	

			stealthModeConfiguration.CustomUserAgent = protectionSettings.StealthModeSettings.CustomUserAgent;
			stealthModeConfiguration.CustomReferrer = protectionSettings.StealthModeSettings.CustomReferrer;

			config.StealthModeConfiguration = stealthModeConfiguration;

			Logger.Info("Initialized stealth mode configuration");
		}

		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Unsubscribes from all messages
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Each token is removed with the same message type it was subscribed with in the
			// constructor.
			this.hub.Unsubscribe<PreferenceChangedMessage>(this.customFilterRulesChangedMessageSubscriptionToken);
			this.hub.Unsubscribe<PreferenceChangedMessage>(this.websocketEndpointChangedMessageSubscriptionToken);
			this.hub.Unsubscribe<EvCertificateIgnoredMessage>(this._evCertificateIgnoredMessageSubscriptionToken);
		}

		#endregion

		#region Fields

		private readonly ITinyMessengerHub hub;
		private readonly TinyMessageSubscriptionToken customFilterRulesChangedMessageSubscriptionToken;
		private readonly TinyMessageSubscriptionToken websocketEndpointChangedMessageSubscriptionToken;
		private readonly TinyMessageSubscriptionToken _evCertificateIgnoredMessageSubscriptionToken;

		private readonly IBrowsingSecurityService _browsingSecurityService;
		private readonly IUserscriptService _userscriptService;
		private readonly IFilterSubscriptionService _filterSubscriptionService;
		private readonly IProtectionSettingsService _protectionSettingsService;
		private readonly INetworkConfigurationService _networkConfigurationService;
		private readonly ICommunicationService _communicationService;

		private ProtectionStatus _status;

		#endregion
	}
}

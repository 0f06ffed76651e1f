/*
 * Keeps the UI's copy of the license, loaded from the API client, and turns it into expiring and
 * expired reminder messages on the TinyMessenger hub. Reload refreshes the copy after key entry,
 * reset or status check, and whenever the service announces a license change. The first
 * CheckLicenseExpiring call evaluates reminders with a forced expired notice and starts a timer
 * that re-evaluates every 12 hours, retrying each minute while the user is idle. Reminder progress
 * is stored in LicenseParamsProxy's ExpirationNotifyStage and TrialSeen. The Start*Session methods
 * open a link in the default browser and then try to bring its window to the front.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.UI.Helpers;
using SolleNix.Utils.Windows;
using Sollenix.Commons;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Workaround;
using TinyMessenger;
using Timer = System.Timers.Timer;
using RegistryUtils = SolleNix.Utils.Windows.RegistryUtils;
using ProcessUtils = SolleNix.Utils.Base.Utils.ProcessUtils;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;

namespace Sollenix.UI.Service.Impl
{
	public class ClientLicenseService : AbstractNotifyPropertyChanged, IClientLicenseService
	{
		private const string DEFAULT_BROWSER_REGISTRY_PATH_KEY = "ProgId";
		private const string BROWSER_COMMAND_REGISTRY_PATH_TEMPLATE = @"HKEY_CLASSES_ROOT\{0}\shell\open\command";
        
		private readonly IUiApplicationApiClient m_ApiClient;
		private readonly ITinyMessengerHub m_Hub;
		private readonly LicenseParamsProxy m_LicenseParamsProxy;
		private readonly IClientAuthenticationStateService m_ClientAuthenticationStateService;        
		private LicenseInfo m_LicenseInfo;
		private Timer m_CheckLicenseTimer;

		/// <summary>
		/// Milliseconds per minute; all the intervals below are kept in milliseconds.
		/// </summary>
		private const int MIN_TO_MILLISECONDS = 1000 * 60;
		/// <summary>
		/// The value is 60000 and is compared directly with UserInputHelper.GetIdleTickCount() in
		/// CheckLicenseExpiringInTimer.
		/// </summary>
		private const int MAX_IDLE_SECONDS = 1000 * 60;
		/// <summary>
		/// Timer interval used while the user is idle: 60000 ms, so the check retries every minute
		/// until input resumes.
		/// </summary>
		private const int FAST_CHECK_TRIAL_TIME = 1000 * 60;
		private const int BROWSER_WINDOW_SEARCH_TIMEOUT_SECONDS = 30;
		private const int BROWSER_PROCESS_CHECK_INTERVAL_MS = 100;

		#region Settings

		private readonly int m_CheckLicenseTime;
		private readonly int m_LicenseExpiringReminderTime1;
		private readonly int m_LicenseExpiringReminderTime2;
		private readonly int m_LicenseExpiringReminderTime3;
		private readonly int m_LicenseExpiredReminderInterval;
        
		#endregion

		private readonly TinyMessageSubscriptionToken m_LicenseInfoChangedToken;
		public ClientLicenseService(
			IUiApplicationApiClient apiClient, 
			ITinyMessengerHub hub,
			LicenseParamsProxy licenseParamsProxy,
			IClientAuthenticationStateService clientAuthenticationStateService)
		{
			#region Init settings
                
			// 12 h is 43,200,000 ms and one week is 604,800,000 ms; both fit in an int.
			m_CheckLicenseTime = 12 * 60 * MIN_TO_MILLISECONDS; //12h
			m_LicenseExpiringReminderTime1 = 7 * 24 * 60 * MIN_TO_MILLISECONDS; //1w
			m_LicenseExpiringReminderTime2 = 3 * 24 * 60 * MIN_TO_MILLISECONDS; //3d
			m_LicenseExpiringReminderTime3 = 1 * 24 * 60 * MIN_TO_MILLISECONDS; //1d
			m_LicenseExpiredReminderInterval = 3 * 24 * 60 * MIN_TO_MILLISECONDS; //3d
            
			#endregion

			m_ApiClient = apiClient;
			m_Hub = hub;
			m_LicenseParamsProxy = licenseParamsProxy;
			m_ClientAuthenticationStateService = clientAuthenticationStateService;
			m_LicenseInfoChangedToken = hub.Subscribe<ServiceLicenseInfoChangedMessage>(OnLicenseInfoChanged);
                
			// Developer config can override each interval in minutes, and a null setting keeps the
			// default set above. A value above 35,791 minutes does not fit in int milliseconds.
			DevLicenseSettings customLicenseSettings = (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.GetDevLicenseSettings();
			if(customLicenseSettings == null)
				return;

			if (customLicenseSettings.CheckIntervalMin != null)
				m_CheckLicenseTime = customLicenseSettings.CheckIntervalMin.Value * MIN_TO_MILLISECONDS;
			if (customLicenseSettings.ExpirationInterval1Min != null)
				m_LicenseExpiringReminderTime1 = customLicenseSettings.ExpirationInterval1Min.Value * MIN_TO_MILLISECONDS;
			if (customLicenseSettings.ExpirationInterval2Min != null)
				m_LicenseExpiringReminderTime2 = customLicenseSettings.ExpirationInterval2Min.Value * MIN_TO_MILLISECONDS;
			if (customLicenseSettings.ExpirationInterval3Min != null)
				m_LicenseExpiringReminderTime3 = customLicenseSettings.ExpirationInterval3Min.Value * MIN_TO_MILLISECONDS;
			if (customLicenseSettings.ExpirationIntervalReminderMin != null)
				m_LicenseExpiredReminderInterval = customLicenseSettings.ExpirationIntervalReminderMin.Value * MIN_TO_MILLISECONDS;
		}

		/// <summary>
		/// Synchronized locks on the instance, so reloads from hub messages and from UI calls run
		/// one at a time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Reload()
		{
			try
			{
				Logger.Info($"[{nameof(ClientLicenseService)}] - [{nameof(Reload)}] called.");

				// Assigning through the property raises PropertyChanged only when the new value
				// differs by Equals.
				LicenseInfo = m_ApiClient.GetLicenseInfo();
				m_ClientAuthenticationStateService.Reload();
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}] - [{nameof(Reload)}]: Unable to get a license status from the server", e);
				// The error is logged and rethrown, so callers such as EnterLicenseKey see it, and
				// LicenseInfo keeps its previous value.
				throw;
			}
			finally
			{
				Logger.Info($"[{nameof(ClientLicenseService)}] - [{nameof(Reload)}] finished.");
			}
		}

		[CanBeNull]
		public LicenseInfo LicenseInfo
		{
			get
			{
				if (m_LicenseInfo == null)
				{
					Logger.Verbose($"[{nameof(ClientLicenseService)}] - Get {nameof(LicenseInfo)}: Could not get license from the service.");
				}
				return m_LicenseInfo;
			}
			private set
			{
				if (Equals(value, m_LicenseInfo)) return;
				if (value == null)
				{
					Logger.Verbose($"[{nameof(ClientLicenseService)}] - Set {nameof(LicenseInfo)}: null.");
				}
				m_LicenseInfo = value;
				OnPropertyChanged(nameof(LicenseInfo));
			}
		}

		/// <summary>
		/// Days left as a fraction, negative once expired; an expiration 60 hours ahead gives 2.5.
		/// With no expiration date it falls back to the days until DateTime.MaxValue, a very large
		/// positive number. LicenseInfo is read without a null check, so a license must be loaded
		/// first.
		/// </summary>
		private double DaysToExpire => LicenseInfo.ExpirationDate?.Subtract(DateTimeUtils.Now).TotalDays ?? (DateTime.MaxValue - DateTimeUtils.Now).TotalDays;

		/// <summary>
		/// True when there is no expiration date, or when more than the first reminder interval
		/// (one week by default) remains.
		/// </summary>
		private bool IsTooFarToExpiration
		{
			get
			{
				if(!LicenseInfo.ExpirationDate.HasValue)
					return true;

				return LicenseInfo.ExpirationDate.Value.AddMilliseconds(-m_LicenseExpiringReminderTime1) > DateTimeUtils.Now;
			}
		}

		public void StartLongTrialActivationSession()
		{
			string sessionLink = Urls.GetLongTrialActivationLink();
			StartSession(sessionLink);
		}

		public void StartAuthSession()
		{
			string sessionLink = Urls.GetAuthLink();
			StartSession(sessionLink);
		}

		public void StartBindSession()
		{
			// LicenseInfo must be loaded, since ApplicationKey is read from it directly.
			string sessionLink = Urls.GetBindLink(LicenseInfo.ApplicationKey);
			StartSession(sessionLink);
		}

		/// <summary>
		/// OpenBrowserWithFocus catches its own exceptions, so this handler publishes
		/// ClientAuthSessionFailedMessage only for an exception that escapes it.
		/// </summary>
		private void StartSession(string sessionLink)
		{
			try
			{
				OpenBrowserWithFocus(sessionLink);
			}
			catch (Exception ex)
			{
				Logger.QuietWarn(ex, $"[{nameof(ClientLicenseService)}.{nameof(StartSession)}] Unhandled Exception: {{0}}", ex.Message);
				var clientAuthSessionFailedMessage = new ClientAuthSessionFailedMessage();
				m_Hub.Publish(clientAuthSessionFailedMessage);
			}
		}

		/// <summary>
		/// Gets the browser process name based on the progId.
		/// </summary>
		/// <param name="progId">The program identifier.</param>
		private static string GetBrowserProcessName(string progId)
		{
			try
			{
				// Reads the default, empty-named value of the progId's open command key; an empty
				// result means nothing was found.
				string commandLine = RegistryUtils.GetValue<string>(
					string.Format(
						BROWSER_COMMAND_REGISTRY_PATH_TEMPLATE, 
						progId), 
					string.Empty, 
					string.Empty);
                
				if (string.IsNullOrEmpty(commandLine))
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(GetBrowserProcessName)}] Failed to get command line for progId: {progId}");
					return null;
				}

				// Extract executable path from command line (first part before any arguments)
				string executablePath = ExtractExecutablePathFromCommand(commandLine);
				if (string.IsNullOrEmpty(executablePath))
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(GetBrowserProcessName)}] Failed to extract executable path from command line: {commandLine}");
					return null;
				}

				// Extract just the filename without extension as the process name
				string processName = Path.GetFileNameWithoutExtension(executablePath);

				Logger.Verbose($"[{nameof(ClientLicenseService)}.{nameof(GetBrowserProcessName)}] Browser process name for {progId}: {processName}");
				return processName;
			}
			catch (Exception ex)
			{
				Logger.QuietWarn(ex, $"[{nameof(ClientLicenseService)}.{nameof(GetBrowserProcessName)}] Failed to get browser process name for {progId}: {ex.Message}");
				return null;
			}
		}

		/// <summary>
		/// Extracts executable path from a command line string by taking the first part (before any arguments).
		/// </summary>
		/// <param name="commandLine">The command line string.</param>
		/// <returns>The executable path.</returns>
		private static string ExtractExecutablePathFromCommand(string commandLine)
		{
			// If command line starts with a quote, take the text up to the closing quote
			if (commandLine.StartsWith("\""))
			{
				// A quoted path returns the text between the first two quotes. An empty pair ""
				// gives quoteEnd 1 and falls through to the space split.
				int quoteEnd = commandLine.IndexOf("\"", 1);
				if (quoteEnd > 1)
				{
					return commandLine.Substring(1, quoteEnd - 1); // Remove quotes from result
				}
			}

			// Use space delimiter for non-quoted or complex command lines
			string[] parts = commandLine.Split(new char[] { ' ' });
			if (parts.Length > 0)
			{
				return parts[0];
			}

			// Fallback - return the original command line if we can't parse it
			return commandLine;
		}

		/// <summary>
		/// Each step needs the one before it. On any failure the URL stays open and only the
		/// focusing is skipped; every exception is logged and swallowed.
		/// </summary>
		[TempWorkaround("Valid until we upgrade to Sciter 6. Worth another try after that.")]
		private void OpenBrowserWithFocus(string url)
		{
			Logger.InfoBeforeCall(null, GetType().Name, LoggerMessages.FnShouldBeExecuted);
			try
			{
				// Start browser process
				if (!StartBrowserProcess(url))
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Failed to start browser process with URL: {url}");
					return;
				}

				// Get default browser progId
				string progId = GetDefaultBrowserProgId();
				if (string.IsNullOrEmpty(progId))
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Failed to get default browser progId");
					return;
				}

				Logger.Verbose($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Default browser progId: {progId}");

				string browserProcessName = GetBrowserProcessName(progId);
				if (string.IsNullOrEmpty(browserProcessName))
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Failed to get browser process name for {progId}");
					return;
				}

				Logger.Verbose($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Browser process name: {browserProcessName}");

				// Find browser window by process name
				IntPtr windowHandle = FindBrowserWindowHandle(browserProcessName);
				if (windowHandle == IntPtr.Zero)
				{
					Logger.Warn($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] No suitable window found for browser: {browserProcessName}");
					return;
				}
				
				WindowUtils.ForciblyBringWindowToTheTopByHandle(windowHandle, true, false);
			}
			catch (Exception e)
			{
				Logger.QuietWarn(e, $"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Exception");
			}
		}

		private static bool StartBrowserProcess(string url)
		{
			// Process.Start hands the URL to the shell and returns null when no new process is
			// started, for example when an existing process takes the URL; in that case no
			// focusing is tried. Disposing releases only the Process object, not the browser.
			using (Process browser = Process.Start(url))
			{
				if (browser == null)
				{
					Logger.Verbose($"[{nameof(ClientLicenseService)}.{nameof(OpenBrowserWithFocus)}] Failed to start browser process");
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the default browser's program identifier (ProgId) from the Windows registry.
		/// </summary>
		/// <returns>Browser progId.</returns>
		private static string GetDefaultBrowserProgId()
		{
			// The path is saved here and the getter is called again for the first read; if that
			// read is empty, the value is read once more from the saved path.
			var defaultBrowserRegPath = BrowserUtils.GetDefaultHttpBrowserRegistryPath();
			string progId = RegistryUtils.GetValue<string>(
				BrowserUtils.GetDefaultHttpBrowserRegistryPath(),
				DEFAULT_BROWSER_REGISTRY_PATH_KEY,
				string.Empty);

			if (!string.IsNullOrEmpty(progId))
				return progId;

			progId = RegistryUtils.GetValue<string>(
				defaultBrowserRegPath,
				DEFAULT_BROWSER_REGISTRY_PATH_KEY,
				string.Empty);

			return progId;
		}

		/// <summary>
		/// Finds a browser window handle by process name.
		/// Waits up to the specified timeout for the process to become available.
		/// </summary>
		/// <param name="browserProcessName">Browser process name (without extension).</param>
		/// <returns>Window handle if found; <see cref="IntPtr.Zero"/> otherwise.</returns>
		private static IntPtr FindBrowserWindowHandle(string browserProcessName)
		{
			IntPtr handle = IntPtr.Zero;
			// Polls every 100 ms for up to 30 seconds, about 300 attempts, and blocks the calling
			// thread; returns IntPtr.Zero if the time runs out.
			DateTime timeoutDateTime = DateTime.UtcNow.AddSeconds(BROWSER_WINDOW_SEARCH_TIMEOUT_SECONDS);
			while (DateTime.UtcNow < timeoutDateTime)
			{
				handle = TryGetBrowserWindowHandleByName(browserProcessName);
				if (handle != IntPtr.Zero)
				{
					break;
				}
				Thread.Sleep(BROWSER_PROCESS_CHECK_INTERVAL_MS);
			}
			return handle; // Zero if not found
		}

		/// <summary>
		/// Finds the first main window among processes with the given name.
		/// </summary>
		/// <param name="browserProcessName">Browser process name (without extension).</param>
		/// <returns>First non-zero main window handle if found; <see cref="IntPtr.Zero"/> otherwise.</returns>
		private static IntPtr TryGetBrowserWindowHandleByName(string browserProcessName)
		{
			return ProcessUtils.WithProcessesByName(browserProcessName, browserProcesses =>
			{
				foreach (Process browserProcess in browserProcesses)
				{
					// Ensure we check the latest MainWindowHandle
					browserProcess.Refresh();
					if (browserProcess.MainWindowHandle != IntPtr.Zero)
					{
						return browserProcess.MainWindowHandle;
					}                    
				}
				return IntPtr.Zero; 
			});
		}

		private void OnLicenseInfoChanged(ServiceLicenseInfoChangedMessage message)
		{
			Logger.InfoBeforeCall(null, GetType().Name, LoggerMessages.FnShouldBeExecuted);
			// Any exception from Reload is not caught here and leaves this handler.
			Reload();
			Logger.InfoAfterCall(null, GetType().Name, LoggerMessages.FnShouldBeExecuted);
		}

		public void EnterLicenseKey(string licenseKey)
		{
			try
			{
				Logger.InfoBeforeCall(null, nameof(EnterLicenseKey), LoggerMessages.FnShouldBeExecuted);
				m_ApiClient.EnterLicenseKey(licenseKey);
				// The license is reloaded only after the key is accepted; an exception from either
				// call is logged and rethrown.
				Reload();
				Logger.InfoAfterCall(null, nameof(EnterLicenseKey), LoggerMessages.FnShouldBeExecuted);
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}.{nameof(EnterLicenseKey)}]: Unable to enter license key.", e);
				throw;
			}
		}

		public string GetAffiliateId()
		{
			try
			{
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(GetAffiliateId)}] method called.");
				var affiliateId = m_ApiClient.GetAffiliateId();
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(GetAffiliateId)}] method call completed.");
				return affiliateId;
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}.{nameof(GetAffiliateId)}]: using an API client. \n{e}");
				throw;
			}
		}

		public string GetApplicationId()
		{
			try
			{
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(GetApplicationId)}] method called.");
				var applicationId = m_ApiClient.GetApplicationId();
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(GetApplicationId)}] method call completed.");
				return applicationId;
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}.{nameof(GetApplicationId)}]: using an API client \n{e}");
				throw;
			}
		}

		public void ResetLicense()
		{
			try
			{
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(ResetLicense)}] method called.");
				m_ApiClient.ResetLicense();
				Reload();
				m_ClientAuthenticationStateService.Reload();
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(ResetLicense)}] method execution completed.");
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}.{nameof(ResetLicense)}]: using an API client", e);
				throw;
			}
		}

		public void CheckLicenseStatus()
		{
			try
			{
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(CheckLicenseStatus)}] method called.");
				m_ApiClient.CheckLicenseStatus();
				Reload();
				Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(CheckLicenseStatus)}] method execution completed.");
			}
			catch (Exception e)
			{
				Logger.Error($"[{nameof(ClientLicenseService)}.{nameof(CheckLicenseStatus)}]: using an API client \n{e}");
				throw;
			}
		}

		/// <summary>
		/// The first call runs a forced check and creates the 12-hour timer, and later calls
		/// re-evaluate without forcing. It is synchronized on the instance, the same lock Reload
		/// uses.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void CheckLicenseExpiring()
		{
			if (m_CheckLicenseTimer == null)
			{
				PublishLicenseMessageIfNeeded(true);

				m_CheckLicenseTimer = new Timer
				{
					Interval = m_CheckLicenseTime,
					Enabled = true
				};

				m_CheckLicenseTimer.Elapsed += OnCheckLicenseTimerElapsed;
				m_CheckLicenseTimer.Start();
			}
			else
			{
				PublishLicenseMessageIfNeeded(false);
			}
		}

		private void OnCheckLicenseTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
		{
			CheckLicenseExpiringInTimer();
		}

		private void CheckLicenseExpiringInTimer()
		{
			// While the user has been idle past the threshold, nothing is published and the check
			// retries in one minute. Once input resumes, it publishes and restores the normal
			// interval.
			if (UserInputHelper.GetIdleTickCount() > MAX_IDLE_SECONDS)
			{
				m_CheckLicenseTimer.Interval = FAST_CHECK_TRIAL_TIME;
			}
			else
			{
				PublishLicenseMessageIfNeeded(false);

				if (!m_CheckLicenseTimer.Interval.Equals(m_CheckLicenseTime))
				{
					m_CheckLicenseTimer.Interval = m_CheckLicenseTime;
				}
			}
		}

		private void PublishLicenseMessageIfNeeded(bool forceNotify)
		{
			Logger.InfoBeforeCall(null, GetType().Name, LoggerMessages.FnShouldBeExecuted);
			LicenseInfo licenseInfo = LicenseInfo;
            
			Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(PublishLicenseMessageIfNeeded)}] Days to expiration: {DaysToExpire}.");
			Logger.Info($"[{nameof(ClientLicenseService)}.{nameof(PublishLicenseMessageIfNeeded)}] Status: {licenseInfo?.Status}.");

			// Expiring reminders apply only to a license that has not expired and is not blocked.
			// LicenseInfo must be loaded, since DaysToExpire reads it directly.
			if (DaysToExpire > 0
			    && !LicenseHelper.IsLicenseBlocked(licenseInfo?.Status))
			{
				// With more than a week left, the stage resets to Int32.MaxValue, which re-arms
				// all three expiring reminders, e.g. when the expiration date moves further out.
				if (IsTooFarToExpiration && m_LicenseParamsProxy.ExpirationNotifyStage != Int32.MaxValue)
					m_LicenseParamsProxy.ExpirationNotifyStage = Int32.MaxValue;

				PublishLicenseMessageInner();
			}

			// Always runs; it publishes only for an expired, blocked license.
			CheckExpired(forceNotify);

			Logger.InfoAfterCall(null, GetType().Name, LoggerMessages.FnShouldBeExecuted);
		}

		private void PublishLicenseMessageInner()
		{
			Logger.InfoBeforeCall(null, nameof(PublishLicenseMessageInner), LoggerMessages.FnShouldBeExecuted);
			LicenseInfo licenseInfo = LicenseInfo;
			if(licenseInfo == null)
				return;

			// A subscription license gets no expiring or trial-start messages.
			if (licenseInfo.HasSubscription)
				return;

			//check if was a trial and not expired -
			//if(!subscription) => trial / life-time license
			if (LicenseInfo.TrialStatus != TrialStatus.UnregisteredTrialExpired && LicenseInfo.TrialStatus != TrialStatus.RegisteredTrialExpired)
			{
				// Evaluation short-circuits, so at most one stage advances per check. With 0.5
				// days left and the stage at MaxValue, successive checks set it to 7, then 3, then
				// 1, publishing each time. With 5 days left the first check sets 7, and later
				// checks stay silent until under 3 days remain.
				if (IsInExpirationReminding(m_LicenseExpiringReminderTime1) 
				    || IsInExpirationReminding(m_LicenseExpiringReminderTime2)
				    || IsInExpirationReminding(m_LicenseExpiringReminderTime3))
				{
					m_Hub.Publish(new ClientLicenseExpiringMessage(LicenseInfo));
					return;
				}
			}

			// Reached when no stage fired or the trial has expired; publishes the same message
			// once, on the first check of an unseen trial.
			if (IsInTrialStarted())
			{
				m_Hub.Publish(new ClientLicenseExpiringMessage(LicenseInfo));
			}
			Logger.InfoAfterCall(null, nameof(PublishLicenseMessageInner), LoggerMessages.FnShouldBeExecuted);
		}

		private void CheckExpired(bool forceNotify)
		{
			LicenseInfo licenseInfo = LicenseInfo;
			if (licenseInfo != null
				&& DaysToExpire < 0 //depending on time if MaxValue will be less 0
			    && LicenseHelper.IsLicenseBlocked(licenseInfo.Status)
			    && IsInExpiredReminding(m_LicenseExpiredReminderInterval, forceNotify))
			{
				m_Hub.Publish(new ClientLicenseExpiredMessage(licenseInfo));
			}
		}

		private bool IsInTrialStarted()
		{
			LicenseInfo licenseInfo = LicenseInfo;
			// TrialSeen is set on the first check of a Trial license even if it has already
			// expired, so later checks return false while the flag stays set.
			if (licenseInfo == null || licenseInfo.Status != LicenseStatus.Trial)
				return false;

			if (m_LicenseParamsProxy.TrialSeen)
				return false;

			m_LicenseParamsProxy.TrialSeen = true;
			return DaysToExpire > 0;
		}

		private bool IsInExpirationReminding(int mSecNotifyStage)
		{
			// Fires when fewer days remain than this stage and the last stage shown is larger. It
			// then stores the stage in whole days: the 3-day stage, 259,200,000 ms, is stored as
			// 3.
			double daysNotifyStage = TimeSpan.FromMilliseconds(mSecNotifyStage).TotalDays;
			int daysLeastNotifyStage = m_LicenseParamsProxy.ExpirationNotifyStage;
			if (DaysToExpire >= daysNotifyStage)
				return false;

			if (daysLeastNotifyStage <= daysNotifyStage)
				return false;

			m_LicenseParamsProxy.ExpirationNotifyStage = (int)Math.Truncate(daysNotifyStage);
			return true;
		}

		private bool IsInExpiredReminding(int everyMSec, bool force = false)
		{
			// Both values use Math.Round's default to-even rule, so -2.5 becomes -2. At 1.2 days
			// past expiry with a 3-day interval, daysToExpire is -1 and the stage becomes -4.
			// Checks at -2 and -3 stay silent; at -4 it fires again and moves the stage to -7. A
			// forced check always publishes and re-bases the stage on today.
			int daysToExpire = (int)Math.Round(DaysToExpire);
			int daysToRemindEvery = (int)Math.Round(TimeSpan.FromMilliseconds(everyMSec).TotalDays);

			if (daysToExpire > m_LicenseParamsProxy.ExpirationNotifyStage && !force)
				return false;

			// ExpirationNotifyStage is shared with the expiring reminders. Coming from any
			// positive stage, the first expired check always passes, because daysToExpire is then
			// negative.
			m_LicenseParamsProxy.ExpirationNotifyStage = daysToExpire - daysToRemindEvery;
			return true;
		}

		public void Dispose()
		{
			// Disposing the timer ends the periodic checks, and disposing the token ends the
			// license change subscription.
			m_CheckLicenseTimer?.Dispose();
			m_LicenseInfoChangedToken?.Dispose();
		}
	}
}

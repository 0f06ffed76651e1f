/*
 * Coordinates UI startup with an optional service upgrade: the Sciter-ready hook either
 * initializes and reports readiness at once, or, when the restart mutex exists, waits for an
 * upgrade outcome message from the hub. Hub callbacks and the UI thread share three flags guarded
 * by m_SyncRoot. These are the initialized flag, the waiting-for-upgrade flag and a
 * pending-success flag that stores a success arriving too early. Every completion path runs the
 * same sequence: a one-time initialization (wait for the service connection, reload
 * Sciter-dependent services, check parental-control access, copy tracking defaults), then a ready
 * callback with a status, then an upgrade acknowledgement. Dispose drops the four hub
 * subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    using ClientHelloSplitStrategy = Sollenix.Global.Model.Protobuf.ClientHelloSplitStrategy;
    using Exception = System.Exception;
    using Logger = SolleNix.Utils.Base.Logging.Logger;

    /// <summary>
    /// Manages client application startup and initialization processes.
    /// </summary>
    public class ClientApplicationStartupService : IClientApplicationStartupService, IDisposable
    {
        /// <summary>
        /// Upper bound for the connection wait in InitializeInternal, after which initialization
        /// throws.
        /// </summary>
        private static readonly TimeSpan INIT_TIMEOUT_MINUTES = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Guards m_IsInitialized, m_IsWaitingForServiceUpgrade and m_PendingServiceUpgradeSuccess,
        /// which are read and written from both hub callbacks and the startup path.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        private readonly IApplicationStartupCallbackService m_ApplicationStartupCallbackService;
        private readonly IReloadableStorage<ProtectionStateResult> m_ProtectionStateResultStorage;
        private readonly IReloadableStorage<ProtectionSettings> m_ProtectionSettingsStorage;
        private readonly IClientAccessService m_ClientAccessService;
        private readonly IUiApplicationApiClient m_ApplicationApiClient;

        /// <summary>
        /// Tokens are kept only so Dispose can unsubscribe the handlers from the hub.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ServiceUpdateSuccessMessageToken;
        private readonly TinyMessageSubscriptionToken m_ClientSciterReadyMessageToken;
        private readonly TinyMessageSubscriptionToken m_ServiceUpgradeFailedMessageToken;
        private readonly TinyMessageSubscriptionToken m_ServiceSettingsUpgradeFailedMessageToken;

        /// <summary>
        /// Set by the first InitializeInternal call and never cleared, so each later call returns
        /// early.
        /// </summary>
        private bool m_IsInitialized;
        private bool m_IsWaitingForServiceUpgrade;

        /// <summary>
        /// Holds a ServiceUpdateSuccessMessage that arrived before OnSciterStartup set the waiting
        /// flag; read and cleared by TryConsumePendingServiceUpgradeSuccess.
        /// </summary>
        private bool m_PendingServiceUpgradeSuccess;

        /// <summary>
        /// Indicates whether the application is waiting for service upgrade completion.
        /// </summary>
        /// <remarks>
        /// This property is accessed from UI thread (set in OnSciterStartup) and from 
        /// TinyMessageSubscriptionToken callbacks (executed on background dispatcher thread).
        /// </remarks>
        private bool IsWaitingForServiceUpgrade
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_IsWaitingForServiceUpgrade;
                }
            }

            set
            {
                lock (m_SyncRoot)
                {
                    m_IsWaitingForServiceUpgrade = value;
                }
            }
        }

        /// <summary>
        /// Subscriptions start here, so upgrade messages can arrive before OnSciterStartup runs;
        /// OnServiceUpdateSuccess covers that case with the pending flag.
        /// </summary>
        public ClientApplicationStartupService(
            IApplicationStartupCallbackService applicationStartupCallbackService,
            IReloadableStorage<ProtectionStateResult> protectionStateResultStorage,
            IReloadableStorage<ProtectionSettings> protectionSettingsStorage,
            IClientAccessService clientAccessService,
            IUiApplicationApiClient applicationApiClient)
        {
            m_ApplicationStartupCallbackService = applicationStartupCallbackService;
            m_ProtectionStateResultStorage = protectionStateResultStorage;
            m_ProtectionSettingsStorage = protectionSettingsStorage;
            m_ClientAccessService = clientAccessService;
            m_ApplicationApiClient = applicationApiClient;

            // Subscribe to service lifecycle events
            m_ServiceUpdateSuccessMessageToken =
                ClientServiceLocator.Hub.Subscribe<ServiceUpdateSuccessMessage>(OnServiceUpdateSuccess);
            m_ClientSciterReadyMessageToken =
                ClientServiceLocator.Hub.Subscribe<ClientSciterReadyMessage>(OnClientSciterReady);
            m_ServiceUpgradeFailedMessageToken =
                ClientServiceLocator.Hub.Subscribe<ServiceUpgradeFailedMessage>(OnServiceUpgradeFailed);
            m_ServiceSettingsUpgradeFailedMessageToken =
                ClientServiceLocator.Hub.Subscribe<ServiceSettingsUpgradeFailedMessage>(
                    OnServiceSettingsUpgradeFailed);
        }

        /// <inheritdoc cref="IClientApplicationStartupService.OnSciterStartup"/>
        public void OnSciterStartup()
        {
            // An existing restart mutex means an upgrade is in progress, so readiness is deferred
            // until an upgrade outcome arrives rather than reported now.
            if (IpcUtils.IsSingletonMutexExists(IpcNameConstants.RestartSoftMutexName))
            {
                // Service is being upgraded
                IsWaitingForServiceUpgrade = true;
                Logger.Info("OnSciterStartup: Service upgrade detected. Waiting for service to complete upgrade.");
                m_ApplicationStartupCallbackService.OnApplicationUpgradeStarted(EmptyValue.Instance);
                if (TryConsumePendingServiceUpgradeSuccess())
                {
                    Logger.Info("OnSciterStartup: Service upgrade already completed. Initializing and notifying...");
                    OnUpgradeSuccessful();
                }

                // No initialization on this path; it happens later in HandleUpgradeCompletion once
                // an outcome is known.
                return;
            }

            InitializeInternal();
            OnApplicationReady(ApplicationReadyStatus.Started);
        }

        /// <inheritdoc />
        public void OnUpgradeSuccessful()
        {
            HandleUpgradeCompletion(ApplicationReadyStatus.UpgradeSuccessful);
        }

        /// <inheritdoc />
        public void OnApplicationUpgradeFailed()
        {
            // A failed service upgrade still reports Started, so the UI starts normally on the
            // previous service.
            HandleUpgradeCompletion(ApplicationReadyStatus.Started);
        }

        /// <inheritdoc />
        public void OnSettingsUpgradeFailed()
        {
            HandleUpgradeCompletion(ApplicationReadyStatus.UpgradeFailed);
        }

        /// <summary>
        /// Unsubscribes all four handlers, so no further hub messages reach this instance.
        /// </summary>
        public void Dispose()
        {
            m_ServiceUpdateSuccessMessageToken?.Dispose();
            m_ClientSciterReadyMessageToken?.Dispose();
            m_ServiceUpgradeFailedMessageToken?.Dispose();
            m_ServiceSettingsUpgradeFailedMessageToken?.Dispose();
        }

        private void OnServiceUpdateSuccess(ServiceUpdateSuccessMessage message)
        {
            Logger.InfoBeforeCall();

            // False means startup has not yet entered the upgrade wait, so the success is stored
            // instead of acted on.
            if (!IsWaitingForServiceUpgrade)
            {
                Logger.Verbose("Service start message received before Sciter startup.");
                lock (m_SyncRoot)
                {
                    m_PendingServiceUpgradeSuccess = true;
                }

                return;
            }

            OnUpgradeSuccessful();
        }

        /// <summary>
        /// Read and clear happen under one lock, so a stored success is consumed at most once.
        /// </summary>
        private bool TryConsumePendingServiceUpgradeSuccess()
        {
            lock (m_SyncRoot)
            {
                var result = m_PendingServiceUpgradeSuccess;
                m_PendingServiceUpgradeSuccess = false;
                return result;
            }
        }

        private void OnClientSciterReady(ClientSciterReadyMessage message)
        {
            Logger.InfoBeforeCall();

            // The hub message runs the same path as a direct OnSciterStartup call; the
            // m_IsInitialized guard keeps initialization to a single run.
            OnSciterStartup();
        }

        private void OnServiceUpgradeFailed(ServiceUpgradeFailedMessage message)
        {
            Logger.InfoBeforeCall();

            OnApplicationUpgradeFailed();
        }

        private void OnServiceSettingsUpgradeFailed(ServiceSettingsUpgradeFailedMessage message)
        {
            Logger.InfoBeforeCall();

            OnSettingsUpgradeFailed();
        }

        /// <summary>
        /// The flag is set inside the lock before the long work starts, so a concurrent second
        /// caller returns immediately. If the wait below throws, the flag remains set and later
        /// calls do not retry initialization.
        /// </summary>
        private void InitializeInternal()
        {
            lock (m_SyncRoot)
            {
                if (m_IsInitialized)
                {
                    Logger.Info("Application has already been initialized.");
                    return;
                }

                m_IsInitialized = true;
            }
            
            Logger.InfoBeforeCall();

            // Polls IsServiceProperlyConnected; a false result means the predicate did not hold
            // within INIT_TIMEOUT_MINUTES.
            var success =
                ThreadingUtils.WaitFor(IsServiceProperlyConnected, INIT_TIMEOUT_MINUTES);
            Logger.Verbose("WaitFor completed: {0}", success);
            if (!success)
            {
                // The exception propagates to OnSciterStartup or HandleUpgradeCompletion, so no
                // ready callback or upgrade acknowledgement follows.
                throw new InvalidOperationException(
                    $"Failed to initialize. Service did not connect or sent invalid IPC data in {INIT_TIMEOUT_MINUTES} minutes.");
            }

            // Runs only after the connection wait succeeds, so storages are reloaded from a
            // connected service before the settings-based checks read them.
            ReloadSciterRequiredServices();
            CheckParentalControlAccess();
            InitializeTrackingProtectionDefaults();

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// True only when the locator reports a connection and the stored protection state is
        /// either absent or anything other than NoConnection.
        /// </summary>
        private bool IsServiceProperlyConnected()
        {
            if (!ClientServiceLocator.IsConnected)
            {
                return false;
            }

            // No stored protection state yet counts as connected; only an explicit NoConnection
            // state keeps the wait going.
            var lastResult = m_ProtectionStateResultStorage.GetValue();
            if (lastResult == null)
            {
                return true;
            }

            return lastResult.ProtectionState != ProtectionState.NoConnection;
        }

        /// <summary>
        /// Reloads Sciter-initialized services and updates storages
        /// </summary>
        private static void ReloadSciterRequiredServices()
        {
            try
            {
                Logger.Verbose("Sciter init reloadable services are initializing");
                // Reference-based Distinct drops an instance resolved more than once, so each
                // service reloads once; the Select casts back to the interface.
                var services = ClientServiceLocator.IoC.ResolveAllByInterface<ISciterInitReloadable>()
                    .Distinct(new ReferenceEqualityComparer())
                    .Select(it => (ISciterInitReloadable)it)
                    .ToList();

                // One stopwatch serves all services; Reset after each Stop keeps each logged time
                // limited to that service's Reload.
                var stopwatch = new Stopwatch();
                foreach (var service in services)
                {
                    stopwatch.Start();
                    service.Reload();
                    stopwatch.Stop();
                    Logger.Verbose("Reload in {0} has finished, {1} ms", service.ToString(), stopwatch.ElapsedMilliseconds);
                    stopwatch.Reset();
                }

                Logger.Verbose("Sciter init reloadable services are initialized");
            }
            catch (Exception ex)
            {
                // An exception from resolution or from any Reload skips the remaining services and
                // is only logged; InitializeInternal continues with the access check.
                Logger.Error("Error while reloading Sciter init reloadable services: {0}", ex);
            }
        }

        /// <summary>
        /// Checks reset parental control password access permission.
        /// </summary>
        private void CheckParentalControlAccess()
        {
            var parentalControlSettings = m_ProtectionSettingsStorage.GetValue();
            // An access check is requested only when a password is stored and protection is
            // enabled. For example, a set password with ProtectSettingWithPassword false returns
            // here.
            if (string.IsNullOrEmpty(parentalControlSettings.ParentalControlSettings.Password) ||
                !parentalControlSettings.ParentalControlSettings.ProtectSettingWithPassword)
            {
                // Reset password access dialog should be shown only when parental control settings are protected.
                return;
            }

            m_ClientAccessService.RequestAccessCheck();
        }

        private void InitializeTrackingProtectionDefaults()
        {
            Logger.InfoBeforeCall();

            // Initialize TrackingProtectionSettingsPreset static properties before creating control elements.
            // Tracking settings are initialized by Sciter.
            // Each control compares default value with settings value, so the default value must be set before Sciter is initialized.
            var defaults = m_ApplicationApiClient.GetTrackingProtectionDefaults();
            TrackingProtectionSettingsPreset.DefaultHiddenIp = defaults.DefaultHiddenIp;
            TrackingProtectionSettingsPreset.DefaultFirstPartyCookiesTtlMin =
                defaults.DefaultFirstPartyCookiesTtlMin;
            TrackingProtectionSettingsPreset.DefaultThirdPartyCookiesTtlMin =
                defaults.DefaultThirdPartyCookiesTtlMin;
            TrackingProtectionSettingsPreset.DefaultClientHelloSplitFragmentSize =
                defaults.DefaultClientHelloSplitFragmentSize;
            TrackingProtectionSettingsPreset.DefaultHttpSplitFragmentSize =
                defaults.DefaultHttpSplitFragmentSize;
            TrackingProtectionSettingsPreset.DefaultHttpSpaceJugglingEnabled =
                defaults.DefaultHttpSpaceJugglingEnabled;
            // The value from the API client is cast to the protobuf ClientHelloSplitStrategy
            // aliased at the top of the file.
            TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy =
                (ClientHelloSplitStrategy)defaults.DefaultClientHelloSplitStrategy;

            Logger.InfoAfterCall();
        }

        private void OnApplicationReady(ApplicationReadyStatus startResult)
        {
            var result = new ApplicationReadyResult { Status = startResult };
            m_ApplicationStartupCallbackService.OnApplicationReady(result);
        }

        /// <summary>
        /// Order matters: initialize, report the status, then acknowledge. If InitializeInternal
        /// throws, neither the callback nor the acknowledgement happens.
        /// </summary>
        private void HandleUpgradeCompletion(ApplicationReadyStatus startResult)
        {
            InitializeInternal();
            OnApplicationReady(startResult);
            AcknowledgeUpgradeMessage();
        }

        /// <summary>
        /// Acknowledges that the process has received the upgrade message.
        /// </summary>
        private void AcknowledgeUpgradeMessage()
        {
            // Tells the service through the API client that this process received the upgrade
            // outcome.
            m_ApplicationApiClient.NotifyUpgradeReceived();
        }
    }
}

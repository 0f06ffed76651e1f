/*
 * Maps the network filtering service's status onto the protection state reported to clients, and
 * starts or stops filtering when clients connect or disconnect or the service starts. A fixed
 * dictionary built in the constructor does the status-to-state mapping. A status missing from it
 * reads as Stopped in ApplicationState but as Error in GetWorkingState. The constructor subscribes
 * to client connect and disconnect messages on the hub, and Dispose removes both subscriptions.
 * Start, Stop, StartAutomaticallyIfNeeded and both handlers are Synchronized, so they lock the
 * instance and run one at a time. A handler that calls Start or Stop re-enters the same lock on
 * the same thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollenix.Commons;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.Service.Communication;
using Sollenix.Service.Filtering;
using Sollenix.Service.License;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Windows;
using TinyMessenger;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;

namespace Sollenix.Service.Application
{
    class ApplicationService : IApplicationService, IDisposable
    {
        #region Static fields and constants

        /// <summary>
        /// Filled once in the constructor with six entries; a FilteringStatus value not listed
        /// there misses every lookup.
        /// </summary>
        private readonly Dictionary<FilteringStatus, ProtectionState> _statesConverterDictionary;

        private readonly INetworkFilteringService _networkFilteringService;

        private readonly ILicenseService _licenseService;

        private readonly IWindowsAdvancedSettingsService _windowsAdvancedSettingsService;

        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Kept so Dispose can remove exactly these two subscriptions from the hub.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _clientConnectedToken;
        private readonly TinyMessageSubscriptionToken _clientDisconnectedToken;

        #endregion

        #region Public properties

        public ProtectionState ApplicationState
        {
            get
            {
                // A status absent from the map reads as Stopped, so HandleClientConnectedMessage
                // and StartAutomaticallyIfNeeded then skip starting filtering.
                if (!_statesConverterDictionary.TryGetValue(_networkFilteringService.Status, out var protectionState))
                    return ProtectionState.Stopped;
                return protectionState;
            }
        }

        #endregion

        #region .ctors

        public ApplicationService(ITinyMessengerHub hub, INetworkFilteringService networkFilteringService, ILicenseService licenseService, IWindowsAdvancedSettingsService windowsAdvancedSettingsService)
        {
            Logger.InfoStartCreating(this);

            _statesConverterDictionary = new Dictionary<FilteringStatus, ProtectionState>
            {
                { FilteringStatus.Disabled , ProtectionState.Disabled },
                { FilteringStatus.Paused , ProtectionState.ApplicationIsPaused },
                { FilteringStatus.Error , ProtectionState.Error },
                { FilteringStatus.Started , ProtectionState.Enabled },
                { FilteringStatus.Stopped , ProtectionState.Stopped },
                { FilteringStatus.NeedRestart, ProtectionState.NeedRestart }
            };

            _networkFilteringService = networkFilteringService;
            _licenseService = licenseService;
            _windowsAdvancedSettingsService = windowsAdvancedSettingsService;
            _hub = hub;

            _clientConnectedToken = hub.Subscribe<ClientConnectedMessage>(HandleClientConnectedMessage);
            _clientDisconnectedToken = hub.Subscribe<ClientDisconnectedMessage>(HandleClientDisconnectedMessage);

            Logger.InfoCompleteCreating(this);
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public ProtectionStateInfo GetProtectionStateInfo()
        {
            var protectionStateInfo = new ProtectionStateInfo();

            // An unknown status is logged here and answered with a default-constructed info
            // object; it is not routed through ApplicationState.
            if (!_statesConverterDictionary.TryGetValue(_networkFilteringService.Status, out var protectionState))
            {
                Logger.Warn(@"Service.ApplicationService.GetProtectionStateInfo: Unknown filtering status {0}", _networkFilteringService.Status);

                //ProtectionState 0 means ApplicationIsStopped
                return protectionStateInfo;
            }

            // Converted by member name into the client-facing enum. For example,
            // FilteringStatus.Paused maps to ProtectionState.ApplicationIsPaused, which becomes
            // Models.ProtectionState.ApplicationIsPaused only if that enum has a member of that
            // name, and Unknown otherwise.
            protectionStateInfo.ProtectionState = ConvertByName(protectionState, Models.ProtectionState.Unknown);

            // RestartReason is filled only for NeedRestart; for every other state it keeps the
            // info object's default.
            if (protectionState == ProtectionState.NeedRestart)
                protectionStateInfo.RestartReason = ConvertByName(_networkFilteringService.RestartReason, Models.RestartReason.Unknown);

            return protectionStateInfo;
        }

        /// <summary>
        /// Synchronized locks this instance, so a concurrent Stop or client message waits until
        /// filtering has been started or refused.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Start()
        {
            Logger.Info(@"Filtering.ApplicationService.Start: Starting");

            // A blocked license turns the call into a no-op that leaves filtering as it was, and
            // nothing tells the caller that start was refused.
            if (LicenseHelper.IsLicenseBlocked(_licenseService.LicenseInfo))
            {
                Logger.Warn(@"Service.ApplicationService.Start: Got license blocked => Do not start filtering");
                return;
            }

            _networkFilteringService.Start();
            Logger.Info(@"Filtering.ApplicationService.Start: Successfully started");
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop(bool ignoreClients)
        {
            Logger.Info(@"Filtering.ApplicationService.Stop: Stopping");
            // ignoreClients is passed straight through; the disconnect handler passes false.
            _networkFilteringService.Stop(ignoreClients);
            Logger.Info(@"Filtering.ApplicationService.Stop: Successfully stopped");
        }

        public void Dispose()
        {
            // After this the hub no longer invokes the two handlers on this instance.
            _hub.Unsubscribe<ClientConnectedMessage>(_clientConnectedToken);
            _hub.Unsubscribe<ClientDisconnectedMessage>(_clientDisconnectedToken);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void HandleClientConnectedMessage(ClientConnectedMessage message)
        {
            Logger.Info(@"Filtering.ApplicationService.HandleClientConnectedMessage: Total connected clients: {0}", message.ConnectedClientsCount);
            Logger.Info(@"Filtering.ApplicationService.HandleClientConnectedMessage: Connected client type: {0}", message.CurrentTypeName);

            // Non-UI clients are only logged; only a UI client connection can start filtering.
            if (!message.IsUserInterfaceClient()) 
                return;

            // Stopped here includes statuses missing from the map. A UI connection therefore
            // starts filtering only from Disabled, Paused, Error, Started or NeedRestart, and
            // Start can still refuse on a blocked license.
            if (ApplicationState != ProtectionState.Stopped)
                Start();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void HandleClientDisconnectedMessage(ClientDisconnectedMessage message)
        {
            Logger.Info(@"Filtering.ApplicationService.HandleClientDisconnectedMessage: Total connected clients: {0}", message.ConnectedClientsCount);

            // Filtering stops only when the last client is gone and the message asks for it. With
            // two clients left, or with the flag false, filtering keeps running and the checks
            // below still run.
            if (message.ConnectedClientsCount == 0 && message.IsDisconnectWithStopFiltering)
                Stop(false);

            // This check comes after the filtering stop, so a disconnect can stop filtering while
            // the service process stays up.
            if (message.LeaveServiceRunning)
            {
                Logger.Info(@"Filtering.ApplicationService.HandleClientDisconnectedMessage: Leaving service running after client disconnect");
                return;
            }

            // In console mode the process is ended by name instead of stopping a Windows service.
            if (StartupFlags.ConsoleMode)
            {
                ProcessUtils.KillByName(Constants.JALRONOR_PROCESS_NAME);
                return;
            }

            Logger.Info(@"Filtering.ApplicationService.HandleClientDisconnectedMessage: Asynchronously stopping SolleNix service");

            // StopService runs on a pool thread, so this handler returns and releases the instance
            // lock without waiting for the service to stop.
            FastThreadPool.SubmitTask(StopService);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StartAutomaticallyIfNeeded()
        {
            // ApplicationState also reports Stopped for an unknown status, so both cases skip the
            // automatic start.
            if (ApplicationState == ProtectionState.Stopped)
            {
                Logger.Info(@"Filtering.ApplicationService.StartAutomaticallyIfNeeded: Protection state is ApplicationIsStopped, {0}", @"Won't start filtering");
                return;
            }

            // A missing settings object and an unset value both end as null, and the check below
            // treats null as false.
            var filterOnServiceStart = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings()?.FilterOnServiceStart.Value;
            if (!(filterOnServiceStart ?? false))
            {
                Logger.Info(@"Filtering.ApplicationService.StartAutomaticallyIfNeeded: filterOnServiceStart: {0}, won't start filtering", filterOnServiceStart);
                return;
            }

            Logger.Info(@"Filtering.ApplicationService.StartAutomaticallyIfNeeded: Will start filtering");
            Start();
        }

        /// <summary>
        /// Get state
        /// </summary>
        /// <returns>Current state</returns>
        private ProtectionState GetWorkingState()
        {
            // Unlike ApplicationState, a missed lookup here yields Error, not Stopped.
            if (_statesConverterDictionary.TryGetValue(_networkFilteringService.Status, out var protectionState))
                return protectionState;

            Logger.Warn(@"Filtering.ApplicationService.GetWorkingState: StatesConverterDictionary.TryGetValue did not find filtering status. {0}", @"Returning error state");

            //ProtectionState 2 means that there was an error
            return ProtectionState.Error;
        }

        /// <summary>
        /// The service's states and restart reasons are handed to clients as the Service.Models enums, which
        /// name the same members; a member with no namesake there reads as <paramref name="unknown"/>.
        /// </summary>
        private static TTarget ConvertByName<TTarget>(Enum value, TTarget unknown) where TTarget : struct, Enum
        {
            // TryParse matches the member name case-sensitively. A value with no named member
            // formats as digits, and TryParse accepts those digits as the same numeric value
            // instead of falling back to unknown.
            return Enum.TryParse(value.ToString(), out TTarget target) ? target : unknown;
        }

        /// <summary>
        /// Queued from HandleClientDisconnectedMessage; it reads no instance state, so it runs
        /// without the instance lock.
        /// </summary>
        internal static void StopService()
        {
            ServiceUtils.StopWindowsService(Constants.SOLLENIX_WINDOWS_SERVICE_NAME, Constants.JALRONOR_PROCESS_NAME);
        }

        #endregion
    }
}

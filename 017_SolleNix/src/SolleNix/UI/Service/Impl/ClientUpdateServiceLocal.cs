/*
 * Supplies update information and update actions to the UI by delegating to the service through
 * the API client. GetUpdate asks the server to check and then reads the result, returning null on
 * anything but Windows 10. RefreshUpdateInfo runs that on a pool thread, stores the state,
 * reloads, raises StateChanged and publishes an update-available message. Service state-change
 * messages update the same stored state under a lock and raise StateChanged only on a real change.
 * A connection-success message runs InitUpdate, and StartUpdate shows release notes for updatable
 * states.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Sollenix.Commons.Network;
using Sollenix.Ipc.Client;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.Events;
using SolleNix.Updater;
using SolleNix.Updater.Events;
using SolleNix.Updater.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.UI.Wpf;
using Resources = SolleNix.Updater.Properties.Resources;
using WindowsTools = SolleNix.Utils.Windows.WindowsTools;

namespace Sollenix.UI.Service.Impl
{
    public class ClientUpdateServiceLocal : ClientUpdateServiceBase, IClientUpdateServiceLocal
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly TinyMessenger.ITinyMessengerHub m_Hub;

        #region Fields

        /// <summary>
        /// Last known update state, read and written only under m_SyncRoot; keeping it lets the
        /// state-change handler skip repeated notifications of the same state.
        /// </summary>
        private UpdateState m_UpdateState;

        /// <summary>
        /// Kept so that Dispose can remove the subscription made in the constructor.
        /// </summary>
        private readonly TinyMessenger.TinyMessageSubscriptionToken m_ClientConnectionSuccessMessageToken;

        private readonly object m_SyncRoot = new object();

        #endregion

        #region Constructor

        public ClientUpdateServiceLocal(IUiApplicationApiClient apiClient, TinyMessenger.ITinyMessengerHub hub, UpdateConfiguration updateConfiguration) :
            base(updateConfiguration, hub)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;
            // Each successful connection reruns InitUpdate, so update info is announced again
            // after every reconnect.
            m_ClientConnectionSuccessMessageToken = hub.Subscribe<ClientConnectionSuccessMessage>(OnClientConnectionSuccessMessage);
        }

        private void OnClientConnectionSuccessMessage(ClientConnectionSuccessMessage obj)
        {
            InitUpdate();
        }

        #endregion

        #region Implementation of IClientUpdateService

        public override event EventHandler StateChanged;

        public void RefreshUpdateInfo()
        {
            // Runs on a pool thread so the caller does not wait for the server check, and failures
            // inside are only logged.
            FastThreadPool.SubmitTask(RefreshUpdateInfoInner);
        }

        /// <summary>
        /// Refresh info
        /// </summary>
        private void RefreshUpdateInfoInner()
        {
            try
            {
                var updateInfo = GetUpdate();

                lock (m_SyncRoot)
                {
                    // A null result, as on systems other than Windows 10, is stored as
                    // UpdateState.None.
                    m_UpdateState = updateInfo?.State ?? UpdateState.None;
                }

                Reload();

                // Raised outside the lock, so handlers never run while m_SyncRoot is held.
                StateChanged?.Invoke(this, EventArgs.Empty);

                Logger.Info($"[{nameof(ClientUpdateServiceLocal)}.{nameof(RefreshUpdateInfoInner)}] Refresh done. Version: {updateInfo?.Version}");
                m_Hub.PublishAsync(new ClientUpdateAvailableMessage(updateInfo));
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, $"[{nameof(ClientUpdateServiceLocal)}.{nameof(RefreshUpdateInfoInner)}] Couldn't refresh update info");
            }
        }

        /// <summary>
        /// Base handling runs first, then the new state is compared with the stored one. For
        /// example, Downloaded arriving while Downloaded is stored returns without Reload or
        /// StateChanged.
        /// </summary>
        protected override void OnServiceUpdateStateChangedMessage(ServiceUpdateStateChangedMessage message)
        {
            base.OnServiceUpdateStateChangedMessage(message);

            var state = message.State;

            lock (m_SyncRoot)
            {
                if (m_UpdateState == state) return;
                m_UpdateState = state;
            }

            Reload();

            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InitUpdate()
        {
            // Uses the cached info from the base class and queries the server only when there is
            // none. Info without a version publishes nothing.
            var updateInfo = CurrentUpdateInfo ?? GetUpdate();
            if (string.IsNullOrEmpty(updateInfo?.Version)) return;
            Reload();
            m_Hub.PublishAsync(new ClientUpdateAvailableMessage(updateInfo));
        }

        public override void StartUpdateWithoutReleaseNotes()
        {
            WpfUtils.RunOnUiThread(() =>
            {
                // Runs on the UI thread because it may show a message box. When another
                // installation is active, the update is not begun.
                if (UpdaterUtils.IsAnotherInstallationActive())
                {
                    MessageBoxEx.Show(Resources.ReleaseNotesAnotherInstallationHeader, Resources.ReleaseNotesAnotherInstallation, MessageBoxButton.OK);
                    return;
                }

                StartUpdateProcedures();
            });
        }

        protected override void OnMainWindowClosed()
        {
            // Runs on a pool thread so closing the main window does not wait on the server.
            FastThreadPool.SubmitTask(CheckForUpdate);
        }

        protected override void StartUpdateProcedures()
        {
            Logger.Verbose($"[{nameof(ClientUpdateServiceLocal)}][{nameof(StartUpdateProcedures)}]: Entered method");

            m_ApiClient.BeginUpdate();

            Logger.Verbose($"[{nameof(ClientUpdateServiceLocal)}][{nameof(StartUpdateProcedures)}]: Exited method");
        }

        protected override UpdateInfo GetUpdateInfo()
        {
            return m_ApiClient.GetUpdateInfo();
        }

        /// <summary>
        /// Only asks the server to check; the result is read separately through GetUpdateInfo.
        /// </summary>
        public override void CheckForUpdate()
        {
            m_ApiClient.CheckForUpdate();
        }

        /// <summary>
        /// The interface's check returns the info the service then holds
        /// </summary>
        UpdateInfo IClientUpdateService.CheckForUpdate()
        {
            // Callers using the interface get the fetched info, while calls on the class itself
            // reach the void override above.
            return GetUpdate();
        }

        public override void StartUpdate()
        {
            try
            {
                var currentUpdateInfo = CurrentUpdateInfo;

                // A null CurrentUpdateInfo throws here, and the exception is logged and rethrown.
                // UpdateState.None shows release notes just as the two available states and
                // Downloaded do, while any other state is only logged.
                switch (currentUpdateInfo.State)
                {
                    case UpdateState.AvailableAsRegularUpdate:
                    case UpdateState.AvailableAsInplaceUpdate:
                    case UpdateState.Downloaded:
                    case UpdateState.None:
                        Reload();
                        ShowReleaseNotes();
                        break;
                    default:
                        Logger.Info($"[{nameof(ClientUpdateServiceLocal)}.{nameof(StartUpdate)}]: No updates available. CurrentUpdateInfo.State = {CurrentUpdateInfo.State}");
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[{nameof(ClientUpdateServiceLocal)}.{nameof(StartUpdate)}]: Error executing StartUpdate", ex);
                throw;
            }
        }

        public override UpdateInfo GetUpdate()
        {
            // Systems other than Windows 10 get null without contacting the server.
            if (!WindowsTools.IsWindows10)
            {
                Logger.Info($"[{nameof(ClientUpdateServiceLocal)}.{nameof(GetUpdate)}]: Windows is not Windows 10; Update disabled");
                return null;
            }

            // The server is asked to check first, and only then is its update info read.
            CheckForUpdate();
            return GetUpdateInfo();
        }

        public UpdateResult<UpdateInfo> GetUpdateWithStatus()
        {
            // The internet check comes first, so an offline machine gets NoOnlineConnection
            // without calling GetUpdate. Exceptions from GetUpdate become Error, and Success can
            // still carry null info on systems other than Windows 10.
            if (!InternetUtils.FullCheckInternetAvailability(true))
            {
                Logger.Warn($"[{nameof(ClientUpdateServiceLocal)}.{nameof(GetUpdateWithStatus)}]: Could't check for updates without an internet connection");
                return new UpdateResult<UpdateInfo>(null, Sollenix.Service.Models.EntityUpdateStatus.NoOnlineConnection);
            }

            try
            {
                return new UpdateResult<UpdateInfo>(GetUpdate(), Sollenix.Service.Models.EntityUpdateStatus.Success);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, $"[{nameof(ClientUpdateServiceLocal)}.{nameof(GetUpdateWithStatus)}]: Unable to check for updates");
                return new UpdateResult<UpdateInfo>(null, Sollenix.Service.Models.EntityUpdateStatus.Error);
            }
        }

        #endregion

        public void Dispose()
        {
            base.Dispose();
            // Removing the subscription stops InitUpdate from running on later connection-success
            // messages.
            m_Hub.Unsubscribe<ClientConnectionSuccessMessage>(m_ClientConnectionSuccessMessageToken);
        }
    }
}

/*
 * View model for the About dialog: it shows the application version, checks for an available
 * update and lets the user start one. On construction it subscribes to update-state messages from
 * the shared hub and schedules OnShowView on the UI thread, which runs the update check. The two
 * start-update commands route through ExecuteStartUpdateSafe, which raises IsStartingUpdate before
 * calling the service. Later state messages then set or clear that flag through a fixed lookup
 * table. Disposal releases the hub subscription so no handler runs on a dead view model.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Sollenix.Commons.Application;
using SolleNix.Updater;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Dialogs;
using Sollenix.UI.Properties;
using Sollenix.UI.Utils;
using System.Windows.Threading;
using Sollenix.Global.Model.Enums;
using TinyMessenger;
using SolleNix.Updater.Events;

namespace Sollenix.ViewModel.About
{
    public class AboutViewModel : DialogViewModel
    {
        #region Private fields

        private readonly IClientUpdateService _updateService;
        private readonly string _clientVersionRegex = @"[0-9]+.[0-9]+.([0-9]+).[0-9]+$";

        private bool _isCheckingForUpdate;
        private bool _isStartingUpdate;
        private bool _isErrorOnUpdateCheck;
        private string _availableUpdateVersion;
        private ICommand _showReleaseNotes;
        private ICommand _showFullVersion;
        private ICommand _updateWithoutShowReleaseNotes;
        /// <summary>
        /// Held so OnDispose can end the hub subscription created in the constructor.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _serviceStateChangedToken;
        private readonly bool _startUpdate;
        private string _version;
        /// <summary>
        /// Maps an update state to the value IsStartingUpdate takes when that state arrives; states
        /// not listed leave the flag as it is.
        /// </summary>
        private readonly Dictionary<UpdateState, bool> _parseUpdateState = new Dictionary<UpdateState, bool>()
        {
            { UpdateState.CheckingResult, false},
            { UpdateState.Reinstalling, false },
            { UpdateState.DownloadFailed, false },
            { UpdateState.ReloadProxy, false },
            { UpdateState.DownloadReleaseNotes, true },
            { UpdateState.Restarting, true },
            { UpdateState.Downloading, true },
            { UpdateState.ReloadFilters, true },
        };
        private string _updateDownloadingStatus;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes before scheduling OnShowView, so state messages sent while the first update
        /// check runs are already handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AboutViewModel(ViewModelBase parentViewModel, DialogChain dialogChain, IClientUpdateService updateService, bool startUpdate = false) : base(parentViewModel, dialogChain)
        {
            this._updateService = updateService;
            this._startUpdate = startUpdate;
            this._serviceStateChangedToken = ClientServiceLocator.Hub.Subscribe<ServiceUpdateStateChangedMessage>(UpdateServiceState);
            this._version = ApplicationUtils.ShownVersion;
            WpfUtils.RunOnUiThread(this.OnShowView, false, false, DispatcherPriority.Normal);
            this.UpdateDownloadingStatus = Resources.AboutDialogDownloadingUpdate;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Check update
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckUpdate()
        {
            // Clears any earlier error so a repeated check starts from a neutral state.
            this.IsCheckingForUpdate = true;
            this.IsErrorOnUpdateCheck = false;

            try
            {
                // A null result means no update is offered; AvailableUpdateVersion then keeps its
                // previous value rather than being cleared.
                var currentUpdate = this._updateService.GetUpdate();
                if (currentUpdate != null)
                {
                    this.AvailableUpdateVersion = currentUpdate.GetVersion();
                }
            }
            catch
            {
                // Any exception from the service is swallowed here and shown only through this
                // flag; nothing is logged.
                this.IsErrorOnUpdateCheck = true;
            }
            finally
            {
                // Runs on both success and failure, so the busy indicator cannot stay on after the
                // check.
                this.IsCheckingForUpdate = false;
            }
        }
        
        #region Events handlers

        #region Service state change

        /// <summary>
        /// Service state changed handler
        /// </summary>
        /// <param name="state">New client state</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateServiceState(ServiceUpdateStateChangedMessage state)
        {
            // DownloadFailed is logged here and also clears IsStartingUpdate through the lookup
            // table below.
            if (state.State == UpdateState.DownloadFailed)
            {
                Logger.Error("An application failed to update");
            }

            if (_parseUpdateState.TryGetValue(state.State, out var isStartUpdate))
            {
                this.IsStartingUpdate = isStartUpdate;
            }
        }

        #endregion

        #endregion

        #region Private helpers

        /// <summary>
        /// Runs a service start action with the busy flag raised first; on success the flag stays
        /// true until a state message changes it, and on an exception it is reset and the error
        /// logged with the delegate's method name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteStartUpdateSafe(Action startUpdate)
        {
            try
            {
                Logger.Info("Starting updating the application - {0}", startUpdate.Method.Name);
                // begin update
                this.IsStartingUpdate = true;
                startUpdate();
            }
            catch (Exception ex)
            {
                this.IsStartingUpdate = false;
                Logger.Error("Error on updating the application: {0}{1}.", startUpdate.Method.Name, ex);
            }
        }

        #endregion

        #endregion

        #region Public properties

        public override string DisplayName => "AboutDialog";
        
        /// <summary>
        /// Built lazily on first read and reused; starts the normal update through the guarded
        /// helper.
        /// </summary>
        public ICommand ShowReleaseNotesCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._showReleaseNotes ?? (this._showReleaseNotes = new DelegateCommand(() => ExecuteStartUpdateSafe(() => this._updateService.StartUpdate()))); }
        }

        /// <summary>
        /// Same pattern as ShowReleaseNotesCommand, but passes StartUpdateFast as a method group,
        /// so the logged method name is StartUpdateFast.
        /// </summary>
        public ICommand StartUpdateWithoutReleaseNotesCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._updateWithoutShowReleaseNotes ?? (this._updateWithoutShowReleaseNotes = new DelegateCommand(() => ExecuteStartUpdateSafe(this._updateService.StartUpdateFast))); }
        }

        public ICommand ShowFullVersionCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._showFullVersion ?? (this._showFullVersion = new DelegateCommand(() => { if (this.Version == ApplicationUtils.ShownVersion) this.Version = $"{ApplicationUtils.ShownVersion} (build {Regex.Match(ApplicationUtils.ProductVersion, this._clientVersionRegex).Groups[1].Value}, {this.CoreLibsVersion})"; })); }
        }

        /// <summary>
        /// Starts as ApplicationUtils.ShownVersion and raises a change notification on every set so
        /// the bound text refreshes.
        /// </summary>
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._version; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._version = value;
                OnPropertyChanged(nameof(Version));
            }
        }

        /// <summary>
        /// Prefixes the core library version with "CL ", and this text appears in the expanded
        /// version string.
        /// </summary>
        public string CoreLibsVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "CL " + ApplicationUtils.CoreLibsVersion; }
        }

        /// <summary>
        /// The channel is fixed to Beta here, so this always returns the upper-cased name of that
        /// one value.
        /// </summary>
        public string VersionTypeText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var versionTypeId = UpdateChannel.Beta;
                return versionTypeId.ToString().ToUpperCase();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Called from the constructor through the UI dispatcher; each call runs a fresh update
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnShowView()
        {
            base.OnShowView();
            this.CheckUpdate();
        }

        #endregion

        #region Protected methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops the hub from delivering further state messages to UpdateServiceState.
            _serviceStateChangedToken.Dispose();
        }

        #endregion

        #region Public properties
        public bool IsCheckingForUpdate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._isCheckingForUpdate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._isCheckingForUpdate = value;
                OnPropertyChanged(nameof(IsCheckingForUpdate));
            }
        }

        /// <summary>
        /// Set by ExecuteStartUpdateSafe and by UpdateServiceState from hub messages, and notifies
        /// bindings on each change.
        /// </summary>
        public bool IsStartingUpdate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._isStartingUpdate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._isStartingUpdate = value;
                OnPropertyChanged(nameof(IsStartingUpdate));
            }
        }

        public bool IsErrorOnUpdateCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._isErrorOnUpdateCheck; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._isErrorOnUpdateCheck = value;
                OnPropertyChanged(nameof(IsErrorOnUpdateCheck));
            }
        }

        /// <summary>
        /// Filled only by CheckUpdate when the service returns an update.
        /// </summary>
        public string AvailableUpdateVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._availableUpdateVersion; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._availableUpdateVersion = value;
                OnPropertyChanged(nameof(AvailableUpdateVersion));
            }
        }

        /// <summary>
        /// Set once in the constructor to a resource string; unlike the other properties its setter
        /// raises no change notification, so bindings read only the value present when they first
        /// bind.
        /// </summary>
        public string UpdateDownloadingStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._updateDownloadingStatus; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._updateDownloadingStatus = value;
            }
        }

        #endregion
    }
}

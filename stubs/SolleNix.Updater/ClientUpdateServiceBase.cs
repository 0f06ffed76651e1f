// Stand-in for SolleNix.Updater (the maker's updater library): the UI side's update service base. The UI
// (017 ClientUpdateServiceLocal) fills in how update info is read and the update started (through the
// service); this base keeps the last read info, follows the service's update-state messages and raises
// PropertyChanged. The release-notes window is not rebuilt: ShowReleaseNotes goes on to the update start.
using System;
using System.ComponentModel;
using SolleNix.Updater.Events;
using TinyMessenger;

namespace SolleNix.Updater
{
    public abstract class ClientUpdateServiceBase : INotifyPropertyChanged, IDisposable
    {
        private readonly TinyMessageSubscriptionToken m_StateChangedToken;
        private readonly ITinyMessengerHub m_Hub;

        protected ClientUpdateServiceBase(UpdateConfiguration updateConfiguration, ITinyMessengerHub hub)
        {
            UpdateConfiguration = updateConfiguration;
            m_Hub = hub;
            m_StateChangedToken = hub.Subscribe<ServiceUpdateStateChangedMessage>(OnServiceUpdateStateChangedMessage);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract event EventHandler StateChanged;

        protected UpdateConfiguration UpdateConfiguration { get; }

        /// <summary>
        /// The update info last read (null until read)
        /// </summary>
        public UpdateInfo CurrentUpdateInfo { get; private set; }

        /// <summary>
        /// The read update, when it has a version
        /// </summary>
        public UpdateInfo AvailableUpdate
        {
            get
            {
                var updateInfo = CurrentUpdateInfo;
                return string.IsNullOrEmpty(updateInfo?.Version) ? null : updateInfo;
            }
        }

        /// <summary>
        /// The read update, once its installer is downloaded
        /// </summary>
        public UpdateInfo DownloadedUpdateInfo
        {
            get
            {
                var updateInfo = AvailableUpdate;
                return updateInfo != null && (updateInfo.State == UpdateState.Downloaded || updateInfo.State == UpdateState.UpdateDownloadingCompleted)
                    ? updateInfo
                    : null;
            }
        }

        /// <summary>
        /// Reads the update info again
        /// </summary>
        public void Reload()
        {
            CurrentUpdateInfo = GetUpdateInfo();
            OnPropertyChanged(nameof(CurrentUpdateInfo));
            OnPropertyChanged(nameof(AvailableUpdate));
            OnPropertyChanged(nameof(DownloadedUpdateInfo));
        }

        /// <summary>
        /// The UI downloads nothing itself: the update procedure hands the download and the install on
        /// </summary>
        public void BeginDownloadUpdate(UpdateInfo updateInfo)
        {
            StartUpdateProcedures();
        }

        /// <summary>
        /// Starts the update the user accepted
        /// </summary>
        public void StartUpdate(UpdateInfo updateInfo)
        {
            StartUpdate();
        }

        public abstract void CheckForUpdate();

        public abstract UpdateInfo GetUpdate();

        public abstract void StartUpdate();

        public abstract void StartUpdateWithoutReleaseNotes();

        protected abstract UpdateInfo GetUpdateInfo();

        protected abstract void StartUpdateProcedures();

        protected abstract void OnMainWindowClosed();

        /// <summary>
        /// The release-notes window is not rebuilt: the update goes on as accepted
        /// </summary>
        protected void ShowReleaseNotes()
        {
            StartUpdateWithoutReleaseNotes();
        }

        protected virtual void OnServiceUpdateStateChangedMessage(ServiceUpdateStateChangedMessage message)
        {
            var updateInfo = CurrentUpdateInfo;
            if (updateInfo != null)
            {
                updateInfo.State = message.State;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            m_Hub.Unsubscribe<ServiceUpdateStateChangedMessage>(m_StateChangedToken);
        }
    }
}

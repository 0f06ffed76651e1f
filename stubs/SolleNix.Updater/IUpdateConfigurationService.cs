// Stand-in for SolleNix.Updater (the maker's updater library): the host side the updater works through
// (the service implements it with its backend client and preferences).
using SolleNix.Updater.Events;

namespace SolleNix.Updater
{
    public interface IUpdateConfigurationService
    {
        UpdateInfo CheckForUpdate(bool force);
        UpdateInfo GetUpdateInfo();
        void SaveUpdateInfo(UpdateInfo updateInfo);
        void DeleteUpdateInfo();
        bool IsAutoUpdateEnabled();
        bool IsCheckUpdatesAllowed();
        bool IsInternetAvailable();
        void OnServiceUpdateStateChanged(ServiceUpdateStateChangedMessage message);
        void OnDownloadCompleted(ServiceUpdateDownloadingCompletedMessage message);
        void OnDownloadPercentChanged(ServiceUpdateDownloadingProgressChangedMessage message);
    }
}

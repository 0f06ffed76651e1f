// Stand-in for SolleNix.Updater (the maker's updater library): the update the backend offers and its state,
// members as the service, the UI and their IPC contract (IUiApplicationApiFacade.GetUpdateInfo) use them.
namespace SolleNix.Updater
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Steps of checking for, downloading and installing an update
    /// </summary>
    public enum UpdateState
    {
        None,
        NotChecked,
        CheckUpdateStarted,
        NoUpdates,
        UpdateFoundError,
        UpdateReady,
        AvailableAsRegularUpdate,
        AvailableAsInplaceUpdate,
        UpdateDownloadingCompleted,
        Downloaded,
        UpdateDownloadFailed,
        UpdateDownloadedButChecksumFailed,
        WasShownAfterInstall
    }

    /// <summary>
    /// An available program update and where it stands
    /// </summary>
    [DataContract]
    public class UpdateInfo
    {
        [DataMember] public string Version { get; set; }
        [DataMember] public string VersionTitle { get; set; }
        [DataMember] public string UpdateUrl { get; set; }
        [DataMember] public string UpdatePageUrl { get; set; }
        [DataMember] public string MoreInfoUrl { get; set; }
        [DataMember] public string ReleaseNotes { get; set; }
        [DataMember] public bool Forced { get; set; }
        [DataMember] public bool Major { get; set; }
        [DataMember] public UpdateState State { get; set; }

        public override string ToString()
        {
            return string.Format("Version: {0} ({1}), state: {2}, more info: {3}", Version, VersionTitle, State, MoreInfoUrl);
        }
    }
}

// Stand-in for the SolleNix.Updater library (not in the tree): the update description the service hands
// the UI (IUiApplicationApiFacade.GetUpdateInfo) and the state of the update, members as their callers use them.
namespace SolleNix.Updater
{
    using System.Runtime.Serialization;

    /// <summary>
    /// An available program update and where it stands
    /// </summary>
    [DataContract]
    public class UpdateInfo
    {
        /// <summary>
        /// Version of the update
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Version as shown to the user
        /// </summary>
        [DataMember]
        public string VersionTitle { get; set; }

        /// <summary>
        /// Page about the update (release notes)
        /// </summary>
        [DataMember]
        public string MoreInfoUrl { get; set; }

        /// <summary>
        /// Where the update stands
        /// </summary>
        [DataMember]
        public UpdateState State { get; set; }

        public override string ToString()
        {
            return string.Format("Version: {0} ({1}), state: {2}, more info: {3}", Version, VersionTitle, State, MoreInfoUrl);
        }
    }

    /// <summary>
    /// Steps of checking for, downloading and installing an update
    /// </summary>
    public enum UpdateState
    {
        None,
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
}

// Stand-in for SolleNix.Updater (the maker's updater library): the update the backend offers and its state.
namespace SolleNix.Updater
{
    public enum UpdateState
    {
        NotChecked,
        CheckUpdateStarted,
        NoUpdates,
        UpdateReady,
        UpdateDownloadingCompleted,
        UpdateDownloadFailed
    }

    public class UpdateInfo
    {
        public string Version { get; set; }
        public string VersionTitle { get; set; }
        public string UpdateUrl { get; set; }
        public string UpdatePageUrl { get; set; }
        public string MoreInfoUrl { get; set; }
        public string ReleaseNotes { get; set; }
        public bool Forced { get; set; }
        public bool Major { get; set; }
        public UpdateState State { get; set; }
    }
}

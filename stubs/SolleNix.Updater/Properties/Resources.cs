// Stand-in for SolleNix.Updater (the maker's updater library): its message texts the UI shows, written from
// their names (the library's resources are not in the tree).
namespace SolleNix.Updater.Properties
{
    public static class Resources
    {
        public static string ReleaseNotesAnotherInstallationHeader => "Another installation is in progress";

        public static string ReleaseNotesAnotherInstallation => "Another installation is in progress. Please wait until it is finished and try again.";
    }
}

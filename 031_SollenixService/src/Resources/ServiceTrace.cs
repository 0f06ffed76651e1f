// The log texts LocalFilterListManager reads through ServiceTrace; the resource is not in the first commit, so
// each text is written from its name.
namespace Sollenix.Service
{
    internal static class ServiceTrace
    {
        internal const string LocalFilterListManager_HandleException__database_not_available = "LocalFilterListManager.HandleException: database not available";

        internal const string LocalFilterListManager_HandleException__database_not_available__fltr_inner = "LocalFilterListManager.HandleException: database not available (inner error)";

        internal const string LocalFilterListManager_HandleException__integrity_check_failed = "LocalFilterListManager.HandleException: integrity check failed";

        internal const string LocalFilterListManager_HandleException__integrity_check_failed__fltr_inner = "LocalFilterListManager.HandleException: integrity check failed (inner error)";

        internal const string LocalFilterListManager_HandleException__flm = "LocalFilterListManager.HandleException: filter list manager error {0}";

        internal const string LocalFilterListManager_HandleException__other = "LocalFilterListManager.HandleException: error {0}";
    }
}

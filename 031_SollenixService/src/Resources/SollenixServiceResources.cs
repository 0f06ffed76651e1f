// The statistics collectors' log texts, read through SollenixServiceResources; the resource is not in the first
// commit, so each text is written from its name (each {n} is filled by the caller's arguments in order).
namespace Sollenix.Service
{
    internal static class SollenixServiceResources
    {
        internal const string CollectedStatisticsRuntimeBuffer_Statistics_buffer_empty = "CollectedStatisticsRuntimeBuffer: statistics buffer is empty";

        internal const string StatisticCollectorService_Dispose_ = "StatisticCollectorService.Dispose: {0}";

        internal const string StatisticCollectorService_A_Application_is_null_Statistics_are_not_collected = "StatisticCollectorService: application is null, statistics are not collected";

        internal const string StatisticCollectorService_A_Process_id_is_equal_to_zero = "StatisticCollectorService: process id is equal to zero";

        internal const string StatisticCollectorService_A_Application_having_id_ = "StatisticCollectorService: application having id {0} ({1}) is not found";

        internal const string StatisticCollectorService_GetApplicationPathByPid_ = "StatisticCollectorService.GetApplicationPathByPid: no path for process {0}";

        internal const string StatisticCollectorService_Loaded_filters = "StatisticCollectorService: loaded {0} filters";

        internal const string StatisticCollectorService_FailedToLoadFilters = "StatisticCollectorService: failed to load filters: {0}";
    }
}

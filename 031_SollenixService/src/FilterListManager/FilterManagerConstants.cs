namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Names of the files in a filter-list manager's working directory whose presence tells that its data has been
    /// signed (FilterManagerStateNotCachedService signs when the file is missing). The first commit does not hold
    /// the names; these are written from the members' names.
    /// </summary>
    internal static class FilterManagerConstants
    {
        internal const string SolleNixFiltersIntegrityCheckFileName = "sollenix_filters.integrity";

        internal const string CustomFiltersIntegrityCheckFileName = "custom_filters.integrity";
    }
}

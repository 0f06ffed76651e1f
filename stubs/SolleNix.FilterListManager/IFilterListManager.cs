// Plain stand-in for the filter-list-manager library: the manager's API as the service calls it.
using System;
using System.Collections.Generic;
using FilterListManager;

namespace SolleNix.FilterListManager
{
    public interface IFilterListManager : IDisposable
    {
        Configuration SpawnDefaultConfiguration();
        void Init(Configuration configuration);
        FullFilterList InstallCustomFilterList(string downloadUrl, bool isTrusted, string title = null, string description = null);
        FullFilterList InstallCustomFilterFromString(string downloadUrl, long lastDownloadTime, bool isEnabled, bool isTrusted,
            string filterBody, string customTitle = null, string customDescription = null);
        long EnableFilterLists(IEnumerable<int> ids, bool isEnabled);
        long InstallFilterLists(IEnumerable<int> ids, bool isInstalled);
        long DeleteCustomFilterLists(IEnumerable<int> ids);
        FullFilterList GetFullFilterListById(int filterId);
        IEnumerable<StoredFilterMetadata> GetStoredFiltersMetadata();
        StoredFilterMetadata GetStoredFilterMetadataById(int filterId);
        void SaveCustomFilterRules(FilterListRules rules);
        void SaveDisabledRules(int filterId, IEnumerable<string> disabledRules);
        UpdateResult UpdateFilters(bool ignoreFiltersExpiration, int looseTimeout, bool ignoreFilterStatus);
        UpdateResult ForceUpdateFiltersByIds(IEnumerable<int> filterIds, int looseTimeout);
        UpdateResult UpdateFiltersByIds(IEnumerable<int> filterIds, bool ignoreFiltersExpiration, int looseTimeout, bool ignoreFilterStatus);
        FilterListMetadata FetchFilterListMetadata(string url);
        FilterListMetadataWithBody FetchFilterListMetadataWithBody(string url);
        void LiftUpDatabase();
        IEnumerable<FilterTag> GetAllTags();
        IEnumerable<FilterGroup> GetAllGroups();
        bool ChangeLocale(string suggestedLocale);
        PullMetadataResult PullMetadata();
        bool UpdateCustomFilterMetadata(int filterId, string title, bool isTrusted);
        string GetDatabasePath();
        int GetDatabaseVersion();
        IEnumerable<ActiveRulesInfo> GetActiveRules();
        IEnumerable<ActiveRulesInfoRaw> GetActiveRulesRaw(IEnumerable<int> filterBy);
        IEnumerable<FilterListRulesRaw> GetFilterRulesAsStrings(IEnumerable<int> filterIds);
        void SaveRulesToFileBlob(int filterId, string filePath);
        IEnumerable<DisabledRulesRaw> GetDisabledRules(IEnumerable<int> filterIds);
        void SetProxyMode(string customProxyAddr, RawRequestProxyMode proxyMode);
        IEnumerable<RulesCountByFilter> GetRulesCount(IEnumerable<int> filterIds);
        GenerateRandomKeyResponse GenerateRandomKey();
        void VerifyIntegrity();
        void SignAllData();
        void SignAllDataWithNewKey(string integrityKey);
    }
}

namespace SolleNix.FilterListManager.Api.Exceptions
{
    /// <summary>An error the manager reports (AGOuterError), by kind.</summary>
    public class AgOuterException : Exception
    {
        public AgOuterException(AGOuterError error) : base(error.Message)
        {
            Error = error;
        }

        public AGOuterError Error { get; }

        public AGOuterError.ErrorOneofCase ErrorKind => Error.ErrorCase;
    }
}

namespace SolleNix.FilterListManager.Utils
{
    /// <summary>The native manager library's loader; there is no native library behind this stand-in.</summary>
    public class FilterManagerDllProvider
    {
        public static FilterManagerDllProvider Instance { get; } = new FilterManagerDllProvider();

        /// <summary>No native library is loaded, so there is no path.</summary>
        public string LibsDllPath => null;
    }
}

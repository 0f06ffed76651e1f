/*
 * Wraps an IFilterListManager so that each failure from the underlying manager is either logged
 * and swallowed or logged and rethrown. The forwarding members pass their arguments to _flm inside
 * WrapFlmCall, which catches any exception and lets HandleException decide. Two error kinds,
 * carried by an AgOuterException as the inner exception, are only warned about: database not
 * available and incorrect hash. For these the call returns the default of its result type, and an
 * incorrect hash also raises IntegrityCheckFailed. Any other exception is logged as an error and
 * rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using SolleNix.FilterListManager;
using SolleNix.FilterListManager.Api.Exceptions;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Serializers;
using FilterListManager;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Local filter list manager implementation
    /// </summary>
    public class LocalFilterListManager : ILocalFilterListManager
    {
        /// <summary>
        /// The wrapped manager. Either constructor sets it once, and every forwarding member then
        /// reads it.
        /// </summary>
        private readonly IFilterListManager _flm;

        /// <summary>
        /// Error handler event that invokes if there is an integrity check fail
        /// </summary>
        public event Action IntegrityCheckFailed;

        /// <summary>
        /// Filter list manager default constructor
        /// </summary>
        public LocalFilterListManager(ISerializer<byte[]> serializer)
        {
            // Builds the concrete manager from the given serializer. This instance is released
            // through Dispose, which also runs through the wrapper, so a failure while disposing
            // is filtered like any other call.
            _flm = new SolleNix.FilterListManager.FilterListManager(serializer);
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="baseManager">Custom implementation of base manager</param>
        internal LocalFilterListManager(IFilterListManager baseManager)
        {
            // Stores the given manager without a null check. A null only shows up at the first
            // forwarded call, as a NullReferenceException inside the lambda. HandleException then
            // logs it through the "other" branch and rethrows it.
            _flm = baseManager;
        }

        #region Exception handling

        /// <summary>
        /// Overload for calls that return a value. The lambda defers the call to _flm until it runs
        /// inside the try block.
        /// </summary>
        private A WrapFlmCall<A>(Func<A> flmCall)
        {
            try
            {
                // On success the manager's result is passed back untouched.
                return flmCall();
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see where it failed inside the manager.
                if (HandleException(ex))
                    throw;
                // A swallowed error yields default(A): null for reference results such as
                // FullFilterList or IEnumerable, 0 for long and int, and false for bool. For
                // example, EnableFilterLists returns 0 when the database is not available.
                // ChangeLocale returns false, which callers cannot tell apart from an ordinary
                // false result.
                return default(A);
            }
        }

        /// <summary>
        /// Overload for void calls. When an error is swallowed, the caller simply sees a normal
        /// return with no sign that anything failed.
        /// </summary>
        private void WrapFlmCall(Action flmCall)
        {
            try
            {
                flmCall();
            }
            catch (Exception ex)
            {
                if (HandleException(ex))
                    throw;
            }
        }

        /// <returns><c>true</c> if exception should be rethrown</returns>
        private bool HandleException(Exception ex)
        {
            // Only the direct InnerException is checked, not the caught exception itself or deeper
            // nesting. An AgOuterException that is thrown at the top level with no matching inner
            // exception therefore takes the "other" branch and is rethrown.
            if (ex.InnerException is AgOuterException inner)
            {
                // database not available
                if (inner.ErrorKind == AGOuterError.ErrorOneofCase.DatabaseNotAvailable)
                {
                    // The outer and inner exceptions are logged as two separate warnings, so the
                    // wrapper's context and the manager's error both appear.
                    Logger.QuietWarn(ex, ServiceTrace.LocalFilterListManager_HandleException__database_not_available);
                    Logger.QuietWarn(inner, ServiceTrace.LocalFilterListManager_HandleException__database_not_available__fltr_inner);
                    // False stops the rethrow, so the caller gets a default value or a plain
                    // return instead of an exception.
                    return false;
                }

                // integrity check failed
                if (inner.ErrorKind == AGOuterError.ErrorOneofCase.IncorrectHash)
                {
                    Logger.QuietWarn(ex, ServiceTrace.LocalFilterListManager_HandleException__integrity_check_failed);
                    Logger.QuietWarn(inner, ServiceTrace.LocalFilterListManager_HandleException__integrity_check_failed__fltr_inner);
                    // Subscribers run synchronously inside the catch block, on the calling thread,
                    // before the wrapper returns. If a handler throws, its exception leaves the
                    // wrapper in place of the swallowed one. With no subscribers, the
                    // null-conditional call does nothing.
                    IntegrityCheckFailed?.Invoke();
                    // After the event is raised, the integrity failure is swallowed like the
                    // database case.
                    return false;
                }

                // Any other AgOuterException kind logs only the inner exception as an error, then
                // falls through to be rethrown.
                Logger.Error(ServiceTrace.LocalFilterListManager_HandleException__flm, inner);
            }
            else
                Logger.Error(ServiceTrace.LocalFilterListManager_HandleException__other, ex);

            // Reached only by the two non-swallowed paths. True tells WrapFlmCall to rethrow the
            // original exception.
            return true;
        }

        #endregion

        #region Wrap IFilterListManager

        /// <inheritdoc/> 
        public void Dispose() => 
            WrapFlmCall(() => _flm.Dispose());

        /// <inheritdoc/>
        public global::FilterListManager.Configuration SpawnDefaultConfiguration() => 
            WrapFlmCall(() => _flm.SpawnDefaultConfiguration());

        /// <inheritdoc/>
        public void Init(global::FilterListManager.Configuration configuration) => 
            WrapFlmCall(() => _flm.Init(configuration));

        /// <inheritdoc/>
        public FullFilterList InstallCustomFilterList(string downloadUrl, bool isTrusted, string title = null, string description = null) => 
            WrapFlmCall(() => _flm.InstallCustomFilterList(downloadUrl, isTrusted, title, description));

        /// <inheritdoc/>
        public long EnableFilterLists(IEnumerable<int> ids, bool isEnabled) => 
            WrapFlmCall(() => _flm.EnableFilterLists(ids, isEnabled));

        /// <inheritdoc/>
        public long InstallFilterLists(IEnumerable<int> ids, bool isInstalled) => 
            WrapFlmCall(() => _flm.InstallFilterLists(ids, isInstalled));

        /// <inheritdoc/>
        public long DeleteCustomFilterLists(IEnumerable<int> ids) => 
            WrapFlmCall(() => _flm.DeleteCustomFilterLists(ids));

        /// <inheritdoc/>
        public FullFilterList GetFullFilterListById(int filterId) => 
            WrapFlmCall(() => _flm.GetFullFilterListById(filterId));

        /// <inheritdoc/>
        public IEnumerable<StoredFilterMetadata> GetStoredFiltersMetadata() => 
            WrapFlmCall(() => _flm.GetStoredFiltersMetadata());

        /// <inheritdoc/>
        public StoredFilterMetadata GetStoredFilterMetadataById(int filterId) => 
            WrapFlmCall(() => _flm.GetStoredFilterMetadataById(filterId));

        /// <inheritdoc/>
        public void SaveCustomFilterRules(FilterListRules rules) => 
            WrapFlmCall(() => _flm.SaveCustomFilterRules(rules));

        /// <inheritdoc/>
        public void SaveDisabledRules(int filterId, IEnumerable<string> disabledRules) => 
            WrapFlmCall(() => _flm.SaveDisabledRules(filterId, disabledRules));

        /// <inheritdoc/>
        public UpdateResult UpdateFilters(bool ignoreFiltersExpiration, int looseTimeout, bool ignoreFilterStatus) => 
            WrapFlmCall(() => _flm.UpdateFilters(ignoreFiltersExpiration, looseTimeout, ignoreFilterStatus));

        /// <inheritdoc/>
        public UpdateResult ForceUpdateFiltersByIds(IEnumerable<int> filterIds, int looseTimeout) => 
            WrapFlmCall(() => _flm.ForceUpdateFiltersByIds(filterIds, looseTimeout));

        /// <inheritdoc/>
        public UpdateResult UpdateFiltersByIds(IEnumerable<int> filterIds, bool ignoreFiltersExpiration, int looseTimeout,
            bool ignoreFilterStatus) =>
            WrapFlmCall(() => _flm.UpdateFiltersByIds(filterIds, ignoreFiltersExpiration, looseTimeout, ignoreFilterStatus));

        /// <inheritdoc/>
        public FilterListMetadata FetchFilterListMetadata(string url) =>
            WrapFlmCall(() => _flm.FetchFilterListMetadata(url));

        /// <inheritdoc/>
        public FilterListMetadataWithBody FetchFilterListMetadataWithBody(string url) =>
            WrapFlmCall(() => _flm.FetchFilterListMetadataWithBody(url));

        /// <inheritdoc/>
        public void LiftUpDatabase() => 
            WrapFlmCall(() => _flm.LiftUpDatabase());

        /// <inheritdoc/>
        public IEnumerable<FilterTag> GetAllTags() => 
            WrapFlmCall(() => _flm.GetAllTags());

        /// <inheritdoc/>
        public IEnumerable<FilterGroup> GetAllGroups() => 
            WrapFlmCall(() => _flm.GetAllGroups());

        /// <inheritdoc/>
        public bool ChangeLocale(string suggestedLocale) => 
            WrapFlmCall(() => _flm.ChangeLocale(suggestedLocale));

        /// <inheritdoc/>
        public PullMetadataResult PullMetadata() => 
            WrapFlmCall(() => _flm.PullMetadata());

        /// <inheritdoc/>
        public bool UpdateCustomFilterMetadata(int filterId, string title, bool isTrusted) => 
            WrapFlmCall(() => _flm.UpdateCustomFilterMetadata(filterId, title, isTrusted));

        /// <inheritdoc/>
        public string GetDatabasePath() => 
            WrapFlmCall(() => _flm.GetDatabasePath());

        /// <inheritdoc/>
        public int GetDatabaseVersion() => 
            WrapFlmCall(() => _flm.GetDatabaseVersion());

        /// <inheritdoc/>
        public FullFilterList InstallCustomFilterFromString(string downloadUrl, long lastDownloadTime, bool isEnabled, bool isTrusted,
            string filterBody, string customTitle = null, string customDescription = null) =>
            WrapFlmCall(() => _flm.InstallCustomFilterFromString(downloadUrl, lastDownloadTime, isEnabled, isTrusted, filterBody,
                customTitle, customDescription ?? string.Empty));

        /// <inheritdoc/>
        public IEnumerable<ActiveRulesInfo> GetActiveRules() => 
            WrapFlmCall(() => _flm.GetActiveRules());

        /// <inheritdoc/>
        public IEnumerable<ActiveRulesInfoRaw> GetActiveRulesRaw(IEnumerable<int> filterBy) => 
            WrapFlmCall(() => _flm.GetActiveRulesRaw(filterBy));

        /// <inheritdoc/>
        public IEnumerable<FilterListRulesRaw> GetFilterRulesAsStrings(IEnumerable<int> filterIds) => 
            WrapFlmCall(() => _flm.GetFilterRulesAsStrings(filterIds));

        /// <inheritdoc/>
        public void SaveRulesToFileBlob(int filterId, string filePath) => 
            WrapFlmCall(() => _flm.SaveRulesToFileBlob(filterId, filePath));

        /// <inheritdoc/>
        public IEnumerable<DisabledRulesRaw> GetDisabledRules(IEnumerable<int> filterIds) => 
            WrapFlmCall(() => _flm.GetDisabledRules(filterIds));

        /// <inheritdoc/>
        public void SetProxyMode(string customProxyAddr, RawRequestProxyMode proxyMode) => 
            WrapFlmCall(() => _flm.SetProxyMode(customProxyAddr, proxyMode));

        /// <inheritdoc/>
        public IEnumerable<RulesCountByFilter> GetRulesCount(IEnumerable<int> filterIds) => 
            WrapFlmCall(() => _flm.GetRulesCount(filterIds));

        /// <inheritdoc/>
        public GenerateRandomKeyResponse GenerateRandomKey() => 
            WrapFlmCall(() => _flm.GenerateRandomKey());

        /// <inheritdoc/> 
        public void VerifyIntegrity() => 
            _flm.VerifyIntegrity();

        /// <inheritdoc/>
        public void SignAllData() => 
            WrapFlmCall(() => _flm.SignAllData());

        /// <inheritdoc/>
        public void SignAllDataWithNewKey(string integrityKey) => 
            WrapFlmCall(() => _flm.SignAllDataWithNewKey(integrityKey));

        #endregion
    }
}

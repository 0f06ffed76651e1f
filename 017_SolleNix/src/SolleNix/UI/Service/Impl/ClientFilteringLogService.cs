/*
 * Connects the filtering log UI to the service's filtering log and to the user's filter rules. New
 * records arrive as hub messages while logging is enabled. Each is turned into a UI record plus
 * one derived record per fired content or cookie rule, buffered under a lock and published in
 * throttled batches. Other calls go through the API client: post-apply rule checks, rule
 * generation, the data cache and certificate data. Records can also be exported to and imported
 * from a JSON file whose envelope carries a protocol version that must match on import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.CrashReporter;
using SolleNix.Sciter.BaseApi;
using SolleNix.Utils;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Json;
using SolleNix.Utils.Network;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.FilteringLog;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Newtonsoft.Json;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Implements the client side of the filtering log and extends AbstractNotifyPropertyChanged.
    /// </summary>
    public class ClientFilteringLogService : AbstractNotifyPropertyChanged, IClientFilteringLogService
    {
        #region Public and private fields, constructors

        /// <summary>
        /// Used by AddUserFilterRule to store a new rule and then reload the subscriptions.
        /// </summary>
        private readonly ClientFilterSubscriptionService m_ClientFilterSubscriptionService;

        private readonly IUiApplicationApiClient m_ApiClient;

        private readonly ITinyMessengerHub m_Hub;

        /// <summary>
        /// Read on every access of ShowQuic, so a reloaded setting is seen without rebuilding the
        /// service.
        /// </summary>
        private readonly IReloadableStorage<Global.Model.Protobuf.WindowsAdvancedSettings> m_WindowsAdvancedSettingsStorage;

        /// <summary>
        /// Serializes whole UpdatePostApplyRules calls, so request ids from two callers are never
        /// numbered or matched against each other.
        /// </summary>
        private readonly object m_PostRuleApplySyncRoot = new object();

        /// <summary>
        /// Set only by SetFilteringLogStatus; while false, MessageHandler drops every incoming
        /// record before conversion.
        /// </summary>
        private bool m_IsEnabled;

        /// <summary>
        /// Written into every export and required verbatim on import; ValidateFilteringLogUnit
        /// compares with ordinal string equality.
        /// </summary>
        private const string PROTOCOL_VERSION = "1";

        private const string LEGACY_PROTOCOL_VERSION = "1";

        /// <summary>
        /// Key under which ThrottleEvent groups the batch-publish actions queued by MessageHandler.
        /// </summary>
        private const string RECORDS_TO_ADD_THROTTLE_KEY = "AddNewRecords";

        /// <summary>
        /// Throttle window in milliseconds, so records are published in batches rather than one UI
        /// message per record.
        /// </summary>
        private const int RECORDS_TO_ADD_THROTTLE_TIME_MS = 100;

        /// <summary>
        /// Filter id registered in the constructor with the localized allowlist name, so the log
        /// can show a name for rules with this id.
        /// </summary>
        private const int ALLOWLIST_FILTER_ID = 900000;

        /// <summary>
        /// Creates new <see cref="ClientFilteringLogService"/> instance
        /// </summary>
        public ClientFilteringLogService(IUiApplicationApiClient apiClient, ClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub, IReloadableStorage<Global.Model.Protobuf.WindowsAdvancedSettings> windowsAdvancedSettingsStorage)
        {
            m_ApiClient = apiClient;
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_Hub = hub;
            // Subscribes before the remaining fields are assigned; messages are ignored until
            // SetFilteringLogStatus(true) anyway.
            m_Hub.Subscribe<ServiceNewFilteringLogRecordMessage>(MessageHandler);
            m_WindowsAdvancedSettingsStorage = windowsAdvancedSettingsStorage;

            //Add custom adlist
            Commons.Localization.LocalizationHelper.RegisterFilter(ALLOWLIST_FILTER_ID, Resources.AdblockingAllowlistFilteringLogName, FilterSubscriptionType.Standard);
        }

        #endregion

        #region Implementation IClientFilteringLogService


        /// <summary>
        /// Gets a value that indicates whether quic traffic should be shown in the filtering log
        /// </summary>
        public bool ShowQuic => m_WindowsAdvancedSettingsStorage.GetValue().ShowQuic.Value;

        /// <summary>
        /// Updates post applied rules in UI Records collections.
        /// </summary>
        /// <param name="records">Log records that should be updated with post apply rules</param>
        /// <param name="postApplyRule">Post apply rules that should be applyed to log records</param>
        public void UpdatePostApplyRules(LogRecordUI[] records, string postApplyRule)
        {
            // The whole round trip, including the service call, runs under the lock, so concurrent
            // callers wait their turn.
            lock (m_PostRuleApplySyncRoot)
            {
                // An empty array returns at once without calling the service; records must not be
                // null, since LINQ Any throws on null.
                if (!records.Any())
                    return;

                // Each record is keyed by its index and the same index is sent as the query Id.
                // The service's answers can then be matched back to the right UI record even when
                // several records share a RequestId.
                var postApplyQueryItems = new Dictionary<int, KeyValuePair<PostApplyLogRecord, LogRecordUI>>();
                for (var i = 0; i < records.Length; i++)
                {
                    var record = records[i];
                    // Example: records [a, b, c] become Ids 0, 1 and 2, each paired with its
                    // RequestId and its own LogRecordUI.
                    postApplyQueryItems[i] = new KeyValuePair<PostApplyLogRecord, LogRecordUI>(
                        new PostApplyLogRecord
                        {
                            Id = i, 
                            RequestId = record.RequestId
                        }, record);
                }

                // Only the query halves are sent; the LogRecordUI halves stay local for the match
                // in SendPostApplyChangesToUi.
                var requestToPostApply = postApplyQueryItems.Values
                    .Select(m_ => m_.Key)
                    .ToList();

                var resultPostApplyLogRecords = m_ApiClient.ProcessPostApplyRules(requestToPostApply, postApplyRule);

                // PostAppliedLogRecordType is a property of UI-bound objects, so the update is
                // marshalled to the UI thread.
                WpfUtils.RunOnUiThread(() =>
                {
                    SendPostApplyChangesToUi(resultPostApplyLogRecords, postApplyQueryItems);
                });
            }
        }

        /// <summary>
        /// Returns list of <see cref="IGeneratedRuleTemplate"/> suggested for <paramref name="requestId"/>, <paramref name="requestArgId"/> and <paramref name="contentType"/>
        /// </summary>
        public GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType)
        {
            // Pass-through to the service, which builds the rule templates for the request and its
            // argument.
            return m_ApiClient.GetGeneratedRuleTemplates(requestId, requestArgId, contentType);
        }

        /// <summary>
        /// Resets generated rule position
        /// </summary>
        public void ResetRuleGenerationState()
        {
            // Pass-through; resets the service-side rule generation position so later template
            // requests start over.
            m_ApiClient.ResetRuleGenerationState();
        }

        /// <summary>
        /// Returns generated rule <paramref name="ruleTemplateString"/> based on it.
        /// </summary>
        /// <param name="ruleTemplateString">Template for rule generation</param>
        /// <param name="ruleGenerationOptions">Rule generation options flags</param>
        /// <returns></returns>
        public string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            // Pass-through; the service turns the template and option flags into the final rule
            // text.
            return m_ApiClient.GetGeneratedRule(ruleTemplateString, ruleGenerationOptions);
        }

        /// <summary>
        /// Clears log records data cache
        /// </summary>
        public void ClearLogRecordsDataCache()
        {
            // Pass-through; clears the service's cached data for log records.
            m_ApiClient.ClearLogRecordsDataCache();
        }

        /// <summary>
        /// Gets the SSL certificate original data in byte form.
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public byte[] GetOriginalCertificateData(ulong connectionId)
        {
            // Returns whatever bytes the service holds for the connection's certificate.
            return m_ApiClient.GetOriginalCertificateData(connectionId);
        }

        /// <summary>
        /// Applies the service's answers by Id. An answer whose Id is not in the map is ignored,
        /// and a record with no answer keeps its previous PostAppliedLogRecordType. Example: a
        /// result with Id 1 and Type Content updates only record b from the [a, b, c] example.
        /// </summary>
        private void SendPostApplyChangesToUi(List<PostApplyLogRecord> resultPostApplyLogRecords, Dictionary<int, KeyValuePair<PostApplyLogRecord, LogRecordUI>> postApplyQueryItems)
        {
            foreach (var postApplyLogRecord in resultPostApplyLogRecords)
            {
                if (postApplyQueryItems.TryGetValue(postApplyLogRecord.Id, out var postApplyQueryItem))
                {
                    postApplyQueryItem.Value.PostAppliedLogRecordType = postApplyLogRecord.Type;
                }
            }
        }

        /// <summary>
        /// Appends new rule into custom rules
        /// </summary>
        /// <param name="ruleText">Rule to add</param>
        /// <param name="userFilterId">User filter id to add</param>
        /// <param name="filterType">Type of filter</param>
        public void AddUserFilterRule(string ruleText, int userFilterId, FilterSubscriptionType filterType)
        {
            // Order of steps: log, publish ServiceFilterRuleChangedMessage for the filter type,
            // add the single rule to the given user filter, then reload subscriptions.
            Logger.Info("[User Action] AddUserFilterRule. RuleText: {0}", ruleText);
            m_Hub.Publish(new ServiceFilterRuleChangedMessage(filterType));
            m_ClientFilterSubscriptionService.AddUserFilterRules(new List<string> { ruleText }, userFilterId, filterType);
            m_ClientFilterSubscriptionService.Reload();
            Logger.Info("[User Action] AddUserFilterRule. [end]");
        }

        /// <summary>
        /// Sets state of filtering log.
        /// If it is on, this means that our device wants to get log records from service.
        /// </summary>
        /// <param name="status"></param>
        public void SetFilteringLogStatus(bool status)
        {
            // The local flag gates incoming messages here, while the API call tells the service
            // whether to send records at all.
            m_IsEnabled = status;
            m_ApiClient.SetFilteringLogStatus(status);
        }

        /// <summary>
        /// Saves existing log records into local file, in simple Json format
        /// </summary>
        /// <param name="exportPath">Path, where source log records will be saved</param>
        /// <param name="recordsUI">List of <see cref="LogRecordUI"/></param>
        public void ExportRecords(string exportPath, List<LogRecordUI> recordsUI)
        {
            // Any exception during conversion, serialization or writing is logged in the catch and
            // rethrown to the caller.
            Logger.Info("[User Action] ExportRecords into path {0}", exportPath);
            try
            {
                // Every UI record is converted back to the service LogRecord model, so only fields
                // that model carries reach the file.
                var records = recordsUI
                    .Select(ModelConverter.ToLogRecord)
                    .ToList();

                // Wraps the records in the versioned envelope so that ImportRecords can reject
                // files of another version.
                var fileToExport = new FilteringLogUnit
                {
                    LogRecords = records,
                    ProtocolVersion = PROTOCOL_VERSION
                };

                var fileContent = fileToExport.Serialize();
                // An empty serialization result is treated as failure, and no file is written in
                // that case.
                if (string.IsNullOrEmpty(fileContent))
                {
                    Logger.Info("[User Action] ExportRecords exported {0} records in path {1} in json format of protocol version {2}.", records.Count, PROTOCOL_VERSION, exportPath);
                    throw new Exception("An error occured while the log records was converting into json format. The file will not be exported. For more details see the log files.");
                }

                Logger.Info("[User Action] ExportRecords exported {0} records in path {1} in json format of protocol version {2}.", records.Count, PROTOCOL_VERSION, exportPath);

                // The file is written only after serialization succeeded.
                FileUtils.WriteQuietly(exportPath, fileContent);
                Logger.Info("[User Action] ExportRecords. Export to path {0} [end]", exportPath);
            }
            catch (Exception ex)
            {
                Logger.Info("[User Action] ExportRecords. Export to path {0} [error: {1}]", exportPath, ex);
                throw;
            }
        }

        /// <summary>
        /// Loads log records into current list from local file, which where saved earlier, in simple Json format
        /// </summary>
        /// <param name="importPath">Path to local file, where log records are saved</param>
        public List<LogRecordUI> ImportRecords(string importPath)
        {
            // Failures are logged and rethrown. An empty file, however, returns null instead of
            // throwing, so callers must handle a null list.
            Logger.Info("[User Action] ImportRecords from path {0}", importPath);
            try
            {
                // An unreadable path fails early with the same generic message used for
                // deserialization errors.
                if (!SolleNix.Utils.Files.FileUtils.IsFileCanBeRead(importPath))
                {
                    Logger.Info("[User Action] ImportRecords. File can't be read from path {0}.", importPath);
                    throw new Exception("An error occured during deserialization imported file. For more details see the log files.");
                }

                var importedFileContent = FileUtils.ReadQuietly(importPath);

                if (string.IsNullOrEmpty(importedFileContent))
                {
                    Logger.Warn("[User Action] ImportRecords. The file does not have any text.");
                    return null;
                }

                //Try to deserialize imported file content into known object form
                var filteringLogUnit = importedFileContent.Deserialize<FilteringLogUnit>() 

                    //If deserialization with new protocol version is failed try to deserialize it with old protocol version
                    ?? LegacyImportedFilteringLogUnit(importedFileContent);

                // Null here means neither the versioned envelope nor the legacy bare record list
                // could be read from the text.
                if (filteringLogUnit == null)
                {
                    Logger.Info("[User Action] ImportRecords. The file in path {0} is deserialized with an error.", importPath);
                    throw new Exception("An error occured during deserialization imported file. For more details see the log files.");
                }

                //Validation of protocol version
                if (!ValidateFilteringLogUnit(filteringLogUnit))
                {
                    // A version mismatch is logged with both versions, while the caller only sees
                    // the generic message.
                    Logger.Info("[User Action] ImportRecords. The file in path {0} is deserialized with an protocol version {1}. Right version is {2}.", importPath, filteringLogUnit.ProtocolVersion, PROTOCOL_VERSION);
                    throw new Exception("An error occured during deserialization imported file. For more details see the log files.");
                }

                Logger.Info("[User Action] ImportRecords. Imported {0} records from with protocol version {1} path {2} in json format.", filteringLogUnit.LogRecords.Count, filteringLogUnit.ProtocolVersion, importPath);

                // Records are converted in file order into UI records; derived content and cookie
                // records are not rebuilt here.
                var records = filteringLogUnit.LogRecords
                    .Select(ModelConverter.ToLogRecordUI)
                    .ToList();

                Logger.Info("[User Action] ImportRecords. Import from path {0} [end]", importPath);

                return records;
            }
            catch (Exception ex)
            {
                Logger.Info("[User Action] ImportRecords. Import from path {0} [error: {1}]", importPath, ex);
                throw;
            }
        }

        /// <summary>
        /// Use when we need deserialize previous version of json format
        /// </summary>
        /// <param name="importedFileContent">Json file</param>
        /// <returns></returns>
        private static FilteringLogUnit LegacyImportedFilteringLogUnit(string importedFileContent)
        {
            // Older exports are a bare JSON array of LogRecord with no envelope or version.
            FilteringLogUnit filteringLogUnit = null;

            //Try deserialize with old model, version isn't existed
            var records = importedFileContent.Deserialize<List<LogRecord>>();
            if (records != null)
            {
                // A legacy list is stamped with the current PROTOCOL_VERSION, so it passes
                // ValidateFilteringLogUnit.
                filteringLogUnit = new FilteringLogUnit {LogRecords = records, ProtocolVersion = PROTOCOL_VERSION};
            }

            return filteringLogUnit;
        }

        /// <summary>
        /// Validates deserialized object
        /// </summary>
        /// <param name="filteringLogUnit">Deserialized object</param>
        /// <returns></returns>
        private bool ValidateFilteringLogUnit(FilteringLogUnit filteringLogUnit)
        {
            // Exact ordinal match; a null or differently written version, such as "1.0" against
            // "1", fails.
            if (filteringLogUnit.ProtocolVersion == PROTOCOL_VERSION)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// New log records waiting to be published to the UI.
        /// </summary>
        private readonly List<LogRecordUI> m_RecordsUiToAdd = new List<LogRecordUI>();

        /// <summary>
        /// Guards m_RecordsUiToAdd between the hub thread that appends and the throttled action
        /// that drains it.
        /// </summary>
        private readonly object m_RecordsUiToAddLock = new object();

        /// <summary>
        /// Handles of new log records.
        /// </summary>
        /// <param name="serviceNewFilteringLogRecordMessage">New filtering log record</param>
        private void MessageHandler(ServiceNewFilteringLogRecordMessage serviceNewFilteringLogRecordMessage)
        {
            try
            {
                // When logging is off, records are discarded, not buffered, so turning it back on
                // shows no backlog.
                if (!m_IsEnabled)
                {
                    return;
                }

                if (serviceNewFilteringLogRecordMessage == null)
                {
                    Logger.Warn("ClientFilteringLogService. Failed processing new record, because the message is null.");
                    return;
                }

                // A failed conversion returns null and only that message is skipped; later
                // messages go on as usual.
                var newRecordUI = ModelConverter.ToLogRecordUI(serviceNewFilteringLogRecordMessage.NewRecord);
                if (newRecordUI == null)
                {
                    Logger.Error("ClientFilteringLogService. Failed processing new record, because ModelConverter failed to convert service LogRecord to UI LogRecordUI.");
                    return;
                }

                // The parent record and its derived records are appended under one lock, so a
                // drain sees either all of them or none, in order: parent, content records, then
                // cookie records.
                lock (m_RecordsUiToAddLock)
                {
                    m_RecordsUiToAdd.Add(newRecordUI);

                    var contentRecordsUI = CreateContentRecordsUI(newRecordUI);
                    if (contentRecordsUI != null)
                    {
                        m_RecordsUiToAdd.AddRange(contentRecordsUI);
                    }

                    var cookieRecordsUI = CreateCookieRecordsUI(newRecordUI);
                    if (cookieRecordsUI != null)
                    {
                        m_RecordsUiToAdd.AddRange(cookieRecordsUI);
                    }
                }

                // Throttle a message processing because update operation is
                // really slow if contains a big chunk of records.
                ThrottleEvent.Throttle(RECORDS_TO_ADD_THROTTLE_KEY, () =>
                {
                    // The action takes a snapshot and clears the buffer under the same lock.
                    // Records that arrive after the snapshot stay for the next batch, and a single
                    // batch may hold records from many messages.
                    List<LogRecordUI> recordsToAdd;
                    lock (m_RecordsUiToAddLock)
                    {
                        recordsToAdd = m_RecordsUiToAdd.ToList();
                        m_RecordsUiToAdd.Clear();
                    }

                    // Published asynchronously, so the handler does not wait for UI subscribers.
                    m_Hub.PublishAsync(new NewLogRecordUIMessage(recordsToAdd));
                }, TimeSpan.FromMilliseconds(RECORDS_TO_ADD_THROTTLE_TIME_MS));
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown, so a bad record does not escape the
                // message handler.
                Logger.Error("ClientFilteringLogService. Error processing new filtering log record. Error: {0}", ex);
            }
        }

        /// <summary>
        /// Expands each fired content rule of a parent record into its own UI record. Returns null
        /// when there are no rules to read (the caller then skips it) and an empty list for an
        /// empty rule collection.
        /// </summary>
        private List<LogRecordUI> CreateContentRecordsUI(LogRecordUI basicRecordUI)
        {
            if (basicRecordUI.FiredContentRules == null)
            {
                return null;
            }

            var listContentRecordsUI = new List<LogRecordUI>();
            // Every content record gets the parent's time plus one tick (100 ns), so with parent
            // time T all of them share T + 1 tick and sort right after the parent.
            var nextContentRecordTime = basicRecordUI.Time + TimeSpan.FromTicks(1);

            foreach (var firedContentRule in basicRecordUI.FiredContentRules)
            {
                // Allowlist rules become ContentAllowlist records; others become Content.
                // PostAppliedLogRecordType starts with the same value.
                var recordType = firedContentRule.IsWhiteListRule ? LogRecordType.ContentAllowlist : LogRecordType.Content;
                var contentUrl = firedContentRule.HtmlElementOverview;
                var isThirdParty = false;
                // By default the element overview stands in as the URL and the record is
                // first-party. When the element has its own URL, that URL is used and checked
                // against the page URL; GetValueOrDefault turns an undetermined result into false.
                if (!string.IsNullOrEmpty(firedContentRule.HtmlElementUrl))
                {
                    contentUrl = firedContentRule.HtmlElementUrl;
                    isThirdParty = SolleNix.Utils.Network.UrlUtils.IsThirdPartyRequest(contentUrl, basicRecordUI.Url).GetValueOrDefault();
                }

                // Request ids, process, connection and timing fields are copied from the parent so
                // the derived record links back to the same request.
                var contentRecordUI = new LogRecordUI
                {
                    RequestArgId = firedContentRule.RequestArgId,
                    RequestId = basicRecordUI.RequestId,
                    AppPath = basicRecordUI.AppPath,
                    ProcessId = basicRecordUI.ProcessId,
                    LogRecordType = recordType,
                    PostAppliedLogRecordType = recordType,
                    Source = basicRecordUI.Url ?? string.Empty,
                    Type = firedContentRule.HtmlElementType,
                    BlockType = basicRecordUI.BlockType,
                    Time = nextContentRecordTime,
                    ElementContentOverview = firedContentRule.HtmlElementOverview,
                    ElementContent = firedContentRule.HtmlElementContent,
                    Url = contentUrl,
                    Rule = firedContentRule.Rule,
                    FiredFilterId = firedContentRule.FilterId,
                    IsThirdParty = isThirdParty,
                    IsContentFilterRuleBased = firedContentRule.IsContentFilterRule,
                    ConnectionId = basicRecordUI.ConnectionId,
                    StartProcessRequestTime = basicRecordUI.StartProcessRequestTime
                };

                listContentRecordsUI.Add(contentRecordUI);
            }

            return listContentRecordsUI;
        }

        /// <summary>
        /// Expands each fired cookie rule of a parent record into its own UI record. Returns null
        /// when there are no rules to read and an empty list for an empty collection.
        /// </summary>
        private List<LogRecordUI> CreateCookieRecordsUI(LogRecordUI basicRecordUI)
        {
            if (basicRecordUI.FiredCookieRules == null)
            {
                return null;
            }

            var listCookieRecordsUI = new List<LogRecordUI>();
            // Same scheme as content records: every cookie record uses the parent time plus one
            // tick.
            var cookieRecordTime = basicRecordUI.Time + TimeSpan.FromTicks(1);

            foreach (var cookieRule in basicRecordUI.FiredCookieRules)
            {
                // Allowlist cookie rules share the ContentAllowlist type with content allowlist
                // records; the others become Cookie.
                var recordType = cookieRule.IsWhiteListRule ? LogRecordType.ContentAllowlist : LogRecordType.Cookie;

                // Cookie records inherit third-party status from the parent record rather than
                // computing it, and always carry ContentType.Cookie.
                var cookieRecordUI = new LogRecordUI
                {
                    RequestArgId = cookieRule.RequestArgId,
                    RequestId = basicRecordUI.RequestId,
                    AppPath = basicRecordUI.AppPath,
                    ProcessId = basicRecordUI.ProcessId,
                    LogRecordType = recordType,
                    PostAppliedLogRecordType = recordType,
                    Source = basicRecordUI.Url ?? string.Empty,
                    Type = ContentType.Cookie,
                    BlockType = cookieRule.IsStealthMode ? LogRecordBlockType.CookieRuleBased : LogRecordBlockType.Default,
                    Time = cookieRecordTime,
                    Rule = cookieRule.Rule,
                    FiredFilterId = cookieRule.FilterId,
                    OriginalCookie = cookieRule.Original.Value,
                    ModifiedCookie = cookieRule.Modified.Value,
                    IsThirdParty = basicRecordUI.IsThirdParty,
                    ConnectionId = basicRecordUI.ConnectionId,
                    IsCookieBased = true,
                    StartProcessRequestTime = basicRecordUI.StartProcessRequestTime
                };

                listCookieRecordsUI.Add(cookieRecordUI);
            }

            return listCookieRecordsUI;
        }

        #endregion

        /// <summary>
        /// Versioned JSON envelope written by ExportRecords and read by ImportRecords; a file with
        /// any other ProtocolVersion is rejected on import.
        /// </summary>
        public class FilteringLogUnit
        {
            public string ProtocolVersion { get; set; }

            public List<LogRecord> LogRecords { get; set; }
        }
    }
}

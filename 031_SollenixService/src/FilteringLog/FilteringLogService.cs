namespace Sollenix.Service.FilteringLog
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Commons.Model.Enums;
    using Sollenix.Commons.Model.FilteringLog;
    using Sollenix.Core.AGApi;
    using Sollenix.CoreApi.Api;
    using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
    using Sollenix.Ipc.Events;
    using Sollenix.Network.Messages;
    using Sollenix.Service.Core;
    using Sollenix.Service.Models.Model.AdBlocker;
    using Sollenix.Service.Models.Model.FilteringLog;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Client;
    using SolleNix.Utils.Collections;
    using SolleNix.Utils.Network;

    using TinyIoC;

    using TinyMessenger;

    /// <inheritdoc />
    /// <summary>
    /// Provides an API for reading/writing filtering log and configs.
    /// </summary>
    public class FilteringLogService : IFilteringLogService
    {
        /// <summary>
        /// Compares AG and our API structures
        /// </summary>
        static readonly Dictionary<AGCApi.AGRequestStatus, LogRecordType> weirdApiMapper = new Dictionary<AGCApi.AGRequestStatus, LogRecordType>
        {
            { AGCApi.AGRequestStatus.AG_RS_FILTERED_COSMETIC, LogRecordType.ApplyCssRecord },
            { AGCApi.AGRequestStatus.AG_RS_FILTERED, LogRecordType.ApplyJsRecord }
        };

        /// <summary>
        /// Accepts service messages. Can provide messages for broadcast to clients
        /// </summary>
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Class that encapsulates SolleNix Api 
        /// </summary>
        private readonly ICoreApi _coreApi;

        /// <summary>
        /// Constructs LogRecord from RequestFilteredMessage
        /// </summary>
        private readonly ILogRecordConstructor _logRecordConstructor;

        /// <summary>
        /// Hub for IPC messaging
        /// </summary>
        private readonly TinyMessageSubscriptionToken _requestFilteredMessageToken;

        /// <summary>
        /// Hub for IPC messaging
        /// </summary>
        private readonly TinyMessageSubscriptionToken _dnsRequestFilteredMessageToken;

        /// <summary>
        /// Contains Original TLS Info
        /// </summary>
        private readonly IOriginalTlsInfoDataCache _originalTlsInfoDataCache;

        /// <summary>
        /// Developer mode flags for this connection.
        /// FEATURE_COSMETIC(2) + FEATURE_SCRIPTLET(4) + FEATURE_GENERIC_CSS(8) = 14
        /// </summary>
        private const AGCApi.AGDeveloperModeFlags DeveloperModeFlags = AGCApi.AGDeveloperModeFlags.FEATURE_COSMETIC | AGCApi.AGDeveloperModeFlags.FEATURE_SCRIPTLET | AGCApi.AGDeveloperModeFlags.FEATURE_GENERIC_CSS;

        /// <summary>
        /// Indicates that flag DeveloperModeFlagsAG.FEATURE_COSMETIC or DevelopementFlagAG.FEATURE_JS is enabled in AG Api
        /// </summary>
        private bool _filteringLogIsEnable;

        /// <summary>
        /// Max count of the latests elements to show
        /// </summary>
        private const int MaxReservedElementsCount = 10_000;

        /// <summary>
        /// Cache dir
        /// </summary>
        private const string CacheDir = "cache";

        /// <summary>
        /// Collection that contains EventArgs objects
        /// </summary>
        private readonly Cache<ulong, RequestFilteredInfo> _cache;

        /// <summary>
        /// Collection that contains EventArgs objects
        /// </summary>
        private readonly Cache<System.Guid, DnsRequestProcessedEventArgs> _dnsCache;

        /// <summary>
        /// Method <see cref="M:Sollenix.Service.FilteringLog.FilteringLogService.GetGeneratedRuleTemplates(System.UInt64,System.Guid,SolleNix.Utils.Network.ContentType)"/> will use this object 
        /// </summary>
        private IRuleGenerationFacade? _ruleGenerationFacade;

        /// <summary>
        /// Locker object
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteringLogService"/> class.
        /// </summary>
        public FilteringLogService(
            ITinyMessengerHub hub, 
            ICommunicationService communicationService, 
            ICoreApi coreApi,
            ILogRecordConstructor logRecordConstructor,
            IOriginalTlsInfoDataCache originalTlsInfoDataCache)
        {
            Logger.InfoStartCreating<FilteringLogService>(this);

            _communicationService = communicationService;
            _coreApi = coreApi;
            // Both handlers run on the hub's publishing thread, so cache access inside them is
            // guarded by the lock; the DNS cache is also written without it.
            _requestFilteredMessageToken = hub.Subscribe<RequestFilteredMessage>(OnRequestFiltered);
            _dnsRequestFilteredMessageToken = hub.Subscribe<DnsRequestFilteredMessage>(msg => OnDnsRequestFiltered(msg));

            // Event args.
            _cache = new Cache<ulong, RequestFilteredInfo>(MaxReservedElementsCount);
            _dnsCache = new Cache<System.Guid, DnsRequestProcessedEventArgs>(MaxReservedElementsCount);
            _logRecordConstructor = logRecordConstructor;
            _originalTlsInfoDataCache = originalTlsInfoDataCache;

            Logger.InfoCompleteCreating<FilteringLogService>(this);
        }

        /// <inheritdoc />
        public void ClearLogRecordsDataCache()
        {
            lock (_lockObject)
            {
                _cache.Clear();
                _dnsCache.Clear();
                _originalTlsInfoDataCache.ClearCache();
            }
        }

        /// <inheritdoc />
        public void SetFilteringLogStatus(bool status)
        {
            // The flag is written before the lock, so handlers may still see the old value briefly
            // while the caches are being cleared.
            _filteringLogIsEnable = status;

            if (!_filteringLogIsEnable)
            {
                lock (_lockObject)
                {
                    // Disabling the log drops the current rule generator and all cached requests,
                    // so templates cannot be generated for records shown before.
                    ResetRuleGenerationState();
                    ClearLogRecordsDataCache();
                }
            }

            // The developer mode flags follow the log status on every call, whether it is turned
            // on or off.
            _coreApi.SetDeveloperModeFlags(DeveloperModeFlags, status);
        }

        /// <inheritdoc />
        public List<PostApplyLogRecord> ProcessPostApplyRules(List<PostApplyLogRecord>? queryRecords, string? ruleText)
        {
            // A null record list or empty rule gives an empty list, never null.
            if (queryRecords == null || string.IsNullOrEmpty(ruleText))
            {
                return new List<PostApplyLogRecord>();
            }

            var speculativeLogRecordList = new List<PostApplyLogRecord>();

            foreach (var record in queryRecords)
            {
                // Records whose request has left the cache are skipped, so the result can be
                // shorter than the input.
                var requestFilteredInfo = GetRequestFilteredInfoFromCache(record.RequestId);

                if (requestFilteredInfo?.RequestProcessedEventArgs == null)
                {
                    continue;
                }

                var speculativeType =
                    GetLogRecordType(_coreApi.GetSpeculativeRequestStatus(
                            requestFilteredInfo.RequestProcessedEventArgs,
                            ruleText));

                // Only statuses in the mapper produce a record; any other speculative status is
                // skipped.
                if (speculativeType == null)
                {
                    continue;
                }

                var speculativeLogRecord = new PostApplyLogRecord
                {
                    Id = record.Id,
                    RequestId = record.RequestId,
                    Type = speculativeType.Value
                };

                speculativeLogRecordList.Add(speculativeLogRecord);
            }

            return speculativeLogRecordList;
        }

        /// <summary>
        /// Maps the request status to the log record type
        /// </summary>
        private static LogRecordType? GetLogRecordType(AGCApi.AGRequestStatus? req)
        {
            // Only cosmetic and filtered statuses map to a record type; everything else, and a
            // null status, gives null.
            if (req != null && weirdApiMapper.TryGetValue(req.Value, out var res))
            {
                return res;
            }

            return null;
        }

        /// <inheritdoc />
        public GeneratedRuleTemplates? GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType)
        {
            try
            {
                // DNS records are keyed only by argument id in their own cache, so the request id
                // is not used for them.
                return contentType == ContentType.Dns
                    ? GetDnsGeneratedRuleTemplates(requestArgId)
                    : GetGeneratedRuleTemplates(requestId, requestArgId);
            }
            catch (Exception ex)
            {
                Logger.Error("{0}: {1}", "FilteringLogService.GetGeneratedRuleTemplates", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets an object from the cache
        /// </summary>
        /// <param name="requestId">Object to extract</param>
        /// <returns>Found object or null</returns>
        private RequestFilteredInfo? GetRequestFilteredInfoFromCache(ulong requestId)
        {
            RequestFilteredInfo? requestFilteredInfo = null;

            lock (_lockObject)
            {
                requestFilteredInfo = _cache.TryGetValue(requestId);

                return requestFilteredInfo;
            }
        }

        /// <summary>
        /// Creates an instance of an object that generates rules
        /// </summary>
        private void CreateNewRuleGenerationFacade<TKey, TValue>(Cache<TKey, TValue> cache, Type counterparty) where TKey : IComparable<TKey>
        {
            _ruleGenerationFacade?.Dispose();

            var parameters = 
                NamedParameterOverloads.FromIDictionary(
                    new Dictionary<string, object>
                        {
                            { nameof(cache), cache }
                        });

            // The facade is resolved by the type's full name, so the registration name must match,
            // and the cache argument is bound by the parameter name "cache".
            _ruleGenerationFacade =
                ServerServiceLocator.IoC.Resolve<IRuleGenerationFacade>(
                    counterparty.FullName, parameters, ResolveOptions.FailUnregisteredOnly);
        }

        /// <summary>
        /// Gets all available <see cref="GeneratedRuleTemplates"/> for the current request
        /// </summary>
        private GeneratedRuleTemplates? GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId)
        {
            lock (_lockObject)
            {
                // A new facade is created per call, discarding any previously generated templates
                // and rule generator.
                CreateNewRuleGenerationFacade(_cache, typeof(RuleGenerationFacade));
                return _ruleGenerationFacade.GetGeneratedRuleTemplates(requestId, requestArgId);
            }
        }

        /// <summary>
        /// Gets all available <see cref="GeneratedRuleTemplates"/> for the current request
        /// </summary>
        private GeneratedRuleTemplates? GetDnsGeneratedRuleTemplates(Guid requestArgId)
        {
            lock (_lockObject)
            {
                CreateNewRuleGenerationFacade(_dnsCache, typeof(DnsRuleGenerationFacade));
                // The DNS facade receives zero as the request id; only the argument id identifies
                // the entry.
                return _ruleGenerationFacade.GetGeneratedRuleTemplates(0L, requestArgId);
            }
        }

        /// <summary>
        /// Disposes an instance of an object that generates rules
        /// </summary>
        public void ResetRuleGenerationState()
        {
            lock (_lockObject)
            {
                _ruleGenerationFacade?.Dispose();
                _ruleGenerationFacade = null;
            }
        }

        /// <summary>
        /// Generates a rule 
        /// </summary>
        /// <param name="ruleTemplateString">string rule template CAN contain(user input) %some% values</param>
        /// <param name="ruleGenerationOptions">Rule generation mode</param>
        /// <returns>Rule</returns>
        public string? GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            lock (_lockObject)
            {
                try
                {
                    // Returns null if no templates were requested since the last reset.
                    return _ruleGenerationFacade?.GetGeneratedRule(ruleTemplateString, ruleGenerationOptions);
                }
                catch (Exception ex)
                {
                    Logger.Error("[{0}] {1}", "RuleGenerationState.GetGeneratedRule", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Performs filtering related job
        /// </summary>
        private void OnRequestFiltered(RequestFilteredMessage message)
        {
            try
            {
                // this value is sent from JS controller
                if (!_filteringLogIsEnable)
                {
                    return;
                }

                // A null record means the request should not appear in the log, so nothing is
                // published or cached.
                var rec = _logRecordConstructor.CreateLogRecord(message);

                if (rec == null)
                {
                    // Assume that we got request from background tabs/threads and ignore that
                    return;
                }

                _communicationService.Publish(new ServiceNewFilteringLogRecordMessage(rec));

                var requestInfo = new RequestFilteredInfo(message);

                // The record is published even without a host, but only requests with a host are
                // cached for rule generation.
                if (string.IsNullOrEmpty(rec.Host))
                {
                    return;
                }

                lock (_lockObject)
                {
                    _cache.Add(rec.RequestId, requestInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[FilteringLogService.OnRequestFiltered]: {0}", ex);
            }
        }

        /// <summary>
        /// Performs DNS filtering related job
        /// </summary>
        private void OnDnsRequestFiltered(DnsRequestFilteredMessage message)
        {
            try
            {
                // this value is sent from JS controller
                if (!_filteringLogIsEnable)
                {
                    return;
                }

                var rec = _logRecordConstructor.CreateLogRecord(message);

                if (rec == null)
                {
                    // Assume that we got request from background tabs/threads and ignore that
                    return;
                }

                // The entry is cached before the record is published, so a client reacting to the
                // record can already find it.
                _dnsCache.Add(rec.RequestArgId, message.DnsRequestProcessedEventArgs);

                _communicationService.Publish(new ServiceNewFilteringLogRecordMessage(rec));
            }
            catch (Exception ex)
            {
                Logger.Error("[FilteringLogService.OnRequestFiltered]: {0}", ex);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _ruleGenerationFacade?.Dispose();
            _requestFilteredMessageToken?.Dispose();
            _dnsRequestFilteredMessageToken?.Dispose();
        }
    }
}

/*
 * Turns proxy filtering events into LogRecord objects for the filtering log. One path handles a
 * filtered HTTP-level request message together with its removed HTML element and modified cookie
 * events, and the other handles a DNS request event. For requests, CreateLogRecord first drops
 * three kinds of message: those for the default injection hosts, user-filter matches while the ad
 * blocker is disabled, and UDP traffic when the checked parent process is SkypeHost.exe. It then
 * derives the record type, protocol name, content type, block info and status, and finally layers
 * applied rules, cached original TLS details and the from-cache flag onto the record. The static
 * maps translate engine enums into log enums, and the default filtering settings loaded in the
 * constructor supply the injection hosts, proxy app name and blocked status values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using SolleNix.Utils;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Http;
using SolleNix.Utils.Network;
using SolleNix.Utils.Workaround;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.AGApi.urlfilter;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.Utils;
using Sollenix.Commons.Model.FilteringLog;
using Sollenix.Network.Core;
using Sollenix.Network.Messages;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.Service.Settings;

namespace Sollenix.Service.FilteringLog
{
    /// <summary>
    /// Log Record constructor class
    /// </summary>
    public class LogRecordConstructor : ILogRecordConstructor
    {
        /// <summary>
        /// Default protocol name if no protocol detected from enum in CreateLogRecord
        /// </summary>
        private static readonly string DEFAULT_PROTOCOL_NAME = ProtocolType.Tcp.ToString();

        /// <summary>
        /// Protocol to string map
        /// </summary>
        private static readonly Dictionary<ag_protocol_t, string> PROTOCOL_TO_STRING_MAP = new Dictionary<ag_protocol_t, string>
        {
            { ag_protocol_t.TCP, DEFAULT_PROTOCOL_NAME }, { ag_protocol_t.HTTPS, DEFAULT_PROTOCOL_NAME },
            { ag_protocol_t.WS, DEFAULT_PROTOCOL_NAME }, { ag_protocol_t.WSS, DEFAULT_PROTOCOL_NAME }, { ag_protocol_t.HTTP2, DEFAULT_PROTOCOL_NAME },
            { ag_protocol_t.UDP, ProtocolType.Udp.ToString() },
            { ag_protocol_t.HTTP, DEFAULT_PROTOCOL_NAME }, { ag_protocol_t.HTTP3, nameof(ag_protocol_t.HTTP3) },
            { ag_protocol_t.QUIC, nameof(ag_protocol_t.QUIC) }, { ag_protocol_t.DNS_UDP, nameof(ag_protocol_t.DNS_UDP) }
        };

        /// <summary>
        /// Modified content reason map
        /// </summary>
        private static readonly Dictionary<AGModifiedContentReason, LogRecordBlockType> MODIFIED_CONTENT_REASONS = new Dictionary<AGModifiedContentReason, LogRecordBlockType>
        {
            { AGModifiedContentReason.MODIFIED_BY_CSP_RULE, LogRecordBlockType.Csp },
            { AGModifiedContentReason.MODIFIED_BY_JSON_PRUNE_RULE, LogRecordBlockType.JsonPrune },
            { AGModifiedContentReason.MODIFIED_BY_REPLACE_RULE, LogRecordBlockType.Replace },
            { AGModifiedContentReason.MODIFIED_BY_REMOVE_HEADER_RULE, LogRecordBlockType.Header },
            { AGModifiedContentReason.MODIFIED_BY_HLS_RULE, LogRecordBlockType.Hls },
            { AGModifiedContentReason.MODIFIED_BY_REFERRER_POLICY_RULE, LogRecordBlockType.ReferrerPolicy },
        };

        /// <summary>
        /// Modified meta reason map
        /// </summary>
        private static readonly Dictionary<AGModifiedMetaReason, LogRecordBlockType> MODIFIED_META_REASONS = new Dictionary<AGModifiedMetaReason, LogRecordBlockType>
        {
            { AGModifiedMetaReason.CSP_HEADER, LogRecordBlockType.ContentFilteringByCspHeader },
            { AGModifiedMetaReason.CSP_HEADER_REPORT_ONLY, LogRecordBlockType.ContentFilteringByCspReportOnlyHeader },
            { AGModifiedMetaReason.COOKIE, LogRecordBlockType.Cookie },
            { AGModifiedMetaReason.BAD_FILTER, LogRecordBlockType.ParentalControl },
            { AGModifiedMetaReason.STEALTH, LogRecordBlockType.StealthMode },
            { AGModifiedMetaReason.REMOVE_PARAM, LogRecordBlockType.RemoveParam },
            { AGModifiedMetaReason.PERMISSIONS, LogRecordBlockType.Permissions },
            { AGModifiedMetaReason.URL_TRANSFORM, LogRecordBlockType.UrlTransform },
            { AGModifiedMetaReason.XML_PRUNE, LogRecordBlockType.XmlPrune },
        };

        /// <summary>
        /// Content type map
        /// </summary>
        private static readonly Dictionary<RequestType, ContentType> CONTENT_TYPES = new Dictionary<RequestType, ContentType>
        {
            { RequestType.ALL, ContentType.Any },
            { RequestType.DOCUMENT, ContentType.Document }, // the main HTML resource
            { RequestType.FONT, ContentType.Font },
            { RequestType.IMAGE, ContentType.Image },
            { RequestType.MEDIA, ContentType.Media },
            { RequestType.OBJECT, ContentType.Object },
            { RequestType.PING, ContentType.Ping },
            { RequestType.STYLESHEET, ContentType.Style },
            { RequestType.SUBDOCUMENT, ContentType.Subdocument },
            { RequestType.XMLHTTPREQUEST, ContentType.XmlHttpRequest },
            { RequestType.WEBSOCKET, ContentType.WebSocket },
            { RequestType.OTHER, ContentType.Other },
        };

        /// <summary>
        /// Filtering settings
        /// </summary>
        private readonly DefaultFilteringSettings mDefaultFilteringSettings;

        /// <summary>
        /// Protection settings service. Used for temp workaround
        /// </summary>
        private readonly IProtectionSettingsService mProtectionSettingsService;

        /// <summary>
        /// Original TLS info data cache
        /// </summary>
        private readonly IOriginalTlsInfoDataCache mOriginalTlsInfoDataCache;

        /// <summary>
        /// Certificate issuer string if it hasn't
        /// </summary>
        private const string UNKNOWN_CERT_ISSUER = "304";

        /// <summary>
        /// Certificate issuer regex pattern for find issuer Organization in <see cref="X509Certificate2.IssuerName"/>
        /// </summary>
        private const string CERTIFICATE_ISSUER_REGEX_PATTERN = "O=(.*),";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protectionSettingsService">Protection settings service</param>
        /// <param name="originalTlsInfoDataCache">Original TLS info data cache instance</param>
        public LogRecordConstructor(IProtectionSettingsService protectionSettingsService, IOriginalTlsInfoDataCache originalTlsInfoDataCache)
        {
            // Read once here; NotDefaultSollenixDomain, GetStatusInfo and the IsProxyClientPath
            // comparison in CreateLogRecord all use this same instance.
            mDefaultFilteringSettings = CoreUtils.GetDefaultFilteringSettings();
            mProtectionSettingsService = protectionSettingsService;
            mOriginalTlsInfoDataCache = originalTlsInfoDataCache;
        }

        /// <summary>
        /// Constructs log record
        /// </summary>
        /// <param name="message">Request Filtered Message</param>
        /// <returns>Log Record; Null if something wrong</returns>
        public LogRecord CreateLogRecord(RequestFilteredMessage message)
        {
            // A null message yields no record; callers must handle null from every early exit of
            // this method.
            if (message == null)
            {
                return null;
            }

            // Requests to either default injection host are never logged.
            if (!NotDefaultSollenixDomain(message))
            {
                return null;
            }

            // The pair's Value holds the event data, and its Key becomes RequestArgId on the
            // record below.
            var args = message.RequestProcessedEventArgsWithId.Value;

            var logRecordType = GetLogRecordType(args);
            // User-filter matches are dropped only when protection settings report the ad blocker
            // disabled; records of every other type are kept regardless of that setting.
            if (logRecordType == LogRecordType.MatchesUserFilter && TempWorkaroundForDisabledAdBlocker())
            {
                return null;
            }

            var protocolType = GetProtocolType(message);

            // Runs after the protocol name is resolved because the check compares against the
            // mapped name "Udp", not the engine enum.
            if (CheckUdpAndSkypeProcess(protocolType))
            {
                return null;
            }

            var contentType = GetContentType(args);
            // HTTPS filtering counts as enabled only for the FILTER_IN_SECURE_MODE action; any
            // other action leaves the flag false.
            var isSecure = message.RequestProcessedEventArgsWithId.Value.FilterAction == AGFilterAction.FILTER_IN_SECURE_MODE;
            // Null when the event carries no remote endpoint.
            var remoteIpAddress = args.RemoteEndPoint?.ToString();

            // Block info must exist before GetStatusInfo, which falls back to the configured
            // blocked status when a rule was found and no response headers arrived.
            var blockInfo = GetBlockInfo(message.RequestProcessedEventArgsWithId.Value);
            GetStatusInfo(args, blockInfo, out var responseDescription, out var statusCode);

            // Most fields are copied straight from the event; Rule, FiredFilterId and BlockType
            // come from block info, and Type may still be replaced by the static SetAppliedRules
            // overload at the end.
            var logRecord = new LogRecord
            {
                RequestArgId = message.RequestProcessedEventArgsWithId.Key,
                Host = args.Host,
                ConnectionId = args.SessionId,
                RequestId = args.RequestId,
                Url = args.RequestUrl,
                AppPath = args.AppPath,
                ProcessId = args.ProcessId,
                Method = args.RequestHeaders?.Method,
                StatusDescription = responseDescription,
                StatusCode = statusCode,
                ProtocolType = protocolType,
                LogRecordType = logRecordType,
                Rule = blockInfo.Rule,
                IsThirdParty = args.ThirdParty,
                Source = args.ReferrerUrl ?? String.Empty,
                RemoteIpAddress = remoteIpAddress,
                Type = contentType,
                FiredFilterId = blockInfo.FilterId,
                RequestHeaders = args.RequestHeaders?.Fields,
                ResponseHeaders = args.ResponseHeaders?.Fields,

                // To have the time the object is recorded in the database in the time pattern: Utc + some info
                Time = DateTimeUtils.Now,
                // Time when proxy received request. Always greater than Time (after db restore)
                StartProcessRequestTime = args.StartTime,
                ProcessRequestElapsedMs = (int)args.Elapsed,
                ResponseSizeBytes = (int)args.BytesReceived,
                RequestSizeBytes = (int)args.BytesSent,
                BlockType = blockInfo.GetLogRecordBlockType(),
                AppliedStealthModeOptions = (Sollenix.Commons.Model.Enums.StealthModeOption)args.AppliedStealthmodeOptions,
                IsProxyClientPath = args.AppPath == mDefaultFilteringSettings.ManualProxyAppName,
                IsHttpsFilteringEnabled = isSecure,
                Language = args.Language,
                IsOutboundProxyUsed = args.OutboundProxyUsed,
            };

            // Fills the per-kind fired rule lists from the message's removed HTML elements,
            // modified cookies and applied rule groups.
            SetAppliedRules(logRecord, message);
            // Looks up TLS details by SessionId, the same value stored in ConnectionId above.
            SetOriginalTlsInfo(logRecord, args.SessionId);
            // Uses the description and code chosen by GetStatusInfo, so it must follow that call.
            CheckIsFromCache(logRecord, responseDescription, statusCode);
            // Runs last: when a basic content rule differs from the basic URL rule, it records
            // that rule and overrides Type with ContentType.LightHouse, replacing the value from
            // GetContentType.
            SetAppliedRules(logRecord, args.AppliedRules);

            return logRecord;
        }

        /// <summary>
        /// Constructs log record
        /// </summary>
        /// <param name="message">DNS Request Filtered Message</param>
        /// <returns>Log Record; Null if something wrong</returns>
        public LogRecord CreateLogRecord(DnsRequestFilteredMessage message)
        {
            // Null in, null out, as with the request overload.
            if (message == null)
            {
                return null;
            }

            var dnsArgs = message.DnsRequestProcessedEventArgs;

            // Drops trailing dots from the fully qualified name, e.g. "example.com." becomes
            // "example.com"; a null domain stays null.
            var domain = dnsArgs.Domain == null ? dnsArgs.Domain : dnsArgs.Domain.TrimEnd('.');
            // Prefers the answer and strips trailing newline characters from it; when the answer
            // is null, the original answer is used unchanged.
            var dnsAnswer = dnsArgs.Answer == null ? dnsArgs.OriginalAnswer : dnsArgs.Answer.TrimEnd(Environment.NewLine.ToCharArray());

            // Starts as processed, and any matching rule marks it blocked. The whitelist flag then
            // overrides both, so a whitelisted request that also has rules is logged as
            // whitelisted.
            var logRecordType = LogRecordType.Processed;
            if (dnsArgs.Rules.Any()) // If dnsRequestProcessedEventArgs.Rules not empty
            {
                logRecordType = LogRecordType.Blocked;
            }

            if (dnsArgs.Whitelist)
            {
                logRecordType = LogRecordType.Whitelisted;
            }

            // DNS events carry no request id, so a fresh Guid identifies the record. Only the
            // first rule and the first filter list id are kept, each falling back to its default
            // value when the list is empty.
            var logRecord = new LogRecord
            {
                Host = domain,
                Url = String.Empty,
                RequestArgId = Guid.NewGuid(),
                ProtocolType = nameof(ag_protocol_t.DNS_UDP),
                LogRecordType = logRecordType,
                Rule = dnsArgs.Rules.FirstOrDefault(),
                IsThirdParty = false,
                Type = ContentType.Dns,
                FiredFilterId = dnsArgs.FilterListIds.FirstOrDefault(),

                // Time = DateTime.Now in UTC, without UTC offset regardless of kind of time passing into
                Time = DateTimeUtils.Now,

                // ProcessRequestTime is UTC time, but Unix. .ToLocalTime - show time with UTC offset
                StartProcessRequestTime = DateTimeUtils.ConvertFromUnix(dnsArgs.StartTime, true, true),
                ProcessRequestElapsedMs = dnsArgs.Elapsed,
                ResponseSizeBytes = dnsArgs.BytesReceived,
                RequestSizeBytes = dnsArgs.BytesSent,
                DnsAnswer = dnsAnswer,
                DnsStatus = dnsArgs.Status,
                DnsType = dnsArgs.Type,
                IsFromCache = dnsArgs.CacheHit,
            };

            // The upstream is set only when it has visible characters; otherwise DnsUpstream stays
            // unset.
            if (!String.IsNullOrWhiteSpace(message.Upstream))
            {
                logRecord.DnsUpstream = String.Join(Environment.NewLine, message.Upstream);
            }

            return logRecord;
        }

        /// <summary>
        /// Gets protocol type
        /// </summary>
        /// <param name="message">Request args</param>
        /// <returns>Protocol type</returns>
        private static string GetProtocolType(RequestFilteredMessage message)
        {
            // Several engine protocols collapse to one name: TCP, HTTP, HTTPS, HTTP2, WS and WSS
            // all map to "Tcp" and UDP maps to "Udp", while HTTP3, QUIC and DNS_UDP keep their own
            // enum names.
            PROTOCOL_TO_STRING_MAP.TryGetValue(message.RequestProcessedEventArgsWithId.Value.Protocol, out var protocolType);

            // A protocol absent from the map leaves protocolType null, so it falls back to "Tcp"
            // as well.
            return protocolType ?? DEFAULT_PROTOCOL_NAME;
        }

        /// <summary>
        /// Returns <see cref="LogRecordType"/>
        /// </summary>
        /// <param name="args">Request args</param>
        /// <returns><see cref="LogRecordType"/></returns>
        private LogRecordType GetLogRecordType(RequestProcessedEventArgs args)
        {
            // The status is a flag set and may carry several flags at once. The if-chain ranks
            // them blocked, whitelisted, user rules, failed, then modified, so a status with both
            // BLOCKED and MODIFIED is logged as Blocked. With none of these flags the record stays
            // Processed.
            var logRecordType = LogRecordType.Processed;
            var status = args.MainRequestStatus;

            if (status.HasFlag(AGRequestStatus.AG_REQ_ST_BLOCKED))
            {
                logRecordType = LogRecordType.Blocked;
            }
            else if (status.HasFlag(AGRequestStatus.AG_REQ_ST_WHITELISTED))
            {
                logRecordType = LogRecordType.Whitelisted;
            }
            else if (status.HasFlag(AGRequestStatus.AG_REQ_ST_USER_RULES))
            {
                logRecordType = LogRecordType.MatchesUserFilter;
            }
            else if (status.HasFlag(AGRequestStatus.AG_REQ_ST_FAILED))
            {
                logRecordType = LogRecordType.Failed;
            }
            else if (status.HasFlag(AGRequestStatus.AG_REQ_ST_MODIFIED))
            {
                logRecordType = LogRecordType.Modified;
            }

            return logRecordType;
        }

        /// <summary>
        /// Gets content type from <see cref="RequestProcessedEventArgs"/>
        /// </summary>
        /// <param name="args">Request args</param>
        /// <returns>Content type</returns>
        private static ContentType GetContentType(RequestProcessedEventArgs args)
        {
            // Only HTTP, HTTPS and HTTP2 requests with a non-empty URL get a resource-based
            // content type. WS, WSS, HTTP3, QUIC, UDP and URL-less requests are all logged as
            // Connection.
            if (IsSupportedProtocol(args) && !String.IsNullOrEmpty(args.RequestUrl))
            {
                return GetResourceType(args.ResourceType);
            }

            return ContentType.Connection;
        }

        /// <summary>
        /// Gets status and description from header or rule
        /// </summary>
        /// <param name="args">Request args</param>
        /// <param name="blockInfo">Block info</param>
        /// <param name="responseDescription">Response description (out argument)</param>
        /// <param name="statusCode">Status code (out argument)</param>
        private void GetStatusInfo(RequestProcessedEventArgs args, BlockInfo blockInfo, out string responseDescription, out int statusCode)
        {
            // Description stays null and code stays 0 when neither source below applies.
            responseDescription = null;
            statusCode = 0;

            // Real response headers take precedence, even when a rule also matched.
            if (args.ResponseHeaders != null)
            {
                responseDescription = args.ResponseHeaders.StatusString;
                statusCode = args.ResponseHeaders.StatusCode;
                return;
            }

            // Without response headers, a non-empty rule text in BlockInfo selects the configured
            // blocked description and code. Only the presence of rule text is checked, not the
            // kind of rule.
            if (!String.IsNullOrEmpty(blockInfo.Rule))
            {
                responseDescription = mDefaultFilteringSettings.BlockedStatusDescription;
                statusCode = mDefaultFilteringSettings.BlockedStatusCode;
            }
        }

        /// <summary>
        /// Sets full basic url content rule
        /// </summary>
        /// <param name="logRecord">Log record object</param>
        /// <param name="appliedRules">Applied content rules</param>
        private static void SetAppliedRules(LogRecord logRecord, AppliedRules appliedRules)
        {
            // Without a basic content rule nothing is added, and Type keeps the value from
            // GetContentType.
            if (appliedRules.BasicContent == null)
            {
                Logger.Trace("AppliedRules.BasicContent == null");

                return;
            }

            // A content rule with the same text as the basic URL rule is already reported through
            // Rule, so it is not repeated; a null BasicUrl compares as null text.
            if (StringUtils.Equals(appliedRules.BasicContent.RuleText, appliedRules.BasicUrl?.RuleText))
            {
                Logger.Trace("AppliedRules.BasicContent.RuleText is equal to FilteringResults.BlockRule");

                return;
            }

            var basicContentRule = new LogRule
            {
                FilterId = appliedRules.BasicContent.FilterId,
                Rule = appliedRules.BasicContent.RuleText
            };

            // Replaces any earlier list with a single entry.
            logRecord.FiredBasicContentRules = new List<LogRule>
            {
                basicContentRule
            };

            // This override is why the overload must run after the record's Type was first set in
            // CreateLogRecord.
            logRecord.Type = ContentType.LightHouse;
        }

        /// <summary>
        /// Checks if the response is from cache
        /// </summary>
        /// <param name="logRecord">Log record object</param>
        /// <param name="responseDescription">Response description</param>
        /// <param name="code">Status code</param>
        private static void CheckIsFromCache(LogRecord logRecord, string responseDescription, int code)
        {
            // A null description leaves IsFromCache at its existing value. Otherwise it is true
            // only for a nonzero code whose description contains "(from cache)", e.g. code 200
            // with "OK (from cache)".
            if (responseDescription != null)
            {
                logRecord.IsFromCache = code != 0 && responseDescription.Contains("(from cache)");
            }
        }

        /// <summary>
        /// Sets fired rules
        /// </summary>
        /// <param name="logRecord">Log record object</param>
        /// <param name="message">Request Filtered Message</param>
        private void SetAppliedRules(LogRecord logRecord, RequestFilteredMessage message)
        {
            var args = message.RequestProcessedEventArgsWithId.Value;

            // Content and cookie rules come from the separate event dictionaries in the message,
            // keyed by their own event ids; the remaining groups come from the request's applied
            // rules. Missing or empty groups become null, not empty lists.
            logRecord.FiredContentRules = GetContentRules(message.HtmlElementRemovedEventArgsWithId);
            logRecord.FiredCookieRules = GetCookieRules(message.CookieModifiedEventArgsWithId);
            logRecord.FiredReplaceRules = GetRules(args.AppliedRules.Replace);
            logRecord.FiredCspRules = GetRules(args.AppliedRules.Csp);
            logRecord.FiredStealthRules = GetRules(args.AppliedRules.Stealth);
            logRecord.FiredRemoveParamRules = GetRules(args.AppliedRules.RemoveParam);
            logRecord.FiredBadFilterRules = GetRules(args.AppliedRules.Badfilter);
            logRecord.FiredJsonPruneRules = GetRules(args.AppliedRules.Jsonprune);
            logRecord.FiredRemoveHeaderRules = GetRules(args.AppliedRules.RemoveHeader);
            logRecord.FiredHlsRules = GetRules(args.AppliedRules.Hls);
            logRecord.FiredReferrerPolicyRules = GetRules(args.AppliedRules.ReferrerPolicy);
            logRecord.FiredExtensionRules = GetRules(args.AppliedRules.Extension);
            logRecord.FiredPermissionsRules = GetRules(args.AppliedRules.Permissions);
            logRecord.FiredUrlTransformRules = GetRules(args.AppliedRules.UrlTransform);
            logRecord.FiredXmlPruneRules = GetRules(args.AppliedRules.XmlPrune);
        }

        /// <summary>
        /// Determines that the request has been blocked or allowed and returns context <see cref="BlockInfo"/>
        /// </summary>
        /// <param name="args">Request args</param>
        /// <returns>Context <see cref="BlockInfo"/></returns>
        private BlockInfo GetBlockInfo(RequestProcessedEventArgs args)
        {
            // Rule and filter id default to null and 0 when no URL-level rule applied.
            string rule = null;
            var filterId = 0;
            var logRecordBlockType = LogRecordBlockType.Unknown;

            // The basic URL rule wins; the referrer rule is used only when there is no basic URL
            // rule.
            var basicRule = args.AppliedRules.BasicUrl ?? args.AppliedRules.ReferrerUrl;
            if (basicRule != null)
            {
                rule = basicRule.RuleText;
                filterId = basicRule.FilterId;
            }

            var blockInfo = new BlockInfo
            {
                Rule = rule,
                FilterId = filterId,
            };

            // Block type starts as Unknown and is replaced by at most one category below, checked
            // in priority order.
            blockInfo.SetLogRecordBlockType(logRecordBlockType);

            // Safebrowsing
            if (args.SafebrowsingHit)
            {
                // Safebrowsing has the highest priority, so the remaining checks are skipped.
                blockInfo.SetLogRecordBlockType(LogRecordBlockType.Safebrowsing);
                return blockInfo;
            }

            // Parental control
            const AGExecutedParentalControlActions parentalControlActions = AGExecutedParentalControlActions.BLOCK_PORN |
                                                                            AGExecutedParentalControlActions.BLOCK_GAMBLING;
            // Only the porn and gambling bits count; other parental control actions fall through
            // to the content and meta checks.
            if ((args.ExecutedParentalControlActions & parentalControlActions) != AGExecutedParentalControlActions.AG_EPCA_NO_ACTION)
            {
                blockInfo.SetLogRecordBlockType(LogRecordBlockType.ParentalControl);
                return blockInfo;
            }

            // Content blocking
            if (MODIFIED_CONTENT_REASONS.TryGetValue(args.ModifiedContentReason, out logRecordBlockType))
            {
                // A mapped content modification reason picks the block type; reasons absent from
                // the map fall through to the meta check.
                blockInfo.SetLogRecordBlockType(logRecordBlockType);
                return blockInfo;
            }

            // Meta blocking
            if (MODIFIED_META_REASONS.TryGetValue(args.ModifiedMetaReason, out logRecordBlockType))
            {
                // Meta reasons are consulted only when no content reason matched.
                blockInfo.SetLogRecordBlockType(logRecordBlockType);
                return blockInfo;
            }

            // No category matched, so the type stays Unknown, while Rule and FilterId still carry
            // the URL-level rule if there was one.
            return blockInfo;
        }

        /// <summary>
        /// Gets content rules
        /// </summary>
        /// <param name="modifiedHtmlContentArgs">Modified HTML args</param>
        /// <returns>List of content rules</returns>
        private List<LogContentRule> GetContentRules(Dictionary<Guid, HtmlElementRemovedEventArgs> modifiedHtmlContentArgs)
        {
            // Null or empty input yields null rather than an empty list.
            if (modifiedHtmlContentArgs == null || !modifiedHtmlContentArgs.Any())
            {
                return null;
            }

            var contentRules = new List<LogContentRule>();

            foreach (var removedElementArg in modifiedHtmlContentArgs)
            {
                // Only the first content rule of each removed element is reported.
                var rule = removedElementArg.Value.ContentRules[0];

                // Rules carrying the exception flag are marked as whitelist rules.
                var isWhiteListRule = (rule.Flags & RuleFlag.FR_FLAG_EXCEPTION) != 0;
                // An element without a blocked URL counts as removed by a content filter rule; one
                // with a URL also stores it in HtmlElementUrl.
                var isContentFilterRule = String.IsNullOrEmpty(removedElementArg.Value.BlockedUrl);

                var contentType = HttpMimeUtils.GetContentTypeByElementName(removedElementArg.Value.HtmlElementName);
                // The overview keeps only the opening tag, while HtmlElementContent keeps the full
                // markup.
                var htmlElement = GetStrippedHtmlElement(removedElementArg.Value.HtmlElement);

                var contentRule = new LogContentRule
                {
                    RequestArgId = removedElementArg.Key,
                    FilterId = rule.FilterId,
                    Rule = rule.RuleText,
                    IsWhiteListRule = isWhiteListRule,
                    IsContentFilterRule = isContentFilterRule,
                    HtmlElementType = contentType,
                    HtmlElementOverview = htmlElement,
                    HtmlElementContent = removedElementArg.Value.HtmlElement,
                    HtmlElementUrl = removedElementArg.Value.BlockedUrl
                };

                contentRules.Add(contentRule);
            }

            return contentRules;
        }

        /// <summary>
        /// Gets HTML element without content
        /// </summary> 
        /// <param name="htmlElement">Html element with content</param>
        /// <returns>Stripped Html element</returns>
        private string GetStrippedHtmlElement(string htmlElement)
        {
            // Text without '>' is returned as is.
            if (!StringUtils.Contains(htmlElement, ">"))
            {
                return htmlElement;
            }

            // Keeps the text before '>' and appends the bracket back, leaving just the opening
            // tag.
            return StringUtils.SubstringBefore(htmlElement, ">") + ">";
        }

        /// <summary>
        /// Gets cookie rules
        /// </summary>
        /// <param name="modifiedCookiesArgs">Modified cookie args</param>
        /// <returns>List of cookie rules</returns>
        private List<LogCookieRule> GetCookieRules(Dictionary<Guid, CookieModifiedEventArgs> modifiedCookiesArgs)
        {
            // Null or empty input yields null rather than an empty list.
            if (modifiedCookiesArgs == null || !modifiedCookiesArgs.Any())
            {
                return null;
            }

            var cookieRules = new List<LogCookieRule>();

            foreach (var modifiedCookieArg in modifiedCookiesArgs)
            {
                // One LogCookieRule per modified cookie event, keyed by that event's id.
                var cookieRule = GetCookieRule(modifiedCookieArg);

                cookieRules.Add(cookieRule);
            }

            return cookieRules;
        }

        /// <summary>
        /// Gets cookie rule
        /// </summary>
        /// <param name="modifiedCookieArg">Modified cookie arg</param>
        /// <returns>Log Cookie rule</returns>
        private static LogCookieRule GetCookieRule(KeyValuePair<Guid, CookieModifiedEventArgs> modifiedCookieArg)
        {
            // Whitelist only when there is at least one rule and every rule has the exception
            // flag. Each rule sets the flag true, and the first non-exception rule clears it and
            // ends the loop; an empty rule list leaves it false.
            var isWhiteListRule = false;
            foreach (var modifiedCookieArgRule in modifiedCookieArg.Value.Rules)
            {
                isWhiteListRule = true;
                if ((modifiedCookieArgRule.Flags & RuleFlag.FR_FLAG_EXCEPTION) == 0)
                {
                    isWhiteListRule = false;
                    break;
                }
            }

            // Cookie args joining
            var trimSymbols = new[] { ';', ' ' };
            var stringBuilder = new StringBuilder();

            foreach (var arg in modifiedCookieArg.Value.Rules)
            {
                // Each rule text is prefixed with "; ", e.g. rules a and b build "; a; b".
                stringBuilder.AppendFormat("{0}{1}", new string(trimSymbols), arg.RuleText);
            }

            // Trimming the leading separator turns "; a; b" into "a; b"; it also strips any
            // leading ';' or space from the first rule text itself.
            var rule = stringBuilder.ToString().TrimStart(trimSymbols);
            // The filter id comes from the first rule only, or 0 when there are no rules.
            var filterId = 0;
            var firstModifiedCookieArgRule = modifiedCookieArg.Value.Rules.FirstOrDefault();
            if (firstModifiedCookieArgRule != null)
            {
                filterId = firstModifiedCookieArgRule.FilterId;
            }

            // Stealth mode is taken from the event source, independent of the rules.
            var isStealthMode = modifiedCookieArg.Value.Source == AGCookieModifierSource.STEALTH;

            var cookieRule = new LogCookieRule
            {
                RequestArgId = modifiedCookieArg.Key,
                FilterId = filterId,
                Rule = rule,
                IsWhiteListRule = isWhiteListRule,
                IsStealthMode = isStealthMode,
                Original = new KeyValuePair<string, string>(modifiedCookieArg.Value.Original.Name, modifiedCookieArg.Value.Original.Value),
                Modified = new KeyValuePair<string, string>(modifiedCookieArg.Value.Modified.Name, modifiedCookieArg.Value.Modified.Value)
            };

            return cookieRule;
        }

        /// <summary>
        /// Maps rules to log rules if present
        /// </summary>
        /// <param name="filterRules">Filter rules</param>
        /// <returns>Log rules</returns>
        private List<LogRule> GetRules(List<FilterRule> filterRules)
        {
            // Null or empty input returns null, so unused rule groups stay null in the record.
            if (filterRules == null || !filterRules.Any())
            {
                return null;
            }

            var logRules = new List<LogRule>();

            foreach (var filterRule in filterRules)
            {
                var logRule = new LogRule
                {
                    FilterId = filterRule.FilterId,
                    Rule = filterRule.RuleText
                };

                logRules.Add(logRule);
            }

            return logRules;
        }

        /// <summary>
        /// Gets original TLS info from cache and sets originalTlsInfo fields <see cref="LogRecord"/> object
        /// </summary>
        /// <param name="logRecord">Log Record</param>
        /// <param name="connectionId">Connection ID</param>
        private void SetOriginalTlsInfo(LogRecord logRecord, ulong connectionId)
        {
            // The cache is keyed by connection (session) id and is filled from TLS info messages,
            // so a miss means no TLS info was cached for this connection.
            var tlsInfo = mOriginalTlsInfoDataCache.GetTlsInfo(connectionId);

            if (tlsInfo == null)
            {
                Logger.Trace("No tls info in cache. Connection id - {0}", logRecord.ConnectionId);
                // HasTlsInfo false tells consumers that the TLS fields were left unset.
                logRecord.HasTlsInfo = false;

                return;
            }

            var originalCertificate = tlsInfo.Certificate;
            // ProxyUtils converts the numeric TLS version code to its display string.
            var tlsVersion = ProxyUtils.GetTlsVersionCodeAsString(tlsInfo.TlsVersion);
            var certificateIssuer = GetCertificateIssuer(originalCertificate);

            logRecord.HasTlsInfo = true;
            logRecord.CertificateIssuer = certificateIssuer;
            logRecord.TlsVersion = tlsVersion;
            logRecord.EncryptedClientHelloEnabled = tlsInfo.Ech;
            logRecord.Cipher = tlsInfo.Cipher;
        }

        /// <summary>
        /// Gets Certificate Issuer from certificate
        /// </summary>
        /// <param name="certificate">X509 certificate</param>
        /// <returns>Certificate issuer organization if found; Otherwise the full issuer name</returns>
        private string GetCertificateIssuer(X509Certificate2 certificate)
        {
            // Works on the issuer's distinguished name string.
            var issuerFullName = certificate.IssuerName.Name;

            // The pattern is greedy and needs a trailing comma: "CN=X, O=Org, C=US" yields "Org",
            // but "CN=X, O=Org, L=City, C=US" yields "Org, L=City" because the capture runs to the
            // last comma.
            var match = Regex.Match(issuerFullName, CERTIFICATE_ISSUER_REGEX_PATTERN);

            if (!match.Success)
            {
                // When no organization is followed by a comma, e.g. a name ending in "O=Org", the
                // full issuer name is returned.
                return issuerFullName;
            }

            return match.Groups[1].Value;
        }

        /// <summary>
        /// Checks if current app is SkypeHost and if filtering udp
        /// </summary>
        /// <param name="protocolType">Protocol type</param>
        /// <returns>True if it is SkypeHost and udp filtering is on; Otherwise false</returns>
        private static bool CheckUdpAndSkypeProcess(string protocolType)
        {
            // Checks the main module name of the first process returned by
            // ProcessUtils.GetParentProcesses(1); the protocol is compared only when that name is
            // SkypeHost.exe.
            if (StringUtils.Equals(ProcessUtils.GetParentProcesses(1)[0].MainModule?.ModuleName, "SkypeHost.exe"))
            {
                // Compared against the mapped name from GetProtocolType, which is "Udp" only for
                // ag_protocol_t.UDP.
                if (StringUtils.Equals(protocolType, ProtocolType.Udp.ToString()))
                {
                    return true; // Skype client path in UDP
                }
            }

            return false;
        }

        /// <summary>
        /// Checks that host is not one of the default injections hosts
        /// </summary>
        /// <param name="message">Message</param>
        /// <returns>True if the host is not a default injections host; False if it is</returns>
        private bool NotDefaultSollenixDomain(RequestFilteredMessage message)
        {
            var host = message.RequestProcessedEventArgsWithId.Value.Host;

            // Either the default or the alternative injection host excludes the request from the
            // log.
            if (StringUtils.Equals(mDefaultFilteringSettings.DefaultInjectionsHost, host) ||
                StringUtils.Equals(mDefaultFilteringSettings.DefaultAltInjectionsHost, host))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets block type from the <see cref="RequestType"/>
        /// </summary>
        /// <param name="requestType">Request type</param>
        /// <returns>Content type</returns>
        private static ContentType GetResourceType(RequestType requestType)
        {
            // CONTENT_TYPES is used as a flag table: every entry whose key shares at least one bit
            // with requestType adds its ContentType bits, so a combined request type yields a
            // combined content type.
            var result = ContentType.None;

            foreach (var type in CONTENT_TYPES)
            {
                if ((requestType & type.Key) != 0)
                {
                    result |= type.Value;
                }
            }

            // When no entry matches, e.g. for a zero request type, the result is Other rather than
            // None.
            if (result == ContentType.None)
            {
                return ContentType.Other;
            }

            return result;
        }

        /// <summary>
        /// Checks that support particular protocol
        /// </summary>
        /// <param name="args">Request args</param>
        /// <returns>True is it is support protocol, otherwise false</returns>
        private static bool IsSupportedProtocol(RequestProcessedEventArgs args)
        {
            // WebSocket, HTTP3 and QUIC are not listed, so GetContentType logs them as Connection.
            return args.Protocol == ag_protocol_t.HTTP ||
                   args.Protocol == ag_protocol_t.HTTPS ||
                   args.Protocol == ag_protocol_t.HTTP2;
        }

        /// <summary>
        /// Returns true when protection settings report the ad blocker disabled; CreateLogRecord
        /// then drops user-filter matches.
        /// </summary>
        [TempWorkaround("Remove after https://tracker.example/browse/AG-14016")]
        private bool TempWorkaroundForDisabledAdBlocker()
        {
            return !mProtectionSettingsService.ProtectionSettings.IsAdBlockerEnabled;
        }

        /// <summary>
        /// Rule info with the block type of the request
        /// </summary>
        private sealed class BlockInfo : LogRule
        {
            /// <summary>
            /// Block type
            /// </summary>
            private LogRecordBlockType mLogRecordBlockType;

            /// <summary>
            /// Gets block type
            /// </summary>
            /// <returns>Block type</returns>
            public LogRecordBlockType GetLogRecordBlockType()
            {
                // CreateLogRecord reads this as the record's BlockType.
                return mLogRecordBlockType;
            }

            /// <summary>
            /// Sets block type
            /// </summary>
            /// <param name="logRecordBlockType">Block type</param>
            public void SetLogRecordBlockType(LogRecordBlockType logRecordBlockType)
            {
                // Each call overwrites the previous value; GetBlockInfo sets Unknown first and
                // then at most one category.
                mLogRecordBlockType = logRecordBlockType;
            }
        }
    }
}

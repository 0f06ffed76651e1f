using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.FilteringLog;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.FilteringLog;
using SolleNix.Utils.Network;
using SolleNix.Utils.Wpf;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// UI model of a filtering log record. ModelConverter copies it from and back to the service
    /// LogRecord by property name, so it carries the same properties, plus the entries the client
    /// derives for fired element and cookie rules. PostAppliedLogRecordType raises
    /// PropertyChanged, as it is set on records already shown.
    /// </summary>
    public class LogRecordUI : AbstractNotifyPropertyChanged
    {
        private LogRecordType m_PostAppliedLogRecordType;

        public Guid RequestArgId { get; set; }
        public ulong ConnectionId { get; set; }
        public ulong RequestId { get; set; }
        public ulong ProcessId { get; set; }
        public string Url { get; set; }
        public string AppPath { get; set; }
        public ContentType Type { get; set; }
        public string ProtocolType { get; set; }
        public string Method { get; set; }
        public string StatusDescription { get; set; }
        public int StatusCode { get; set; }
        public string RemoteIpAddress { get; set; }
        public string Rule { get; set; }
        public string Source { get; set; }
        public string Host { get; set; }
        public bool IsThirdParty { get; set; }
        public LogRecordType LogRecordType { get; set; }
        public LogRecordBlockType BlockType { get; set; }
        public List<LogContentRule> FiredContentRules { get; set; }
        public List<LogCookieRule> FiredCookieRules { get; set; }
        public List<LogRule> FiredReplaceRules { get; set; }
        public List<LogRule> FiredCspRules { get; set; }
        public List<LogRule> FiredStealthRules { get; set; }
        public List<LogRule> FiredRemoveParamRules { get; set; }
        public List<LogRule> FiredRemoveHeaderRules { get; set; }
        public List<LogRule> FiredJsonPruneRules { get; set; }
        public List<LogRule> FiredHlsRules { get; set; }
        public List<LogRule> FiredBadFilterRules { get; set; }
        public Dictionary<string, string> RequestHeaders { get; set; }
        public Dictionary<string, string> ResponseHeaders { get; set; }
        public List<LogRule> FiredUrlTransformRules { get; set; }
        public List<LogRule> FiredXmlPruneRules { get; set; }
        public List<LogRule> FiredBasicContentRules { get; set; }
        public List<LogRule> FiredReferrerPolicyRules { get; set; }
        public List<LogRule> FiredExtensionRules { get; set; }
        public List<LogRule> FiredPermissionsRules { get; set; }
        public int FiredFilterId { get; set; }
        public string Language { get; set; }
        public DateTime Time { get; set; }
        public int ResponseSizeBytes { get; set; }
        public int RequestSizeBytes { get; set; }
        public DateTime StartProcessRequestTime { get; set; }
        public int ProcessRequestElapsedMs { get; set; }
        public StealthModeOption AppliedStealthModeOptions { get; set; }
        public bool IsProxyClientPath { get; set; }
        public string DnsAnswer { get; set; }
        public string DnsUpstream { get; set; }
        public string DnsType { get; set; }
        public string DnsStatus { get; set; }
        public bool IsFromCache { get; set; }
        public bool IsHttpsFilteringEnabled { get; set; }
        public string CertificateIssuer { get; set; }
        public string TlsVersion { get; set; }
        public bool EncryptedClientHelloEnabled { get; set; }
        public string Cipher { get; set; }
        public bool HasTlsInfo { get; set; }
        public bool IsOutboundProxyUsed { get; set; }

        // Entries derived by the client from fired element and cookie rules.
        public string ElementContentOverview { get; set; }
        public string ElementContent { get; set; }
        public bool IsContentFilterRuleBased { get; set; }
        public string OriginalCookie { get; set; }
        public string ModifiedCookie { get; set; }
        public bool IsCookieBased { get; set; }

        /// <summary>
        /// The rule templates the service generated for this record (set when a rule is to be added from it)
        /// </summary>
        public GeneratedRuleTemplates RuleTemplates { get; set; }

        /// <summary>
        /// The file name of the application that made the request
        /// </summary>
        public string AppExecutable => string.IsNullOrEmpty(AppPath) ? AppPath : System.IO.Path.GetFileName(AppPath);

        /// <summary>
        /// A DNS request's record
        /// </summary>
        public bool IsDnsBased => Type == ContentType.Dns;

        public LogRecordType PostAppliedLogRecordType
        {
            get { return m_PostAppliedLogRecordType; }
            set
            {
                if (m_PostAppliedLogRecordType == value) return;
                m_PostAppliedLogRecordType = value;
                OnPropertyChanged();
            }
        }
    }
}

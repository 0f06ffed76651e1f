using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.FilteringLog;

namespace Sollenix.Service.Models.Model.FilteringLog
{
    /// <summary>
    /// The data structure with information about a single record in the filtering log.
    /// </summary>
    [DataContract]
    public class LogRecord
    {
        /// <summary>
        /// Gets or sets a request ID that is used for Chromium-based browser and to send messages to extension
        /// </summary>
        /// <value>
        /// Guid
        /// </value>
        [DataMember]
        public Guid RequestArgId { get; set; }

        /// <summary>
        /// Gets or sets the connection identifier
        /// </summary>
        /// <value>
        /// Long
        /// </value>
        [DataMember]
        public ulong ConnectionId { get; set; }

        /// <summary>
        /// Rule request indentifier from caller process(npp plugin)
        /// </summary>
        /// <value>
        /// Long
        /// </value>
        [DataMember]
        public ulong RequestId { get; set; }

        /// <summary>
        /// Rule process identifier
        /// </summary>
        /// <value>
        /// Long
        /// </value>
        [DataMember]
        public ulong ProcessId { get; set; }

        /// <summary>
        /// The log record URL.
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets path to the application, which executed the request.
        /// Not set when request was sent by filter engine, in this case property IsProxyClientPath is set to true
        /// and ProcessId is set to proxy server process
        /// </summary>
        [DataMember]
        public string AppPath { get; set; }

        /// <summary>
        /// The log record type.
        /// </summary>
        [DataMember]
        public SolleNix.Utils.Network.ContentType Type { get; set; }

        /// <summary>
        /// Gets or sets the protocol (http, https)
        /// </summary>
        [DataMember]
        public string ProtocolType { get; set; }

        /// <summary>
        /// Gets or sets the method (GET, POST, PUT, OPTIONS...)
        /// </summary>
        [DataMember]
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets HTTP status details.
        /// </summary>
        /// <value>Dependent on http status code</value>
        [DataMember]
        public string StatusDescription { get; set; }

        /// <summary>
        /// Gets or sets HTTP status code (200, 404, 500... ). Equals to "0" for blocking event status.
        /// </summary>
        /// <value>
        /// 200, 404, 500...
        /// </value>
        [DataMember]
        public int StatusCode { get; set; }

        /// <summary>
        /// Gets or sets remote host address. In case of a multi-homed host
        /// this will return the last address tried.
        /// </summary>
        /// <value>
        /// The remote IP address.
        /// </value>
        [DataMember]
        public string RemoteIpAddress { get; set; }

        /// <summary>
        /// The text of the applied rule.
        /// Filled if only one rule was applied to this request.
        /// </summary>
        /// <value>
        /// The rule.
        /// </value>
        [DataMember]
        public string Rule { get; set; }

        /// <summary>
        /// Gets or sets the filtering rule source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the hostname.
        /// </summary>
        /// <value>
        /// The request hostname.
        /// </value>
        [DataMember]
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is third party request.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is third party request; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsThirdParty { get; set; }

        /// <summary>
        /// Gets or sets the log record type.
        /// </summary>
        /// <value>The log record type.</value>
        [DataMember]
        public LogRecordType LogRecordType { get; set; }

        /// <summary>
        /// Gets or sets the log record block type.
        /// </summary>
        /// <value>The log record block type.</value>
        [DataMember]
        public LogRecordBlockType BlockType { get; set; }

        /// <summary>
        /// Gets or sets the fired content rules.
        /// </summary>
        /// <value>The fired content rules.</value>
        [DataMember]
        public List<LogContentRule> FiredContentRules { get; set; }

        /// <summary>
        /// Gets or sets the fired cookie rules.
        /// </summary>
        /// <value>The fired cookie rules.</value>
        [DataMember]
        public List<LogCookieRule> FiredCookieRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired replace rules
        /// </summary>
        /// <value>
        /// The fired replace rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredReplaceRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired CSP rules
        /// </summary>
        /// <value>
        /// The fired CSP rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredCspRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired stealth rules
        /// </summary>
        /// <value>
        /// The fired stealth rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredStealthRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired remove parameters rules
        /// </summary>
        /// <value>
        /// The fired remove parameter rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredRemoveParamRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired remove header rules
        /// </summary>
        /// <value>
        /// The fired remove header rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredRemoveHeaderRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired json pruning rules
        /// </summary>
        /// <value>
        /// The fired json pruning rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredJsonPruneRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired rules for HLS manifests
        /// </summary>
        /// <value>
        /// The fired HLS rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredHlsRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired bad filter rules
        /// </summary>
        /// <value>
        /// The fired bad filter rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredBadFilterRules { get; set; }

        /// <summary>
        /// Gets or sets request headers
        /// </summary>
        [DataMember]
        public Dictionary<string, string> RequestHeaders { get; set; }

        /// <summary>
        /// Gets or sets response headers
        /// </summary>
        [DataMember]
        public Dictionary<string, string> ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the list of fired URL transform rules
        /// </summary>
        [DataMember]
        public List<LogRule> FiredUrlTransformRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired xml pruning rules
        /// </summary>
        /// <value>
        /// The fired xml rules.
        /// </value>
        [DataMember]
        public List<LogRule> FiredXmlPruneRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired basic content rules.
        /// </summary>
        /// <value>The fired basic content rules.</value>
        [DataMember]
        public List<LogRule> FiredBasicContentRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired referrer policy rules.
        /// </summary>
        /// <value>The fired referrer policy rules.</value>
        [DataMember]
        public List<LogRule> FiredReferrerPolicyRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired extension rules.
        /// </summary>
        /// <value>The fired extension rules.</value>
        [DataMember]
        public List<LogRule> FiredExtensionRules { get; set; }

        /// <summary>
        /// Gets or sets the list of fired permissions rules.
        /// </summary>
        /// <value>The fired permissions rules.</value>
        [DataMember]
        public List<LogRule> FiredPermissionsRules { get; set; }

        /// <summary>
        /// Gets or sets the filter id of the filter which blocked the request.
        /// </summary>
        /// <value>The filter id of the filter, which blocked the request.</value>
        [DataMember]
        public int FiredFilterId { get; set; }

        /// <summary>
        /// Gets or sets the filter text language if the rule
        /// </summary>
        /// <value>
        /// The filter text language.
        /// </value>
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the time of the request.
        /// </summary>
        /// <value>The time of saving the log record.</value>
        [DataMember]
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets the response size in bytes.
        /// </summary>
        /// <value>The size of the response.</value>
        [DataMember]
        public int ResponseSizeBytes { get; set; }

        /// <summary>
        /// Gets or sets the request size in bytes.
        /// </summary>
        /// <value>The size of the request.</value>
        [DataMember]
        public int RequestSizeBytes { get; set; }

        /// <summary>
        /// Gets or sets the time of starting process the request by proxy or content filter.
        /// </summary>
        /// <value>The time.</value>
        [DataMember]
        public DateTime StartProcessRequestTime { get; set; }

        /// <summary>
        /// Gets or sets the number of milliseconds proxy (or any other component) spent processing this record
        /// </summary>
        /// <value>The elapsed ms.</value>
        [DataMember]
        public int ProcessRequestElapsedMs { get; set; }

        /// <summary>
        /// Gets or sets the applied stealth mode options (contains all enabled stealth rules).
        /// </summary>
        /// <value>The applied stealth mode options.</value>
        [DataMember]
        public StealthModeOption AppliedStealthModeOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this request was sent from SolleNix internal process (Filtering process).
        /// </summary>
        /// <value>
        /// <c>true</c> if [is proxy client path]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsProxyClientPath { get; set; }

        /// <summary>
        /// Gets or sets DNS answer
        /// </summary>
        [DataMember]
        public string DnsAnswer { get; set; }

        /// <summary>
        /// Gets or sets upstream that was used for resolving this request
        /// </summary>
        [DataMember]
        public string DnsUpstream { get; set; }

        /// <summary>
        /// Gets or sets the type of the DNS request
        /// </summary>
        [DataMember]
        public string DnsType { get; set; }

        /// <summary>
        /// Gets or sets the status of DNS response
        /// </summary>
        [DataMember]
        public string DnsStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a cached record.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is from cache; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFromCache { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether https filtering is enabled.
        /// </summary>
        /// <value><c>true</c> if https filtering is enabled; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsHttpsFilteringEnabled { get; set; }

        /// <summary>
        /// Gets or sets the certificate issuer.
        /// </summary>
        /// <value>The certificate issuer.</value>
        [DataMember]
        public string CertificateIssuer { get; set; }

        /// <summary>
        /// Gets or sets TLS version
        /// </summary>
        [DataMember]
        public string TlsVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the request is protected with ECH (Encrypted Client Hello)
        /// </summary>
        [DataMember]
        public bool EncryptedClientHelloEnabled { get; set; }

        /// <summary>
        /// Gets or sets a Cipher that was used for processing request (for HTTPS requests)
        /// </summary>
        [DataMember]
        public string Cipher { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the request has TLS info available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the request has TLS info; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool HasTlsInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the request was proxied to outbound proxy server
        /// </summary>
        [DataMember]
        public bool IsOutboundProxyUsed { get; set; }
    }
}

using System;
using System.Net;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.AGApi.urlfilter;
using SolleNix.Utils.Interop;
using Newtonsoft.Json;
#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>
    /// Event data structure that carries all known information about a processed request (connection).
    /// </summary>
    public class RequestProcessedEventArgs : RequestUnique
    {
        /// <summary>
        /// Name of the process that started the request
        /// </summary>
        [ManualMarshalStringToPtr]
        public string AppPath { get; set; }

        /// <summary>
        /// ID of the process that started the request
        /// </summary>
        public ulong ProcessId { get; set; }

        /// <summary>
        /// Remote server endpoint
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// Request protocol type
        /// </summary>
        public ag_protocol_t Protocol { get; set; }

        /// <summary>
        /// Status of the request
        /// </summary>
        public AGRequestStatus MainRequestStatus { get; set; }

        /// <summary>
        /// Status of the response
        /// </summary>
        public AGRequestStatus RequestStatus { get; set; }

        /// <summary>
        /// Reason why request status was changed (see ModifiedContentReason enum)
        /// </summary>
        public AGModifiedContentReason ModifiedContentReason { get; set; }

        /// <summary>
        /// Reason why request meta was changed (see AGModifiedMetaReason enum)
        /// </summary>
        public AGModifiedMetaReason ModifiedMetaReason { get; set; }

        /// <summary>
        /// Reason why request was blocked
        /// </summary>
        public AGRequestBlockedReason RequestBlockedReason { get; set; }

        /// <summary>
        /// Reason why request was failed
        /// </summary>
        public AGRequestFailedReason RequestFailedReason { get; set; }

        /// <summary>
        /// Filtering action details used for determining whether the connection should really be intercepted
        /// </summary>
        public AGFilterAction FilterAction { get; set; }

        /// <summary>
        /// List of applied filtering rules
        /// </summary>
        public AppliedRules AppliedRules { get; set; }

        /// <summary>
        /// Indicates whether this is a 3rd party request
        /// </summary>
        public bool ThirdParty { get; set; }

        /// <summary>
        /// Type of the intercepted object (Script, Stylesheet, Image, etc.) - if we have it.
        /// </summary>
        public RequestType ResourceType { get; set; }

        /// <summary>
        /// URL that is being requested
        /// </summary>
        [ManualMarshalStringToPtr]
        public string RequestUrl { get; set; }

        /// <summary>
        /// Host of the <see cref="RequestUrl"/> or "&lt;unknown&gt;" if a scheme of the URL isn't HTTP(s)
        /// </summary>
        [ManualMarshalStringToPtr]
        public string Host { get; set; }

        /// <summary>
        /// Referring URL if we have it
        /// </summary>
        [ManualMarshalStringToPtr]
        public string ReferrerUrl { get; set; }

        /// <summary>
        /// Request was detected by the SafeBrowsing module
        /// </summary>
        public bool SafebrowsingHit { get; set; }

        /// <summary>
        /// Request start time (UTC)
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Elapsed time in milliseconds
        /// </summary>
        public ulong Elapsed { get; set; }

        /// <summary>
        /// Amount of bytes uploaded (for HTTP/HTTPS protocol it's zero)
        /// </summary>
        public ulong BytesSent { get; set; }

        /// <summary>
        /// Amount of bytes downloaded (for HTTP/HTTPS protocol it's zero)
        /// </summary>
        public ulong BytesReceived { get; set; }

        /// <summary>
        /// HTTP request headers
        /// </summary>
        public HttpHeaders RequestHeaders { get; set; }

        /// <summary>
        /// HTTP response headers
        /// </summary>
        public HttpHeaders ResponseHeaders { get; set; }

        /// <summary>
        /// Represents which stealthmode options were applied to a request
        /// </summary>
        public AppliedStealthmodeOption AppliedStealthmodeOptions { get; set; }

        /// <summary>
        /// Represents which Parental Control actions were taken for a request
        /// </summary>
        public AGExecutedParentalControlActions ExecutedParentalControlActions { get; set; }

        /// <summary>
        /// Represents a language of user interface for PC. Used to show correct warning pages
        /// </summary>
        [ManualMarshalStringToPtr]
        public string Language { get; set; }

        /// <summary>
        /// Indicates that current request used outbound proxies for opening connection.
        /// Set to true if at least one xtransport proxy used. 
        /// </summary>
        public bool OutboundProxyUsed { get; set; }
    }
}

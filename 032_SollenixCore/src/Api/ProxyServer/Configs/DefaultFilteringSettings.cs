/*
 * Plain mutable settings object grouping filtering defaults: blocked-response status, cookie
 * lifetimes, safe-browsing and injection hosts, TLS and HTTP splitting options, keep-alive timing
 * and CRLite sources. It has no constructor logic and no validation, so every property starts at
 * its type default (zero, false or null) until a caller assigns it.
 */
using System.Collections.Generic;

namespace Sollenix.Core.Api.ProxyServer.Configs;

public class DefaultFilteringSettings
{
    public int BlockedStatusCode { get; set; }

    public string? BlockedStatusDescription { get; set; }

    public string? DefaultHiddenIp { get; set; }

    /// <summary>
    /// Signed, unlike the uint safe-browsing timeouts below, so a negative value can be stored and
    /// nothing here rejects it.
    /// </summary>
    public int DefaultFirstPartyCookiesTtlMin { get; set; }

    public int DefaultThirdPartyCookiesTtlMin { get; set; }

    public uint DefaultSafebrowsingCacheEntryTimeoutSec { get; set; }

    public uint DefaultSafebrowsingBackOffTimeoutSec { get; set; }

    public string? DefaultSafebrowsingDnsApiHost { get; set; }

    public string? DefaultSafebrowsingV2ApiHost { get; set; }

    public string? DefaultInjectionsHost { get; set; }

    public string? DefaultAltInjectionsHost { get; set; }

    public string? FeedbackUrl { get; set; }

    public string? ManualProxyAppName { get; set; }

    public string? CertificatesCacheSubdir { get; set; }

    /// <summary>
    /// Null and an empty list are distinct states, and the nullable annotation means callers must
    /// check for null before iterating.
    /// </summary>
    public List<System.Net.IPAddress>? HardcodedLocalApiIps { get; set; }

    public bool CompressHttpBody { get; set; }

    public uint ClientHelloSplitFragmentSize { get; set; }

    /// <summary>
    /// Enum from the interop layer, left at its zero-valued member when never assigned.
    /// </summary>
    public AGApi.AGCApi.AGSplitPosition ClientHelloSplitStrategy { get; set; }

    public uint HttpSplitFragmentSize { get; set; }

    public uint SplitDelayMs { get; set; }

    public bool EnableTls13 { get; set; }

    public bool HttpSpaceJugglingEnabled { get; set; }

    public bool IncreaseFirstPacketSizeEnabled { get; set; }

    public bool OcspCheckEnabled { get; set; }

    public bool FilterSecureDns { get; set; }

    public bool FilterSecureDnsTransparently { get; set; }

    public bool EnforceCertificateTransparency { get; set; }

    public bool EnableEch { get; set; }

    public bool KeepAliveEnabled { get; set; }

    public int KeepAliveIntervalSecs { get; set; }

    public int KeepAliveTimeoutSecs { get; set; }

    public List<string>? FilterPreprocessingDefines { get; set; }

    public bool Http3FilteringEnabled { get; set; }
    public bool FilterDnsTransparently { get; set; }

    public string? CrliteRecordsUrl { get; set; }

    public string? CrliteAttachmentsUrl { get; set; }

    public string? CrliteChannel { get; set; }

    public bool EnableCrlite { get; set; }

    public bool EnableSafeBrowsingV2 { get; set; }
}

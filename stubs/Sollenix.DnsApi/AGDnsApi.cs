// Plain stand-in for the DNS filtering library: the native API's enums as the service uses them.
using System;

namespace Sollenix.Dns.AGDnsApi
{
    public enum ag_dnsproxy_blocking_mode
    {
        AGBM_REFUSED,
        AGBM_NXDOMAIN,
        AGBM_UNSPECIFIED_ADDRESS,
        AGBM_CUSTOM_ADDRESS
    }

    /// <summary>Both spellings are used by the service's files.</summary>
    public enum ag_listener_protocol
    {
        AGLP_UDP,
        AGLP_TCP,
        AG_LP_UDP = AGLP_UDP,
        AG_LP_TCP = AGLP_TCP
    }

    public enum ag_log_level
    {
        AG_LOG_ERR,
        AG_LOG_WARN,
        AG_LOG_INFO,
        AG_LOG_DEBUG,
        AG_LOG_TRACE
    }

    [Flags]
    public enum ag_rule_generation_options
    {
        AG_RGO_SOURCE_IP = 1,
        AG_RGO_SIMILAR_OPTIONS = 2
    }
}

namespace SolleNix.Utils.Network
{
    using System;

    /// <summary>
    /// DNS record types DnsQuery asks for (windns.h DNS_TYPE_*).
    /// </summary>
    public enum DnsRecordType : short
    {
        A = 0x0001,
        Txt = 0x0010,
        AAAA = 0x001c
    }

    /// <summary>
    /// DnsQuery options (windns.h DNS_QUERY_*).
    /// </summary>
    [Flags]
    public enum QueryOptions
    {
        Standard = 0x00000000,
        AcceptTruncatedResponse = 0x00000001,
        UseTcpOnly = 0x00000002,
        NoRecursion = 0x00000004,
        BypassCache = 0x00000008,
        NoWireQuery = 0x00000010,
        NoLocalName = 0x00000020,
        NoHostsFile = 0x00000040,
        NoNetbt = 0x00000080,
        WireOnly = 0x00000100,
        ReturnMessage = 0x00000200,
        DontResetTtlValues = 0x00100000
    }
}

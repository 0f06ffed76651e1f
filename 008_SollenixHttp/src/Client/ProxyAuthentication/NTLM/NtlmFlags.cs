using System;

namespace Sollenix.Http.Client.ProxyAuthentication.NTLM
{
    /// <summary>
    /// NTLM negotiate flags. OR the offered enums and send in the NTLM authentication header.
    /// </summary>
    [Flags]
    public enum NtlmFlags
    {
        NegotiateUnicode = 0x1,
        NegotiateOem = 0x2,
        RequestTarget = 0x4,
        NegotiateNtlm = 0x200,
        NegotiateDomainSupplied = 0x1000,
        NegotiateWorkstationSupplied = 0x2000,
        NegotiateAlwaysSign = 0x8000,
        NegotiateNtlm2Key = 0x00080000,
        Negotiate128 = 0x20000000,
        /// <summary>
        /// This is bit 31, 0x80000000, written as a negative number because the enum's underlying
        /// type is int.
        /// </summary>
        Negotiate56 = -2147483648,
    }
}

/*
 * Ways to answer a blocked DNS query; Refused is the zero default.
 */
namespace Sollenix.Global.Model.Enums
{
    public enum DnsBlockingMode
    {
        Refused,
        NxDomain,
        Address
    }
}

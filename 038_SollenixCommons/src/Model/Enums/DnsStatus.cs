/*
 * DNS filtering states, numbered by position from Starting 0 to Error 4.
 */
namespace Sollenix.Commons.Model.Enums
{
    public enum DnsStatus
    {
        Starting,
        Filter,
        Stopping,
        Stopped,
        Error
    }
}

/*
 * DNS filtering lifecycle states; Starting is the zero default value.
 */
using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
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

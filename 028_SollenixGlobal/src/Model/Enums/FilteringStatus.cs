/*
 * Filtering lifecycle states, numbered from Starting 0 to Error 4.
 */
namespace Sollenix.Global.Model.Enums
{
    public enum FilteringStatus
    {
        Starting = 0,
        Filter,
        Stopping,
        Stopped,
        Error
    }
}

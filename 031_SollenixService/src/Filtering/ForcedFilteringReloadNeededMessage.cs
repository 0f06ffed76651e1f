/*
 * Marker message with no data, carrying only its type and the null Sender inherited from
 * FilteringMessage.
 */
namespace Sollenix.Service.Filtering
{
    public class ForcedFilteringReloadNeededMessage : FilteringMessage
    {
    }
}

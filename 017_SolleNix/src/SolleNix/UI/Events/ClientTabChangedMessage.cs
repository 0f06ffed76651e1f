/*
 * A ClientMessage whose constructor wraps the given RouteName in a new RouteItem, setting only
 * Tab; that RouteItem is then exposed read-only.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Events
{
    public class ClientTabChangedMessage : ClientMessage
    {
        public ClientTabChangedMessage(RouteName tabName)
        {
            var routeItem = new RouteItem
            {
                Tab = tabName
            };

            RouteItem = routeItem;
        }

        public RouteItem RouteItem { get; }
    }
}

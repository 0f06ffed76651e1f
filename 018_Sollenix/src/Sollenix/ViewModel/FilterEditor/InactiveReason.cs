/*
 * Immutable pair of a link's text and the route it points to, both fixed at construction.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.ViewModel.FilterEditor
{
    public sealed class InactiveReason
    {
        public string LinkText { get; }

        public RouteName Route { get; }

        public InactiveReason(string linkText, RouteName route)
        {
            LinkText = linkText;
            Route = route;
        }
    }
}

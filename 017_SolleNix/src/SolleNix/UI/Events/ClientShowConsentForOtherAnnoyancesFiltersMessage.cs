/*
 * A ClientMessage that carries the AnnoyancesFiltersConsentSettings passed to its constructor,
 * held in a getter-only property that stays fixed for the message's lifetime.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Events
{
    public class ClientShowConsentForOtherAnnoyancesFiltersMessage: ClientMessage
    {
        public ClientShowConsentForOtherAnnoyancesFiltersMessage(AnnoyancesFiltersConsentSettings filtersToConsent)
        {
            FiltersToConsent = filtersToConsent;
        }

        public AnnoyancesFiltersConsentSettings FiltersToConsent { get; }
    }
}

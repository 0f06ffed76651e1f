using System.Collections.Generic;
using SolleNix.Sciter.Types;
using Sollenix.UI.Model;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Shows consent dialogs for annoyance filters, which are enabled only after the user agrees.
    /// </summary>
    public interface IClientAnnoyancesConsentDialogService
    {
        /// <summary>
        /// Shows the user annoyances consents
        /// </summary>
        /// <param name="filtersToConsent">Filters to start filtering them if user consents</param>
        void ShowFiltersConsentDialog(List<FilterInstallationInfoUI> filtersToConsent);

        /// <summary>
        /// Shows the user certain annoyance consent
        /// </summary>
        /// <param name="filterToConsent">Filter to start filtering after user granted consent</param>
        void ShowFiltersConsentDialog(FilterSubscriptionUI filterToConsent);
    }
}

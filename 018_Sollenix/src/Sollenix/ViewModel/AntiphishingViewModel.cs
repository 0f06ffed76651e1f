/*
 * Exposes the protection controller's antiphishing filters to a view: one property hands over the
 * whole filter sequence, and two others look up single filters by resource-defined names. Nothing
 * is cached, so each read queries the controller again.
 */
namespace Sollenix.ViewModel
{
    using System.Collections.Generic;
    using Sollenix.UI.Controllers;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;

    /// <summary>
    /// Antiphishing view model
    /// </summary>
    public class AntiphishingViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets SolleNix antiphishing display name
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.SafeBrowsingDisplayName; }
        }

        /// <summary>
        /// Gets antiphishing filters
        /// </summary>
        public IEnumerable<AntiphishingFilterUI> AntiphishingFilters
        {
            get
            {
                // The controller's sequence is returned as is, with no sorting, grouping or copy.
                return ServiceController.Instance.ProtectionController.AntiphishingFilters;
            }
        }

        /// <summary>
        /// Gets SolleNix malware filter
        /// </summary>
        public AntiphishingFilterUI SollenixMalwareFilter
        {
            get
            {
                // The name comes from localized resources; a null result passes through the cast,
                // while a non-AntiphishingFilterUI result throws.
                return (AntiphishingFilterUI)ServiceController.Instance.ProtectionController
                    .GetAntiphishingFilterByName(Resources.SafeBrowsingSollenixMalwareFilterName);
            }
        }

        /// <summary>
        /// Gets SolleNix phishing filter
        /// </summary>
        public AntiphishingFilterUI SollenixPhishingFilter
        {
            get
            {
                // Same lookup and cast as the malware filter, keyed by the phishing filter's
                // resource name.
                return (AntiphishingFilterUI)ServiceController.Instance.ProtectionController
                    .GetAntiphishingFilterByName(Resources.SafeBrowsingSollenixPhishingFilterName);
            }
        }
    }
}

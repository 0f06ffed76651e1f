/*
 * Builds consent requests for annoyance filters and publishes them on the hub as a message. The
 * dialog itself is shown elsewhere. The single-filter overload converts its input and goes through
 * the list overload.
 */
namespace Sollenix.UI.Service.Impl
{
    using System.Collections.Generic;
    using System.Linq;
    using SolleNix.Sciter.Types;
    using Events;
    using TinyMessenger;

    public class ClientAnnoyancesConsentDialogService : IClientAnnoyancesConsentDialogService
    {
        #region Fields

        private readonly ITinyMessengerHub m_Hub;

        #endregion

        #region Constructors

        public ClientAnnoyancesConsentDialogService(ITinyMessengerHub hub)
        {
            m_Hub = hub;
        }

        #endregion

        #region Public methods

        #region IClientAnnoyancesConsentDialogService

        public void ShowFiltersConsentDialog(List<Model.FilterInstallationInfoUI> filtersToConsent)
        {
            // Only id, description, homepage and name are carried over. The other
            // installation-info fields do not reach the message.
            var filters = filtersToConsent
                .Select(x => new AnnoyancesFilter
                {
                    FilterId = x.FilterId,
                    Description = x.Description,
                    Homepage = x.Homepage,
                    Name = x.Name,
                });
            // The collection initializer calls Add on the existing Filters collection with the
            // whole sequence. The deferred Select runs at that point.
            var filterList = new AnnoyancesFilters
            {
                Filters = { filters }
            };
            // Each request starts unconsented and disabled, so the user's answer has to set both.
            var consent = new AnnoyancesFiltersConsentSettings
            {
                Consented = false,
                Enabled = false,
                Filters = filterList
            };
            var message = new ClientShowConsentForOtherAnnoyancesFiltersMessage(consent);
            // Publishing is asynchronous, so this returns before any subscriber has handled the
            // message.
            m_Hub.PublishAsync(message);
        }

        /// <summary>
        /// Copies the subscription into a one-item installation-info list. The list overload then
        /// keeps only four of the copied fields.
        /// </summary>
        public void ShowFiltersConsentDialog(Model.FilterSubscriptionUI filterToConsent)
        {
            var filterToConsentInfo = new Model.FilterInstallationInfoUI
            {
                Description = filterToConsent.Description,
                DisplayNumber = filterToConsent.DisplayNumber,
                FilterId = filterToConsent.FilterId,
                FilterSubscriptionGroup = filterToConsent.FilterSubscriptionGroup,
                Homepage = filterToConsent.Homepage,
                IsEnabled = filterToConsent.IsEnabled,
                IsRecommended = filterToConsent.IsRecommended,
                Name = filterToConsent.Name,
                Type = filterToConsent.Type,
            };

            var list = new List<Model.FilterInstallationInfoUI> { filterToConsentInfo };
            this.ShowFiltersConsentDialog(list);
        }

        #endregion

        #endregion
    }
}

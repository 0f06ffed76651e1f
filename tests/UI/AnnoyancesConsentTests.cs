/*
 * Requests consent for one annoyances filter through ClientAnnoyancesConsentDialogService and
 * catches the resulting message with a TinyMessengerHub subscription. The reset event lets the
 * test wait up to five seconds for the publication. The test then checks that the single filter
 * arrives unconsented and disabled, with its id and name intact.
 */
using System.Threading;
using NUnit.Framework;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Service.Impl;
using TinyMessenger;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// Asking consent for an annoyances filter: the dialog is requested through the hub with the
    /// filter offered not consented and disabled, so the user decides.
    /// </summary>
    [TestFixture]
    public class AnnoyancesConsentTests
    {
        [Test]
        public void ShowFiltersConsentDialog_PublishesTheFilterUnconsented()
        {
            var hub = new TinyMessengerHub();
            ClientShowConsentForOtherAnnoyancesFiltersMessage shown = null;
            var published = new ManualResetEventSlim();
            // The handler stores the message before it sets the event, so once Wait returns true,
            // shown is not null.
            hub.Subscribe<ClientShowConsentForOtherAnnoyancesFiltersMessage>(m => { shown = m; published.Set(); });

            new ClientAnnoyancesConsentDialogService(hub).ShowFiltersConsentDialog(
                new FilterSubscriptionUI { FilterId = 18, Name = "Cookie notices", Description = "Hides cookie notices", Homepage = "https://filters.example/18" });

            Assert.That(published.Wait(5000), Is.True);
            Assert.That(shown.FiltersToConsent.Consented, Is.False);
            Assert.That(shown.FiltersToConsent.Enabled, Is.False);
            Assert.That(shown.FiltersToConsent.Filters.Filters, Has.Count.EqualTo(1));
            Assert.That(shown.FiltersToConsent.Filters.Filters[0].FilterId, Is.EqualTo(18));
            Assert.That(shown.FiltersToConsent.Filters.Filters[0].Name, Is.EqualTo("Cookie notices"));
        }
    }
}

using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix.Tests.UiViewModels
{
    /// <summary>
    /// The dialog a detected filter-list link opens: the user's trust goes with the list and the list
    /// it requires, which the install then hands to the filter-subscription service.
    /// </summary>
    [TestFixture]
    public class FilterSubscriptionDetectedDialogTests
    {
        [Test]
        public void TrustGoesToTheDetectedListAndTheListItRequires()
        {
            var detected = new FilterSubscriptionMetaSet { Main = new FilterSubscriptionMeta(), Required = new FilterSubscriptionMeta() };
            var dialog = new FilterSubscriptionDetectedDialogViewModel(null, detected, null, null, FilterSubscriptionType.Dns);

            dialog.IsTrusted = true;

            Assert.That(detected.Main.IsTrusted, Is.True);
            Assert.That(detected.Required.IsTrusted, Is.True);
            Assert.That(dialog.IsDns, Is.True);

            var alone = new FilterSubscriptionMetaSet { Main = new FilterSubscriptionMeta() };
            new FilterSubscriptionDetectedDialogViewModel(null, alone, null, null, FilterSubscriptionType.Dns) { IsTrusted = true };
            Assert.That(alone.Main.IsTrusted, Is.True);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Database;
using Sollenix.Service.Dns;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Filtering;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// The user filter's export and import (IApplicationApi Export/ImportUserFilter) through the subscription
    /// router and the ad-blocking subscription service: disabled rules travel with the disabled-rule prefix.
    /// </summary>
    [TestFixture]
    public class UserFilterTransferTests
    {
        [Test]
        public void ExportedUserFilterImportsWithItsDisabledRules()
        {
            var states = new Fake<IFilterSubscriptionStateService>();
            var service = new StandardFilterSubscriptionService(new TinyMessengerHub(), new Fake<IPreferencesService>().Object,
                new Fake<IFilterManagerStateService>().Object, new Fake<IFilterManagerService>().Object,
                new Fake<ILocalFilterTrackingHelper>().Object, new Fake<ICommunicationService>().Object,
                new Fake<IFilterSubscriptionParser>().Object, new Fake<ILicenseService>().Object, states.Object,
                new Fake<IGeneralSettingsService>().Object);
            var router = new FilterSubscriptionServiceRouter(service, new Fake<IDnsFilterSubscriptionService>().Object);
            var path = Path.GetTempFileName();
            try
            {
                states.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules
                {
                    Rules = new List<string> { "||ads.example^", "||track.example^" }, DisabledRules = new List<string> { "||track.example^" }
                };
                router.ExportUserFilter(path, 0, FilterSubscriptionType.Standard);
                Assert.That(File.ReadAllLines(path), Is.EqualTo(new[] { "||ads.example^", "!#disable ||track.example^" }));

                states.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules { Rules = new List<string>(), DisabledRules = new List<string>() };
                router.ImportUserFilter(path, 0, FilterSubscriptionType.Standard);

                var saved = (FilterSubscriptionRules)states.WaitFor("SaveFilterSubscriptionRules", 1)[0].Args[0];
                Assert.That(saved.Rules, Is.EqualTo(new[] { "||ads.example^", "||track.example^" }));
                Assert.That(saved.DisabledRules, Is.EqualTo(new[] { "||track.example^" }));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

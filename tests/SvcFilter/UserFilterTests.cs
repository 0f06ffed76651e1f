/*
 * Tests user filter rule editing and the export/import round trip on a real
 * StandardFilterSubscriptionService behind a FilterSubscriptionServiceRouter, with every other
 * dependency faked. Each test sets a FilterSubscriptionRules object as the state fake's answer to
 * GetFilterSubscriptionRules. The router's edits then land on that same object and can be read
 * back. SaveFilterSubscriptionRules calls are counted or captured from the fake's call log.
 */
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
    /// The user filter's rules through the subscription router and the ad-blocking subscription service (IApplicationApi
    /// Add/RemoveUserFilterRules, Export/ImportUserFilter): disabled rules travel with the disabled-rule prefix.
    /// </summary>
    [TestFixture]
    public class UserFilterTests
    {
        /// <summary>
        /// Only the subscription state service is under the test's control. The DNS subscription
        /// service is a bare fake, so when the rules change after a Standard-typed call, the call
        /// reached the standard service.
        /// </summary>
        private static FilterSubscriptionServiceRouter Router(Fake<IFilterSubscriptionStateService> states)
        {
            var service = new StandardFilterSubscriptionService(new TinyMessengerHub(), new Fake<IPreferencesService>().Object,
                new Fake<IFilterManagerStateService>().Object, new Fake<IFilterManagerService>().Object,
                new Fake<ILocalFilterTrackingHelper>().Object, new Fake<ICommunicationService>().Object,
                new Fake<IFilterSubscriptionParser>().Object, new Fake<ILicenseService>().Object, states.Object,
                new Fake<IGeneralSettingsService>().Object);
            return new FilterSubscriptionServiceRouter(service, new Fake<IDnsFilterSubscriptionService>().Object);
        }

        [Test]
        public void UserRulesAreAddedOnTopAndRemovedByIndexWithTheirDisabledState()
        {
            var states = new Fake<IFilterSubscriptionStateService>();
            // The lists are answered by reference, so the assertions below read the changes the
            // service makes to them in place.
            var rules = new FilterSubscriptionRules { Rules = new List<string> { "||old.example^" }, DisabledRules = new List<string>() };
            states.Answers["GetFilterSubscriptionRules"] = rules;
            var router = Router(states);

            // The blank entry is dropped and the new rule goes ahead of the existing one. The
            // result is therefore [new, old], not three entries.
            router.AddUserFilterRules(new List<string> { "||new.example^", " " }, 0, FilterSubscriptionType.Standard);
            Assert.That(rules.Rules, Is.EqualTo(new[] { "||new.example^", "||old.example^" }));

            // Marking the old rule as disabled first shows that removing it also clears its
            // disabled entry.
            rules.DisabledRules.Add("||old.example^");
            // After the insert, index 1 is ||old.example^. Index 7 is past the end of the two-rule
            // list and is ignored rather than raising an error.
            router.RemoveUserFilterRules(new List<long> { 1, 7 }, 0, FilterSubscriptionType.Standard);

            Assert.That(rules.Rules, Is.EqualTo(new[] { "||new.example^" }));
            Assert.That(rules.DisabledRules, Is.Empty);
            // There is one save for the add and one for the remove.
            Assert.That(states.Calls.FindAll(c => c.MethodName == "SaveFilterSubscriptionRules").Count, Is.EqualTo(2));
        }

        [Test]
        public void ExportedUserFilterImportsWithItsDisabledRules()
        {
            var states = new Fake<IFilterSubscriptionStateService>();
            var router = Router(states);
            // GetTempFileName creates the file, so the finally block always has a file to delete.
            var path = Path.GetTempFileName();
            try
            {
                states.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules
                {
                    Rules = new List<string> { "||ads.example^", "||track.example^" }, DisabledRules = new List<string> { "||track.example^" }
                };
                router.ExportUserFilter(path, 0, FilterSubscriptionType.Standard);
                // The disabled rule is written once, in its list position, carrying the prefix
                // instead of appearing as a plain rule.
                Assert.That(File.ReadAllLines(path), Is.EqualTo(new[] { "||ads.example^", "!#disable ||track.example^" }));

                // The rule set is empty before the import, so the saved rules can come only from
                // the file.
                states.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules { Rules = new List<string>(), DisabledRules = new List<string>() };
                router.ImportUserFilter(path, 0, FilterSubscriptionType.Standard);

                // Waits for the first SaveFilterSubscriptionRules call and reads the rules object
                // that was passed to it.
                var saved = (FilterSubscriptionRules)states.WaitFor("SaveFilterSubscriptionRules", 1)[0].Args[0];
                Assert.That(saved.Rules, Is.EqualTo(new[] { "||ads.example^", "||track.example^" }));
                // The prefix is stripped on import: the rule sits in Rules and is also listed in
                // DisabledRules.
                Assert.That(saved.DisabledRules, Is.EqualTo(new[] { "||track.example^" }));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

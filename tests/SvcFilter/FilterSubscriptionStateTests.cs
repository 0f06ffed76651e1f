/*
 * The test builds FilterManagerStateService over a Fake storage and four empty caches, routes
 * standard and DNS states through the router, and queries it three times with different installed
 * and type filters. The storage call count then shows whether the subscription list was cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Dns;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.FilterListManager.Cache;
using Sollenix.Service.Filtering;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListType = global::FilterListManager.FilterListType;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// Reading filter subscription states back (IApplicationApi's installed-filters calls): the state router over the
    /// ad-blocking and DNS state services and the caching filter-manager state, as ServerServiceLocator wires them.
    /// </summary>
    [TestFixture]
    public class FilterSubscriptionStateTests
    {
        [Test]
        public void InstalledSubscriptionsAreListedByTypeAndStateFromTheCachedManagerState()
        {
            var storage = new Fake<IFilterManagerStateNotCachedService>();
            // Filter 2 is installed standard, filter 3 is not installed, and filter 15 is
            // installed DNS.
            storage.Answers["GetFilterSubscriptions"] = new List<FilterSubscription>
            {
                new FilterSubscription { FilterId = 2, IsInstalled = true, IsEnabled = true, FilterType = FilterSubscriptionType.Standard },
                new FilterSubscription { FilterId = 3, IsInstalled = false, IsEnabled = false, FilterType = FilterSubscriptionType.Standard },
                new FilterSubscription { FilterId = 15, IsInstalled = true, IsEnabled = true, FilterType = FilterSubscriptionType.Dns }
            };
            // Every cache starts empty, so the first query must reach storage.
            var state = new FilterManagerStateService(storage.Object,
                new FilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules>(),
                new FilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>>(),
                new FilterManagerCache<string, List<FilterSubscription>>(),
                new FilterManagerCache<FilterListType, List<FilterSubscription>>());
            var router = new FilterSubscriptionStateServiceRouter(new StandardFilterSubscriptionStateService(state), new DnsFilterSubscriptionStateService(state));

            // With null and the standard type, only the installed standard filter 2 is returned;
            // filter 3 is not.
            Assert.That(router.GetInstalledFilterSubscriptions(null, FilterSubscriptionType.Standard).Select(s => s.FilterId), Is.EqualTo(new[] { 2 }));
            // With no type given, both routes answer, standard first: 2, then 15.
            Assert.That(router.GetInstalledFilterSubscriptions(null).Select(s => s.FilterId), Is.EqualTo(new[] { 2, 15 }));
            // With false, the standard filter that is not installed, 3, is returned.
            Assert.That(router.GetInstalledFilterSubscriptions(false, FilterSubscriptionType.Standard).Select(s => s.FilterId), Is.EqualTo(new[] { 3 }));
            // The list is read from storage once and then served from the cache.
            Assert.That(storage.Calls.Count(c => c.MethodName == "GetFilterSubscriptions"), Is.EqualTo(1));
        }
    }
}

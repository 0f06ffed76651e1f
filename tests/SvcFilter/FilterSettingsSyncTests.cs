using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.FilterSettingsSync;
using TinyMessenger;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// The filter-settings sync services ServerServiceLocator registers and resolves at start: a protection
    /// switch changes the state of the filter behind it, and a filter change is written back into the switch.
    /// </summary>
    [TestFixture]
    public class FilterSettingsSyncTests
    {
        /// <summary>Answers an interface by method name and records the calls.</summary>
        private sealed class Fake<T> : RealProxy
        {
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            public Fake() : base(typeof(T))
            {
            }

            public T Object => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                lock (Calls)
                {
                    Calls.Add(call);
                }
                Answers.TryGetValue(call.MethodName, out var result);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            public List<IMethodCallMessage> WaitFor(string method, int count)
            {
                for (var i = 0; i < 100; i++)
                {
                    lock (Calls)
                    {
                        var found = Calls.Where(c => c.MethodName == method).ToList();
                        if (found.Count >= count)
                        {
                            return found;
                        }
                    }
                    Thread.Sleep(50);
                }
                Assert.Fail(method + " was not called " + count + " times");
                return null;
            }
        }

        private static FilterSubscription Installed(int id, bool enabled)
        {
            return new FilterSubscription { FilterId = id, IsInstalled = true, IsEnabled = enabled, FilterType = FilterSubscriptionType.Standard };
        }

        [Test]
        public void AdblockingSwitchesEnableAndDisableTheirFilters()
        {
            var hub = new TinyMessengerHub();
            var states = new Fake<IFilterSubscriptionStateService>();
            // Filter 2 (basic protection) is not installed; filter 10 (search ads allowed) is on.
            states.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription> { Installed(10, true) };
            var filters = new Fake<IFilterSubscriptionService>();
            var settings = new Fake<IProtectionSettingsService>();
            settings.Answers["get_ProtectionSettings"] = new ProtectionSettings
            {
                BasicProtectionEnabled = true, BlockSearchAdsAndSelfPromotion = true, UserRulesEnabled = false
            };

            using (new AdblockingSyncService(hub, states.Object, filters.Object, settings.Object))
            {
                hub.Publish(new ServiceProtectionSettingsChangedMessage());
                var calls = filters.WaitFor("UpdateFilterSubscriptionState", 2);

                Assert.That(calls[0].Args, Is.EqualTo(new object[] { new List<int> { 2 }, true, null, true, FilterSubscriptionType.Standard, false }));
                Assert.That(calls[1].Args, Is.EqualTo(new object[] { new List<int> { 10 }, false, null, false, FilterSubscriptionType.Standard, false }));
            }
        }

        [Test]
        public void TurningAFilterOffTurnsItsSwitchOff()
        {
            var hub = new TinyMessengerHub();
            var states = new Fake<IFilterSubscriptionStateService>();
            states.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription> { Installed(2, false), Installed(10, false) };
            var settings = new Fake<IProtectionSettingsService>();
            settings.Answers["get_ProtectionSettings"] = new ProtectionSettings { BasicProtectionEnabled = true };

            using (new AdblockingSyncService(hub, states.Object, new Fake<IFilterSubscriptionService>().Object, settings.Object))
            {
                hub.Publish(new ServiceFiltersChangedMessage());
                var saved = (ProtectionSettings)settings.WaitFor("set_ProtectionSettings", 1)[0].Args[0];

                Assert.That(saved.BasicProtectionEnabled, Is.False);
                // Filter 10 off means search ads are blocked.
                Assert.That(saved.BlockSearchAdsAndSelfPromotion, Is.True);
            }
        }
    }
}

/*
 * Tests four Sciter-side services against recorded client services. Each Recorder registers its
 * proxy in TinyIoCContainer.Current as soon as it is built. Every service under test is therefore
 * created only after all of its recorders exist. A recorder answers a call with its function for
 * that method name if one is set. Otherwise it returns the return type's default value, so
 * unprepared calls yield zero, false or null. Settings serves a settings message the same way, and
 * the tests then check what each service passed to its clients and what it reported back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using TinyIoC;
using ServiceStatus = Sollenix.Service.Models.EntityUpdateStatus;

namespace Sollenix.Tests.UiSciter
{
    // 018's Sollenix.Extensions namespace would hide the Sciter type from here.
    using Extensions = SolleNix.Sciter.Types.Extensions;

    /// <summary>
    /// The Sciter services for annoyance-filter consent, extension updates and entity updates, with
    /// their client services recorded through the program's container.
    /// </summary>
    [TestFixture]
    public class SciterUpdateServicesTests
    {
        /// <summary>Records the calls made on T and answers them by method name.</summary>
        private sealed class Recorder<T> : RealProxy where T : class
        {
            /// <summary>
            /// Every intercepted call, in the order it arrived, including its arguments.
            /// </summary>
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            /// <summary>
            /// Keyed by method name alone, so overloads share one answer. Each function receives
            /// the call's argument array.
            /// </summary>
            public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

            /// <summary>
            /// Registering the proxy as T here means creating a Recorder is all a test does to make
            /// T resolvable.
            /// </summary>
            public Recorder() : base(typeof(T)) { TinyIoCContainer.Current.Register<T>((T)GetTransparentProxy()); }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                // The return type decides the default result when no answer is set.
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                // An answer by name wins. Otherwise value types get their zero value, for example
                // 0 for an int or the zero member of an enum. Reflection treats void as a value
                // type too, so void is excluded and gets null, as do reference types.
                var result = Answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                // No out arguments are returned, only the result.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            /// <summary>
            /// Single throws unless the method was called exactly once, so every use of Args also
            /// checks the call count.
            /// </summary>
            public object[] Args(string method) => Calls.Single(c => c.MethodName == method).Args;
        }

        /// <summary>
        /// Serves value from a mapping-service recorder whose GetValue answer ignores its
        /// arguments. Each TValue gets its own recorder.
        /// </summary>
        private static void Settings<TValue>(TValue value) where TValue : class, Google.Protobuf.IMessage<TValue>
        {
            new Recorder<IMappingService<TValue>>().Answers["GetValue"] = _ => value;
        }

        [SetUp]
        public void SetUp()
        {
            // Disposes the shared container before each test.
            TinyIoCContainer.Current.Dispose();
        }

        [Test]
        public void AnnoyancesConsent_EnablesAndInstallsTheNewStandardFilters_AndOpensTheEditor()
        {
            Settings(new AnnoyancesBlockingSettings());
            var filters = new Recorder<IClientFilterSubscriptionService>();
            // Filter 18 already has the user's agreement, so only 19 is new.
            filters.Answers["GetFilterUserConsents"] = _ => new List<FilterUserConsent> { new FilterUserConsent { FilterId = 18, IsUserAgreed = true } };
            var windows = new Recorder<IClientUiWindowsService>();
            var request = new AnnoyancesFiltersConsentSettings { Filters = new AnnoyancesFilters { Filters = { new AnnoyancesFilter { FilterId = 18 }, new AnnoyancesFilter { FilterId = 19 } } } };

            Assert.That(new AnnoyancesBlockingSettingsService().SetForcedFiltersConsent(request).ErrorCode, Is.EqualTo(ErrorCode.Ok));

            var consents = (List<FilterUserConsent>)filters.Args("SetFilterUserConsents")[0];
            // Only the new filter, 19, gets a consent record.
            Assert.That(consents.Select(c => c.FilterId), Is.EqualTo(new[] { 19 }));
            Assert.That(consents[0].FilterSubscriptionType, Is.EqualTo(FilterSubscriptionType.Standard));
            // filter ids, enabled, trusted (unchanged), installIfMissing, type, reload
            Assert.That(filters.Args("UpdateFilterSubscriptionState"), Is.EqualTo(new object[] { new List<int> { 18, 19 }, true, null, true, FilterSubscriptionType.Standard, true }));
            Assert.That(windows.Args("ShowFilterEditor"), Is.EqualTo(new object[] { FilterSubscriptionType.Standard }));

            // Filters consented to already change nothing.
            filters.Calls.Clear();
            // A request holding only the already-agreed filter 18.
            new AnnoyancesBlockingSettingsService().SetForcedFiltersConsent(new AnnoyancesFiltersConsentSettings { Filters = new AnnoyancesFilters { Filters = { new AnnoyancesFilter { FilterId = 18 } } } });
            // Only the consent read is expected; no consent write, state update or other call
            // follows.
            Assert.That(filters.Calls.Select(c => c.MethodName), Is.EqualTo(new[] { "GetFilterUserConsents" }));
        }

        [Test]
        public void ExtensionsUpdate_ReportsUpdatedAndFailedExtensions_AndEveryStoredOneWhenTheServiceFails()
        {
            var stored = new ExtensionMeta { Uid = "stored", Name = "stored" };
            // The stored extension is what the service falls back on when the client returns
            // nothing.
            Settings(new ExtensionsSettings { Extensions = new Extensions { Extensions_ = { stored } } });
            // The mapper copies only Name, which is all the assertions compare.
            new Recorder<IMapper<UserscriptMeta, ExtensionMeta>>().Answers["Map"] = args => new ExtensionMeta { Name = ((UserscriptMeta)args[0]).Name };
            var client = new Recorder<IClientExtensionService>();
            new Recorder<IClientUiWindowsService>();
            Func<string, ServiceStatus, UpdateResult<UserscriptInfo>> result = (name, status) =>
                new UpdateResult<UserscriptInfo>(new UserscriptInfo { Meta = new UserscriptMeta { Name = name } }, status);
            // One result each for updated, up to date and failed.
            client.Answers["UpdateExtensions"] = _ => new List<UpdateResult<UserscriptInfo>>
            {
                result("updated", ServiceStatus.SuccessfullyUpdated), result("current", ServiceStatus.UpToDate), result("broken", ServiceStatus.Failed)
            };
            var service = new ExtensionsSettingsService();

            var results = service.UpdateExtensions(EmptyValue.Instance).UpdateResults;
            // The up-to-date entry is dropped: "updated" and "broken" remain, in the client's
            // order.
            Assert.That(results.Select(r => r.Extension.Name), Is.EqualTo(new[] { "updated", "broken" }));
            Assert.That(results.Select(r => r.OperationResult.ErrorCode), Is.EqualTo(new[] { ErrorCode.Ok, ErrorCode.ExtensionUpdateErrorNotify }));

            // A null answer stands for the client service failing.
            client.Answers["UpdateExtensions"] = _ => null;
            results = service.UpdateExtensions(EmptyValue.Instance).UpdateResults;
            // With no results, every stored extension is reported, each with the update error
            // code.
            Assert.That(results.Select(r => r.Extension), Is.EqualTo(new[] { stored }));
            Assert.That(results[0].OperationResult.ErrorCode, Is.EqualTo(ErrorCode.ExtensionUpdateErrorNotify));
        }

        [Test]
        public void EntityUpdate_OfAnUnknownTypeIsNotSupported_AndDisabledExtensionsAreNotUpdated()
        {
            // Extensions are switched off in the settings the service reads.
            Settings(new ExtensionsSettings { Enabled = false });
            new Recorder<IClientUpdateServiceLocal>();
            new Recorder<IClientFilterSubscriptionService>();
            var extensions = new Recorder<IClientExtensionService>();
            new Recorder<IClientSettingsService>();
            new Recorder<IMapper<SolleNix.Updater.UpdateInfo, ApplicationUpdateResult>>();
            new Recorder<IMapper<List<UpdateResult<Sollenix.UI.Model.FilterSubscriptionUI>>, EntitiesUpdateResult>>();
            new Recorder<IMapper<List<UpdateResult<UserscriptInfo>>, EntitiesUpdateResult>>();
            // Created after all seven recorders above are registered.
            var service = new UpdateService();

            // An unknown entity type comes back with its type echoed and NotSupported.
            var unknown = service.CheckForEntityUpdates(new EntityUpdateRequest { Type = EntityType.Unknown });
            Assert.That(unknown.Type, Is.EqualTo(EntityType.Unknown));
            Assert.That(unknown.UpdateStatus, Is.EqualTo(EntityUpdateStatus.NotSupported));

            var disabled = service.CheckForEntityUpdates(new EntityUpdateRequest { Type = EntityType.Extension });
            Assert.That(disabled.Type, Is.EqualTo(EntityType.Extension));
            Assert.That(disabled.UpdateStatus, Is.EqualTo(EntityUpdateStatus.Disabled));
            // Disabled extensions stop the check before any call reaches the extension client.
            Assert.That(extensions.Calls, Is.Empty);
        }

        [Test]
        public void FilterUpdateCheck_ListsTheUpdatedAndFailedFilters_NotTheUpToDateOnes()
        {
            Settings(new AdblockingSettings());
            Settings(new DnsProtectionSettings());
            new Recorder<IClientFilterRuleService>();
            // The mapper copies only FilterId, which is the only value the assertion reads.
            new Recorder<IMapper<Sollenix.UI.Model.FilterSubscriptionUI, SolleNix.Sciter.Types.Filter>>().Answers["Map"] = args => new SolleNix.Sciter.Types.Filter { FilterId = ((Sollenix.UI.Model.FilterSubscriptionUI)args[0]).FilterId };
            Func<int, ServiceStatus, UpdateResult<Sollenix.UI.Model.FilterSubscriptionUI>> result = (id, status) =>
                new UpdateResult<Sollenix.UI.Model.FilterSubscriptionUI>(new Sollenix.UI.Model.FilterSubscriptionUI { FilterId = id }, status);
            // Filter 1 updated, 2 up to date, 3 failed.
            new Recorder<IClientFilterSubscriptionService>().Answers["CheckForUpdates"] = _ => new List<UpdateResult<Sollenix.UI.Model.FilterSubscriptionUI>>
            {
                result(1, ServiceStatus.SuccessfullyUpdated), result(2, ServiceStatus.UpToDate), result(3, ServiceStatus.Failed)
            };

            var filters = new FilterService().CheckForFilterUpdates(EmptyValue.Instance).Filters;

            // Up-to-date filter 2 is left out, and 1 and 3 keep their order.
            Assert.That(filters.Select(f => f.FilterId), Is.EqualTo(new[] { 1, 3 }));
        }
    }
}

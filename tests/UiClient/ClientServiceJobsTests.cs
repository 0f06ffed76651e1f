/*
 * Drives the client services with hand-built doubles instead of a running service. ServiceSide,
 * borrowed from another fixture, stands in for the UI's service client and records its calls and
 * answers. Recorder<T> does the same for any other client service interface by building a
 * RealProxy over it. Each test sets the answers it needs by method name, builds one service, and
 * triggers it through its public methods or through messages published on a TinyMessengerHub. It
 * then checks the recorded calls, the messages counted by subscribers, or the values the service
 * exposes. The filtering-log test waits with a timeout for its message instead of checking right
 * after Publish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.FilteringLog;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using SolleNix.Sciter.Types;
using SolleNix.Updater;
using SolleNix.Updater.Events;
using Sollenix.Commons.Utils;
using TinyMessenger;
using ServiceSide = Sollenix.Tests.UI.ClientServicesTests.ServiceSide;
using LicenseInfo = Sollenix.Global.Model.License.LicenseInfo;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;
using SupportInfo = Sollenix.Commons.Model.Application.SupportInfo;
using LogRecordType = Sollenix.Commons.Model.FilteringLog.LogRecordType;
using LogRecordBlockType = Sollenix.Commons.Model.FilteringLog.LogRecordBlockType;

namespace Sollenix.Tests.UiClient
{
    /// <summary>
    /// The jobs of the client services the locator registers (rules editor, licence, filtering log, support),
    /// over the UI's service client (IUiApplicationApiClient), and the rules they rest on
    /// </summary>
    [TestFixture]
    public class ClientServiceJobsTests
    {
        /// <summary>Another client service the tested one calls: records the calls, answers by method name.</summary>
        private sealed class Recorder<T> : RealProxy where T : class
        {
            /// <summary>
            /// Calls are kept in arrival order, property reads included, since a property read
            /// reaches a RealProxy as a get_ method call.
            /// </summary>
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            /// <summary>
            /// Canned return values are keyed by method name; a name with no entry falls back to a
            /// default in Invoke.
            /// </summary>
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

            public Recorder() : base(typeof(T))
            {
            }

            /// <summary>
            /// Every proxy read here shares this recorder's Calls and Answers.
            /// </summary>
            public T Service => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                // The declared return type decides the fallback: value types get their default
                // instance, for example 0 for int or false for bool, and void and reference types
                // get null. Void is excluded because it counts as a value type but cannot be
                // created.
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                var result = Answers.TryGetValue(call.MethodName, out var answer) ? answer
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The override of OnPropertyUpdate has an empty body, so it does nothing when the
        /// parameters call it.
        /// </summary>
        private sealed class LicenseParams : LicenseParamsProxy
        {
            protected override void OnPropertyUpdate()
            {
            }
        }

        [Test]
        public void RulesEditor_ShowsTheServicesUserRules_AndSavesTheEditedTextWithDisabledRulesApart()
        {
            var service = new ServiceSide();
            // The disabled rule appears in Rules as well; DisabledRules only marks it.
            service.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules
            {
                Rules = new List<string> { "||ads.example^", "||tracker.example^" },
                DisabledRules = new List<string> { "||tracker.example^" }
            };
            var userRules = new ClientUserRuleService(service.Client, new Recorder<IClientFilterRuleService>().Service,
                new Recorder<IClientFilterSubscriptionService>().Service, new TinyMessengerHub());

            var shown = userRules.GetUserRules(UserRulesType.Adblocking).Rules;

            // The editor text puts every rule on its own line ending in Environment.NewLine, with
            // disabled rules prefixed by DISABLED_RULE_PREFIX.
            Assert.That(shown, Is.EqualTo("||ads.example^" + Environment.NewLine + Constants.DISABLED_RULE_PREFIX + "||tracker.example^" + Environment.NewLine));
            // Adblocking rules are fetched as the user filter of Standard type.
            Assert.That(service.Calls.First(c => c.MethodName == "GetFilterSubscriptionRules").Args,
                Is.EqualTo(new object[] { RustConstants.UserFilterId, FilterSubscriptionType.Standard }));

            // The saved text uses plain \n line breaks and a different rules type, Dns.
            userRules.SaveUserRules("||a.example^\n" + Constants.DISABLED_RULE_PREFIX + "||b.example^\n", UserRulesType.Dns);

            var saved = (FilterSubscriptionRules)service.Calls.Single(c => c.MethodName == "SaveUserRules").Args[0];
            // A prefixed line is saved without its prefix in Rules and is also listed in
            // DisabledRules; the filter type follows the rules type passed to SaveUserRules.
            Assert.That(saved.Rules, Is.EqualTo(new[] { "||a.example^", "||b.example^" }));
            Assert.That(saved.DisabledRules, Is.EqualTo(new[] { "||b.example^" }));
            Assert.That(saved.FilterType, Is.EqualTo(FilterSubscriptionType.Dns));
            Assert.That(saved.FilterId, Is.EqualTo(RustConstants.UserFilterId));
        }

        [Test]
        public void RulesEditor_APageBeyondTheLastShowsTheLastPage()
        {
            var service = new ServiceSide();
            service.Answers["GetFilterSubscriptionRules"] = new FilterSubscriptionRules
            {
                Rules = Enumerable.Range(0, 150).Select(i => "||site" + i + ".example^").ToList(),
                DisabledRules = new List<string>()
            };
            var userRules = new ClientUserRuleService(service.Client, new Recorder<IClientFilterRuleService>().Service,
                new Recorder<IClientFilterSubscriptionService>().Service, new TinyMessengerHub());

            // Page 7 lies past the end of the list.
            var state = userRules.GetUserRulesViewState(new GetUserRulesViewStateRequest { UserRulesType = UserRulesType.Adblocking, Page = 7 });

            // 150 rules making 2 pages, with 50 on the last, means a page size of 100; the last
            // page is index 1, so pages count from 0.
            Assert.That(state.TotalPageCount, Is.EqualTo(2));
            Assert.That(state.CurrentPage, Is.EqualTo(1));
            Assert.That(state.UserRules.Count, Is.EqualTo(50));
        }

        [Test]
        public void Licence_AKeyEnteredReachesTheService_AndTheUiReadsTheNewLicence()
        {
            var service = new ServiceSide();
            var active = new LicenseInfo { Status = LicenseStatus.Active };
            service.Answers["GetLicenseInfo"] = active;
            var authState = new Recorder<IClientAuthenticationStateService>();
            // The authentication state service is a recorder, so the test can check that it was
            // told to reload.
            var license = new ClientLicenseService(service.Client, new TinyMessengerHub(), new LicenseParams(), authState.Service);

            license.EnterLicenseKey("ABCD-1234");

            // Entering a key is followed by exactly one licence read, in that order, and by
            // nothing else on the service client.
            Assert.That(service.Calls.Select(c => c.MethodName), Is.EqualTo(new[] { "EnterLicenseKey", "GetLicenseInfo" }));
            Assert.That(service.Calls[0].Args, Is.EqualTo(new object[] { "ABCD-1234" }));
            // The licence object from the service is exposed as is; SameAs shows it is not a copy.
            Assert.That(license.LicenseInfo, Is.SameAs(active));
            Assert.That(authState.Calls.Select(c => c.MethodName), Has.Member("Reload"));
        }

        [Test]
        public void Licence_AnExpiredLicenceIsRemindedOnce_AndAnExpiringOneWarnsAheadOfTime()
        {
            var hub = new TinyMessengerHub();
            var expired = 0;
            var expiring = 0;
            hub.Subscribe<ClientLicenseExpiredMessage>(m => expired++);
            hub.Subscribe<ClientLicenseExpiringMessage>(m => expiring++);
            var service = new ServiceSide();
            service.Answers["GetLicenseInfo"] = new LicenseInfo { Status = LicenseStatus.Expired, ExpirationDate = DateTime.Now.AddDays(-1) };
            using (var license = new ClientLicenseService(service.Client, hub, new LicenseParams(), new Recorder<IClientAuthenticationStateService>().Service))
            {
                license.Reload();
                // Across Reload and two checks, only one ClientLicenseExpiredMessage is published,
                // so the reminder is not repeated, and an already expired licence gives no
                // expiring warning.
                license.CheckLicenseExpiring();
                license.CheckLicenseExpiring();

                Assert.That(expired, Is.EqualTo(1));
                Assert.That(expiring, Is.EqualTo(0));
            }

            // The same hub and counters carry over to a second service, this time with an active
            // licence ending in two and a half days.
            service.Answers["GetLicenseInfo"] = new LicenseInfo { Status = LicenseStatus.Active, ExpirationDate = DateTime.Now.AddDays(2.5) };
            using (var license = new ClientLicenseService(service.Client, hub, new LicenseParams { ExpirationNotifyStage = int.MaxValue }, new Recorder<IClientAuthenticationStateService>().Service))
            {
                license.Reload();
                license.CheckLicenseExpiring();

                // One expiring warning is counted, and the expired count stays at 1 from the first
                // service, so the second one sent no expired reminder.
                Assert.That(expiring, Is.EqualTo(1));
                Assert.That(expired, Is.EqualTo(1));
            }
        }

        [Test]
        public void FilteringLog_ARecordTheServiceSendsReachesTheWindow_WithAnEntryPerFiredCookieRule()
        {
            var service = new ServiceSide();
            var hub = new TinyMessengerHub();
            List<LogRecordUI> shown = null;
            var published = new ManualResetEventSlim();
            hub.Subscribe<NewLogRecordUIMessage>(m => { shown = m.NewRecords; published.Set(); });
            // Only the service client and the hub are supplied; the other two constructor
            // arguments are null in this test.
            var filteringLog = new ClientFilteringLogService(service.Client, null, hub, null);
            var record = new LogRecord
            {
                Url = "https://example.org/",
                Time = new DateTime(2026, 1, 1, 10, 0, 0),
                FiredCookieRules = new List<LogCookieRule>
                {
                    new LogCookieRule { Rule = "@@||example.org^$cookie", IsWhiteListRule = true },
                    new LogCookieRule { Rule = "$cookie=track", IsStealthMode = true }
                }
            };

            // Switched off, the window gets nothing.
            hub.Publish(new ServiceNewFilteringLogRecordMessage(record));
            // With the log still switched off, no window message arrives within one second.
            Assert.That(published.Wait(TimeSpan.FromSeconds(1)), Is.False);

            // Turning the log on is passed to the service as SetFilteringLogStatus(true).
            filteringLog.SetFilteringLogStatus(true);
            Assert.That(service.Calls.Single(c => c.MethodName == "SetFilteringLogStatus").Args, Is.EqualTo(new object[] { true }));
            hub.Publish(new ServiceNewFilteringLogRecordMessage(record));

            // Allows up to 20 seconds for the record to be converted and published.
            Assert.That(published.Wait(TimeSpan.FromSeconds(20)), Is.True);
            Assert.That(shown.Select(r => r.Url), Has.Member("https://example.org/"));
            // Each fired cookie rule yields one entry of Cookie content type, in the order of
            // FiredCookieRules.
            var cookieEntries = shown.Where(r => r.Type == SolleNix.Utils.Network.ContentType.Cookie).ToList();
            // The allowlist cookie rule shows as ContentAllowlist with block type Default; the
            // stealth-mode rule shows as Cookie with CookieRuleBased.
            Assert.That(cookieEntries.Select(r => r.LogRecordType), Is.EqualTo(new[] { LogRecordType.ContentAllowlist, LogRecordType.Cookie }));
            Assert.That(cookieEntries.Select(r => r.BlockType), Is.EqualTo(new[] { LogRecordBlockType.Default, LogRecordBlockType.CookieRuleBased }));
            // Cookie entries are timed one tick, 100 ns, after the record's own time.
            Assert.That(cookieEntries.Select(r => r.Time), Is.All.EqualTo(record.Time + TimeSpan.FromTicks(1)));
        }

        [Test]
        public void Support_AMessageGoesToTheBackendWithTheSupportInfo_ServiceFieldsNotAvailableWhileDisconnected()
        {
            var service = new ServiceSide();
            // IsConnected is read as a property, so its answer is keyed by the getter name; false
            // makes the service count as disconnected.
            service.Answers["get_IsConnected"] = false;
            var backend = new Recorder<IBackendClient>();
            // The backend client and the filter subscription service are recorders; the backend's
            // recorded calls show what was sent.
            var support = new ClientSupportService(service.Client, backend.Service, new Recorder<IClientFilterSubscriptionService>().Service);

            support.SendSupportMessage(false, "Ads on a page", "An ad stays on the page", "user@example.org");

            // The backend receives the support info first, then e-mail, subject and text.
            // ClientSupportService.SendSupportMessage takes subject and text before the e-mail, so
            // the order is rearranged on the way.
            var sent = backend.Calls.Single(c => c.MethodName == "SendSupportMessage").Args;
            Assert.That(sent.Skip(1), Is.EqualTo(new object[] { "user@example.org", "Ads on a page", "An ad stays on the page" }));
            var info = (SupportInfo)sent[0];
            // While disconnected, fields read from the service hold Constants.NA and Tasks stays
            // null.
            Assert.That(info.MainSettings, Is.EqualTo(Constants.NA));
            Assert.That(info.CoreVersions, Is.EqualTo(Constants.NA));
            Assert.That(info.Tasks, Is.Null);
        }
        [Test]
        public void Browsers_TheServicesBrowsersJoinTheLocalOnes_AndTheUiIsToldOnceTheListIsRead()
        {
            var service = new ServiceSide();
            var edge = new InstalledApplication { Name = "Edge", Path = "C:\\Edge\\msedge.exe", IsBrowser = true };
            service.Answers["GetBrowsersApplications"] = new List<InstalledApplication> { edge };
            var hub = new TinyMessengerHub();
            var told = 0;
            hub.Subscribe<ClientBrowsersChangedMessage>(m => told++);

            // The browser list is read during construction, so the message is already counted when
            // the constructor returns.
            IClientWindowsManagementService windows = new ClientWindowsManagementService(service.Client, hub);

            Assert.That(told, Is.EqualTo(1));
            // The service's browser object is in Browsers as given; only membership is checked,
            // not the full list.
            Assert.That(windows.Browsers, Has.Member(edge));
        }

        [Test]
        public void Update_AServiceUpdateStateReachesTheUiOnce_ARepeatedStateIsDropped()
        {
            var service = new ServiceSide();
            var offered = new UpdateInfo { Version = "7.1" };
            service.Answers["GetUpdateInfo"] = offered;
            var hub = new TinyMessengerHub();
            var updates = new ClientUpdateServiceLocal(service.Client, hub, new UpdateConfiguration());
            var changes = 0;
            updates.StateChanged += (sender, args) => changes++;

            // Two identical Downloaded states in a row count once, and the different state after
            // them counts again, giving 2 StateChanged events in total.
            hub.Publish(new ServiceUpdateStateChangedMessage(UpdateState.Downloaded));
            hub.Publish(new ServiceUpdateStateChangedMessage(UpdateState.Downloaded));
            hub.Publish(new ServiceUpdateStateChangedMessage(UpdateState.UpdateDownloadFailed));

            Assert.That(changes, Is.EqualTo(2));
            // The update info is the object from GetUpdateInfo, and the latest state is written
            // onto that same object.
            Assert.That(updates.CurrentUpdateInfo, Is.SameAs(offered));
            Assert.That(offered.State, Is.EqualTo(UpdateState.UpdateDownloadFailed));
        }
        [Test]
        public void SettingsImportLink_ThePreviewNamesTheLinksFiltersByKind_AndDropsUnknownIds()
        {
            var subscriptions = new Recorder<IClientFilterSubscriptionService>();
            // Both subscriptions share FilterId 2 and differ only by type, so the preview has to
            // match by id and type together to tell their names apart.
            subscriptions.Answers["GetAllFilterSubscriptions"] = new List<FilterSubscriptionUI>
            {
                new FilterSubscriptionUI { FilterId = 2, Type = FilterSubscriptionType.Standard, Name = "Base filter" },
                new FilterSubscriptionUI { FilterId = 2, Type = FilterSubscriptionType.Dns, Name = "DNS filter" }
            };
            // The first constructor argument is null in this test.
            var mapper = new Sollenix.UI.SciterMapping.Mapping.EntireConfigurationToSettingsFromImportUrlMapper(null, subscriptions.Service);

            // Id 99 matches no subscription and is left out of the names.
            var preview = mapper.Map(new Sollenix.Commons.Model.Settings.EntireConfiguration
            {
                RegularFilterList = new[] { 2, 99 },
                DnsRegularFilterList = new[] { 2 },
                DnsCustomFilterList = new List<string> { "https://example.org/dns.txt" }
            });

            Assert.That(preview.FiltersNames, Is.EqualTo(new[] { "Base filter" }));
            // DNS names from known ids come first, then custom list URLs as given.
            Assert.That(preview.DnsFilters, Is.EqualTo(new[] { "DNS filter", "https://example.org/dns.txt" }));
            // With no URL set in the configuration, ImportUrl comes out empty, not null.
            Assert.That(preview.ImportUrl, Is.Empty);
        }
    }
}

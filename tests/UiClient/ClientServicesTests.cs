/*
 * Checks the client services that sit between the UI and the service client, driving each through
 * a ServiceSide whose Answers, keyed by method name, supply return values and whose Calls record
 * each method name with its arguments. Service-side changes are simulated by publishing messages
 * on the TinyMessengerHub the service under test was built with. The tests then assert on the
 * state that was read back, on what the UI was told and on which calls reached the service with
 * which arguments. Each test builds its own ServiceSide, hub and services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.Mapper;
using Sollenix.UI.SciterMapping.Mapping;
using Sollenix.UI.Service.Impl;
using TinyMessenger;
using ServiceTelemetry = SolleNix.Utils.Telemetry;
using ServiceUserAuthState = Sollenix.Service.Models.UserAuthState;
using UserAuthState = SolleNix.Sciter.Types.UserAuthState;
using ServiceSide = Sollenix.Tests.UI.ClientServicesTests.ServiceSide;

namespace Sollenix.Tests.UiClient
{
    /// <summary>
    /// The client services ClientServiceLocator registers, over the UI's service client (IUiApplicationApiClient)
    /// </summary>
    [TestFixture]
    public class ClientServicesTests
    {
        [Test]
        public void AuthState_IsReadAgainWhenTheServiceReportsAChange_AndTheUiIsTold()
        {
            var service = new ServiceSide();
            var hub = new TinyMessengerHub();
            var told = 0;
            hub.Subscribe<ClientUserAuthStateChangedMessage>(m => told++);
            // The answer is set before the change message is published, so the re-read that the
            // message triggers returns this state.
            service.Answers["GetUserAuthState"] = new ServiceUserAuthState { Email = "user@example.org" };

            using (var authState = new ClientAuthenticationStateService(service.Client, hub, new AutoMapper<ServiceUserAuthState, UserAuthState>()))
            {
                // No wait follows, so the re-read and the UI notification must both complete on
                // the publishing thread before Publish returns.
                hub.Publish(new ServiceUserAuthStateChangedMessage());

                Assert.That(authState.UserAuthState.Email, Is.EqualTo("user@example.org"));
                // Exactly one UI notification for one service-side change.
                Assert.That(told, Is.EqualTo(1));

                // Signed out: the service answers nothing and the UI gets an empty state.
                service.Answers["GetUserAuthState"] = null;
                // A null answer must come back as an empty state rather than a null one; the Email
                // assertion below would throw on a null state.
                authState.Reload();
                Assert.That(authState.UserAuthState.Email, Is.Empty);
            }
        }

        [Test]
        public void PageView_ReachesTheService_AndAnActionWithoutAPageIsNotSent()
        {
            var service = new ServiceSide();
            // The page-view service is layered over ClientTelemetryService, which is what issues
            // SendTelemetryEvent on the client.
            var pageViews = new ClientPageViewTelemetryService(new ClientTelemetryService(service.Client));

            // The empty second argument is what ends up as the page view's RefName below.
            pageViews.SendTelemetryPageViewEvent("Filtering Log", string.Empty);
            pageViews.SendTelemetryActionEvent("Filtering Log", true);

            // Single throws if the action event above also reached the service, so this line also
            // proves that it was not sent.
            var sent = (ServiceTelemetry.TelemetryEvent)service.Calls.Single(c => c.MethodName == "SendTelemetryEvent").Args[0];
            Assert.That(sent.PageView.Name, Is.EqualTo("Filtering Log"));
            Assert.That(sent.PageView.RefName, Is.Empty);
        }

        [Test]
        public void DomainsList_AChangeTheServiceReports_ReachesTheObserverWithTheServicesList()
        {
            var service = new ServiceSide();
            var hub = new TinyMessengerHub();
            var exclusions = new DomainsList();
            service.Answers["GetDomainsList"] = exclusions;
            // ClientDomainsListService is looked up by name in the assembly of DomainsListObserver
            // and built by reflection with the client and hub as constructor arguments; the test
            // depends only on its IDomainsListObservable contract.
            var domainsListServiceType = typeof(DomainsListObserver).Assembly.GetType("Sollenix.UI.Service.ClientDomainsListService");
            var domainsLists = (IDomainsListObservable)Activator.CreateInstance(domainsListServiceType, service.Client, hub);

            var observer = new DomainsListObserver(domainsLists);
            DomainsList received = null;
            // The test waits on an event instead of asserting at once, which allows delivery to
            // the observer on another thread; the 20-second bound keeps a lost update from hanging
            // the run.
            var updated = new ManualResetEventSlim();
            observer.Observe(DomainsListType.HttpsExclusions, list => { received = list; updated.Set(); });

            // The message carries only the list type, so the observable has to fetch the list
            // itself, as the GetDomainsList assertion below shows.
            hub.Publish(new ServiceDomainsListChangedMessage(DomainsListType.HttpsExclusions));

            Assert.That(updated.Wait(TimeSpan.FromSeconds(20)), Is.True);
            // SameAs means the service's list object is passed to the observer as is, not rebuilt.
            Assert.That(received, Is.SameAs(exclusions));
            Assert.That(service.Calls.Single(c => c.MethodName == "GetDomainsList").Args, Is.EqualTo(new object[] { DomainsListType.HttpsExclusions }));
        }

        [Test]
        public void HttpsExclusions_ClearingSavesAnEmptyListOverTheWholeList_AndShowsTheFirstPageAgain()
        {
            var service = new ServiceSide();
            // One page holding an empty list is what the service returns when it is asked for the
            // state after clearing.
            service.Answers["GetDomainsState"] = new DomainsState { TotalPageCount = 1, CurrentDomainsList = new DomainsList() };
            var domainsListServiceType = typeof(DomainsListObserver).Assembly.GetType("Sollenix.UI.Service.ClientDomainsListService");
            var domainsLists = (IDomainsListObservable)Activator.CreateInstance(domainsListServiceType, service.Client, new TinyMessengerHub());
            var domainsListMapper = new DomainsListMapper(new AutoMapper<Sollenix.Global.Model.Protobuf.Domain, SolleNix.Sciter.Types.Domain>());
            var exclusions = new ClientHttpsExclusionsService(service.Client, domainsLists, domainsListMapper, new DomainsStateToDomainsViewStateMapper(domainsListMapper));

            // An empty Domains selection is passed, which the test name ties to clearing the whole
            // list.
            var shown = exclusions.DeleteExclusions(new SolleNix.Sciter.Types.Domains());

            var saved = service.Calls.Single(c => c.MethodName == "SaveDomainsList");
            Assert.That(((DomainsList)saved.Args[0]).Domains, Is.Empty);
            Assert.That(saved.Args[1], Is.EqualTo(DomainsListType.HttpsExclusions));
            var read = service.Calls.Single(c => c.MethodName == "GetDomainsState");
            // The state is re-read for page 0 with an empty second argument and the
            // HttpsExclusions type, which matches the first page in the test name.
            Assert.That(read.Args, Is.EqualTo(new object[] { 0u, string.Empty, DomainsListType.HttpsExclusions }));
            // The returned view state is the mapped result of that re-read.
            Assert.That(shown.TotalPageCount, Is.EqualTo(1));
        }
    }
}

/*
 * Feeds a request event and a browser-API event to ProxyServerCallbackHandler and checks that each
 * comes out on a real TinyMessengerHub as its own message type. A CountdownEvent of two is
 * signalled once by each subscriber. The test waits up to five seconds for both messages before
 * asserting, so it does not depend on the handler publishing on the calling thread.
 */
using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.CoreApi.Driver;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Enums;
using Sollenix.Network.Messages;
using Sollenix.Service.Applications;
using Sollenix.Service.Core;
using Sollenix.Service.Statistic;
using Sollenix.Tests.SvcFilter;
using TinyMessenger;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// The core's request and browser-API events reach the service's subscribers (statistics, filtering log,
    /// browser API) as hub messages through ProxyServerCallbackHandler.
    /// </summary>
    [TestFixture]
    public class ProxyServerCallbackTests
    {
        [Test]
        public void CoreEventsArePublishedToTheHub()
        {
            var hub = new TinyMessengerHub();
            var filtered = new List<RequestFilteredMessage>();
            var browserApi = new List<BrowserApiRequestProcessedMessage>();
            var received = new CountdownEvent(2);
            hub.Subscribe<RequestFilteredMessage>(m => { filtered.Add(m); received.Signal(); });
            hub.Subscribe<BrowserApiRequestProcessedMessage>(m => { browserApi.Add(m); received.Signal(); });

            // Driver mode, with an empty filtered-applications list and faked DNS, application,
            // driver and process-path services.
            var handler = new ProxyServerCallbackHandler(hub, () => new List<Sollenix.Core.Api.Driver.FilteredApplication>(), FilteringMode.Driver, 0, "proxy-client",
                new Fake<IDnsApi>().Object, new Fake<IApplicationFactory>().Object, new Fake<IApplicationsManagementService>().Object,
                new Fake<IDriverManagementService>().Object, new Fake<IProcessPathService>().Object);

            var request = new RequestProcessedEventArgs { RequestUrl = "https://ads.example.com/a.js", Host = "ads.example.com" };
            handler.OnRequestProcessed(null, request);
            var apiRequest = new BrowserApiRequestEventArgs { Type = BrowserApiRequestType.AddRule, RuleText = "||ads.example.com^" };
            handler.OnBrowserApiRequest(null, apiRequest);

            // Wait returns false if either message is still missing after five seconds, which
            // fails the test instead of hanging it.
            Assert.IsTrue(received.Wait(5000));
            // The same event-args instance comes out in the message, wrapped with an id.
            Assert.AreSame(request, filtered[0].RequestProcessedEventArgsWithId.Value);
            Assert.IsNull(filtered[0].HtmlElementRemovedEventArgsWithId, "no elements were removed in an unknown session");
            Assert.AreSame(apiRequest, browserApi[0].BrowserApiRequestEventArgs);
        }
    }
}

/*
 * Drives BrowserApi by publishing BrowserApiRequestProcessedMessage instances on a real
 * TinyMessengerHub and checks which calls reach a faked IGmStorage. The API is started before
 * anything is published and disposed at the end. The Request helper builds the core's event
 * arguments using the parameter names for script, key and value that the assertions expect to come
 * out as storage arguments.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Network.Messages;
using Sollenix.Service.Access;
using Sollenix.Service.Userscripts;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Client;
using TinyMessenger;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// BrowserApi: the browser extension's userscript value requests, reported by the core, reach the GM storage;
    /// requests the core did not report as successful are dropped.
    /// </summary>
    [TestFixture]
    public class BrowserApiTests
    {
        [Test]
        public void UserscriptValueRequestsReachTheStorage()
        {
            var hub = new TinyMessengerHub();
            var storage = new Fake<IGmStorage>();
            var api = new Sollenix.Service.BrowserApi.BrowserApi(hub, new Fake<IAccessService>().Object, new Fake<ICommunicationService>().Object, storage.Object);
            api.Start();

            // TinyMessengerHub.Publish delivers synchronously, so the storage calls can be checked
            // right after without waiting.
            hub.Publish(Request(BrowserApiRequestType.SetGmValue, AGBrowserApiRequestResult.Success, "v1"));
            hub.Publish(Request(BrowserApiRequestType.DeleteGmValue, AGBrowserApiRequestResult.Success, null));
            // Same kind of request, script and key as the first one, but with an error result, so
            // it must not produce a second SetValue.
            hub.Publish(Request(BrowserApiRequestType.SetGmValue, AGBrowserApiRequestResult.Error, "v2"));

            var set = storage.Calls.Where(c => c.MethodName == "SetValue").ToList();
            Assert.AreEqual(1, set.Count, "a failed request is not acted on");
            // Arguments arrive in the order unique name, key, value.
            CollectionAssert.AreEqual(new object[] { "script", "key", "v1" }, set[0].Args);
            CollectionAssert.AreEqual(new object[] { "script", "key" }, storage.Calls.Single(c => c.MethodName == "DeleteValue").Args);
            api.Dispose();
        }

        /// <summary>
        /// Each parameter value is a list, even when it holds one item. variable_value is left out
        /// when value is null, as for a delete.
        /// </summary>
        private static BrowserApiRequestProcessedMessage Request(BrowserApiRequestType type, AGBrowserApiRequestResult result, string value)
        {
            var parameters = new Dictionary<string, List<string>>
            {
                { "unique_name", new List<string> { "script" } },
                { "variable_key", new List<string> { "key" } },
            };
            if (value != null)
            {
                parameters["variable_value"] = new List<string> { value };
            }

            return new BrowserApiRequestProcessedMessage(null, new BrowserApiRequestEventArgs { Type = type, Result = result, Parameters = parameters });
        }
    }
}

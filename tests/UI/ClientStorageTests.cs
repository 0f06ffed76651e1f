/*
 * Connects DnsSettingsStorage to a TinyMessengerHub and to a RealProxy for
 * IUiApplicationApiClient. The proxy serves one DnsSettings, records saves and fails on any other
 * call. Publishing the service's DNS-changed message should make the storage fetch the settings
 * again and raise Reloaded, which a semaphore turns into a bounded wait. A save must reach the
 * service and become the value the storage returns.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// A UI storage over the UI's service client: the service's change event makes it fetch the settings
    /// anew, and a save goes through to the service.
    /// </summary>
    [TestFixture]
    public class ClientStorageTests
    {
        /// <summary>The service side of IUiApplicationApiClient: answers GetDnsSettings, records SaveDnsSettings.</summary>
        private sealed class ServiceSide : RealProxy
        {
            public DnsSettings Served;
            public readonly List<DnsSettings> Saved = new List<DnsSettings>();

            public ServiceSide() : base(typeof(IUiApplicationApiClient))
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                // Only these two methods are allowed. Any other client call fails the test, so the
                // storage must use nothing else on the client.
                if (call.MethodName == "GetDnsSettings")
                    result = Served;
                else if (call.MethodName == "SaveDnsSettings")
                    Saved.Add((DnsSettings)call.Args[0]);
                else
                    Assert.Fail("Unexpected call " + call.MethodName);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Test]
        public void DnsSettingsStorage_ReloadsOnTheServiceEvent_AndSavesThroughTheClient()
        {
            var hub = new TinyMessengerHub();
            var service = new ServiceSide { Served = new DnsSettings { IsEnabled = true } };
            var storage = new DnsSettingsStorage(hub, (IUiApplicationApiClient)service.GetTransparentProxy());
            var reloaded = new SemaphoreSlim(0);
            // The semaphore starts at zero and is released once per Reloaded event, so the wait
            // below succeeds only after a reload has happened.
            storage.Reloaded += (sender, value) => reloaded.Release();

            hub.Publish(new ServiceDnsSettingsChangedMessage());
            // The reload need not finish inside Publish, so the test waits up to 5000 ms for it.
            Assert.That(reloaded.Wait(5000), Is.True);
            Assert.That(storage.GetValue().IsEnabled, Is.True);

            var changed = new DnsSettings { IsEnabled = false };
            storage.SaveValue(changed);
            Assert.That(service.Saved, Is.EqualTo(new[] { changed }));
            // SameAs shows that the storage keeps the very object it saved rather than fetching it
            // again.
            Assert.That(storage.GetValue(), Is.SameAs(changed));
        }
    }
}

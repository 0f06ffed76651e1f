using System.Threading;
using NUnit.Framework;
using Sollenix.UI.Events;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Utils.Ipc.Events;
using TinyMessenger;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The UI's storages cache what the service sends; they fetch it anew when the client
    /// (re)connects or the service announces a change, and tell their readers only when it changed.
    /// </summary>
    [TestFixture]
    public class ReloadableStorageTests
    {
        private sealed class ServiceValueStorage : ReloadableStorageBase<string, ServiceStoppedMessage>
        {
            public ServiceValueStorage(ITinyMessengerHub hub) : base(hub)
            {
            }

            public string ServiceValue { get; set; }

            protected override string GetValueInner() => ServiceValue;
        }

        [Test]
        public void ReconnectAndServiceMessagesReloadAndOnlyChangesAreAnnounced()
        {
            var hub = new TinyMessengerHub();
            var storage = new ServiceValueStorage(hub) { ServiceValue = "first" };
            var reloaded = new SemaphoreSlim(0);
            storage.Reloaded += (sender, value) => reloaded.Release();

            hub.Publish(new ClientConnectionSuccessMessage());
            Assert.That(reloaded.Wait(5000), Is.True);
            Assert.That(storage.GetValue(), Is.EqualTo("first"));

            // The same value again is no change.
            hub.Publish(new ClientConnectionSuccessMessage());
            Assert.That(reloaded.Wait(300), Is.False);

            storage.ServiceValue = "second";
            hub.Publish(new ServiceStoppedMessage());
            Assert.That(reloaded.Wait(5000), Is.True);
            Assert.That(storage.GetValue(), Is.EqualTo("second"));

            // A service that sends nothing leaves the cached value.
            storage.ServiceValue = null;
            storage.Reload();
            Assert.That(storage.GetValue(), Is.EqualTo("second"));

            storage.Dispose();
            storage.ServiceValue = "third";
            hub.Publish(new ClientConnectionSuccessMessage());
            Assert.That(storage.GetValue(), Is.EqualTo("second"));
        }
    }
}

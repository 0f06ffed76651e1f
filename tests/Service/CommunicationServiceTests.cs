using System;
using System.Threading;
using System.Threading.Tasks;
using NUnit.Framework;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Communication;
using SolleNix.Utils.Ipc;
using TinyMessenger;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The service's push channel to its clients (CommunicationService with one ApiClient per connected client):
    /// the client creates and holds its mutex and wait handle, the service queues each published message, sets the
    /// handle, and hands the queue out once when the client polls; after Disconnect the client is unknown.
    /// </summary>
    [TestFixture]
    public class CommunicationServiceTests
    {
        [Test]
        public void ConnectedClientPollsPublishedMessagesOnce()
        {
            var clientId = Guid.NewGuid().ToString("N");
            using (var mutex = IpcUtils.CreateClientMutex(clientId, IpcServiceConstants.ClientMutexNameTemplate))
            using (var handle = IpcUtils.CreateServiceMessageExchangeWaitHandle(clientId, IpcServiceConstants.ClientMessageExchangeWaitHandleNameTemplate))
            {
                mutex.WaitOne();
                var service = new CommunicationService(new TinyMessengerHub());
                service.Connect(clientId, ClientIdentity.Create("UI"));

                // The client holds its mutex while it runs; the service publishes from its own threads.
                Task.Run(() => service.Publish(new ServiceShowRateUsDialogMessage())).Wait();

                Assert.IsTrue(handle.WaitOne(0));
                Assert.AreEqual(1, service.GetApplicationMessages(clientId).Count);
                Assert.AreEqual(0, service.GetApplicationMessages(clientId).Count);

                service.Disconnect(clientId, false, true);
                Assert.Throws<ArgumentException>(() => service.GetApplicationMessages(clientId));
                mutex.ReleaseMutex();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows.Threading;
using NUnit.Framework;
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Global.BrowserExtensionHost;
using Sollenix.Global.Model.License;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.UI.Wpf;
using TinyMessenger;

namespace Sollenix.Tests.Ipc
{
    /// <summary>
    /// The browser-extension host's client against a service object published as the service publishes its
    /// API (IpcUtils, NetTcp on the loopback here): a call and its answer, then a queued service event.
    /// </summary>
    [TestFixture]
    public class HostApplicationApiClientTests
    {
        private const string EndPoint = "net.pipe://127.0.0.1/SollenixApiEndpoint";

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class HostApi : IHostApplicationApi
        {
            public readonly List<ServiceMessage> Queued = new List<ServiceMessage>();

            public string ClientId;

            public string Key;

            public uint? AskedPid;

            public void Connect(ClientIdentity clientIdentity)
            {
                ClientId = IpcUtils.GetClientIdHeader();
                var headers = OperationContext.Current.IncomingMessageHeaders;
                Key = headers.GetHeader<string>(headers.FindHeader("Key", ""));
            }

            public void Disconnect(bool isWantStopFiltering, bool leaveServiceRunning)
            {
            }

            public List<ServiceMessage> GetApplicationMessages()
            {
                lock (Queued)
                {
                    var messages = new List<ServiceMessage>(Queued);
                    Queued.Clear();
                    return messages;
                }
            }

            public bool GetProtectionStatus(uint? browserPid)
            {
                AskedPid = browserPid;
                return true;
            }

            public string GetApplicationId() { throw new NotSupportedException(); }
            public LicenseInfo GetLicenseInfo() { throw new NotSupportedException(); }
            public FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable) { throw new NotSupportedException(); }
            public bool SetProtectionStatus(bool isEnabled, uint? browserPid) { throw new NotSupportedException(); }
            public bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled) { throw new NotSupportedException(); }
            public bool PauseFiltering(string url, int timeout) { throw new NotSupportedException(); }
            public bool AddRule(string ruleText) { throw new NotSupportedException(); }
            public bool RemoveRule(string ruleText) { throw new NotSupportedException(); }
            public bool RemoveCustomRules(string url) { throw new NotSupportedException(); }
            public CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable) { throw new NotSupportedException(); }
            public string ReportSite(string url, string referrer, string userAgent, int browserProcessId) { throw new NotSupportedException(); }
            public bool OpenFilteringLog() { throw new NotSupportedException(); }
            public bool OpenSettings() { throw new NotSupportedException(); }
            public bool UpdateApp() { throw new NotSupportedException(); }
            public string GetApplicationLocale() { throw new NotSupportedException(); }
            public bool CheckAccess() { throw new NotSupportedException(); }
        }

        [Test]
        public void HostClient_CallReachesTheService_AndAQueuedEventComesBack()
        {
            // The client is made on the UI thread, whose dispatcher runs its mutex work: here the test's thread.
            WpfUtils.SetDispatcher(Dispatcher.CurrentDispatcher);
            var api = new HostApi();
            using (IpcUtils.CreateSingletonMutex(IpcServiceConstants.MutexName))
            {
                var host = IpcUtils.PublishService(EndPoint, typeof(IHostApplicationApi), api);
                try
                {
                    var hub = new TinyMessengerHub();
                    var received = new ManualResetEventSlim();
                    ServiceAccessChangedMessage access = null;
                    hub.Subscribe<ServiceAccessChangedMessage>(m => { access = m; received.Set(); });

                    var client = new HostApplicationApiClient(EndPoint, hub, "secret");
                    client.Connect();
                    Assert.IsTrue(client.IsConnected);
                    Assert.AreEqual(client.ClientId, api.ClientId);
                    Assert.AreEqual("secret", api.Key);

                    Assert.IsTrue(client.GetProtectionStatus(42));
                    Assert.AreEqual(42u, api.AskedPid);

                    lock (api.Queued)
                    {
                        api.Queued.Add(new ServiceAccessChangedMessage(1234) { SenderId = "service" });
                    }

                    IpcUtils.OpenExistingServiceMessageExchangeWaitHandle(client.ClientId, IpcServiceConstants.ClientMessageExchangeWaitHandleNameTemplate).Set();
                    Assert.IsTrue(received.Wait(TimeSpan.FromSeconds(20)));
                    Assert.AreEqual(1234, access.ProcessId);

                    client.Disconnect(false, true);
                    Assert.IsFalse(client.IsConnected);
                    // A call while disconnected does not reach the service and answers the default.
                    api.AskedPid = null;
                    Assert.IsFalse(client.GetProtectionStatus(7));
                    Assert.IsNull(api.AskedPid);
                }
                finally
                {
                    host.Close();
                }
            }
        }
    }
}

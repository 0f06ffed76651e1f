using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using NUnit.Framework;
using SolleNix.CrashReporter;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.UI.CrashSettings;
using Sollenix.UI.Events;
using TinyMessenger;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The UI's crash-report configuration: once the client connects it holds the service's general
    /// settings, which a report carries as its settings dump and whose language names its culture.
    /// </summary>
    [TestFixture]
    public class CrashReportConfigurationTests
    {
        /// <summary>The service side of IUiApplicationApiClient: answers GetGeneralSettings.</summary>
        private sealed class ServiceSide : RealProxy
        {
            public GeneralSettings Served;

            public ServiceSide() : base(typeof(IUiApplicationApiClient))
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Assert.That(call.MethodName, Is.EqualTo("GetGeneralSettings"));
                return new ReturnMessage(Served, null, 0, call.LogicalCallContext, call);
            }
        }

        [Test]
        public void ClientCrashReportConfiguration_AfterConnect_ReportsTheServiceSettingsAndLanguage()
        {
            var hub = new TinyMessengerHub();
            var service = new ServiceSide { Served = new GeneralSettings { ApplicationLanguage = "de" } };
            using (var configuration = new ClientCrashReportConfiguration((IUiApplicationApiClient)service.GetTransparentProxy(), hub))
            {
                hub.Publish(new ClientConnectionSuccessMessage());

                Assert.That(configuration.GetCommonSettings(), Is.EqualTo(service.Served.ToString()));
                Assert.That(((ICrashConfigurationService)configuration).CurrentCulture, Is.EqualTo("de"));
            }
        }
    }
}

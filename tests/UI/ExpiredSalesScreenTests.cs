/*
 * Checks ClientExpiredSalesScreenService against a licence source driven by hand and a real
 * TinyMessengerHub. Each test subscribes a counter to ClientSalesScreenRequiredMessage, builds the
 * service inside a using block, then pushes licences through Report and reads the counter. The
 * first test drives only property-change notifications. The second also publishes
 * ClientSciterGotLicenseInfoMessage and resets the counter after the expired report, so only the
 * requests caused by that message are counted.
 */
using System;
using System.ComponentModel;
using NUnit.Framework;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;
using Sollenix.Global.Model.License;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using TinyMessenger;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The client asks the UI for the sales screen when the licence the service reports turns
    /// expired: once per change of the expired state, and once at startup when the UI first gets an
    /// expired licence.
    /// </summary>
    [TestFixture]
    public class ExpiredSalesScreenTests
    {
        /// <summary>
        /// The licence as the client's licence service holds it (the program's service reads it over IPC)
        /// </summary>
        private sealed class ReportedLicense : IClientLicenseService
        {
            /// <summary>
            /// The setter is private, so only Report changes the licence, and every change comes
            /// with a notification.
            /// </summary>
            public LicenseInfo LicenseInfo { get; private set; }

            public event PropertyChangedEventHandler PropertyChanged;

            public void Report(LicenseInfo licenseInfo)
            {
                LicenseInfo = licenseInfo;
                // The event is raised after the value is stored, so a handler that reads
                // LicenseInfo sees the new licence; nameof keeps the event name equal to the
                // property name.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LicenseInfo)));
            }

            /// <summary>
            /// A call into any of these members throws NotSupportedException, which surfaces in the
            /// test as an error.
            /// </summary>
            public void Reload() => throw new NotSupportedException();
            public void Dispose() { }
            public void EnterLicenseKey(string licenseKey) => throw new NotSupportedException();
            public string GetAffiliateId() => throw new NotSupportedException();
            public string GetApplicationId() => throw new NotSupportedException();
            public void ResetLicense() => throw new NotSupportedException();
            public void CheckLicenseStatus() => throw new NotSupportedException();
            public void CheckLicenseExpiring() => throw new NotSupportedException();
            public void StartLongTrialActivationSession() => throw new NotSupportedException();
            public void StartAuthSession() => throw new NotSupportedException();
            public void StartBindSession() => throw new NotSupportedException();
        }

        /// <summary>
        /// Only Status is set; both tests depend on nothing else in the licence.
        /// </summary>
        private static LicenseInfo License(LicenseStatus status) => new LicenseInfo { Status = status };

        [Test]
        public void ExpiredLicenceAsksForTheSalesScreenOncePerChange()
        {
            var hub = new TinyMessengerHub();
            var requests = 0;
            hub.Subscribe<ClientSalesScreenRequiredMessage>(message => requests++);
            var license = new ReportedLicense();
            // The counter is subscribed before the service is built, so a request sent on
            // construction would also be counted; the zero asserted after the first Active report
            // rules that out.
            using (new ClientExpiredSalesScreenService(hub, license))
            {
                license.Report(License(LicenseStatus.Active));
                Assert.That(requests, Is.EqualTo(0));

                // Active to Expired is the first change into expiry, so exactly one request is
                // counted.
                license.Report(License(LicenseStatus.Expired));
                Assert.That(requests, Is.EqualTo(1));

                // Still expired: no new request.
                license.Report(License(LicenseStatus.Expired));
                Assert.That(requests, Is.EqualTo(1));

                // Leaving expiry and entering it again counts as a new change, which takes the
                // counter from 1 to 2.
                license.Report(License(LicenseStatus.Active));
                license.Report(License(LicenseStatus.Expired));
                Assert.That(requests, Is.EqualTo(2));
            }
        }

        [Test]
        public void UiGettingAnExpiredLicenceAtStartupAsksOnceAndAValidOneDoesNot()
        {
            var hub = new TinyMessengerHub();
            var requests = 0;
            hub.Subscribe<ClientSalesScreenRequiredMessage>(message => requests++);
            var license = new ReportedLicense();
            using (new ClientExpiredSalesScreenService(hub, license))
            {
                license.Report(License(LicenseStatus.Active));
                // With an active licence, the UI's licence-received signal asks for nothing.
                hub.Publish(new ClientSciterGotLicenseInfoMessage());
                Assert.That(requests, Is.EqualTo(0));

                license.Report(License(LicenseStatus.Expired));
                // The reset comes after the Expired report, which by the first test already asks
                // once, so only the requests caused by the two signals below are counted.
                requests = 0;
                hub.Publish(new ClientSciterGotLicenseInfoMessage());
                // A second signal with the licence still expired adds nothing, so the total stays
                // at 1.
                hub.Publish(new ClientSciterGotLicenseInfoMessage());
                Assert.That(requests, Is.EqualTo(1));
            }
        }
    }
}

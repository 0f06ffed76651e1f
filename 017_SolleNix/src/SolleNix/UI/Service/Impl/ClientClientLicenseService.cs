/*
 * Keeps a UI-side copy of the license info in sync with a service reached through the API client.
 * Entering a key, resetting and checking status each call the client and then Reload. Reload
 * fetches the info, converts it to the UI model and assigns it, and the setter raises
 * PropertyChanged only when the value differs. A license-changed message from the messenger hub
 * also triggers Reload. Any failure is logged and rethrown to the caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Utils;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.UI.Annotations;
using Sollenix.UI.Model;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    public class ClientClientLicenseService : IClientLicenseService
    {
        private readonly IApplicationApiClient m_ApiClient;
        /// <summary>
        /// Holds this placeholder until the first successful Reload: an expiry 30 days after
        /// construction, on the local clock.
        /// </summary>
        private LicenseInfoUI m_LicenseInfo = new LicenseInfoUI(){ExpirationDate = DateTime.Now.AddDays(30)};

        public ClientClientLicenseService(IApplicationApiClient apiClient, ITinyMessengerHub messengerHub)
        {
            m_ApiClient = apiClient;
            messengerHub.Subscribe<ServiceLicenseInfoChangedMessage>(LicenseChanged);
        }

        /// <summary>
        /// Locks on the instance, so a message-triggered reload and a UI action cannot overlap.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Reload()
        {
            try
            {
                var info = m_ApiClient.GetLicenseInfo();

                var licenseInfoUI = Sollenix.UI.Model.ModelConverter.ToLicenseInfoUI(info);
                LicenseInfo = licenseInfoUI;
            }
            catch (Exception exception)
            {
                Logger.Error("Can't reload license service. Error:{0}", exception);
                throw;
            }
        }

        public LicenseInfoUI LicenseInfo
        {
            get { return m_LicenseInfo; }
            private set
            {
                // Skips the notification when the new value Equals the current one.
                if (Equals(value, m_LicenseInfo)) return;
                m_LicenseInfo = value;
                OnPropertyChanged();
            }
        }

        private void LicenseChanged(ServiceLicenseInfoChangedMessage message)
        {
            // Reload rethrows on failure, so the exception leaves this handler.
            Reload();
        }

        public void EnterLicenseKey(string licenseKey)
        {
            try
            {
                m_ApiClient.EnterLicenseKey(licenseKey);
                // Runs only if the client call succeeded, so a failed key entry leaves LicenseInfo
                // as it was.
                Reload();
            }
            catch (Exception exception)
            {
                Logger.Error("Can't enter license key. Error:{0}", exception);
                throw;
            }
        }

        public void ResetLicense()
        {
            try
            {
                m_ApiClient.ResetLicense();
                Reload();
            }
            catch (Exception exception)
            {
                Logger.Error("Can't reset license. Error:{0}", exception);
                throw;
            }
        }

        public void CheckLicenseStatus()
        {
            try
            {
                m_ApiClient.CheckLicenseStatus();
                Reload();
            }
            catch (Exception exception)
            {
                Logger.Error("Can't check license status. Error:{0}", exception);
                throw;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Caches four values read through the IPC client: the application locale, protection status,
 * access check and license expiry. They are loaded lazily on the first property read. When the
 * service's state-changed or access-changed hub message arrives, all four are read again and the
 * host's matching client message is then published asynchronously, so subscribers get fresh
 * values. SetProtectionStatus touches only the cached protection flag, and only when the client
 * reports success. Dispose removes both hub subscriptions.
 */
using System;
using Sollenix.BrowserExtensionHost.Events;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using TinyMessenger;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    /// <summary>
    /// The application's state as last read from the service; read again when the service reports a change,
    /// which is then passed on to the host's own subscribers.
    /// </summary>
    public class AppStateCacheService : IAppStateCacheService
    {
        private readonly IHostApplicationApiClient client;

        private readonly ITinyMessengerHub hub;

        private readonly TinyMessageSubscriptionToken stateToken;

        private readonly TinyMessageSubscriptionToken accessToken;

        /// <summary>
        /// Guards the five cache fields. Load runs only while this lock is held.
        /// </summary>
        private readonly object cacheLock = new object();

        private bool isLoaded;

        private string appLocale;

        private bool isProtectionEnabled;

        private bool isAuthorized;

        private bool isStoredLicenseExpired;

        public AppStateCacheService(IHostApplicationApiClient client, ITinyMessengerHub hub)
        {
            this.client = client;
            this.hub = hub;
            // A reload runs even when nothing has been loaded yet, so the first change message
            // triggers a full read through the client.
            this.stateToken = hub.Subscribe<ServiceApplicationStateChangedMessage>(m => this.Reload(new ClientApplicationStateChangedMessage()));
            this.accessToken = hub.Subscribe<ServiceAccessChangedMessage>(m => this.Reload(new ClientAccessChangedMessage()));
        }

        /// <summary>
        /// Each getter holds the lock only for the load check and reads the field after releasing
        /// it.
        /// </summary>
        public string AppLocale { get { this.EnsureLoaded(); return this.appLocale; } }

        public bool IsProtectionEnabled { get { this.EnsureLoaded(); return this.isProtectionEnabled; } }

        public bool IsAuthorized { get { this.EnsureLoaded(); return this.isAuthorized; } }

        public bool IsStoredLicenseExpired { get { this.EnsureLoaded(); return this.isStoredLicenseExpired; } }

        public bool SetProtectionStatus(bool isEnabled)
        {
            // The cache changes only when the client returns true. On false the cached flag keeps
            // its previous value. If the cache was never loaded, the next property read still
            // calls Load and fetches the real status.
            var applied = this.client.SetProtectionStatus(isEnabled, null);
            if (applied)
            {
                lock (this.cacheLock)
                {
                    this.isProtectionEnabled = isEnabled;
                }
            }

            return applied;
        }

        private void EnsureLoaded()
        {
            lock (this.cacheLock)
            {
                if (!this.isLoaded)
                {
                    this.Load();
                }
            }
        }

        private void Load()
        {
            this.appLocale = this.client.GetApplicationLocale();
            this.isProtectionEnabled = this.client.GetProtectionStatus(null);
            this.isAuthorized = this.client.CheckAccess();
            var license = this.client.GetLicenseInfo();
            // A null license counts as not expired. Otherwise the expiration is compared with
            // local DateTime.Now; an expiration one second in the past marks it expired.
            this.isStoredLicenseExpired = license != null && license.ExpirationDate < DateTime.Now;
            // Set only after all four client calls return. If one of them throws, the flag stays
            // false and the next property read tries again.
            this.isLoaded = true;
        }

        private void Reload(ClientMessage changedMessage)
        {
            lock (this.cacheLock)
            {
                this.Load();
            }

            // Published after the lock is released, so handlers that read the properties see the
            // reloaded values and don't wait on the reload.
            this.hub.PublishAsync(changedMessage);
        }

        public void Dispose()
        {
            // Only unsubscribes. The client and the hub are not disposed here.
            this.hub.Unsubscribe<ServiceApplicationStateChangedMessage>(this.stateToken);
            this.hub.Unsubscribe<ServiceAccessChangedMessage>(this.accessToken);
        }
    }
}

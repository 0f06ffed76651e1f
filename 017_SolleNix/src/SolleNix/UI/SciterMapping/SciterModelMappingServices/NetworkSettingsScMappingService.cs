/*
 * Builds the UI network settings model from the network settings storage and from the HTTPS
 * exclusions domain list. The base class maps the storage. The exclusions list arrives through the
 * domains-list observer and contributes only its enabled flag and a count of enabled domains. A
 * reload first asks the observer for the current lists, then lets the base remap the storage and
 * raise Reloaded.
 */
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Global.Model.Domains;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class NetworkSettingsScMappingService : SciterModelMappingServiceBase<NetworkSettings>, ISciterInitReloadable, IReloadable
    {
        private readonly IDomainsListObserver m_DomainsListObserver;

        public NetworkSettingsScMappingService(
            IConsumer<NetworkSettings> consumer,
            IReloadableStorage<Global.Model.Settings.NetworkSettings> networkSettingsProvider,
            ITinyMessengerHub hub,
            IDomainsListObserver domainsListObserver) : base(consumer, hub)
        {
            UseReloadableStorage(networkSettingsProvider);

            m_DomainsListObserver = domainsListObserver;
            // The callback is registered for the HTTPS exclusions list only and writes just the
            // two HttpsSettings fields.
            m_DomainsListObserver.Observe(DomainsListType.HttpsExclusions, UpdateDomainExclusions);
        }

        private void UpdateDomainExclusions(Global.Model.Protobuf.DomainsList httpsExclusions)
        {
            // With no list yet, the enabled flag and the count keep whatever the value already
            // holds.
            if (httpsExclusions == null)
            {
                Logger.Verbose("[NetworkSettingsScMappingService.UpdateDomainExclusions]: Trusted domains has not been initialize. Using default value");
                return;
            }

            var isHttpsExclusionsEnabled = httpsExclusions.Enabled;
            // Counts only domains that are switched on: three domains with two enabled give a
            // count of 2, whatever the list-wide Enabled flag says.
            var httpsExclusionsCount = httpsExclusions.Domains.Count(d => d.Enabled);
            ReplaceValue(
                nextValue =>
                    {
                        nextValue.HttpsSettings.HttpsExclusionsEnabled = isHttpsExclusionsEnabled;
                        nextValue.HttpsSettings.HttpsExclusionsCount = httpsExclusionsCount;
                    });
        }

        protected override void ReloadInner()
        {
            m_DomainsListObserver.PullCurrentValues();
            base.ReloadInner();
        }

        public override void Dispose()
        {
            // The observer is released before the base unhooks its storage.
            m_DomainsListObserver?.Dispose();
            base.Dispose();
        }
    }
}

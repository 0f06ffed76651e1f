/*
 * Maps the protection settings storage into the browsing security model for the Sciter UI by
 * registering that storage with the base class.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class BrowsingSecuritySettingsScMappingService : SciterModelMappingServiceBase<BrowsingSecuritySettings>
    {
        public BrowsingSecuritySettingsScMappingService(IConsumer<BrowsingSecuritySettings> consumer, IReloadableStorage<ProtectionSettings> protectionSettingsProvider, ITinyMessengerHub hub) : base(consumer, hub, true)
        {
            // Registered storage is the only data source, so all mapping work is left to the base
            // class.
            this.UseReloadableStorage(protectionSettingsProvider);
        }
    }
}

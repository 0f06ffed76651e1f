/*
 * Builds the UI parental control model from protection settings and from two domain lists, the
 * allow list and the block list. The base class maps the protection settings. Each list is
 * delivered by the domains-list observer to its own callback, mapped to the UI list type and
 * stored in its own field. A reload asks the observer for the current lists before the base remaps
 * the storage and raises Reloaded.
 */
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;
using DomainsList = Sollenix.Global.Model.Protobuf.DomainsList;
using ParentalControlSettings = SolleNix.Sciter.Types.ParentalControlSettings;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class ParentalControlSettingsScMappingService : SciterModelMappingServiceBase<ParentalControlSettings>, ISciterInitReloadable, IReloadable
    {
        /// <summary>
        /// Converts a list from the global model into the UI list type; both callbacks use it.
        /// </summary>
        private readonly IMapper<DomainsList, SolleNix.Sciter.Types.DomainsList> m_DomainsListMapper;
        private readonly IDomainsListObserver m_DomainsListObserver;

        public ParentalControlSettingsScMappingService(
            IMapper<DomainsList, SolleNix.Sciter.Types.DomainsList> domainsListMapper,
            IConsumer<ParentalControlSettings> consumer,
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IDomainsListObserver domainsListObserver,
            ITinyMessengerHub hub) : base(consumer, hub)
        {
            UseReloadableStorage(protectionSettingsProvider);

            m_DomainsListMapper = domainsListMapper;
            m_DomainsListObserver = domainsListObserver;
            // Each list type has its own callback, so an update of one list leaves the other field
            // untouched.
            m_DomainsListObserver.Observe(DomainsListType.ParentalControlAllowList, UpdateAllowList);
            m_DomainsListObserver.Observe(DomainsListType.ParentalControlBlockList, UpdateBlockList);
        }

        private void UpdateAllowList(DomainsList allowList)
        {
            // A null list is skipped and the previous allow list stays in the value.
            if (allowList == null)
            {
                Logger.Warn("[ParentalControlSettingsScMappingService.UpdateAllowList]: Allowlist is null. Default value will be used");
                return;
            }

            // Mapping runs before ReplaceValue takes the lock, so only the field assignment
            // happens while the lock is held.
            var mappedAllowList = m_DomainsListMapper.Map(allowList);
            ReplaceValue(
                nextValue =>
                    {
                        nextValue.DomainsAllowlist = mappedAllowList;
                    });
        }
        
        private void UpdateBlockList(DomainsList blockList)
        {
            if (blockList == null)
            {
                // As with the allow list, null leaves the current block list in place.
                Logger.Warn("[ParentalControlSettingsScMappingService.UpdateBlockList]: Block list is null. Default value will be used");
                return;
            }

            var mappedBlockList = m_DomainsListMapper.Map(blockList);
            ReplaceValue(
                nextValue =>
                    {
                        nextValue.DomainsBlocklist = mappedBlockList;
                    });
        }

        protected override void ReloadInner()
        {
            m_DomainsListObserver.PullCurrentValues();
            base.ReloadInner();
        }

        public override void Dispose()
        {
            // Released before the base unhooks the protection settings storage.
            m_DomainsListObserver?.Dispose();
            base.Dispose();
        }
    }
}

/*
 * Keeps a UI model for adding or editing user rules and tells listeners when user rules change. It
 * registers no storage, so its value stays the default instance until a save replaces it. A
 * user-rules update from the filter subscription service and a request message on the hub both
 * just raise Reloaded with the current value.
 */
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.Consumers;
using TinyMessenger;
using AddOrEditUserRuleRequest = SolleNix.Sciter.Types.AddOrEditUserRuleRequest;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    /// <summary>
    ///     Mapps IClientFilterSubscriptionService to AddOrEditUserRuleRequest
    ///     This mapping is transfering from the client to sciter.
    /// </summary>
    public class UserRulesViewStateScMappingService : SciterModelMappingServiceBase<AddOrEditUserRuleRequest>
    {
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;

        /// <summary>
        /// .ctor
        /// </summary>
        public UserRulesViewStateScMappingService(IConsumer<AddOrEditUserRuleRequest> consumer,
            IClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub) : base(consumer,
            hub)
        {
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            // Detached around each save by the hooks below, and for good in Dispose.
            m_ClientFilterSubscriptionService.UserRulesUpdated += OnUserRulesChanged;

            hub.Subscribe<ClientSciterUserRulesUpdateRequestMessage>(OnSciterUserRulesUpdateRequestMessage);
        }

        /// <summary>
        ///     On ClientSciterUserRulesUpdateRequestMessage - Raising consume event
        /// </summary>
        /// <param name="obj"></param>
        private void OnSciterUserRulesUpdateRequestMessage(ClientSciterUserRulesUpdateRequestMessage obj)
        {
            OnReloaded();
        }

        private void OnUserRulesChanged(int filterId, FilterSubscriptionType filterType)
        {
            // The filter id and type are ignored; every user rules update raises the same
            // notification.
            OnReloaded();
        }

        protected override void DoBeforeSaveValue()
        {
            base.DoBeforeSaveValue();
            // Detached while the saved value is assigned, so a rules update raised in that span
            // does not raise Reloaded.
            m_ClientFilterSubscriptionService.UserRulesUpdated -= OnUserRulesChanged;
        }

        protected override void DoAfterSaveValue()
        {
            base.DoAfterSaveValue();
            m_ClientFilterSubscriptionService.UserRulesUpdated += OnUserRulesChanged;
        }

        /// <summary>
        ///     Disposes and unsubscribes from events
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Detached after the base has run its dispose actions.
            m_ClientFilterSubscriptionService.UserRulesUpdated -= OnUserRulesChanged;
        }
    }
}

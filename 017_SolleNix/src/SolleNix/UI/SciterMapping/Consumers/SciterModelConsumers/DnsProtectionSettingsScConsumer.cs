/*
 * Applies DNS protection settings from the Sciter UI in two steps. First it sets the state of the
 * user rules filter subscription from the message's user rules flag. Then the base consumer maps
 * the message into the DNS settings storage.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons;
    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using Sollenix.UI.Service;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class DnsProtectionSettingsScConsumer
        : SciterModelConsumerBase<DnsProtectionSettings>
    {
        /// <summary>
        /// Sciter's client filter subscription service.
        /// </summary>
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DnsProtectionSettingsScConsumer" /> class.
        /// </summary>
        /// <param name="dnsSettingsProvider">Dns settings provider.</param>
        /// <param name="filterSubscriptionService">Client filter subscription service.</param>
        public DnsProtectionSettingsScConsumer(
            IReloadableStorage<DnsSettings> dnsSettingsProvider,
            IClientFilterSubscriptionService filterSubscriptionService)
        {
            this.m_FilterSubscriptionService = filterSubscriptionService;
            this.AddDestinationStorage(dnsSettingsProvider);
        }

        /// <inheritdoc />
        protected override void OnValueConsumed(DnsProtectionSettings value)
        {
            // With installIfMissing set, the user filter is installed as a DNS subscription if it
            // is absent, so enabling user rules works before the filter exists.
            this.m_FilterSubscriptionService.UpdateFilterSubscriptionState(
                RustConstants.UserFilterId,
                value.UserRulesEnabled,
                null,
                installIfMissing: true,
                Commons.Model.AdBlocker.FilterSubscriptionType.Dns);

            // Runs after the subscription update, so a throw there leaves the DNS storage unsaved.
            base.OnValueConsumed(value);
        }
    }
}

/*
 * Tells the Sciter UI when regional filter settings may have changed. Two sources feed it: reloads
 * of the mapped RegionalFiltersSettings, and ClientRegionsListChangedMessage on the TinyMessenger
 * hub. Both go through ThrottleEvent under the same key and delay. The notification carries only
 * an EmptyValue, so the UI gets no settings data from it. Dispose releases the hub token and
 * detaches the reload handler.
 */
using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Threading;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Events;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using TinyMessenger;

namespace SolleNix.Sciter
{
    /// <inheritdoc cref="IRegionalFiltersSettingsCallbackService" />
    public class RegionalFiltersSettingsCallbackService : BaseCallbackService, IRegionalFiltersSettingsCallbackService, IDisposable
    {
        /// <summary>
        /// Both handlers throttle under this single key, so a region-list message and a settings
        /// reload are grouped by ThrottleEvent as one notification kind.
        /// </summary>
        private static readonly string ON_REGIONAL_FILTERS_SETTINGS_UPDATED_THROTTLE_KEY =
            MethodsNames.OnRegionalFiltersSettingsUpdated;

        /// <summary>
        /// Delay passed with the shared key on every throttle call.
        /// </summary>
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        private ITinyMessengerHub m_Hub;

        private IMappingService<RegionalFiltersSettings> m_RegionalFiltersSettingsMappingService;

        private TinyMessageSubscriptionToken m_ClientRegionsListChangedMessageToken;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_RegionalFiltersSettingsMappingService = IoC.Resolve<IMappingService<RegionalFiltersSettings>>();
            m_Hub = IoC.Resolve<ITinyMessengerHub>();
        }

        private void SubscribeToEvents()
        {
            m_RegionalFiltersSettingsMappingService.Reloaded += OnRegionalFiltersSettingsUpdatedInner;
            // The token is kept because disposing a TinyMessenger subscription token removes the
            // subscription; UnsubscribeFromEvents relies on this.
            m_ClientRegionsListChangedMessageToken = m_Hub.Subscribe<ClientRegionsListChangedMessage>(OnRegionsListUpdated);
        }

        private void OnRegionsListUpdated(ClientRegionsListChangedMessage message)
        {
            ThrottleEvent.Throttle(ON_REGIONAL_FILTERS_SETTINGS_UPDATED_THROTTLE_KEY, 
                () => OnRegionalFiltersSettingsUpdated(EmptyValue.Instance),
                THROTTLE_DELAY);
        }

        private void OnRegionalFiltersSettingsUpdatedInner(object sender, RegionalFiltersSettings regionalFiltersSettings)
        {
            // The reloaded settings argument is not forwarded; the UI always receives
            // EmptyValue.Instance.
            ThrottleEvent.Throttle(ON_REGIONAL_FILTERS_SETTINGS_UPDATED_THROTTLE_KEY, 
                () => OnRegionalFiltersSettingsUpdated(EmptyValue.Instance),
                THROTTLE_DELAY);
        }

        private void UnsubscribeFromEvents()
        {
            m_ClientRegionsListChangedMessageToken?.Dispose();
            // Detaches the same handler that SubscribeToEvents attached, so after Dispose reloads
            // no longer reach this instance.
            m_RegionalFiltersSettingsMappingService.Reloaded -= OnRegionalFiltersSettingsUpdatedInner;
        }

        public RegionalFiltersSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because both m_Hub and the mapping service are used
            // here.
            SubscribeToEvents();
        }

        /// <inheritdoc />
        public EmptyValue OnRegionalFiltersSettingsUpdated(EmptyValue obj)
        {
            const string methodName = MethodsNames.OnRegionalFiltersSettingsUpdated;
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}

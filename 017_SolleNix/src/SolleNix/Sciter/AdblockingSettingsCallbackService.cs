/*
 * Pushes adblocking settings changes to the Sciter UI. The constructor resolves services from
 * ClientServiceLocator.IoC before subscribing, because SubscribeToEvents dereferences the mapping
 * service and domains observer that ResolveServices assigns. When the mapping service raises
 * Reloaded, a throttled call sends only an EmptyValue to Sciter, not the settings themselves.
 * Dispose detaches the Reloaded handler and disposes the observer.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;
    using Sollenix.UI;
    using Sollenix.UI.Sciter;
    using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
    using Sollenix.UI.SciterMapping.SciterModelMappingServices;
    using SolleNix.Utils.Threading;
    using Sollenix.Global.Model.Domains;
    using TinyMessenger;
    using Sollenix.UI.Service;

    /// <summary>
    /// <see cref="IAdblockingSettingsCallbackService"/>
    /// </summary>
    public class AdblockingSettingsCallbackService : BaseCallbackService, IAdblockingSettingsCallbackService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// The throttle key is the string "OnAdblockingSettingsUpdated" produced by nameof. Being
        /// static, it is the same for every instance of this class.
        /// </summary>
        private static readonly string ON_ADBLOCKING_SETTINGS_UPDATED_THROTTLE_KEY =
            nameof(OnAdblockingSettingsUpdated);

        /// <summary>
        /// Delay of 200 milliseconds, handed to ThrottleEvent.Throttle for each Reloaded event.
        /// </summary>
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);
     
        /// <inheritdoc cref="ResolveServices()"/>
        private ITinyMessengerHub m_Hub;

        /// <inheritdoc cref="ResolveServices()"/>
        private IDomainsListObserver m_DomainsListObserver;

        /// <inheritdoc cref="ResolveServices()"/>
        private IMappingService<SolleNix.Sciter.Types.AdblockingSettings> m_AdblockingSettingsMappingService;

        /// <inheritdoc cref="ResolveServices()" />
        private IClientRegionsListService m_RegionsListService;


        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #endregion

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
            ClientServiceLocator.IoC.Resolve<IClientFilterRuleService>();
            m_AdblockingSettingsMappingService =
                ClientServiceLocator.IoC.Resolve<IMappingService<SolleNix.Sciter.Types.AdblockingSettings>>();
            m_DomainsListObserver = ClientServiceLocator.IoC.Resolve<IDomainsListObserver>();
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
            // UnsubscribeFromEvents removes this same method, so the two lines must name the same
            // handler.
            m_AdblockingSettingsMappingService.Reloaded += OnAdblockingSettingsUpdatedInner;
            // Registers OnDomainsAllowListUpdated with the observer for the AdblockingAllowList
            // domains list type.
            m_DomainsListObserver.Observe(DomainsListType.AdblockingAllowList,
                OnDomainsAllowListUpdated);
        }

        private void OnDomainsAllowListUpdated(Sollenix.Global.Model.Protobuf.DomainsList list)
        {
            SciterConversionHelper.ToSciter<Sollenix.Global.Model.Protobuf.DomainsList, Types.DomainsList>(list);
        }

        private void OnAdblockingSettingsUpdatedInner(object sender, SolleNix.Sciter.Types.AdblockingSettings adblockingSettings)
        {
            // Every reload goes through ThrottleEvent.Throttle under the single static key with
            // the 200 ms delay. The lambda sends EmptyValue.Instance, so the UI gets a notice
            // rather than the reloaded adblockingSettings object.
            ThrottleEvent.Throttle(ON_ADBLOCKING_SETTINGS_UPDATED_THROTTLE_KEY, () =>
            {
                OnAdblockingSettingsUpdated(EmptyValue.Instance);
            }, delay: THROTTLE_DELAY);
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
            m_AdblockingSettingsMappingService.Reloaded -= OnAdblockingSettingsUpdatedInner;
            // The null-conditional call lets Dispose run even if the observer was never resolved.
            m_DomainsListObserver?.Dispose();
        }
        #endregion

        #region IAdblockingSettingsCallbackService

        /// <summary>
        /// Constructor <see cref="AdblockingSettingsCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public AdblockingSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IAdblockingSettingsCallbackService.OnAdblockingSettingsUpdated"/>
        public EmptyValue OnAdblockingSettingsUpdated(EmptyValue obj)
        {
            // Builds "AdblockingSettingsCallbackService.OnAdblockingSettingsUpdated" and forwards
            // obj, which is EmptyValue.Instance when called from the throttled path.
            var methodName = m_CurrentTypeName + ".OnAdblockingSettingsUpdated";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        #endregion
    }
}

/*
 * Forwards application settings changes and settings-import requests from .NET to the Sciter UI.
 * ResolveServices takes the settings mapping service, an
 * EntireConfiguration-to-SettingsFromImportUrl mapper and the messenger hub from
 * ClientServiceLocator.IoC. The constructor runs it before SubscribeToEvents, which uses the
 * service and the hub. Settings reloads pass through a 200 ms throttle and send the value read
 * when the delay ends, while an import click is mapped and sent at once.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;
    using Sollenix.Commons.Mapping;

    using Sollenix.UI;
    using Sollenix.UI.Events;
    using Sollenix.UI.SciterMapping.SciterModelMappingServices;
    using SolleNix.Utils.Threading;
    using TinyMessenger;
    using Sollenix.Commons.Model.Settings;

    /// <summary>
    /// <see cref="IApplicationSettingsCallbackService"/>
    /// </summary>
    public class ApplicationSettingsCallbackService : BaseCallbackService, IApplicationSettingsCallbackService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Static key, the string "OnApplicationSettingsUpdated", shared by every instance of this
        /// class.
        /// </summary>
        private static readonly string ON_APPLICATION_SETTINGS_UPDATED_THROTTLE_KEY =
            nameof(OnApplicationSettingsUpdated);

        /// <summary>
        /// Delay passed to ThrottleEvent.Throttle on every reload.
        /// </summary>
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);


        /// <inheritdoc cref="ResolveServices()"/>
        private IMappingService<SolleNix.Sciter.Types.ApplicationSettings> m_ApplicationSettingsMappingService;


        /// <inheritdoc cref="ResolveServices()"/>
        private IMapper<EntireConfiguration, SettingsFromImportUrl> m_EntireConfigurationToSettingsFromImportUrlMapper;

        /// <inheritdoc cref="SubscribeToEvents()"/>
        private ITinyMessengerHub m_Hub;

        /// <inheritdoc cref="SubscribeToEvents()"/>
        private TinyMessageSubscriptionToken m_UserImportSettingsClickedSubscription;

        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #endregion

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
            m_ApplicationSettingsMappingService =
                ClientServiceLocator.IoC.Resolve<IMappingService<SolleNix.Sciter.Types.ApplicationSettings>>();
            m_EntireConfigurationToSettingsFromImportUrlMapper =
                ClientServiceLocator.IoC
                    .Resolve<IMapper<EntireConfiguration, SettingsFromImportUrl>>();
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
            m_ApplicationSettingsMappingService.Reloaded += OnApplicationSettingsUpdatedInner;
            // The token is kept so UnsubscribeFromEvents can end the hub subscription.
            m_UserImportSettingsClickedSubscription =
                m_Hub.Subscribe<UserImportSettingsClickedMessage>(OnUserImportSettingsClickedInner);
        }

        private void OnApplicationSettingsUpdatedInner(object sender, SolleNix.Sciter.Types.ApplicationSettings applicationSettings)
        {
            ThrottleEvent.Throttle(ON_APPLICATION_SETTINGS_UPDATED_THROTTLE_KEY, () =>
            {
                // The value is read from the mapping service when the delayed action runs, not
                // taken from the applicationSettings argument. Sciter therefore gets the settings
                // as they stand at that time.
                var data = m_ApplicationSettingsMappingService.GetValue();
                OnApplicationSettingsUpdated(data);
            }, delay: THROTTLE_DELAY);
        }

        private void OnUserImportSettingsClickedInner(UserImportSettingsClickedMessage message)
        {
            // Mapping happens first and ImportUrl is overwritten after it, so the URL from the
            // message replaces whatever the mapper set.
            var settings = m_EntireConfigurationToSettingsFromImportUrlMapper.Map(message.EntireConfiguration);
            settings.ImportUrl = message.UserConfigurationUrl;
            // Sent straight to Sciter, with no throttle.
            OnImportSettingsUrlClicked(settings);
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
            // Removes the same delegate added in SubscribeToEvents. The token is null-checked, so
            // Dispose still runs if the subscription was never made.
            m_ApplicationSettingsMappingService.Reloaded -= OnApplicationSettingsUpdatedInner;
            m_UserImportSettingsClickedSubscription?.Dispose();
        }
        #endregion

        #region IApplicationSettingsCallbackService

        /// <summary>
        /// Constructor <see cref="ApplicationSettingsCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public ApplicationSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IApplicationSettingsCallbackService.OnApplicationSettingsUpdated"/>
        public EmptyValue OnApplicationSettingsUpdated(SolleNix.Sciter.Types.ApplicationSettings obj)
        {
            // Builds "ApplicationSettingsCallbackService.OnApplicationSettingsUpdated" and
            // forwards obj; a new EmptyValue is returned.
            var methodName = m_CurrentTypeName + ".OnApplicationSettingsUpdated";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        /// <inheritdoc cref="IApplicationSettingsCallbackService.OnImportSettingsUrlClicked"/>
        public EmptyValue OnImportSettingsUrlClicked(SettingsFromImportUrl obj)
        {
            // Same pattern, with the name ending in ".OnImportSettingsUrlClicked".
            var methodName = m_CurrentTypeName + ".OnImportSettingsUrlClicked";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose only unsubscribes; it does not dispose the resolved services.
            UnsubscribeFromEvents();
        }

        #endregion
    }
}

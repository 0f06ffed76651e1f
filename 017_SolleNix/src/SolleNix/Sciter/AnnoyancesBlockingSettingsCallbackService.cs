/*
 * Pushes annoyances-blocking notifications to the Sciter UI and holds them back while a settings
 * reset is in progress. ResolveServices fetches the messenger hub and mapping service before
 * SubscribeToEvents, which dereferences both, registers two hub messages and a Reloaded handler. A
 * reload becomes a throttled EmptyValue notice unless the reset marker file exists. A language
 * change asks the mapping service to reload, a consent message forwards its filters to Sciter at
 * once, and Dispose releases the two hub tokens.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using System.IO;

namespace SolleNix.Sciter
{
    using System;
    using TinyMessenger;
    using Sollenix.UI;
    using Sollenix.UI.Events;
    using Sollenix.UI.SciterMapping.SciterModelMappingServices;
    using SolleNix.Utils.Base;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Threading;
    using Sollenix.Commons.Settings;

    /// <summary>
    /// <see cref="IAnnoyancesBlockingSettingsCallbackService"/>
    /// </summary>
    public class AnnoyancesBlockingSettingsCallbackService : BaseCallbackService,
        IAnnoyancesBlockingSettingsCallbackService, IDisposable
    {
        /// <summary>
        /// Static throttle key equal to "OnAnnoyancesBlockingSettingsUpdated", shared by all
        /// instances of this class.
        /// </summary>
        private static readonly string ON_ANNOYANCES_BLOCKING_SETTINGS_UPDATED_THROTTLE_KEY =
            nameof(OnAnnoyancesBlockingSettingsUpdated);

        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Logged each time a push is skipped, both before scheduling and inside the delayed
        /// action.
        /// </summary>
        private const string SETTINGS_RESET_IN_PROGRESS_MESSAGE = 
            "Settings reset to defaults is in progress, will not push annoyances blocking settings to Sciter";

        /// <inheritdoc cref="SubscribeToEvents"/>
        private ITinyMessengerHub m_Hub;

        /// <inheritdoc cref="SubscribeToEvents"/>
        private TinyMessageSubscriptionToken m_ClientLanguageChangedMessageToken;

        /// <inheritdoc cref="ResolveServices()"/>
        private IMappingService<SolleNix.Sciter.Types.AnnoyancesBlockingSettings>
            m_AnnoyancesBlockingSettingsMappingService;

        /// <inheritdoc cref="ResolveServices()" />
        private TinyMessageSubscriptionToken m_ClientShowConsentForOtherAnnoyancesFiltersMessageToken;


        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
            m_AnnoyancesBlockingSettingsMappingService =
                ClientServiceLocator.IoC.Resolve<IMappingService<SolleNix.Sciter.Types.AnnoyancesBlockingSettings>>();
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
            // The hub tokens are kept so UnsubscribeFromEvents can dispose them.
            m_ClientShowConsentForOtherAnnoyancesFiltersMessageToken =
                m_Hub.Subscribe<ClientShowConsentForOtherAnnoyancesFiltersMessage>(ShowFiltersConsentDialog);

            m_ClientLanguageChangedMessageToken =
                m_Hub.Subscribe<ClientLanguageChangedMessage>(OnClientLanguageChangedMessage);

            m_AnnoyancesBlockingSettingsMappingService.Reloaded += AnnoyancesBlockingSettingsMappingServiceOnReloaded;
        }

        private void AnnoyancesBlockingSettingsMappingServiceOnReloaded(object sender, Types.AnnoyancesBlockingSettings e)
        {
            // First check: if the reset marker exists when Reloaded fires, nothing is scheduled at
            // all.
            if (IsResetInProgress())
            {
                Logger.Info(SETTINGS_RESET_IN_PROGRESS_MESSAGE);
                return;
            }

            ThrottleEvent.Throttle(ON_ANNOYANCES_BLOCKING_SETTINGS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    // Second check inside the delayed action, because a reset can begin during the
                    // 200 ms between scheduling and running. For example, a reload at time 0 is
                    // still dropped if the marker file appears at 100 ms.
                    if (IsResetInProgress())
                    {
                        Logger.Info(SETTINGS_RESET_IN_PROGRESS_MESSAGE);
                        return;
                    }

                    // Sends only EmptyValue.Instance; the reloaded object in e is not forwarded.
                    OnAnnoyancesBlockingSettingsUpdated(EmptyValue.Instance);
                },
                delay: THROTTLE_DELAY);
        }

        private static bool IsResetInProgress()
        {
            // The reset state is read from disk on every call, so it reflects the file at
            // Locations.SettingsResetToDefaultsFile at that moment and is never cached.
            return File.Exists(Locations.SettingsResetToDefaultsFile);
        }

        private void OnClientLanguageChangedMessage(ClientLanguageChangedMessage obj)
        {
            Logger.InfoBeforeCall();
            // Wrapped by before- and after-call log entries; this handler itself makes no Sciter
            // call.
            m_AnnoyancesBlockingSettingsMappingService.Reload();
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Passes message.FiltersToConsent.Filters straight to Sciter, without the reset check or
        /// throttle used for settings reloads.
        /// </summary>
        private void ShowFiltersConsentDialog(ClientShowConsentForOtherAnnoyancesFiltersMessage message)
        {
            // Send message to sciter to open dialog.
            OnForceShowFiltersConsentDialog(message.FiltersToConsent.Filters);
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
            // The null-conditional calls let Dispose run even if a subscription was never made.
            m_ClientLanguageChangedMessageToken?.Dispose();
            m_ClientShowConsentForOtherAnnoyancesFiltersMessageToken?.Dispose();
        }
        #endregion

        #region IAnnoyancesBlockingSettingsCallbackService

        /// <summary>
        /// Constructor <see cref="AnnoyancesBlockingSettingsCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public AnnoyancesBlockingSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IAnnoyancesBlockingSettingsCallbackService.OnAnnoyancesBlockingSettingsUpdated"/>
        public EmptyValue OnAnnoyancesBlockingSettingsUpdated(EmptyValue obj)
        {
            // The name sent is
            // "AnnoyancesBlockingSettingsCallbackService.OnAnnoyancesBlockingSettingsUpdated"; the
            // argument is passed through and a new EmptyValue returned.
            var methodName = m_CurrentTypeName + ".OnAnnoyancesBlockingSettingsUpdated";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        /// <inheritdoc cref="IAnnoyancesBlockingSettingsCallbackService.OnForceShowFiltersConsentDialog"/>
        public EmptyValue OnForceShowFiltersConsentDialog(AnnoyancesFilters obj)
        {
            var methodName = m_CurrentTypeName + ".OnForceShowFiltersConsentDialog";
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

/*
 * Maps general settings, the user's chosen color theme, the OS light or dark mode and the
 * side-panel preference into the application settings model for the Sciter UI. The constructor
 * sets the initial language and theme, registers the general settings storage, and listens to
 * three triggers. These are a hub message when the system theme changes, the preferences service's
 * theme event, and this service's own Reloaded event. Every reload and every system theme message
 * reapplies the system theme fields. A user theme change is handled on a thread-pool task, and
 * only changes the value if the theme actually differs.
 */
using System;
using Sollenix.UI.Sciter;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using Sollenix.Commons;
using Sollenix.Commons.Localization;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.StateService;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class ApplicationSettingsScMappingService : SciterModelMappingServiceBase<ApplicationSettings>, ISciterInitReloadable, IReloadable
    {
        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;
        private readonly IClientUserPreferencesStateService m_ClientUserPreferencesStateService;

        /// <summary>
        /// Held so Dispose can end the hub subscription.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ClientSystemColorThemeChangedMessageToken;

        public ApplicationSettingsScMappingService(IConsumer<ApplicationSettings> consumer,
                                                   IReloadableStorage<GeneralSettings> generalSettingsStorage, IClientUserPreferencesService clientUserPreferencesService, IClientUserPreferencesStateService clientUserPreferencesStateService, ITinyMessengerHub hub) : base(consumer, hub)
        {
            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_ClientUserPreferencesStateService = clientUserPreferencesStateService;
            
            // Uses the fallback language constant when there is no application language or the
            // mapper returns null.
            Value.LanguageCode = SciterLanguageCodeMapper.ToSciterCode(Localization.ApplicationLanguage?.Name) ?? Constants.FALLBACK_LANGUAGE;

            this.UseReloadableStorage(generalSettingsStorage);
            
            // The theme id comes from the preferences state service and is converted to the Sciter
            // enum.
            Value.ColorTheme = m_ClientUserPreferencesStateService.ThemeId.ToSciter();
            Value.LanguageCode = Localization.ApplicationLanguage?.Name ?? string.Empty;

            m_ClientSystemColorThemeChangedMessageToken = hub.Subscribe<ClientSystemColorThemeChangedMessage>(OnSystemColorThemeChanged);

            m_ClientUserPreferencesService.OnThemeChanged += OnThemeChanged;

            // After each reload, the system theme fields are written again, so they reflect the
            // current OS mode.
            Reloaded += OnApplicationSettingsReloaded;
        }


        private void OnApplicationSettingsReloaded(object sender, ApplicationSettings b)
        {
            ApplySystemColorTheme();
        }


        private void ApplySystemColorTheme()
        {
            // SystemUtils.IsLightMode true gives Light, false gives Dark. EnableSystemTheme is
            // always set to true here.
            var systemColorTheme = SystemUtils.IsLightMode ? SystemColorTheme.Light : SystemColorTheme.Dark;
            var isSidePanelShown = m_ClientUserPreferencesService.IsSidePanelShown;

            ReplaceValue(nextValue =>
            {
                nextValue.EnableSystemTheme = true;
                nextValue.SystemColorTheme = systemColorTheme;
                nextValue.IsSidePanelShown = isSidePanelShown;
            });
        }


        private void OnSystemColorThemeChanged(ClientSystemColorThemeChangedMessage b)
        {
            ApplySystemColorTheme();
            // Raises the reloaded notification by hand, because this path changes the value
            // without going through a storage reload.
            OnReloaded();
        }


        private void OnThemeChanged(object sender, EventArgs e)
        {
            // Runs off the caller's thread. The try/catch keeps an exception inside the task and
            // logs it with the model type name.
            FastThreadPool.SubmitTask(() =>
            {
                try
                {
                    var colorTheme = m_ClientUserPreferencesStateService.ThemeId.ToSciter();
                    // Skips both ReplaceValue and the notification when the theme is unchanged, so
                    // repeated events produce no extra updates.
                    if (Value.ColorTheme == colorTheme) return;

                    ReplaceValue(nextValue =>
                    {
                        nextValue.ColorTheme = colorTheme;
                    });
                    OnReloaded();
                }
                catch (System.Exception ex)
                {
                    Logger.Error("{0}.OnThemeChanged(): Exception occured '{1}'.", nameof(ApplicationSettings), ex);
                }
            });
        }

        /// <summary>
        /// Ends the hub subscription and detaches both event handlers after the base disposal.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            m_ClientSystemColorThemeChangedMessageToken?.Dispose();

            m_ClientUserPreferencesService.OnThemeChanged -= OnThemeChanged;

            Reloaded -= OnApplicationSettingsReloaded;
        }
    }
}

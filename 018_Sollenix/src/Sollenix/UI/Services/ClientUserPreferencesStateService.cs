/*
 * Exposes theme and settings-panel state stored in UiSettings.Default, along with a settings file
 * path that is held only in memory. ThemeIdExpanded turns the automatic theme id into a concrete
 * light or dark id using the current system mode.
 */
namespace Sollenix.UI.Services
{
    using SolleNix.Utils.Base.Logging;
    using Sollenix.Commons;
    using Sollenix.UI.Utilities;

    /// <summary>
    /// Implements <see cref="Sollenix.UI.StateService.IClientUserPreferencesStateService"/>
    /// </summary>
    public class ClientUserPreferencesStateService : Sollenix.UI.StateService.IClientUserPreferencesStateService
    {
        /// <inheritdoc />
        public int ThemeId
        {
            get
            {
                return UiSettings.Default.ThemeId;
            }
            set
            {
                UiSettings.Default.ThemeId = value;
            }
        }

        /// <inheritdoc />
        public string SettingFile { get; set; }
        
        /// <inheritdoc />
        public int ThemeIdExpanded
        {
            get
            {
                // For example, stored id 2 gives 0 in light system mode and 1 in dark mode, while
                // 0, 1 or any other id is returned unchanged.
                const int THEME_AUTO = 2;
                var themeId = ThemeId;
                return themeId == THEME_AUTO ? SystemUtils.IsLightMode ? 0 : 1 : themeId;
            }
        }

        /// <inheritdoc />
        public bool IsSettingsCollapsed
        {
            get
            {
                return UiSettings.Default.IsSettingsCollapsed;
            }
            set
            {
                UiSettings.Default.IsSettingsCollapsed = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientUserPreferencesStateService" /> class.
        /// </summary>
        public ClientUserPreferencesStateService()
        {
        }
    }
}

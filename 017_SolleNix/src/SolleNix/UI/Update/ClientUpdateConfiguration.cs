/*
 * Keeps the update configuration's release-notes URL matched to the update channel in the general
 * settings, refreshed each time the settings storage reloads.
 */
namespace Sollenix.UI.Update
{
    using SolleNix.Utils.Base.Logging;
    using Sollenix.Global.Model.Settings;
    using Commons.Model.Enums;
    using Commons.Settings;
    using SciterMapping.SourceModelStorage;

    public class ClientUpdateConfiguration : CommonUpdateConfiguration
    {
        public ClientUpdateConfiguration(IReloadableStorage<GeneralSettings> generalSettingsStorage)
        {
            generalSettingsStorage.Reloaded += OnClientSettingsChanged;
        }

        private void OnClientSettingsChanged(object sender, GeneralSettings generalSettings)
        {
            // A null reload is logged at verbose level and leaves the current URL unchanged.
            if (generalSettings == null)
            {
                Logger.Verbose(va.vb.aW());
                return;
            }

            UpdateReleaseNotesUrl(generalSettings);
        }

        private void UpdateReleaseNotesUrl(GeneralSettings generalSettings)
        {
            // The URL depends only on the update channel. Other settings changes have no effect on
            // it.
            UpdateChannel channel = generalSettings.UpdateChannel;
            ReleaseNotesUrl = Urls.GetReleaseNotesUrl(channel);
        }
    }
}

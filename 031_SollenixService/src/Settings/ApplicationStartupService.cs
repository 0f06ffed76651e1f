/*
 * Adds the service executable to the Windows run-at-startup list, or removes it, according to the
 * stored general settings. When adding it, the stored advanced Windows settings decide whether the
 * silent-start argument goes on the command line.
 */
using Sollenix.Commons.Settings;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Settings
{
    public class ApplicationStartupService : IApplicationStartupService
    {
        private readonly IPreferencesService preferenceService;

        public ApplicationStartupService(IPreferencesService preferenceService)
        {
            this.preferenceService = preferenceService;
        }

        public void SetApplicationStartupParameters()
        {
            // Settings are read from the store on each call instead of from a cache, so the latest
            // saved value is used.
            if (preferenceService.GetGeneralSettings().IsRunOnStartup)
            {
                Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_AppStartup_LogVer);

                SetRunOnWindowsStartup();
            }
            else
            {
                Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_AppStartupDisable_LogVer);

                WindowsTools.RemoveFromStartup(Resources.Sollenix_Service_Constants_Constants.RunOnStartupAppName);
            }
        }

        private void SetRunOnWindowsStartup()
        {
            var windowsAdvancedSettings = preferenceService.GetWindowsAdvancedSettings();
            // ShowOnStart is read with .Value, so it must hold a value when run-on-startup is on.
            // True gives an empty argument string, and false adds the silent-start argument.
            var arguments = windowsAdvancedSettings.ShowOnStart.Value
                ? string.Empty
                : Resources.Sollenix_Service_Constants_Constants.SilentStartArgument;

            Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_AppStartupShowOnStart_LogVer, windowsAdvancedSettings.ShowOnStart.Value);

            WindowsTools.AddToStartup(Resources.Sollenix_Service_Constants_Constants.RunOnStartupAppName, arguments, Locations.SollenixExecutablePath);
        }
    }
}

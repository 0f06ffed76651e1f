using SolleNix.Utils.Windows;
using Sollenix.Service.Configuration.Strategies;

namespace Sollenix.Service
{
    /// <summary>
    /// Release constants the service locator reads; their values are not in the first commit and are
    /// taken from the classes that hold the same things.
    /// </summary>
    public static class ConstantsReleasing
    {
        /// <summary>
        /// The CLSID the service writes into the Start-menu shortcut (WindowsShortcutHelper's toast
        /// activator id): NotificationActivator's own GUID.
        /// </summary>
        public static readonly string ShortcutAppUserModelId = typeof(NotificationActivator).GUID.ToString();

        /// <summary>
        /// The settings schemas this build knows, joined into one string.
        /// </summary>
        public const string SettingsSchemas = SettingsSchema.V2 + SettingsSchema.V3 + SettingsSchema.V4;
    }
}

/*
 * Contract for importing and exporting settings by path, importing default userscripts and reading
 * the default configuration.
 */
#region

using Sollenix.Global.Settings;
using Sollenix.Service.Database;

#endregion

namespace Sollenix.Service.Settings
{    
    public interface ISettingsTransferService
    {
        string Import(string importPath, bool isUpgrade);
        void ImportDefaultUserscripts(string importPath);
        /// <summary>
        /// The preferences service to export is optional and defaults to null.
        /// </summary>
        void Export(string exportPath, IPreferencesService exportedPreferencesService = null);

        /// <summary>
        /// Разбирает дефолтный файл конфигурации
        /// </summary>
        SettingsConfiguration GetDefaultConfiguration();
    }
}

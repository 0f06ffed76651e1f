/*
 * Settings migration that replaces an application language the product no longer supports with a
 * close, supported one taken from a fixed lookup table. Apply works only on the updated
 * configuration. It stops when the general settings are missing or the language is empty, looks
 * the language up in the table, and overwrites it in place when a replacement exists.
 */
using System.Collections.Generic;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Replaces unsupported language with close and supported
    /// </summary>
    [MigrationConfig(27f, nameof(MigrationUnsupportedLanguagesToSupported), "8.0.5405")]
    public class MigrationUnsupportedLanguagesToSupported : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Dictionary where key - unsupported language cultureCode (topLevel), value - supported cultureCode
        /// </summary>
        private readonly Dictionary<string, string> _unsupportedToSupportedLanguages = new Dictionary<string, string>
        {
            { "ku", "ckb" },
        };

        private const string Version = "8.0.5405";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            if (updatedSettingsConfiguration?.GeneralSettings == null)
            {
                Logger.Warn("[MigrationUnsupportedLanguagesToSupported][Apply]: Updated general settings is null");
                return;
            }

            var applicationLanguage = updatedSettingsConfiguration.GeneralSettings.ApplicationLanguage;

            // This check must come before the lookup, because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key.
            if (string.IsNullOrEmpty(applicationLanguage))
            {
                Logger.Warn("[MigrationUnsupportedLanguagesToSupported][Apply]: App language is empty");
                return;
            }

            // The lookup uses the dictionary's default, case-sensitive string comparer and matches
            // whole codes only. For example, 'ku' becomes 'ckb', while 'KU' or 'ku-IQ' fall
            // through as supported.
            if (!_unsupportedToSupportedLanguages.TryGetValue(applicationLanguage, out var newAppLanguage))
            {
                Logger.Verbose("[MigrationUnsupportedLanguagesToSupported][Apply]: App language is supported");
                return;
            }

            updatedSettingsConfiguration.GeneralSettings.ApplicationLanguage = newAppLanguage;
            Logger.Info("[MigrationUnsupportedLanguagesToSupported][Apply]: The unsupported language {0} successfully replaced with supported {1}", applicationLanguage, newAppLanguage);
        }
    }
}

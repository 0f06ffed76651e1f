using Sollenix.Service.Configuration;
using Sollenix.Service.Configuration.Strategies;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Settings.SettingsTransfer.Impl
{
    /// <summary>
    /// Implements <see cref="ISettingsExportService"/>: the current settings, as
    /// <see cref="IEntireConfigurationService"/> gathers them, written by the settings url factory.
    /// With a path that is the settings file (the file strategy, which SettingsImportService.Import
    /// reads back through the same factory); without one, the link the settings are shared by.
    /// </summary>
    public class SettingsExportService : ISettingsExportService
    {
        private readonly IEntireConfigurationService _entireConfigurationService;

        private readonly ISettingsUrlFactory _settingsUrlFactory;

        public SettingsExportService(IEntireConfigurationService entireConfigurationService, ISettingsUrlFactory settingsUrlFactory)
        {
            _entireConfigurationService = entireConfigurationService;
            _settingsUrlFactory = settingsUrlFactory;
        }

        /// <inheritdoc/>
        public string ExportSettings(string exportPath)
        {
            Logger.Info("Export settings to {0}", exportPath ?? "a settings link");
            var entireConfiguration = _entireConfigurationService.FromCurrentSettings();
            entireConfiguration.ExportPath = exportPath;
            return _settingsUrlFactory.ToUrl(entireConfiguration);
        }
    }
}

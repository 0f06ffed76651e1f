/*
 * Converts general settings to the Sciter application settings and back: filter update interval,
 * telemetry flag, update channel, log level and UI language. The forward direction turns DebugMode
 * into a log level and picks a language code with fallbacks. The reverse direction maps these back
 * and keeps debug mode on while trace logs are enabled.
 */
using Sollenix.Commons.Localization;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using UpdateChannel = Sollenix.Commons.Model.Enums.UpdateChannel;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="GeneralSettings"/> to <see cref="ApplicationSettings"/>.
    /// </summary>
    [SupportedVersionHash(441384176)]
    [CreatesMappingFor(typeof(ApplicationSettings))]
    public class GeneralSettingsToApplicationSettingsMapper : AutoMapper<GeneralSettings, ApplicationSettings>
    {
        /// <inheritdoc />
        protected override void MapInternal(GeneralSettings source, ApplicationSettings target)
        {
            target.FilterUpdateInterval = source.FiltersUpdatePeriod.ToSciter();
            target.SendTelemetry = source.IsTelemetryEnabled;
            target.UpdateChannel = source.UpdateChannel.ConvertEnum<UpdateChannel, SolleNix.Sciter.Types.UpdateChannel>();
            // DebugMode true gives Debug and false gives Info, so no other level is produced here.
            target.LogLevel = source.DebugMode ? LogLevel.Debug : LogLevel.Info;

            // A non-empty mapped code wins. Otherwise a code already on the target is kept, and
            // only an empty target falls back to DefaultLocalization.LANGUAGE_CODE. Example: an
            // unmapped language on a target with no code gets the default code.
            var sciterLocalizationCode = SciterLanguageCodeMapper.ToSciterCode(source.ApplicationLanguage);

            if (!string.IsNullOrEmpty(sciterLocalizationCode))
            {
                target.LanguageCode = sciterLocalizationCode;
            }
            else if (string.IsNullOrEmpty(target.LanguageCode))
            {
                target.LanguageCode = DefaultLocalization.LANGUAGE_CODE;
            }
        }

        /// <inheritdoc />
        protected override void MapInternal(ApplicationSettings source, GeneralSettings target)
        {
            target.ApplicationLanguage = SciterLanguageCodeMapper.ToPlatformCode(source.LanguageCode);
            target.IsTelemetryEnabled = source.SendTelemetry;
            target.FiltersUpdatePeriod = source.FilterUpdateInterval.FromSciter();
            target.UpdateChannel = source.UpdateChannel.ConvertEnum<SolleNix.Sciter.Types.UpdateChannel, UpdateChannel>();
            // EnableTraceLogs is read from the existing target settings. When it is true,
            // DebugMode stays true even for LogLevel.Info; when it is false, DebugMode is true
            // only for LogLevel.Debug.
            target.DebugMode = target.EnableTraceLogs || source.LogLevel == LogLevel.Debug;
        }
    }
}

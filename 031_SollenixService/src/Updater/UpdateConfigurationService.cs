/*
 * Supplies the updater with what it needs from the service. That covers stored update info kept in
 * preferences, online update checks against the backend, and gates that decide whether checks may
 * run. A check sends the configured channel, product version, application id and language. Backend
 * DTOs become UpdateInfo objects in the NotChecked state. Updater state, download progress and
 * completion messages are forwarded unchanged to IPC clients.
 */
using SolleNix.Updater;
using SolleNix.Utils.Base.Logging;
using SolleNix.Updater.Events;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Global.Backend.Dto;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;

namespace Sollenix.Service.Updater;

/// <summary>
/// Holds no state beyond its dependencies; every method reads or writes through them.
/// </summary>
internal class UpdateConfigurationService : IUpdateConfigurationService
{
    private readonly ICommunicationService _communicationService;
    private readonly IPreferencesService _preferencesService;
    private readonly IGeneralSettingsService _generalSettingsService;
    private readonly IBackendClient _backendClient;

    /// <summary>
    /// Constructs <see cref="UpdateConfigurationService"/>
    /// </summary>
    public UpdateConfigurationService(
        IPreferencesService preferencesService,
        IGeneralSettingsService generalSettingsService,
        ICommunicationService communicationService,
        IBackendClient backendClient)
    {
        _preferencesService = preferencesService;
        _generalSettingsService = generalSettingsService;
        _backendClient = backendClient;
        _communicationService = communicationService;
    }

    /// <inheritdoc />
    public void DeleteUpdateInfo()
    {
        _preferencesService.DeleteUpdateInfo();
        Logger.Info("Update configuration removed");
    }

    /// <inheritdoc />
    public UpdateInfo GetUpdateInfo()
    {
        return _preferencesService.GetUpdateInfo();
    }

    /// <inheritdoc />
    public UpdateInfo CheckForUpdate(bool force)
    {
        // Returns null without contacting the backend when general settings are unavailable.
        if (_generalSettingsService?.GeneralSettings == null)
        {
            Logger.Verbose("GeneralSettings became null during update");
            return null;
        }

        var updateChannel = _generalSettingsService.GeneralSettings.UpdateChannel.ToString();
        var version = ApplicationUtils.ProductVersion;

        Logger.Info("-- CheckForUpdate(channel: {0}, version: '{1}', force = {2})", updateChannel, version, force);
        // The backend call is wrapped by the internet availability helper with null as its second
        // argument. A null answer is logged and passed on as null.
        var answer = SolleNix.Utils.Network.InternetCheckingHelper.TryIfInternetAvailableWrapper(()=> _backendClient.CheckForUpdate(ApplicationUtils.ApplicationId, updateChannel, version, Localization.ApplicationLanguage.ToString(), force), null);
        if (answer == null)
        {
            Logger.Warn("-- CheckForUpdate(channel: {0}, version: '{1}', force = {2}) -> null", updateChannel, version, force);
        }

        // A null DTO converts to null, which LogUpdateInfo reports as no update.
        var answerDto = ConvertUpdateInfoDto(answer);
        LogUpdateInfo(updateChannel, version, force, answerDto);

        return answerDto;
    }

    private static void LogUpdateInfo(string updateChannel, string version, bool force, UpdateInfo answerDto)
    {
        // Null info and an empty version both count as no update found.
        if (answerDto == null || string.IsNullOrEmpty(answerDto.Version))
        {
            Logger.Warn("-- NOT FOUND AVAILABLE UPDATES (channel '{0}', version = '{1}', forced = {2})", updateChannel, version, force);
        }
        else
        {
            Logger.Info("-- FOUND AVAILABLE UPDATE (Channel: {0}, version: '{1}' -> Version = {2}, updateUrl: '{3}')", updateChannel, version, answerDto.Version, answerDto.UpdateUrl);
        }
    }

    private static UpdateInfo ConvertUpdateInfoDto(UpdateInfoDto answer)
    {
        if (answer == null)
        {
            return null;
        }

        // Major is always false and State always NotChecked; the other fields are copied one to
        // one.
        return new UpdateInfo
        {
            Forced = answer.Forced,
            MoreInfoUrl = answer.MoreInfoUrl,
            ReleaseNotes = answer.ReleaseNotes,
            UpdatePageUrl = answer.UpdatePageUrl,
            UpdateUrl = answer.UpdateUrl,
            Version = answer.Version,
            VersionTitle = answer.VersionTitle,
            Major = false,
            State = UpdateState.NotChecked
        };
    }

    /// <inheritdoc />
    public void OnServiceUpdateStateChanged(ServiceUpdateStateChangedMessage message)
    {
        Logger.Verbose("Service updates shared state: {0}", message.State);
        // Forwarded as-is to IPC clients.
        _communicationService.Publish(message);
    }

    public void OnDownloadCompleted(ServiceUpdateDownloadingCompletedMessage message)
    {
        Logger.Verbose("Service updates shared download completed");
        _communicationService.Publish(message);
    }

    public void OnDownloadPercentChanged(ServiceUpdateDownloadingProgressChangedMessage message)
    {
        _communicationService.Publish(message);
    }

    /// <inheritdoc />
    public void SaveUpdateInfo(UpdateInfo updateInfo)
    {
        // Null is ignored, so any saved info is kept.
        if (updateInfo == null)
        {
            return;
        }
            
        _preferencesService.SaveUpdateInfo(updateInfo);
        Logger.Info("Update configuration saved");
    }

    /// <inheritdoc />
    public bool IsAutoUpdateEnabled()
    {
        return _generalSettingsService.GeneralSettings.IsAutoUpdateEnabled;
    }

    /// <inheritdoc />
    public bool IsCheckUpdatesAllowed()
    {
        // Internet is checked first, so the registry is read only when online.
        if (!SolleNix.Utils.Network.InternetCheckingHelper.CheckInternetAvailability())
        {
            Logger.Info("Updates check skipped due to no internet connection.");
            return false;
        }
            
        // Reads a string value with a null default. When it ends with the enabled value
        // (case-insensitive), checks are refused.
        var safesearchrule = SolleNix.Utils.Base.Utils.RegistryUtils.GetValue<string>(Constants.SOLLENIX_REGISTRY_KEY, Constants.SAFESEARCH_REGISTRY_KEY, null);
        if (SolleNix.Utils.Base.Utils.StringUtils.EndsWithIgnoreCase(safesearchrule, Constants.SAFESEARCH_REGISTRY_ENABLED_VALUE))
        {
            Logger.Info("Update disabled due to registry key {0} setted to enabled.", Constants.SAFESEARCH_REGISTRY_KEY);
            return false;
        }
            
        return true;
    }

    /// <inheritdoc />
    public bool IsInternetAvailable()
    {
        return SolleNix.Utils.Network.InternetCheckingHelper.CheckInternetAvailability();
    }
}

/*
 * Manages installed userscripts stored through the preferences service, together with their GM
 * key/value data in IGmStorage. Install, reinstall, content edits and updates all funnel into
 * AddOrUpdateUserscriptByMeta, which stamps timestamps, saves the script and moves GM data when a
 * script's name changes. Update checks require extensions to be enabled and the license not
 * expired. Candidates are chosen by a one-day check interval, and each check is routed to the
 * parser either directly for rooted file paths or after an internet check for URLs. Most mutating
 * public methods publish a ServiceUserscriptsChangedMessage once at the end, rather than once per
 * script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Json;
using SolleNix.Utils.Network;
using Sollenix.Commons.Network;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Database;
using Sollenix.Service.License;
using Sollenix.Service.Models.Model.Update;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using Sollenix.Ipc.Events;
using ServiceResources;
using EntityUpdateStatus = Sollenix.Service.Models.EntityUpdateStatus;
using InternetUtils = Sollenix.Commons.Network.InternetUtils;

namespace Sollenix.Service.Userscripts
{
    public class UserscriptService : IUserscriptService
    {
        #region Constants

        /// <summary>
        /// Userscripts updates frequency in seconds (1 day by default)
        /// </summary>
        private const int UserscriptUpdatesFrequencyInSeconds = 86400;

        #endregion

        /// <summary>
        /// Userscript default falist paths
        /// </summary>
        private static readonly Lazy<List<string>> DefaultUserscriptsPaths = new Lazy<List<string>>(GetDefaultUserscriptsPaths);

        #region Fields

        /// <summary>
        /// Preferences service
        /// </summary>
        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// Communication service
        /// </summary>
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Protection Settings Service
        /// </summary>
        private readonly IProtectionSettingsService _protectionSettingsService;

        /// <summary>
        /// Advanced Settings Service
        /// </summary>
        private readonly IWindowsAdvancedSettingsService _advancedSettingsService;

        /// <summary>
        /// License Service
        /// </summary>
        private readonly ILicenseService _licenseService;

        /// <summary>
        /// Userscript state processor
        /// </summary>
        private readonly IUserScriptStateService _userScriptStateService;

        /// <summary>
        /// Gm Storage 
        /// </summary>
        private readonly IGmStorage _gmStorage;

        /// <summary>
        /// Userscript parser service
        /// </summary>
        private readonly IUserscriptParserService _userscriptParserService;


        #endregion

        /// <summary>
        /// UserscriptService constructor
        /// </summary>
        public UserscriptService(IPreferencesService preferencesService, ICommunicationService communicationService, IProtectionSettingsService protectionSettingsService, IWindowsAdvancedSettingsService windowsAdvancedSettingsService, ILicenseService licenseService, 
            IUserScriptStateService userScriptStateService, IGmStorage gmStorage, IUserscriptParserService userscriptParserService)
        {
            Logger.InfoStartCreating<UserscriptService>(this);

            _preferencesService = preferencesService;
            _communicationService = communicationService;
            _protectionSettingsService = protectionSettingsService;
            _licenseService = licenseService;
            _userScriptStateService = userScriptStateService;
            _gmStorage = gmStorage;
            _advancedSettingsService = windowsAdvancedSettingsService;
            _userscriptParserService = userscriptParserService;
            Logger.InfoCompleteCreating<UserscriptService>(this);
        }

        #region Implementation of IUserscriptService

        /// <summary>
        /// Installs imported userscripts from metadata
        /// </summary>
        public List<UserscriptInfo> InstallUserscriptsFromMeta(List<UserscriptMeta> importedUserscriptsMeta)
        {
            // Every imported script is added with enabled set to true and no old name, so rename
            // handling never runs here. An existing script with the same name keeps its own
            // enabled state, however.
            var userscriptInfos = new List<UserscriptInfo>();
            foreach (var meta in importedUserscriptsMeta)
            {
                var userScriptInfo = AddOrUpdateUserscriptByMeta(meta, null, true);
                userscriptInfos.Add(userScriptInfo);
            }

            // Published even for an empty input list.
            _communicationService.Publish(new ServiceUserscriptsChangedMessage());

            return userscriptInfos;
        }

        /// <summary>
        /// Uninstalls list of userscripts by name
        /// </summary>
        /// <param name="names">Name of uninstalling userscripts</param>
        public void Uninstall(List<string> names)
        {
            foreach (var userscriptName in names)
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUninstallStart, userscriptName);

                // Removes both the preferences entry and the GM data for each name. A name that
                // was never installed is still passed to both stores.
                DeleteUserscript(userscriptName);

                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUninstallCompleteDelete, userscriptName);
            }

            _communicationService.Publish(new ServiceUserscriptsChangedMessage());
        }

        /// <summary>
        /// Reinstalls userscript
        /// </summary>
        public UserscriptInfo Reinstall(string name)
        {
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceReinstallNameStart, name);

            // Throws ArgumentException if no script is stored under this name.
            var storedUserscriptInfo = GetUserscript(name);

            // Scripts without a download URL are re-parsed from their stored content. All others
            // are fetched again from their URL.
            UserscriptMeta newMeta = string.IsNullOrEmpty(storedUserscriptInfo.Meta.DownloadUrl) ? GetUserscriptMeta(storedUserscriptInfo.Meta) : GetUserscriptByUrl(storedUserscriptInfo.Meta.DownloadUrl);

            // Passing the stored name lets a changed @name in the new meta be handled as a rename,
            // and the stored enabled flag carries over.
            var userscriptInfo = AddOrUpdateUserscriptByMeta(newMeta, storedUserscriptInfo.Meta.Name, storedUserscriptInfo.IsEnabled);

            // Runs after any rename copy, so a reinstall clears the script's GM values under its
            // resulting name.
            _gmStorage.Clear(userscriptInfo.Meta.Name);

            _communicationService.Publish(new ServiceUserscriptsChangedMessage());
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceReinstallNameReturns, name);

            return userscriptInfo;
        }

        /// <summary>
        /// Updates userscript content by name
        /// </summary>
        public UserscriptInfo UpdateUserscriptContent(string name, string content)
        {
            // Content must not be null, because its Length is read for logging before anything
            // else.
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptContentStart, name, content.Length);

            var userscriptInfo = GetUserscript(name);
            var isFromUrl = !string.IsNullOrEmpty(userscriptInfo.Meta.DownloadUrl);

            // The flag tells the state service whether the script originally came from a URL.
            var newMeta = _userScriptStateService.GetUserscriptMeta(userscriptInfo.Meta.DownloadUrl, content, isFromUrl);

            // If the edited header declares neither a download nor an update URL, the old download
            // URL is kept so the script can still be updated later.
            if (string.IsNullOrEmpty(newMeta.DownloadUrl) && string.IsNullOrEmpty(newMeta.UpdateUrl))
            {
                newMeta.DownloadUrl = userscriptInfo.Meta.DownloadUrl;
            }

            var resultUserscriptInfo = AddOrUpdateUserscriptByMeta(newMeta, userscriptInfo.Meta.Name, userscriptInfo.IsEnabled);

            _communicationService.Publish(new ServiceUserscriptsChangedMessage());
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptContentNameReturns, name);

            return resultUserscriptInfo;
        }

        /// <summary>
        /// Updates userscript gm properties
        /// </summary>
        public void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties)
        {
            // Expects a JSON object of string values. Input that deserializes to null changes
            // nothing.
            var incomingGmStorage = JsonUtilsExt.Deserialize<Dictionary<string, string>>(sGmProperties);
            if (incomingGmStorage == null)
            {
                Logger.Verbose(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptGmPropertiesParseCanNotDeserealization, sGmProperties, userscriptName);
                return;
            }

            // An empty object such as {} clears all GM values for the script.
            if (!incomingGmStorage.Any())
            {
                _gmStorage.Clear(userscriptName);
            }

            // Values are merged, not replaced. With stored {a:1, b:2} and incoming {a:3}, the
            // result is {a:3, b:2}.
            foreach (var pair in incomingGmStorage)
            {
                _gmStorage.SetValue(userscriptName, pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Sets userscript status changed
        /// </summary>
        public void SetUserscriptStatus(string name, bool enabled)
        {
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServicseSetUserscriptStatusNameEnabled, name, enabled);

            // Throws ArgumentException for an unknown name before anything is saved.
            var storedUserscript = GetUserscript(name);

            storedUserscript.IsEnabled = enabled;
            // This save is non-silent, unlike the silent saves used for update-check timestamps.
            _preferencesService.SaveUserscript(storedUserscript, isSilent: false);

            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceSetUserscriptStatusNameEnabledComplete, name, enabled);
        }

        /// <summary>
        /// Checks updates for all installed userscripts
        /// </summary>
        public List<UserscriptInfo> CheckForUserscriptsUpdates()
        {
            // A null return, not an empty list, signals that the check did not run.
            if (!IsValidUserscriptOperation())
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceCheckForUserscriptsUpdatesNotValidStop);

                return null;
            }

            // Not forced, so only scripts with an update URL whose last check is older than one
            // day are considered.
            var userscriptInfos = GetUserscriptsForCheckUpdates(false);

            var result = new List<UserscriptInfo>();
            foreach (var userscript in userscriptInfos)
            {
                var updateUrl = GetUserscriptUrl(userscript.Meta);

                // Filled in by the call below but not read afterwards. A failed check simply
                // counts as "no update".
                bool runConditionsIsSuccess;

                if (IsUpdateAvailable(userscript.Meta, updateUrl, out runConditionsIsSuccess))
                {
                    // Only scripts with an available update get a new check time, so the others
                    // stay due on the next call. This uses DateTime.Now, while the other
                    // timestamps use DateTimeUtils.Now.
                    userscript.LastUpdateCheckTime = DateTime.Now;
                    _preferencesService.SaveUserscript(userscript, true);
                    result.Add(userscript);
                    Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceCheckForUserscriptsUpdatesNameUpdatedAv, userscript.Meta.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Updates userscripts and returns list of updated/outdated userscripts
        /// </summary>
        public List<UpdateResult<UserscriptInfo>> UpdateUserscripts(bool forced)
        {
            if (!IsValidUserscriptOperation())
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsNotIsValidUserscriptOperationStop);

                return null;
            }

            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedStart, forced);

            // A forced run ignores the one-day interval but still skips scripts that have no
            // update URL.
            var userscriptsForCheckUpdates = GetUserscriptsForCheckUpdates(forced);
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedUserscriptsForCheckUpdatesCount, userscriptsForCheckUpdates.Count);

            var updateResults = new List<UpdateResult<UserscriptInfo>>();

            //check dns connection
            if (!InternetUtils.FullCheckInternetAvailability(false))
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsIsInternetAvailableSetUnknownStatus);

                foreach (var userscript in userscriptsForCheckUpdates)
                {
                    var updateResult = new UpdateResult<UserscriptInfo>(userscript, EntityUpdateStatus.FailedToCheck);
                    updateResults.Add(updateResult);
                }
                return updateResults;
            }

            foreach (var userscript in userscriptsForCheckUpdates)
            {
                try
                {
                    // Any exception, including the ones GetUpdatedUserscript throws for a missing
                    // URL or a failed check, is caught below and recorded as Failed, so the
                    // remaining scripts are still processed.
                    var updatedFilter = GetUpdatedUserscript(userscript);
                    // A null result has its check time stamped and is reported with status
                    // SuccessfullyUpdated. A non-null result is reported as UpToDate using the
                    // info that GetUpdatedUserscript saved.
                    if (updatedFilter == null)
                    {
                        userscript.LastUpdateCheckTime = DateTimeUtils.Now;
                        _preferencesService.SaveUserscript(userscript, true);
                        Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedNameSuccessfulUpdated, userscript.Meta.Name);

                        updateResults.Add(new UpdateResult<UserscriptInfo>(userscript, EntityUpdateStatus.SuccessfullyUpdated));
                    }
                    else
                    {
                        Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedNameAlreadyUpdated, userscript.Meta.Name);

                        updateResults.Add(new UpdateResult<UserscriptInfo>(updatedFilter, EntityUpdateStatus.UpToDate));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedNotUpdate, userscript.Meta.Name, ex);

                    updateResults.Add(new UpdateResult<UserscriptInfo>(userscript, EntityUpdateStatus.Failed));
                }
            }

            // True whenever there was at least one candidate, because every candidate adds exactly
            // one result.
            if (updateResults.Count > 0)
            {
                _communicationService.Publish(new ServiceUserscriptsChangedMessage());
            }

            // Sent after the change message. It may still do nothing, depending on the settings
            // check inside.
            SendAutomaticUpdateUserscriptMessage(updateResults);


            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceUpdateUserscriptsForcedReturns, updateResults.Count);

            return updateResults;
        }

        /// <summary>
        /// UpdateUrl wins when both are set. The result is null or empty when neither is set.
        /// </summary>
        private string GetUserscriptUrl(UserscriptMeta meta)
        {
            if (!String.IsNullOrEmpty(meta.UpdateUrl))
            {
                return meta.UpdateUrl;
            }
            return meta.DownloadUrl;
        }

        private UserscriptMeta GetUserscriptByUrl(string url)
        {
            // Null content with true for the URL flag makes the state service build the meta from
            // the URL alone.
            var userscriptMeta = this._userScriptStateService.GetUserscriptMeta(url, null, true);

            return userscriptMeta;
        }

        private UserscriptMeta GetUserscriptMeta(UserscriptMeta currentMeta)
        {
            // Re-parses the stored content, passing false so it is not treated as coming from a
            // URL.
            return _userScriptStateService.GetUserscriptMeta(currentMeta.DownloadUrl, currentMeta.Content, false);
        }

        /// <summary>
        /// Extensions being disabled is checked and logged before license expiry, so only the first
        /// failing reason is logged.
        /// </summary>
        private bool IsValidUserscriptOperation()
        {
            if (!_protectionSettingsService.ProtectionSettings.IsExtensionsEnabled)
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceIsValidUserscriptOperationExtensionsDisabled);

                return false;
            }
            if (_licenseService.LicenseInfo.IsExpired)
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceIsValidUserscriptOperationExtensionsExpired);

                return false;
            }

            return true;
        }

        private void SendAutomaticUpdateUserscriptMessage(List<UpdateResult<UserscriptInfo>> checkUpdatesUserscriptInfos)
        {
            // If the settings object is null, the ?. yields a null flag, which is treated the same
            // as a false flag.
            var automaticUpdatesSettings = _advancedSettingsService.GetWindowsAdvancedSettings()?.EnableFiltersUpdateNotifications; //Use the same advanced setting as for automatic filters updates
            // No message is sent for an empty or null result list, even when notifications are
            // enabled.
            if (automaticUpdatesSettings == null || !automaticUpdatesSettings.Value || CollectionUtils.IsNullOrEmpty(checkUpdatesUserscriptInfos))
            {
                return;
            }

            var serviceAutomaticUpdateUserScriptMessage = new ServiceAutomaticUpdateUserScriptMessage(checkUpdatesUserscriptInfos);
            _communicationService.Publish(serviceAutomaticUpdateUserScriptMessage);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Tries to check if update available for userscript
        /// </summary>
        private bool IsUpdateAvailable(UserscriptMeta meta, string updateUrl, out bool runConditionsIsSuccess)
        {
            // Stays false on every early return. It becomes true only once the parser-backed check
            // is actually reached.
            runConditionsIsSuccess = false;

            if (meta == null)
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsUpdateAvailableMetaIsNull);

                return false;
            }

            if (string.IsNullOrEmpty(updateUrl))
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsUpdateAvailableMetaNameNotElegibleForUpdating, meta.Name);

                return false;
            }

            // Rooted local paths such as C:\scripts\a.user.js skip the internet check. An http or
            // https URL is not rooted and goes through it.
            var isFromFileSystem = IsPath(updateUrl);

            if (isFromFileSystem)
            {
                Logger.Verbose(ServiceResources.WorkTmplMsgs.UserscriptServiceIsUpdateAvailableMetaNameIsFromFile, meta.Name, isFromFileSystem);
                return IsUpdateAvailableFileSystem(meta.Version, updateUrl, out runConditionsIsSuccess);
            }

            //Here we go to the internet, let's check it
            if (!InternetCheckingHelper.CheckInternetAvailability())
            {
                // Returns false with runConditionsIsSuccess still false, which
                // GetUpdatedUserscript turns into an exception.
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsUpdateAvailableNotInternetConnection, SuppressAds.Resources.Userscripts.UserscriptNotifications.error_no_internet_connection);

                return false;
            }

            // URLs use the same parser-backed check as files. The only difference is the preceding
            // connectivity test.
            return IsUpdateAvailableFileSystem(meta.Version, updateUrl, out runConditionsIsSuccess);
        }
        /// <summary>
        /// Tries to download and check if updated userscript actual
        /// </summary>
        private UserscriptInfo GetUpdatedUserscript(UserscriptInfo userscriptInfo)
        {
            try
            {
                var updateUrl = GetUserscriptUrl(userscriptInfo.Meta);

                if (string.IsNullOrEmpty(updateUrl))
                {
                    // This exception is logged and rethrown by the catch below, so
                    // UpdateUserscripts records the script as Failed.
                    throw new Exception(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptUpdateUrlIsNullOrEmpty);
                }

                bool runConditionsIsSuccess;
                var isUpdateAvailable = IsUpdateAvailable(userscriptInfo.Meta, updateUrl, out runConditionsIsSuccess);

                Logger.Verbose(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameUpdateAvailable, ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameUpdateAvailable, isUpdateAvailable, runConditionsIsSuccess);

                // This is tested before isUpdateAvailable, so a check that could not run is raised
                // as an error and not reported as "no update".
                if (!runConditionsIsSuccess)
                {
                    throw new Exception(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptInternetError);
                }
                if (!isUpdateAvailable)
                {
                    Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameAlreadyUpdatedServer, userscriptInfo.Meta.Name);
                    return null;
                }

                //If we have provided download url, let's use this one, else use updateUrl 
                string urlForDownloadMeta = string.IsNullOrEmpty(userscriptInfo.Meta.DownloadUrl) ? updateUrl : userscriptInfo.Meta.DownloadUrl;

                var updateMeta = _userScriptStateService.GetUserscriptMeta(urlForDownloadMeta, null, true);

                // A second guard. If the fetched script reports the same version as the stored
                // one, nothing is saved and null is returned.
                if (StringUtils.Equals(updateMeta.Version, userscriptInfo.Meta.Version)) //already updated
                {
                    Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameAlreadyUpdatedOpenedMeta, userscriptInfo.Meta.Name);

                    return null;
                }

                // The stored name and enabled state are passed on, so a renamed script moves its
                // GM data under its new name.
                var resultUserscriptInfo = AddOrUpdateUserscriptByMeta(updateMeta, userscriptInfo.Meta.Name, userscriptInfo.IsEnabled);

                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameVersionUpdatedSuccessfull, resultUserscriptInfo.Meta.Name, resultUserscriptInfo.Meta.Version);

                return resultUserscriptInfo;
            }
            catch (Exception ex)
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUpdatedUserscriptNameUpdateFailed, userscriptInfo.Meta.Name, ex);
                // Rethrown after logging so the caller can classify the failure.
                throw;
            }
        }

        private List<UserscriptInfo> GetUserscriptsForCheckUpdates(bool isforced)
        {
            var userscripts = _preferencesService.GetUserscripts();

            var result = new List<UserscriptInfo>();
            foreach (var userscript in userscripts)
            {
                var updateUrl = GetUserscriptUrl(userscript.Meta);

                if (string.IsNullOrEmpty(updateUrl))
                {
                    Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUserscriptsForCheckUpdatesMetaNotHaveUpdateUrlNoload, userscript.Meta.Name);
                    continue;
                }
                // When not forced, a script is included only if its last check plus 86400 seconds
                // is earlier than now. Checked at 08:00 yesterday and now 09:00 means due; checked
                // at 10:00 yesterday and now 09:00 means skipped.
                if (!isforced && !(userscript.LastUpdateCheckTime.AddSeconds(UserscriptUpdatesFrequencyInSeconds) < DateTimeUtils.Now))
                {
                    continue;
                }

                result.Add(userscript);
            }

            return result;
        }

        /// <summary>
        /// By default an unknown name throws. Passing false returns null instead, which
        /// AddOrUpdateUserscriptByMeta uses to detect a new install.
        /// </summary>
        private UserscriptInfo GetUserscript(string name, bool throwIntoNull = true)
        {
            var userscriptInfo = _preferencesService.GetUserscriptByName(name);

            if (throwIntoNull && userscriptInfo == null)
                throw new ArgumentException(ServiceResources.WorkTmplMsgs.UserscriptServiceGetUserscriptNotFoundException, nameof(name));

            return userscriptInfo;
        }

        private UserscriptInfo AddOrUpdateUserscriptByMeta(UserscriptMeta meta, string oldUserscriptName, bool enabled)
        {
            // Recomputed on every save from the download URL. An empty download URL always marks
            // the script as custom.
            meta.IsCustom = !IsDefaultUserscript(meta.DownloadUrl);

            // The lookup uses the new meta's name, so a renamed script is saved as a new entry
            // here. The old entry is removed further down.
            var storedUserscript = GetUserscript(meta.Name, false);

            if (storedUserscript == null)
            {
                Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceAddOrUpdateUserscriptByMetaNameNotInstal, meta.Name);
                // The enabled argument applies only to a new entry. An existing entry keeps its
                // current IsEnabled.
                storedUserscript = new UserscriptInfo
                {
                    Meta = meta,
                    IsEnabled = enabled,
                };
            }
            else
            {
                storedUserscript.Meta = meta;
            }

            // Both timestamps are set to the same moment, which also postpones the next routine
            // update check by one day.
            storedUserscript.LastUpdateTime = DateTimeUtils.Now;
            storedUserscript.LastUpdateCheckTime = DateTimeUtils.Now;
            _preferencesService.SaveUserscript(storedUserscript, false);

            // No rename handling runs when no old name is given or when the name is unchanged.
            if (oldUserscriptName == null || storedUserscript.Meta.Name == oldUserscriptName)
                return storedUserscript;

            //Handling userscript rename
           
            Logger.Info(ServiceResources.WorkTmplMsgs.UserscriptServiceAddOrUpdateUserscriptByMetaNameUserscriptsWasRename, meta.Name, oldUserscriptName);

            // Example: with old name "Foo" and new name "Bar", "Bar" has just been saved. Now
            // "Foo" is deleted, its GM values are copied to "Bar", and "Foo"'s GM values are
            // cleared.
            _preferencesService.DeleteUserscript(oldUserscriptName);
            var gmProperties = _gmStorage.GetUserscriptProperties(oldUserscriptName);

            // A null property map returns early, before the old GM data is cleared.
            if (gmProperties == null)
                return storedUserscript;

            foreach (var gmProperty in gmProperties)
            {
                _gmStorage.SetValue(meta.Name, gmProperty.Key, gmProperty.Value);
            }

            _gmStorage.Clear(oldUserscriptName);

            return storedUserscript;
        }

        private void DeleteUserscript(string name)
        {
            // Preferences are removed before GM data. If the first step throws, the GM data is
            // left untouched.
            _preferencesService.DeleteUserscript(name);
            _gmStorage.Clear(name);
        }

        private bool IsPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsFileUpdateUrlIsNullOrEmpty);
                return false;
            }
            try
            {
                // The catch covers IsPathRooted throwing on characters that are invalid in a path.
                // Such input is treated as not a path.
                return System.IO.Path.IsPathRooted(path);
            }
            catch (Exception ex)
            {
                Logger.Warn(SuppressAds.Resources.Userscripts.UserscriptNotifications.exception_invalid_char_in_path, ex);
                return false;
            }
        }

        /// <summary>
        /// Checks if userscript is default
        /// </summary>
        private bool IsDefaultUserscript(string path)
        {
            // An empty path means the script is not default, so AddOrUpdateUserscriptByMeta marks
            // it as custom.
            if (string.IsNullOrEmpty(path))
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsDefaultUserscriptPathIsNullOrEmpty);
                return false;
            }

            var defaultUserscriptPaths = DefaultUserscriptsPaths.Value;
            if (CollectionUtils.IsNullOrEmpty(defaultUserscriptPaths))
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceIsDefaultUserscriptPathNotHaveStablePaths, path);

                return false;
            }

            // The first configured default prefix that matches makes the script non-custom.
            foreach (var defaultUserscriptPath in defaultUserscriptPaths)
            {
                if (StringUtils.StartsWith(path, defaultUserscriptPath))
                {
                    Logger.Verbose(ServiceResources.WorkTmplMsgs.UserscriptServiceIsDefaultUserscriptPathStartWithDefault, path, defaultUserscriptPath);

                    return true;
                }
            }

            return false;
        }

        private static List<string> GetDefaultUserscriptsPaths()
        {
            try
            {
                // Called through the Lazy field, so this runs at most once per process. Both
                // failure paths below return an empty list that is then cached.
                var defaultSettingsConfiguration = SettingsImportService.GetDefaultSettingsConfiguration();

                var result = defaultSettingsConfiguration.DefaultUserscriptsStablePaths;

                if (result == null)
                {
                    Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceGetDefaultUserscriptPathsIsNullMonocle);

                    return new List<string>();
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Warn(ServiceResources.WorkTmplMsgs.UserscriptServiceGetDefaultUserscriptPathsRedError, ex);

                return new List<string>();
            }
        }

        /// <summary>
        /// Check if update is available if filter is located by local path
        /// </summary>
        private bool IsUpdateAvailableFileSystem(string currentVersion, string fileNameOrUrl, out bool runConditionsIsSuccess)
        {
            // Starts as true and is reset only if the parser call throws, including when the
            // parser service has no parser.
            runConditionsIsSuccess = true;
            try
            {
                // Despite the method's name, this handles both local files and URLs.
                // IsUpdateAvailable routes both kinds here.
                return _userscriptParserService.IsUpdateAvailable(currentVersion, fileNameOrUrl);
            }
            catch (Exception ex)
            {
                runConditionsIsSuccess = false;
                Logger.Warn(SuppressAds.Resources.Userscripts.UserscriptNotifications.exception_invalid_userscripts_url_or_path, ex);
                return false;
            }
        } 

        #endregion
    }
}

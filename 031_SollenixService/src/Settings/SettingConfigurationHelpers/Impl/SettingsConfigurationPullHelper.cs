/*
 * Reconciles an incoming configuration ("updated") with the one already in use ("current") by
 * carrying selected values of current into updated. Pull runs a fixed sequence: old filter
 * settings first, then applications, domains lists, custom DNS servers, the wizard flag file,
 * parental control, the update channel, Windows advanced settings and the driver type. The TryGet
 * helpers can copy a missing section from one configuration into the other before reporting that
 * no merge is needed, so both objects may be modified. PullAdvancedSettings is a separate public
 * entry point that Pull does not call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.FilterListManager.Migrated;
using Sollenix.Service.Helper;
using SolleNix.Utils.Application;
using StringUtils = SolleNix.Utils.Common.StringUtils;
using NumberUtils = Sollenix.Commons.Utils.NumberUtils;
using Locations = Sollenix.Commons.Settings.Locations;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers.Impl
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    using Domain = Sollenix.Global.Model.Protobuf.Domain;
    /// <inheritdoc />
    public class SettingsConfigurationPullHelper : OldFiltersSettingsConfigurationPullHelper, ISettingsConfigurationPullHelper
    {
        private const string DefaultApplicationVersion = "7.13.4184";
        private readonly IPreferencesService _preferencesService;
        /// <summary>
        /// Used only to derive missing application Uids from an application's path and name.
        /// </summary>
        private readonly IWindowsManagementService _windowsManagementService;

        /// <summary>
        /// SetSettings helper constructor
        /// </summary>
        /// <param name="preferencesService"></param>
        /// <param name="windowsManagementService"></param>
        public SettingsConfigurationPullHelper(IPreferencesService preferencesService, IWindowsManagementService windowsManagementService)
        : base(preferencesService)
        {
            // The preferences service goes to the base constructor; this constructor itself keeps
            // only the Windows management service.
            this._windowsManagementService = windowsManagementService;
        }

        /// <summary>
        /// Pulls settingsConfiguration
        /// </summary>
        /// <param name="currentSettingsConfiguration"></param>
        /// <param name="updatedSettingsConfiguration"></param>
        /// <param name="isImportFromDefaultSettings"></param>
        /// <param name="isEmptyDatabase"></param>
        public void Pull(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration, bool isImportFromDefaultSettings, bool isEmptyDatabase)
        {
            this.PullOldFilterSettings(currentSettingsConfiguration, updatedSettingsConfiguration);
            this.PullApplications(updatedSettingsConfiguration, currentSettingsConfiguration);
            this.PullDomainsList(updatedSettingsConfiguration, currentSettingsConfiguration, isImportFromDefaultSettings, isEmptyDatabase);
            // PullDnsServers receives isImportFromDefaultSettings as its gating flag, so custom
            // servers are carried over only when that flag is true.
            PullDnsServers(updatedSettingsConfiguration, currentSettingsConfiguration, isImportFromDefaultSettings);
            DeleteInitializationFlagFileIfWasUpdated(updatedSettingsConfiguration, currentSettingsConfiguration);
            // These last four steps dereference the updated configuration's ProtectionSettings,
            // GeneralSettings and NetworkSettings without null checks, so the incoming
            // configuration must carry all of them.
            PullParentalControl(updatedSettingsConfiguration);
            PullGeneralSettings(updatedSettingsConfiguration, currentSettingsConfiguration);
            PullWindowsAdvancedSettings(updatedSettingsConfiguration, currentSettingsConfiguration);
            PullSelectiveDriverType(updatedSettingsConfiguration, currentSettingsConfiguration);
        }

        /// <summary>
        /// Gets updated and current domains list 
        /// If updated domains list is null, log and return false
        /// If default current domains list is null, logs it and adds updated domains list to current settings configuration
        /// else returns true
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        /// <param name="domainsListType"></param>
        /// <param name="updatedDomainsList"></param>
        /// <param name="currentDomainsList"></param>
        private static bool TryGetDomainsLists(
            SettingsConfiguration updatedSettings,
            SettingsConfiguration currentSettings,
            DomainsListType domainsListType,
            out DomainsList updatedDomainsList,
            out DomainsList currentDomainsList)
        {
            // Both out parameters start as null, and the TryGetValue calls below then overwrite
            // them.
            updatedDomainsList = null;
            currentDomainsList = null;

            // A missing key and a null entry are treated alike; both DomainsLists dictionaries
            // must themselves be non-null.
            if (!updatedSettings.DomainsLists.TryGetValue(domainsListType, out updatedDomainsList) || updatedDomainsList == null)
            {
                Logger.Verbose("SettingsConfigurationPullHelper::pullDomainsList: UpdatedGeneralSettings.DomainsLists has no {0}", domainsListType);
                return false;
            }

            if (currentSettings.DomainsLists.TryGetValue(domainsListType, out currentDomainsList) && currentDomainsList != null)
            {
                return true;
            }
            // The second configuration lacks this type, so its entry is set to the same
            // DomainsList instance as the first's. Returning false tells the caller that there is
            // nothing to merge.
            currentSettings.DomainsLists[domainsListType] = updatedDomainsList;
            Logger.Info("SettingsConfigurationPullHelper::PullDomainsList: currentSettingsConfiguration.DomainsLists has no {0}", domainsListType);

            return false;
        }

        /// <summary>
        /// Merges into currentDomainsList in place and returns that same instance. Enabled is taken
        /// from the updated list only when both flags are true; otherwise current's Enabled stays.
        /// Each updated domain is appended unless its name is empty or the same name is already in
        /// the result, which includes domains appended earlier in this loop. Example: current {a,
        /// b} and updated {b, "", c, c} give {a, b, c}.
        /// </summary>
        internal DomainsList MergeDomainsLists(
            DomainsList currentDomainsList, 
            DomainsList updatedDomainsList,
            bool takeEnabledFromUpdatedSettings,
            bool isEmptyDatabase)
        {
            var resultDomainsList = currentDomainsList;

            if (takeEnabledFromUpdatedSettings && isEmptyDatabase)
            {
                resultDomainsList.Enabled = updatedDomainsList.Enabled;
            }

            foreach (var nextDomain in updatedDomainsList.Domains)
            {
                var containsInCurrent = resultDomainsList.Domains.Any(d => d.Name == nextDomain.Name);

                var isDomainNameNullOrEmptyAndIsSourceEnabled = string.IsNullOrEmpty(nextDomain.Name) |
                                                                containsInCurrent;

                if (isDomainNameNullOrEmptyAndIsSourceEnabled)
                {
                    continue;
                }

                resultDomainsList.Domains.Add(nextDomain);
            }

            return resultDomainsList;
        }

        /// <summary>
        /// Gets updated settings configuration domains lists 
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        /// <param name="takeEnabledFromUpdatedSettings"></param>
        /// <param name="isEmptyDatabase"></param>
        private void PullDomainsList(
            SettingsConfiguration updatedSettings,
            SettingsConfiguration currentSettings,
            bool takeEnabledFromUpdatedSettings = false,
            bool isEmptyDatabase = false)
        {
            // Visits every DomainsListType, so each type is written back into
            // updatedSettings.DomainsLists.
            foreach (var domainsListType in (DomainsListType[])Enum.GetValues(typeof(DomainsListType)))
            {
                DomainsList updatedDomainsList, currentDomainsList, resultDomainsList;

                // Arguments go current-first, so inside the helper currentSettings plays the
                // "updated" role. The helper returns false when currentSettings lacks the type.
                // When only updatedSettings lacks it, the helper copies currentSettings' list into
                // updatedSettings. It returns true only when both have a non-null list.
                if (!TryGetDomainsLists(currentSettings, updatedSettings, domainsListType, out currentDomainsList, out updatedDomainsList))
                {
                    Logger.Info(
                        "SettingsConfigurationPullHelper::PullDomainsList: set updated {0} to default, because if current one does not exists {1}",
                        domainsListType,
                        domainsListType);
                    // On false, the updated configuration's entry is used as is; if neither
                    // configuration has the type, this indexer throws KeyNotFoundException.
                    resultDomainsList = updatedSettings.DomainsLists[domainsListType];
                }
                else
                {
                    // Both lists are present: the merge mutates and returns the current list, so
                    // the updated configuration ends up holding current's instance with the new
                    // updated domains appended.
                    resultDomainsList = MergeDomainsLists(currentDomainsList, updatedDomainsList, takeEnabledFromUpdatedSettings, isEmptyDatabase);
                }

                // Every list, merged or not, is rebuilt without empty and duplicate names before
                // it is stored.
                resultDomainsList = ClearDomainsListNames(resultDomainsList);

                updatedSettings.DomainsLists[domainsListType] = resultDomainsList;
                Logger.Info("SettingsConfigurationPullHelper::PullDomainsList: update settings configurationDomainsLists with {0}", domainsListType);
            }
        }

        private DomainsList ClearDomainsListNames(DomainsList domainsList)
        {
            // Names ending in a carriage return, newline or space are counted for the log message;
            // the Domain objects themselves are added unchanged.
            var trimChars = new[] { '\r', '\n', ' ' };
            var cleanCount = 0L;
            var domains = new List<Domain>();

            foreach (var domain in domainsList.Domains)
            {
                // Empty names are dropped, and for repeated names only the first occurrence is
                // kept; the duplicate check scans the growing list, so cost grows quadratically
                // with the list size.
                if (string.IsNullOrEmpty(domain.Name)
                    || domains.Any(d => d.Name == domain.Name))
                {
                    // edge cases
                    continue;
                }

                if (!StringUtils.Equals(domain.Name.TrimEnd(trimChars), domain.Name))
                {
                    cleanCount++;
                }

                domains.Add(domain);
            }

            if (cleanCount > 0)
            {
                Logger.Info("SettingsConfigurationPullHelper::ClearDomainsListNames: cleared {0} domains", cleanCount);
            }

            // Returns a new DomainsList that shares the kept Domain objects and copies Enabled
            // from the input; the collection initializer adds the whole list to Domains.
            return new DomainsList
            {
                Enabled = domainsList.Enabled,
                Domains = { domains }
            };
        }

        /// <summary>
        /// Gets updated and current applications
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        private void PullApplications(
            SettingsConfiguration updatedSettings,
            SettingsConfiguration currentSettings)
        {
            // Trying to get applications from inner settings configuration 
            if (!TryGetApplications(currentSettings, updatedSettings))
            {
                // If there are no applications in current settings fill Uid
                var applications = updatedSettings.Applications;
                // Reached when the helper, called current-first, returns false. If currentSettings
                // has no applications, only the incoming list gets Uids. If only updatedSettings
                // lacked them, it now holds currentSettings' list, and that list is the one
                // filled.
                FillUidIfNeeds(applications);
                return;
            }

            // Both lists exist, so Uids are filled on each before merging, because
            // MergeApplications matches applications by Uid.
            var currentApplications = currentSettings.Applications;
            var updatedApplications = updatedSettings.Applications;

            FillUidIfNeeds(currentApplications);
            FillUidIfNeeds(updatedApplications);

            var resultApplications = MergeApplications(currentApplications, updatedApplications);
            // The merged list is current's own list instance, now extended with the updated
            // applications that were new.
            updatedSettings.Applications = resultApplications;

            Logger.Info("SettingsConfigurationPullHelper::PullApplications: update settings configurationApplications");
        }

        /// <summary>
        /// Updates current settings configuration applications with updated ones
        /// </summary>
        /// <param name="currentApplications"></param>
        /// <param name="updatedApplications"></param>
        private List<Application> MergeApplications(
            List<Application> currentApplications,
            List<Application> updatedApplications)
        {
            // Appends into currentApplications in place rather than copying. Example: current Uids
            // {u1, u2} and updated {u2, u3} give {u1, u2, u3}; for a shared Uid, the application
            // already in the result is the one kept.
            var resultApplications = currentApplications;

            foreach (var nextApplication in updatedApplications)
            {
                // Matching is by exact Uid only, so two applications with different paths but the
                // same Uid count as one; the check also sees applications appended in earlier
                // iterations.
                if (resultApplications.Any(resultApplication => resultApplication.Uid == nextApplication.Uid))
                {
                    continue;
                }

                resultApplications.Add(nextApplication);
            }

            return resultApplications;
        }

        /// <summary>
        /// Gets updated and current applications 
        /// If updated applications is null, logs and return false
        /// If current applications is null logs it, sets updated applications to current settings configuration
        /// Else returns true
        /// </summary>
        /// <param name="updated"></param>
        /// <param name="current"></param>
        private static bool TryGetApplications(
            SettingsConfiguration updated,
            SettingsConfiguration current)
        {
            // False means there is nothing to merge; the only true case is when both lists are
            // non-null.
            if (updated.Applications == null)
            {
                Logger.Verbose("SettingsConfigurationPullHelper::PullApplications: updatedApplications is null");

                return false;
            }

            if (current.Applications != null)
            {
                return true;
            }

            // The same List instance is now shared by both configurations, so later changes to one
            // are visible in the other.
            current.Applications = updated.Applications;
            Logger.Info("SettingsConfigurationPullHelper::PullApplications: currentSettingsConfiguration Application is null");

            return false;
        }

        /// <summary>
        /// Fills Application.Uid if it's empty
        /// </summary>
        /// <param name="applications"></param>
        private void FillUidIfNeeds(List<Application> applications)
        {
            if (applications == null)
            {
                Logger.Info("SettingsConfigurationPullHelper::PullApplications: Applications is empty");

                return;
            }

            foreach (var application in applications)
            {
                if (!string.IsNullOrEmpty(application.Uid))
                {
                    return;
                }
                // The Uid is derived by the Windows management service from the application's path
                // and name.
                application.Uid = _windowsManagementService.GetIdByPath(application.Path, application.Name);
            }
        }

        /// <summary>
        /// Pulls DnsServers if needed
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        /// <param name="isEmptyDatabase"></param>
        private static void PullDnsServers(
            SettingsConfiguration updatedSettings,
            SettingsConfiguration currentSettings,
            bool isEmptyDatabase)
        {
            Logger.InfoBeforeCall(null, "PullDnsServers", "SettingsConfigurationPullHelper");

            // With the flag false nothing is copied; the closing InfoAfterCall is logged only when
            // the copy actually happens.
            if (!isEmptyDatabase)
            {
                Logger.Info("SettingsConfigurationPullHelper::PullDnsServers: Installation. Do not pull Dns Servers");
                return;
            }

            if (currentSettings.DnsSettings == null)
            {
                Logger.Warn("SettingsConfigurationPullHelper::PullDnsServers: currentSettings.DnsSettings is null");
                return;
            }

            var currentDnsServers = currentSettings.DnsSettings.CustomDnsServers;

            if (currentDnsServers == null || currentDnsServers.Count == 0)
            {
                Logger.Info("SettingsConfigurationPullHelper::PullDnsServers: currentDnsServers is empty");
                return;
            }

            if (updatedSettings.DnsSettings == null)
            {
                Logger.Warn("SettingsConfigurationPullHelper::PullDnsServers: updatedSettings.DnsSettings is null");
                return;
            }

            // The current list instance replaces the incoming one entirely, so custom servers in
            // the updated configuration are discarded rather than merged.
            updatedSettings.DnsSettings.CustomDnsServers = currentDnsServers;

            Logger.InfoAfterCall(null, "PullDnsServers", "SettingsConfigurationPullHelper");
        }

        /// <summary>
        /// Pulls network settings
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        private void PullSelectiveDriverType(SettingsConfiguration updatedSettings, SettingsConfiguration currentSettings)
        {
            Logger.InfoBeforeCall(null, "PullSelectiveDriverType", "SettingsConfigurationPullHelper");

            // With no current network settings, the incoming driver type is kept.
            if (currentSettings.NetworkSettings == null)
            {
                return;
            }

            // Only DriverType is carried over; the other network settings stay as in the updated
            // configuration, whose NetworkSettings must be non-null.
            updatedSettings.NetworkSettings.DriverType = currentSettings.NetworkSettings.DriverType;

            Logger.InfoAfterCall(null, "PullSelectiveDriverType", "SettingsConfigurationPullHelper");
        }

        /// <summary>
        /// Pulls windows advanced settings
        /// </summary>
        /// <param name="updatedSettings"></param>
        /// <param name="currentSettings"></param>
        private void PullWindowsAdvancedSettings(SettingsConfiguration updatedSettings, SettingsConfiguration currentSettings)
        {
            Logger.InfoBeforeCall(null, "PullWindowsAdvancedSettings", "SettingsConfigurationPullHelper");

            if (currentSettings.WindowsAdvancedSettings == null)
            {
                return;
            }

            // The whole object is replaced by current's instance, not merged field by field.
            updatedSettings.WindowsAdvancedSettings = currentSettings.WindowsAdvancedSettings;

            Logger.InfoAfterCall(null, "PullWindowsAdvancedSettings", "SettingsConfigurationPullHelper");
        }

        /// <summary>
        /// Sets installed = false
        /// Deletes HTTPS exclusions
        /// </summary>
        /// <param name="updatedVersion"></param>
        /// <param name="updatedHttpsExclusions"></param>
        /// <param name="currentHttpsExclusions"></param>
        /// <returns></returns>
        [TempWorkaround("We must mark all the exclusions, which were added manually (i.e. which are not in updated list)")]
        private static void CopyHttpsFilterOptions(
            string updatedVersion,
            List<HttpsExclusion> updatedHttpsExclusions,
            List<HttpsExclusion> currentHttpsExclusions)
        {
            if (updatedVersion.IsGreaterVersion(DefaultApplicationVersion))
            {
                Logger.Info("SettingsConfigurationPullHelper::CopyHttpsFilterOptions: skipped since version is greater than the default application version");
                return;
            }

            foreach (var currentHttpsExclusion in updatedHttpsExclusions)
            {
                if (!currentHttpsExclusions.Contains(currentHttpsExclusion))
                {
                    currentHttpsExclusion.IsAdded = true;
                }
            }
        }

        private static void DeleteInitializationFlagFileIfWasUpdated(SettingsConfiguration updatedSettings, SettingsConfiguration currentSettings)
        {
            // Wizard versions are compared as integers. Example: current 3 and updated 4 delete
            // the flag file, while an equal or lower updated version keeps it.
            var updatedIntWizardVersion = NumberUtils.ToInt(updatedSettings.WizardVersion);
            var currentIntWizardVersion = NumberUtils.ToInt(currentSettings.WizardVersion);

            if (updatedIntWizardVersion <= currentIntWizardVersion)
            {
                return;
            }

            Logger.Info("SettingConfigurationHelperImpl::DeleteInitializationFlagFileIfWasUpdated: Deleting init flag-file");
            FileUtils.DeleteQuietly(Locations.InitializeFlagFile);
        }

        private static void PullParentalControl(SettingsConfiguration updatedSettings)
        {
            Logger.Info("SettingsConfigurationPullHelper::PullParentalControl: started");

            // Incoming scheme versions of 9 or later keep their managed users as they are; only
            // older incoming schemes are adjusted.
            if (NumberUtils.ToInt(updatedSettings.SchemeVersion) >= 9)
            {
                Logger.Info("SettingsConfigurationPullHelper::PullParentalControl: updated scheme version is greater or equal to 9, no need to do pull.");
                return;
            }

            // Managed users should be pulled only in case of upgrade of the SchemeVersion from "parental control" version.
            if (updatedSettings.ProtectionSettings.ParentalControlSettings.ManagedUsers.Count == 0 ||
                updatedSettings.ProtectionSettings.ParentalControlSettings.ManagedUsers.All(x => x.IsProtected))
            {
                // Example: with an incoming scheme below 9, a list of only protected users becomes
                // null, while a list with one unprotected user is kept. Only updatedSettings is
                // read; current parental-control data is not consulted.
                updatedSettings.ProtectionSettings.ParentalControlSettings.ManagedUsers = null;
            }

            Logger.Info("SettingsConfigurationPullHelper::PullParentalControl: finished");
        }

        private static void PullGeneralSettings(SettingsConfiguration updatedSettings, SettingsConfiguration currentSettings)
        {
            // The incoming UpdateChannel is always overwritten: current's channel is used when it
            // orders above NotSpecified, otherwise NotSpecified. Example: null current
            // GeneralSettings give NotSpecified even if the update carried a channel.
            // updatedSettings.GeneralSettings must be non-null.
            updatedSettings.GeneralSettings.UpdateChannel = (currentSettings.GeneralSettings != null && currentSettings.GeneralSettings.UpdateChannel > UpdateChannel.NotSpecified) ?
                currentSettings.GeneralSettings.UpdateChannel : UpdateChannel.NotSpecified;
        }

        /// <inheritdoc />
        public void PullAdvancedSettings(SettingsConfiguration updatedSettingsConfiguration, SettingsConfiguration currentSettingsConfiguration, bool isUpgrade)
        {
            Logger.Info("SettingConfigurationHelperImpl::PullAdvancedSettings: Started");

            // A null object, null entries or zero entries in current all count as empty and leave
            // the incoming advanced settings unchanged; otherwise the whole current object
            // replaces them.
            var currentAdvancedSettings = currentSettingsConfiguration.AdvancedSettings;
            if (currentAdvancedSettings == null
                || currentAdvancedSettings.AdvancedSettingsEntries == null
                || currentAdvancedSettings.AdvancedSettingsEntries.Count == 0)
            {
                Logger.Verbose("SettingConfigurationHelperImpl::PullAdvancedSettings: currentAdvancedSettings is empty");

                return;
            }

            // If entries are not empty settings are applicable for both cases - installation and upgrade
            updatedSettingsConfiguration.AdvancedSettings = currentAdvancedSettings;
            Logger.Info("SettingConfigurationHelperImpl::PullAdvancedSettings: Finished");
        }
    }
}

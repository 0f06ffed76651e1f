/*
 * Writes an incoming SettingsConfiguration into the service's settings services and preferences
 * store. SaveSettingsConfiguration is the entry point: it saves the settings objects, userscripts,
 * DNS data, applications, domains lists, annoyances, telemetry and rate-us info in that order.
 * Only when isUpgrade is true does it go on to companies and trackers, application lists and
 * public suffixes. Several steps change the configuration before passing it on, filling in missing
 * domain and application Uids so later calls receive them. Most sections are skipped with a log
 * entry when null, while companies, trackers and application lists are cleared before being
 * rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.Json;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers.Impl
{
    using Domain = Sollenix.Global.Model.Protobuf.Domain;
    public class SettingsConfigurationSaveHelper : ISettingsConfigurationSaveHelper
    {
        private readonly SolleNix.Utils.Client.ICommunicationService communicationService;
        private readonly IDnsSettingsService dnsSettingsService;
        private readonly Sollenix.Service.DomainModels.IDomainsListService domainsListService;
        private readonly IGeneralSettingsService generalSettingsService;
        private readonly IAppManagementSettingsService appManagementSettingsService;
        private readonly INetworkConfigurationService networkConfigurationService;
        private readonly Sollenix.Service.Database.IPreferencesService preferencesService;
        private readonly Sollenix.Service.Telemetry.ITelemetryStateService telemetryStateService;
        private readonly IProtectionSettingsService protectionSettingsService;
        private readonly Sollenix.Service.Userscripts.IUserscriptService userscriptService;
        private readonly IUserscriptSettingsService userscriptSettingsService;
        private readonly IWindowsAdvancedSettingsService windowsAdvancedSettingsService;
        private readonly Sollenix.Service.Helper.IWindowsManagementService windowsManagementService;
        private readonly Sollenix.Commons.Utils.ApplicationMeta.IApplicationMetaService applicationMetaService;
        private readonly Sollenix.Service.Companies.ICompaniesService companiesService;
        private readonly Sollenix.Service.Companies.ITrackersService trackersService;
        /// <summary>
        /// Used only to store the advanced settings entries in SaveSettings.
        /// </summary>
        private readonly IAdvancedSettingsService obsoleteAdvancedSettingsService;
        private readonly Sollenix.Service.Statistic.IStatisticsService statisticsService;
        private readonly Sollenix.Service.Applications.IApplicationsManagementService applicationsManagementService;
        private readonly IAnnoyancesSettingsService annoyancesSettingsService;

        public SettingsConfigurationSaveHelper(IProtectionSettingsService protectionSettingsService, IUserscriptSettingsService userscriptSettingsService, IGeneralSettingsService generalSettingsService, IAppManagementSettingsService appManagementSettingsService, INetworkConfigurationService networkConfigurationService, IWindowsAdvancedSettingsService windowsAdvancedSettingsService, IDnsSettingsService dnsSettingsService, Sollenix.Service.Database.IPreferencesService preferencesService, SolleNix.Utils.Client.ICommunicationService communicationService, Sollenix.Service.Userscripts.IUserscriptService userscriptService, Sollenix.Service.DomainModels.IDomainsListService domainsListService, Sollenix.Service.Helper.IWindowsManagementService windowsManagementService, Sollenix.Commons.Utils.ApplicationMeta.IApplicationMetaService applicationMetaService, Sollenix.Service.Companies.ICompaniesService companiesService, Sollenix.Service.Companies.ITrackersService trackersService, IAdvancedSettingsService obsoleteAdvancedSettingsService, Sollenix.Service.Telemetry.ITelemetryStateService telemetryStateService, Sollenix.Service.Statistic.IStatisticsService statisticsService, Sollenix.Service.Applications.IApplicationsManagementService applicationsManagementService, IAnnoyancesSettingsService annoyancesSettingsService)
        {
            this.protectionSettingsService = protectionSettingsService;
            this.userscriptSettingsService = userscriptSettingsService;
            this.generalSettingsService = generalSettingsService;
            this.appManagementSettingsService = appManagementSettingsService;
            this.networkConfigurationService = networkConfigurationService;
            this.windowsAdvancedSettingsService = windowsAdvancedSettingsService;
            this.dnsSettingsService = dnsSettingsService;
            this.preferencesService = preferencesService;
            this.communicationService = communicationService;
            this.userscriptService = userscriptService;
            this.domainsListService = domainsListService;
            this.windowsManagementService = windowsManagementService;
            this.applicationMetaService = applicationMetaService;
            this.companiesService = companiesService;
            this.trackersService = trackersService;
            this.obsoleteAdvancedSettingsService = obsoleteAdvancedSettingsService;
            this.telemetryStateService = telemetryStateService;
            this.statisticsService = statisticsService;
            this.applicationsManagementService = applicationsManagementService;
            this.annoyancesSettingsService = annoyancesSettingsService;
        }

        /// <summary>
        /// Save domains lists
        /// </summary>
        private void SaveDomainsLists(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // Each dictionary entry is saved with its key, which is passed as the second argument
            // to SaveDomainsList.
            foreach (var domainsList in settingsConfiguration.DomainsLists)
            {
                // Fills in missing Uids first, so the list the domains list service saves already
                // carries them.
                SaveDomainsList(domainsList.Value.Domains);
                this.domainsListService.SaveDomainsList(domainsList.Value, domainsList.Key);
            }
        }

        /// <summary>
        /// Save domains list
        /// </summary>
        /// <param name="domainList">List of domains</param>
        private static void SaveDomainsList(IList<Domain> domainList)
        {
            // A domains list with no Domains is still passed on to the domains list service by the
            // caller; only the Uid fill is skipped.
            if (domainList == null)
            {
                return;
            }

            foreach (var domain in domainList)
            {
                SaveDomain(domain);
            }
        }

        /// <summary>
        /// Save domain
        /// </summary>
        /// <param name="domain">Domain</param>
        private static void SaveDomain(Domain domain)
        {
            // Gives a domain without a Uid, null or "", a fresh GUID string; an existing Uid is
            // kept unchanged.
            if (string.IsNullOrEmpty(domain.Uid))
            {
                domain.Uid = Guid.NewGuid().ToString();
            }
        }
        
        /// <summary>
        /// Saves settings of service
        /// </summary>
        public void SaveSettingsConfiguration(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration, bool isUpgrade)
        {
            // SaveSettings runs first, so ProtectionSettings and the other settings objects are
            // replaced before userscripts, DNS data and applications are written.
            this.SaveSettings(settingsConfiguration);
            
            SaveUserscripts(settingsConfiguration);
            
            this.SaveDnsSettings(settingsConfiguration, isUpgrade);

            SaveApplications(settingsConfiguration);

            SaveDomainsLists(settingsConfiguration);

            SaveAnnoyancesSettings(settingsConfiguration);

            SaveTelemetrySettings(settingsConfiguration);

            SaveRateUsInfo(settingsConfiguration);
            
            // A non-upgrade save stops here after logging, so companies, trackers, application
            // lists and public suffixes stay as they are in the store.
            if (!isUpgrade)
            {
                SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.NotSavingCompaniesAndTrackersWhileNotAnUpdate());
                return;
            }
            
            SaveCompaniesAndTrackers(settingsConfiguration);

            SaveApplicationLists(settingsConfiguration);

            SavePublicSuffixes(settingsConfiguration);
        }

        /// <summary>
        /// Saves DNS features and DNS providers
        /// </summary>
        internal void SaveDnsSettings(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration, bool isUpgrade)
        {
            // Features and providers are handled separately: a null feature list only logs a
            // warning and provider handling still runs.
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavednsfeaturesanddnsproviders());
            List<Sollenix.Global.Model.Dns.DnsFeature> dnsFeatures = settingsConfiguration.DnsFeatures;
            if (dnsFeatures == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Dnsfeaturesisnull());
            }
            else
            {
                foreach (var dnsFeature in dnsFeatures)
                {
                    this.preferencesService.SaveDnsFeature(dnsFeature);
                }

                SolleNix.Utils.Base.Logging.Logger.Verbose(LogMessages.Savedfeature(), dnsFeatures.Count);
            }

            List<Sollenix.Global.Model.Dns.DnsProvider> dnsProviders = settingsConfiguration.DnsProviders;
            if (dnsProviders == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Dnsprovidersisnull());
                // With no incoming providers, the existing providers are left in place and nothing
                // is deleted.
                return;
            }

            List<int> providerIdsToDelete = new List<int>();
            List<Sollenix.Global.Model.Dns.DnsProvider> existingProviders = this.preferencesService.GetDnsProviders();
            // Selects the ids to delete. Example: existing providers 1 (custom) and 2 (built-in);
            // on upgrade only [2] is deleted, otherwise [1, 2].
            if (existingProviders != null)
            {
                // Custom providers are kept on upgrade
                providerIdsToDelete = existingProviders
                    .Where(provider => !provider.IsCustom || !isUpgrade)
                    .Select(provider => provider.Id)
                    .ToList();
            }

            // Deletions run before saves, so an incoming provider whose id was just deleted is
            // written fresh.
            foreach (int providerId in providerIdsToDelete)
                this.preferencesService.DeleteDnsProvider(providerId);
            foreach (Sollenix.Global.Model.Dns.DnsProvider dnsProvider in dnsProviders)
                this.preferencesService.SaveDnsProvider(dnsProvider);
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.methodname_savednsfeaturesanddnsproviders_s_savednsproviders(), dnsProviders.Count);
        }

        /// <summary>
        /// Saves companies and trackers in the case of client upgrade, because trackers and companies may be updated on client side
        /// </summary>
        private void SaveCompaniesAndTrackers(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // Companies are written before trackers, and both tables are written before the lookup
            // indexes are rebuilt below.
            SaveCompanies(settingsConfiguration);

            SaveTrackers(settingsConfiguration);

            // Explicitly update trackers and companies lookup indexes in the database

            this.trackersService.UpdateTrackersFromDatabase();

            // The trackers index is refreshed before the companies index; afterwards the update of
            // company and tracker data in existing statistics is submitted as a task to
            // FastThreadPool rather than called here.
            this.companiesService.UpdateCompaniesFromDatabase();

            // Explicitly update company and tracker info fo existing statistics.
            SolleNix.Utils.Base.Threading.FastThreadPool.SubmitTask(this.statisticsService.UpdateCompaniesAndDomainsForExistingStatistics);
        }

        private void SaveRateUsInfo(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // No rate-us info in the configuration leaves the stored value unchanged.
            if ((object)settingsConfiguration.RateUsInfo == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Verbose(LogMessages.Settingsconfigurationrateusinfoisnull());
                return;
            }

            this.preferencesService.SaveRateUsInfo(settingsConfiguration.RateUsInfo);
        }

        /// <summary>
        /// Saves userscripts
        /// </summary>
        public void SaveUserscripts(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // A null userscript list returns before the publish below, so no userscripts-changed
            // message is sent.
            if (settingsConfiguration.Userscripts == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Methodnamesaveuserscripts());
                return;
            }

            foreach (var userscript in settingsConfiguration.Userscripts)
            {
                var userscriptName = userscript.Meta.Name;
                // When no GM properties are stored under the script's name, gmProperties keeps its
                // default value and that is what gets serialized.
                settingsConfiguration.UserscriptGmProperties.TryGetValue(userscriptName, out var gmProperties);

                // The script is stored first, then its GM properties are serialized to JSON and
                // saved under the same name.
                this.preferencesService.SaveUserscript(userscript, false);
                var json = gmProperties.JsonStringify();
                this.userscriptService.UpdateUserscriptGmProperties(userscript.Meta.Name, json);
            }

            // One message is published after the whole loop, not one per script, even when the
            // list is empty.
            this.communicationService.Publish(new Sollenix.Ipc.Events.ServiceUserscriptsChangedMessage());
        }

        private void SaveCompanies(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            if (settingsConfiguration.Companies == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Methodnamesavecompanies());
                return;
            }

            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavecompanies_start());

            // Removing every company before saving makes the incoming list replace the stored one
            // instead of merging with it.
            this.preferencesService.RemoveAllCompanies();

            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavecompanies_save());

            this.preferencesService.SaveCompanies(settingsConfiguration.Companies);
        }

        private void SaveTrackers(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            if (settingsConfiguration.Trackers == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Methodnamesavetrackers());
                return;
            }

            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavetrackers_start());

            // Trackers are replaced wholesale in the same way as companies.
            this.preferencesService.RemoveAllTrackers();

            this.preferencesService.SaveTrackers(settingsConfiguration.Trackers);

            // The trackers index is rebuilt here and again in SaveCompaniesAndTrackers after
            // companies are written.
            this.trackersService.UpdateTrackersFromDatabase();
        }

        private void SaveApplicationLists(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            var applicationsLists = settingsConfiguration.ApplicationsLists;
            if (applicationsLists == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Methodnamesaveapplicationslists());
                return;
            }
            
            // All stored lists are removed before any is saved, so a list type missing from the
            // dictionary ends up with no entries.
            this.preferencesService.RemoveAllApplicationsLists();
            foreach (var applicationsList in applicationsLists)
            {
                var applicationsListType = applicationsList.Key;
                var knownApplications = applicationsList.Value;
                this.preferencesService.SaveApplicationsList(knownApplications, applicationsListType);
                // The logged count is null when a list's value is null.
                SolleNix.Utils.Base.Logging.Logger.Info(
                    LogMessages.Methodnamesaveapplicationslists_applicationslistsaved(),
                    applicationsListType,
                    knownApplications?.Count);
            }
        }

        private void SaveApplications(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // Applications are saved on every call, upgrade or not; null only logs and skips.
            var applications = settingsConfiguration.Applications;
            if (applications == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Settingsconfigurationforapplicationisnulltrysavesettingswoapplications());
                return;
            }

            // Uids are filled in first so UpdateAppMeta and SaveApplication both receive them.
            SaveApplications(applications);
            this.applicationMetaService.UpdateAppMeta(applications);

            foreach (var application in applications)
            {
                // The second argument is always true here.
                this.applicationsManagementService.SaveApplication(application, true);
            }
        }
        
        /// <summary>
        /// Overload over the bare list that only fills in missing Uids; a null list does nothing.
        /// </summary>
        private void SaveApplications(List<Global.Model.Protobuf.Application> applications)
        {
            if (applications == null)
            {
                return;
            }

            foreach (var application in applications)
            {
                SaveApplication(application);
            }
        }

        /// <summary>
        /// Save application
        /// </summary>
        /// <param name="application"></param>
        private void SaveApplication(Global.Model.Protobuf.Application application)
        {
            // A missing Uid is derived from the application's path and name through the Windows
            // management service instead of a random GUID.
            if (string.IsNullOrEmpty(application.Uid))
            {
                application.Uid = this.windowsManagementService.GetIdByPath(application.Path, application.Name);
            }
        }
        
        /// <summary>
        /// Most settings are assigned as they come, null included; only UserscriptSettings and the
        /// advanced entries are guarded against null.
        /// </summary>
        private void SaveSettings(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavesettings());

            this.protectionSettingsService.GeneralTrackingProtectionSettings = settingsConfiguration.GeneralTrackingProtectionSettings;
            this.protectionSettingsService.TrackingProtectionSettingsPreset = settingsConfiguration.TrackingProtectionSettingsPreset;
            // Assigning ProtectionSettings here goes through the same ProtectionSettings setter
            // that AdblockingSyncService reads and writes.
            this.protectionSettingsService.ProtectionSettings = settingsConfiguration.ProtectionSettings;
            if ((object)settingsConfiguration.UserscriptSettings != null)
                this.userscriptSettingsService.UserscriptSettings = settingsConfiguration.UserscriptSettings;
            this.generalSettingsService.GeneralSettings = settingsConfiguration.GeneralSettings;
            this.networkConfigurationService.NetworkSettings = settingsConfiguration.NetworkSettings;
            // Note: Save only advanced settings entries.
            List<AdvancedSettingsEntry> advancedSettingsEntries = settingsConfiguration.AdvancedSettings?.AdvancedSettingsEntries;
            // Only the entries list of AdvancedSettings is stored; null AdvancedSettings or
            // entries leave the stored advanced settings unchanged.
            if (advancedSettingsEntries != null)
                this.obsoleteAdvancedSettingsService.SaveAdvancedSettings(advancedSettingsEntries);
            this.windowsAdvancedSettingsService.SaveWindowsAdvancedSettings(settingsConfiguration.WindowsAdvancedSettings);
            this.dnsSettingsService.DnsSettings = settingsConfiguration.DnsSettings;
            // Schema, wizard and application versions are stored as they come from the
            // configuration.
            this.preferencesService.SaveSchemaVersion(settingsConfiguration.SchemeVersion);
            this.preferencesService.SaveWizardVersion(settingsConfiguration.WizardVersion);
            this.preferencesService.SaveApplicationVersion(settingsConfiguration.ApplicationVersion);
            this.preferencesService.SaveWizardSettings(settingsConfiguration.WizardSettings);
            // Both values were already assigned to the protection settings service above; this
            // stores them in preferences when non-null.
            SaveTrackingProtectionSettings(settingsConfiguration);
            this.preferencesService.SaveStatisticsSettings(settingsConfiguration.StatisticsSettings);
            // Annoyances settings go to preferences here and again in SaveAnnoyancesSettings, and
            // to the annoyances service two lines below.
            this.preferencesService.SaveAnnoyancesSettings(settingsConfiguration.AnnoyancesSettings);
            this.appManagementSettingsService.AppManagementSettings = settingsConfiguration.AppManagementSettings;
            this.annoyancesSettingsService.AnnoyancesSettings = settingsConfiguration.AnnoyancesSettings;

            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavesettings_success());
        }

        private void SaveTrackingProtectionSettings(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            if ((object)settingsConfiguration.GeneralTrackingProtectionSettings != null)
            {
                this.preferencesService.SaveGeneralTrackingProtectionSettings(settingsConfiguration.GeneralTrackingProtectionSettings);
            }

            // Each of the two tracking protection objects is stored only when non-null,
            // independently of the other.
            if ((object)settingsConfiguration.TrackingProtectionSettingsPreset == null)
            {
                return;
            }
            this.preferencesService.SaveTrackingProtectionSettingsCustomPreset(settingsConfiguration.TrackingProtectionSettingsPreset);
        }

        private void SavePublicSuffixes(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnamesavepublicsuffixes());

            // Runs only on upgrade; the count logged afterwards reads PublicSuffixes.Count.
            this.preferencesService.SavePublicSuffixes(settingsConfiguration.PublicSuffixes);
            
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.MethodnameSavepublicsuffixes0tlds(), settingsConfiguration.PublicSuffixes.Count);
        }

        private void SaveAnnoyancesSettings(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            SolleNix.Utils.Base.Logging.Logger.InfoBeforeCall();
            // Writes the same AnnoyancesSettings that SaveSettings already stored, wrapped in
            // before and after log entries.
            this.preferencesService.SaveAnnoyancesSettings(settingsConfiguration.AnnoyancesSettings);
            SolleNix.Utils.Base.Logging.Logger.InfoAfterCall();
        }
        
        /// <summary>
        /// Takes no values from the configuration: it checks the current telemetry state only.
        /// </summary>
        private void SaveTelemetrySettings(Sollenix.Global.Settings.SettingsConfiguration settingsConfiguration)
        {
            // A non-empty AppId in the existing telemetry settings is kept; null settings or an
            // empty AppId fall through to creation.
            if (!string.IsNullOrEmpty(this.telemetryStateService.TelemetrySettings?.AppId))
            {
                SolleNix.Utils.Base.Logging.Logger.Verbose(LogMessages.Appidalreadysentbyserverusingit());
                return;
            }
            this.telemetryStateService.CreateTelemetrySettings();
        }
    }
}

/*
 * Builds diagnostic SupportInfo for the client from the registry, localization, system tools and
 * the IPC API client. The same info feeds two flows. SendSupportMessage passes it to the backend
 * client with the user's text. ExportLogAndSystemInfo writes a state file, an msinfo32 report and
 * the copied logs into a temporary directory, zips it to a timestamped path and opens that
 * location. Most collectors return Constants.NA when the API client is disconnected. Several turn
 * failures into a text message, so one bad source does not stop the report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.UI.Helpers;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Files;
using SolleNix.Utils.Feedback;
using SolleNix.Utils.Support;
using SolleNix.Utils.Workaround;
using Newtonsoft.Json;
using Constants = Sollenix.Commons.Constants;
using SystemUtils = Sollenix.Commons.SystemUtils;
using FileUtils = SolleNix.Utils.Base.Files.FileUtils;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;

namespace Sollenix.UI.Service.Impl
{
    public class ClientSupportService : IClientSupportService
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        private readonly IBackendClient m_BackendClient;

        private readonly IClientFilterSubscriptionService m_ClientFilterSubscription;

        /// <summary>
        /// Registry value name read under Constants.SOLLENIX_REGISTRY_KEY. DEFAULT_APP_ID is passed
        /// as the default for that read.
        /// </summary>
        private const string REGISTRY_APP_ID = "AppId";

        private const string DEFAULT_APP_ID = "NOT_INSTALLED";

        private const string MSINFO32_REPORT_FILE_NAME = "msinfo32report.txt";

        private const string STATE_FILE_NAME = "state.txt";

        private const string SYSTEM_INFO_TOOL = "msinfo32.exe";

        /// <summary>
        /// Line written under each section heading and between process entries in the generated
        /// text.
        /// </summary>
        private const string INFO_CATEGORIES_SEPARATOR = "----------------------------------";

        public ClientSupportService(IUiApplicationApiClient apiClient, IBackendClient backendClient,
            IClientFilterSubscriptionService clientFilterSubscriptionService)
        {
            m_ApiClient = apiClient;
            m_BackendClient = backendClient;
            m_ClientFilterSubscription = clientFilterSubscriptionService;
        }

        /// <summary>
        /// The public overload always collects full details: tasks, drivers and additional
        /// settings.
        /// </summary>
        public SupportInfo GetSupportInfo()
        {
            return GetSupportInfo(true);
        }

        /// <summary>
        /// With includeDetails false, only the basic fields go to the backend.
        /// </summary>
        public void SendSupportMessage(bool includeDetails, string subject, string message, string email)
        {
            Logger.InfoBeforeCall(null, "Sending a support message");

            #region Initialize temporary directory

            // The temporary directory is disposed once the backend call returns, so anything
            // Initialize places there exists only during the send.
            using (TempDirectory tempDirectory = TempDirectory.Create(true, "Initialize temp folder"))
            {
                #region Get support info

                SupportInfo supportInfo = GetSupportInfo(includeDetails);
                supportInfo.Initialize(tempDirectory);

                #endregion Get support info

                m_BackendClient.SendSupportMessage(supportInfo, email, subject, message);
            }

            #endregion Initialize temporary directory

            Logger.InfoAfterCall(null, "Sending a support message");
        }

        public void ExportLogAndSystemInfo(string logsExportPath)
        {
            // The delete uses the path as given, before normalizing and timestamping. For
            // "C:/out/logs.zip" it removes that exact file, not the timestamped archive created
            // below.
            if (File.Exists(logsExportPath))
            {
                FileUtils.DeleteQuietly(logsExportPath);
            }

            logsExportPath = NormalizeFilePath(logsExportPath);

            // The timestamp makes each export a new file name, so repeated exports do not
            // overwrite one another.
            logsExportPath = AddTimeStampToPath(logsExportPath);

            using (TempDirectory tempDirectory = TempDirectory.Create(true, "Initialize temp folder"))
            {
                try
                {
                    Logger.Info("Exporting logs to path {0}", logsExportPath);
                    #region appState file generation

                    var info = GetSupportInfo(true);
                    // state.txt contains, in order, the application state, additional settings,
                    // running tasks and drivers.
                    string state = GetState(info);

                    FileUtils.WriteQuietly(FileUtils.CreateValidPath(tempDirectory.Path, STATE_FILE_NAME), state);
                    #endregion

                    #region Msinfo generation


                    // The report path is quoted so that a temporary path with spaces stays one
                    // argument to msinfo32's /report switch.
                    string arguments = "/report \"" + Path.Combine(tempDirectory.Path, MSINFO32_REPORT_FILE_NAME) + "\"";
                    WindowsTools.ExecuteCommand(SYSTEM_INFO_TOOL, arguments);
                    #endregion

                    #region Log directory files generation

                    // StripSensitiveInfoInFile is passed to the copy as a per-file callback, so
                    // the logs go into the archive through it.
                    DirectoryUtils.CopyFilesToDirectory(Locations.LogDirectoryLocation, tempDirectory.Path, FileUtils.StripSensitiveInfoInFile);

                    #endregion

                    // The whole temporary directory is packed. On success the method returns
                    // before the using block disposes the directory.
                    bool logsArePacked = ZipUtils.Zip(new List<string>{tempDirectory.Path}, logsExportPath);
                    if (logsArePacked)
                    {
                        DirectoryUtils.OpenDirectory(logsExportPath);
                        return;
                    }

                    Logger.Info("Failed to pack logs to path {0}", logsExportPath);
                    // This exception is caught by the handler below, logged a second time and
                    // rethrown to the caller.
                    throw new InvalidOperationException("Failed to pack logs to path " + logsExportPath);
                }
                catch (Exception ex)
                {
                    Logger.Info("Failed to export system info to the archive {0}. Exception {1}", logsExportPath, ex);
                    // A bare throw keeps the original stack. The using block still disposes the
                    // temporary directory.
                    throw;
                }
            }
        }

        public string GetReportUrl()
        {
            return m_ApiClient.GetReportUrl();
        }

        /// <summary>
        /// Turns every forward slash into a backslash, so "C:/out/logs.zip" becomes
        /// "C:\out\logs.zip" before the Path calls split it.
        /// </summary>
        private string NormalizeFilePath(string path)
        {
            return path.Replace(@"/", @"\");
        }

        private string GetState(SupportInfo supportInfo)
        {

            var sb = new StringBuilder();
            // AppendLine with a null string writes only a line break, so missing sections leave
            // blank lines instead of failing.
            sb.AppendLine(supportInfo.GetApplicationState());
            sb.AppendLine(supportInfo.AdditionalSettings);
            
            sb.AppendLine(supportInfo.Tasks);
            sb.AppendLine(supportInfo.Drivers);
            return sb.ToString();
        }

        /// <summary>
        /// Adds timestamp to path.
        /// Before timestamp is added:
        /// logs.zip
        /// after
        /// logs-12-03-2016_12-33-00.zip
        /// </summary>
        /// <param name="path">Path to add timestamp to</param>
        /// <returns></returns>
        [TempWorkaround("https://issues.example/browse/TASK-41232")]
        private string AddTimeStampToPath(string path)
        {
            string directoryName = Path.GetDirectoryName(path);
            string fileName = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);

            // The hh specifier is a 12-hour clock with no AM/PM, so 13:05:09 on 7 March 2021
            // formats as "03-07-2021_01-05-09". DateTimeUtils.Now is used instead of DateTime.Now.
            string timeStamp = string.Format(@"{0:MM-dd-yyyy_hh-mm-ss}", DateTimeUtils.Now);
            string filenameWithTimestamp = fileName + @"-" + timeStamp + extension;

            // Example: "C:\out\logs.zip" splits into "C:\out", "logs" and ".zip" and is rejoined
            // as "C:\out\logs-03-07-2021_01-05-09.zip".
            return Path.Combine(directoryName, filenameWithTimestamp);
        }

        /// <summary>
        /// The basic fields are always filled. GetAdvancedSettings and GetCoreVersions have no
        /// catch, so their exceptions propagate out of this method.
        /// </summary>
        private SupportInfo GetSupportInfo(bool includeDetails)
        {
            Logger.InfoBeforeCall(null, "Getting support info");

            SupportInfo supportInfo = new SupportInfo
            {
                ApplicationId = ApplicationId,

                Language = Localization.ApplicationLanguage.ToString(),

                DotNetVersion = SystemUtils.DotNetVersion,

                OsVersion = WindowsTools.GetWindowsVersionWithOsName(),

                AppVersion = ApplicationUtils.ShownVersion,

                MainSettings = GetMainSettings(),

                AdvancedSettings = GetAdvancedSettings(),

                CoreVersions = GetCoreVersions(),
            };

            // The early return leaves Tasks, Drivers and AdditionalSettings unset.
            if (!includeDetails)
            {
                Logger.InfoAfterCall(null, "Getting support info");
                return supportInfo;
            }

            Logger.Info("Collecting driver info");
            var driversInfo = DriverInfoUtils.GetInstalledDrivers();
            string driversString = DriverInfoUtils.FormatDriversInfo(driversInfo);
            Logger.Info("Collecting driver info completed");

            Logger.Info("Collecting running tasks info");
            supportInfo.Tasks = JoinTasks(GetActiveProcesses());
            supportInfo.Drivers = driversString;

            Logger.Info("Collecting additional settings info");
            supportInfo.AdditionalSettings = GetAdditionalSetting();

            Logger.InfoAfterCall(null, "Getting support info");
            return supportInfo;
        }

        /// <summary>
        /// A null list yields an empty string. Each process gets a separator line, then its name,
        /// then its path. A null name skips both the name and the path, leaving a bare separator,
        /// and a null path skips just the path.
        /// </summary>
        private string JoinTasks(List<ProcessInfo> activeProcesses)
        {
            if (activeProcesses == null)
            {
                return string.Empty;
            }

            StringBuilder resultBuilder = new StringBuilder();

            StringBuilderUtils.AddTwoWhiteSpace(resultBuilder);
            resultBuilder.AppendLine(@"Running tasks");

            foreach (var activeProcess in activeProcesses)
            {
                resultBuilder.AppendLine(INFO_CATEGORIES_SEPARATOR);
                if (activeProcess.Name == null)
                    continue;

                resultBuilder.AppendLine(activeProcess.Name);

                if (activeProcess.Path == null)
                    continue;

                resultBuilder.AppendLine(activeProcess.Path);
            }
            resultBuilder.AppendLine(@"");

            return resultBuilder.ToString();
        }

        /// <summary>
        /// On failure the exception message takes the place of the id, so the support info is still
        /// built.
        /// </summary>
        private string ApplicationId
        {
            get
            {
                try
                {
                    return RegistryUtils.GetValue<string>(Constants.SOLLENIX_REGISTRY_KEY, REGISTRY_APP_ID, DEFAULT_APP_ID);
                }
                catch (Exception ex)
                {
                    return string.Format(@"Failed to get value: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Age of the current working directory, computed as now minus its creation time and
        /// printed in TimeSpan format, for example "12.03:15:00" for 12 days 3 hours 15 minutes.
        /// </summary>
        private string ApplicationLifeTime
        {
            get
            {
                try
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(Directory.GetCurrentDirectory());
                    DateTime currentDateTime = DateTimeUtils.Now;
                    TimeSpan creationTime = currentDateTime.Subtract(directoryInfo.CreationTime);
                    return creationTime.ToString();
                }
                catch (Exception ex)
                {
                    return string.Format(@"Failed to get value: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Not wrapped in a try, so IPC failures while connected reach GetSupportInfo.
        /// </summary>
        private string GetCoreVersions()
        {
            if (!m_ApiClient.IsConnected)
            {
                return Constants.NA;
            }

            return m_ApiClient.GetCoreVersions();
        }

        /// <summary>
        /// Returns serialized userscripts, general, proxy and userscript settings,
        /// </summary>
        /// <returns>Serialized userscripts, general, proxy and userscript settings</returns>
        private string GetAdditionalSetting()
        {
            try
            {
                if (!m_ApiClient.IsConnected)
                {
                    return Constants.NA;
                }

                var info = m_ApiClient.GetUserscripts(false);

                var networkSettingResult = m_ApiClient.GetNetworkSettings();
                var generalSettingsResult = m_ApiClient.GetGeneralSettings();
                var advancedSettingsResult = m_ApiClient.GetUserscriptSettings();

                var builder = new StringBuilder();
                builder.AppendLine(@"Userscripts");
                
                // Each userscript becomes one line such as "name:X version:1.0 path:C:\s.js".
                var infoStr = string.Join(Environment.NewLine, info.Select(
                    x => $"name:{x.Name} version:{x.Version} path:{x.Path}"));

                builder.AppendLine("");
                builder.AppendLine(INFO_CATEGORIES_SEPARATOR);

                builder.AppendLine(infoStr);

                StringBuilderUtils.AddTwoWhiteSpace(builder);
                builder.AppendLine(@"General settings");
                builder.AppendLine(INFO_CATEGORIES_SEPARATOR);
                builder.AppendLine(generalSettingsResult.ToString());

                builder.AppendLine(@"Proxy settings");
                builder.AppendLine(INFO_CATEGORIES_SEPARATOR);
                builder.AppendLine(networkSettingResult.ProxySettings.ToString());

                StringBuilderUtils.AddTwoWhiteSpace(builder);
                builder.AppendLine(@"Userscripts settings");
                builder.AppendLine(INFO_CATEGORIES_SEPARATOR);
                builder.AppendLine(advancedSettingsResult.ToString());

                return builder.ToString();
            }
            catch (ObjectDisposedException ex)
            {
                return @"Getting extended settings failed. Reason: " + ex.Message;
            }
            catch (Exception ex)
            {
                return @"Getting extended settings failed. Reason: " + ex.Message;
            }
        }

        private string GetMainSettings()
        {
            // Formats one subscription on a single line and prints "none" when SubscriptionUrl is
            // null or empty.
            string FilterSubscriptionToString(Commons.Model.AdBlocker.FilterSubscription x)
            {
                return $"FilterID:  {x.FilterId} " + $" name: {x.Name}" + $" Last time the filter was updated: {x.LastUpdateTime} " + $"   URL: {(string.IsNullOrEmpty(x.SubscriptionUrl) ? "none" : x.SubscriptionUrl)}";
            }

            string GetSubscriptionsString(IEnumerable<Commons.Model.AdBlocker.FilterSubscription> subscriptions)
            {
                var subscriptionsStrings = subscriptions.Select(FilterSubscriptionToString);
                return string.Join(Environment.NewLine, subscriptionsStrings);
            }

            string GetFilterUserConsentsString(IEnumerable<FilterUserConsent> filterUserConsents)
            {
                var subscriptionsStrings = filterUserConsents.Select(x => x.ToString());
                return string.Join(Environment.NewLine, subscriptionsStrings);
            }

            try
            {
                if (!m_ApiClient.IsConnected)
                {
                    return Constants.NA;
                }

                var networkSettings = m_ApiClient.GetNetworkSettings();
                var protectionSettings = m_ApiClient.GetProtectionSettings();
                var filterUserConsents = m_ApiClient.GetFilterUserConsentItems();

                // The two calls differ only in subscription type. Local results are printed under
                // "Local filters" and remote results under "Installed filters".
                var localEnabledSubscriptions = m_ApiClient.GetInstalledFilterSubscriptions(
                    isEnabled: null,
                    FilterSubscriptionType.Local);

                var remoteEnabledSubscriptions = m_ApiClient.GetInstalledFilterSubscriptions(
                    isEnabled: null,
                    FilterSubscriptionType.Remote);

                var dnsSettings = m_ApiClient.GetDnsSettings();

                var sb = new StringBuilder();
                sb.AppendLine();
                
                var localEnabledSubscriptionsStr = GetSubscriptionsString(localEnabledSubscriptions);
                var remoteEnabledSubscriptionsStr = GetSubscriptionsString(remoteEnabledSubscriptions);
                var filterConsents = GetFilterUserConsentsString(filterUserConsents);
                string annoyancesSettings = GetAnnoyancesSettingsString();

                sb.AppendLine(INFO_CATEGORIES_SEPARATOR);
                sb.AppendFormat(@"Modules:{0}{1}", ApplicationUtils.GetFullInfoAboutSubModules(), Environment.NewLine);
                sb.AppendFormat(@"Installed filters:{0}{1}", remoteEnabledSubscriptionsStr, Environment.NewLine);

                sb.AppendFormat(@"Annoyances settings:{0}{1}", annoyancesSettings, Environment.NewLine);
                sb.AppendFormat(@"Filter user consents:{0}{1}", filterConsents, Environment.NewLine);
                sb.AppendFormat(@"Local filters:{0}{1}", localEnabledSubscriptionsStr, Environment.NewLine);
                sb.AppendFormat(@"Filtering:{0}{1}", networkSettings.FilteringMode, Environment.NewLine);
                // Taken from the filter subscription service, not the API client, so it is
                // available without an extra IPC call.
                string lastFilterUpdateTime = m_ClientFilterSubscription.LastFilterUpdateTime.ToString();
                sb.AppendFormat(@"Filter updated:{0}{1}", lastFilterUpdateTime, Environment.NewLine);
                sb.AppendFormat(@"Driver type:{0}{1}", networkSettings.DriverType.ToString(), Environment.NewLine);
                sb.AppendFormat(@"Https filtering:{0}{1}", networkSettings.IsFilterHttpsEnabled, Environment.NewLine);
                sb.AppendFormat(@"EV certificates filtering:{0}{1}", networkSettings.FilterEvCertificates, Environment.NewLine);
                sb.AppendFormat(@"Filtering:{0}{1}", networkSettings.FilteringMode, Environment.NewLine);
                sb.AppendFormat(@"Application life time:{0}{1}", FeedbackUtils.ApplicationLifeTime, Environment.NewLine);

                sb.AppendFormat(@"Ad blocking:{0}{1}", protectionSettings.IsAdBlockerEnabled, Environment.NewLine);
                sb.AppendFormat(@"Browsing security:{0}{1}", protectionSettings.IsBrowsingSecurityEnabled, Environment.NewLine);
                sb.AppendFormat(@"Parental control:{0}{1}", protectionSettings.IsParentalControlEnabled, Environment.NewLine);

                StringBuilderUtils.AddTwoWhiteSpace(sb);
                sb.AppendLine(@"Stealth mode");
                sb.AppendLine(INFO_CATEGORIES_SEPARATOR);
                sb.AppendLine(protectionSettings.StealthModeSettings.ToString());

                StringBuilderUtils.AddTwoWhiteSpace(sb);
                sb.AppendLine(@"DNS");
                sb.AppendLine(INFO_CATEGORIES_SEPARATOR);
                sb.AppendFormat(@"{0}{1}", dnsSettings, Environment.NewLine);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                return @"Getting main settings failed. Reason: " + ex.Message;
            }
        }

        /// <summary>
        /// Serialized as indented JSON. Its exceptions are caught by the try in GetMainSettings,
        /// which calls it.
        /// </summary>
        private string GetAnnoyancesSettingsString()
        {
            var settings = m_ApiClient.GetAnnoyancesSettings();
            string result = JsonConvert.SerializeObject(settings, Formatting.Indented);
            return result;
        }

        /// <summary>
        /// Unlike the annoyances JSON, this has no surrounding try, so a failure propagates out of
        /// GetSupportInfo.
        /// </summary>
        private string GetAdvancedSettings()
        {
            var settings = m_ApiClient.GetWindowsAdvancedSettings();
            string result = JsonConvert.SerializeObject(settings, Formatting.Indented);
            return result;
        }

        /// <summary>
        /// Runs the callback once per process. Reading ProcessName or MainModule can throw for some
        /// processes, and the exception is swallowed.
        /// </summary>
        private static List<ProcessInfo> GetActiveProcesses()
        {
            #region Initlooze tasks list

            List<ProcessInfo> tasks = new List<ProcessInfo>();

            #endregion

            #region Add active process

            ProcessUtils.ForEachProcess(process =>
            {
                string name = null;
                string path = null;
                try
                {
                    name = process.ProcessName;
                    path = process.MainModule?.FileName;
                }
                catch (Exception)
                {
                    // Does nothing
                }
                finally
                {
                    // Runs in finally, so the entry is added with whatever was read before an
                    // exception, possibly with a null name or path. Entries whose name equals
                    // Environment.CurrentDirectory are left out.
                    if (!StringUtils.Equals(name, Environment.CurrentDirectory))
                    {
                        tasks.Add(new ProcessInfo {Name = name, Path = path});
                    }
                }
            });

            #endregion

            return tasks;
        }
    }
}

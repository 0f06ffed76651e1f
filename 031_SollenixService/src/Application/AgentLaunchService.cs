using System;
using System.IO;
using System.Linq;
using System.Threading;
using Sollenix.Commons;
using Sollenix.Commons.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;

namespace Sollenix.Service.Application
{
    public class AgentLaunchService : IAgentLaunchService
    {
        #region Constants

        /// <summary>
        /// Maximum number of attempts to run the process
        /// </summary>
        private const int RetryProcessStartCount = 3;

        /// <summary>
        /// Delay in milliseconds before the agent run is performed
        /// </summary>
        private const int DelayBeforeAgentRunMs = 10;

        /// <summary>
        /// Possible delay in milliseconds between retries in process starts
        /// </summary>
        private const int DelayBetweenProcessStartsMs = 500;

        #endregion

        private readonly IPreferencesService _preferencesService;

        private readonly IWindowsAdvancedSettingsService _windowsAdvancedSettingsService;

        // Flag which says that the system has been rebooted after update or install
        private bool _isRebootAfterUpdateOrInstall;

        public AgentLaunchService(IPreferencesService preferenceService, IWindowsAdvancedSettingsService windowsAdvancedSettingsService)
        {
            _preferencesService = preferenceService;
            _windowsAdvancedSettingsService = windowsAdvancedSettingsService;
        }

        /// <summary>
        /// The initialize flag file marks a service that has already been initialized. Only when
        /// the file is missing is the agent launch scheduled.
        /// </summary>
        public void ScheduleAgentRunIfNeeded()
        {
            Logger.InfoBeforeCall(null, @"Service.UiStarter.TryStartUserInterface");

            if (File.Exists(Locations.InitializeFlagFile))
            {
                Logger.Verbose(@"Service.UiStarter.TryStartUserInterface: Initialize file flag exists");
                return;
            }

            Logger.Info(@"Service.UiStarter.TryStartUserInterface: UI run needed");
            ScheduleAgentRun();

            Logger.InfoAfterCall(null, @"Service.UiStarter.TryStartUserInterface");
        }

        public void ScheduleAgentRun()
        {
            Logger.Verbose("Service.UiStarter.RunUi");
            // The launch runs after a short delay and not on the caller's thread.
            ThreadingUtils.Delay(RunAgent, TimeSpan.FromMilliseconds(DelayBeforeAgentRunMs));
        }

        /// <summary>
        /// Method that sends the command to start UI.
        /// First it checks the settings of the user on the need to run UI.
        /// Then it starts UI with the appropriate command line parameters
        /// </summary>
        private void RunAgent()
        {
            var runUiSettings = new RunCallSettings
            {
                PathToExecutable = Locations.SollenixExecutablePath,
                CheckProcessLaunchedPredicate = IsAgentRunning,
                ProgramDataDirectory = Locations.ProgramDataDirectory
            };


            bool showOnStart = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings()?.ShowOnStart.Value ?? false;
            var runOnStartup = _preferencesService.GetGeneralSettings()?.IsRunOnStartup ?? false;
            var isNotInitialized = !File.Exists(Locations.InitializeFlagFile);
            var isUiLaunchedAfterInstallation = File.Exists(Locations.UiShownFlagFile);

            // The agent is skipped only when run-on-startup is off, initialization is done, and
            // the UI-shown flag is absent. Any one of these conditions forces a launch.
            if(!runOnStartup && !isNotInitialized && !isUiLaunchedAfterInstallation)
            {
                Logger.Info(@"{0}. Skipping running UI, preferences disallow it. RunOnStartup:{1}, NotInitialized:{2}, UiLaunchedAfterInstallation:{3}.", @"UiLauncher.RunUi", runOnStartup, isNotInitialized, isUiLaunchedAfterInstallation);
                return;
            }

            // First-run and post-install launches keep the default argument so the UI shows.
            // Otherwise ShowOnStart chooses between the startup-mode argument and a visible start.
            if (isNotInitialized || isUiLaunchedAfterInstallation)
            {
                Logger.Info(@"{0}. Starting service UI because first service start or if UI has been started with the OS", @"UiLauncher.RunUi");
            }
            else if (!showOnStart)
            {
                Logger.Verbose(@"UiLauncher.RunUi. Starting hidden service UI, because ShowOnStart is set to: {0}", showOnStart);
                runUiSettings.Argument = StartupFlags.ARG_NO_SPLASH;
            }
            else
            {
                Logger.Info(@"{0}. Starting service UI without any arguments, because ShowOnStart is enabled", @"UiLauncher.RunUi");
            }

            Logger.Info(@"{0}. Loading service UI with argument: {1}", @"UiLauncher.RunUi", runUiSettings.Argument);
            StartAgentWithRetries(runUiSettings);
        }

        /// <summary>
        /// Returns true when the file was last written before the current boot. For example, with a
        /// now of 12:00 UTC and a TickCount of 3,600,000 ms, the boot time is 11:00, so a file
        /// written at 10:30 counts.
        /// </summary>
        private bool IsFlagFileCreatedBeforeReboot(string path)
        {
            if (!File.Exists(path))
                return false;

            var fileWriteTime = File.GetLastWriteTimeUtc(path);

            //UtcNow.AddMilliseconds(-Environment.TickCount) means reboot time in UTC
            var rebootTime = DateTimeUtils.UtcNow.AddMilliseconds(-(uint)Environment.TickCount);

            var afterReboot = rebootTime > fileWriteTime;

            Logger.Verbose(@"CheckFlagIsAfterReboot. Flag file {0} time {1}, reboot time {2}, after reboot: {3}", path, fileWriteTime, rebootTime, afterReboot);

            return afterReboot;
        }

        /// <summary>
        /// Checks flag files if there was a reboot due to update or after install
        /// </summary>
        public void DetectAndCleanupRebootBeforeUpdate()
        {
            //checking the need to restart after the update
            var isUpdateRequired = IsFlagFileCreatedBeforeReboot(Locations.UpdateFlagFile);

            //check reboot after first install or configuration
            var isUiFirstLaunch = IsFlagFileCreatedBeforeReboot(Locations.UiShownFlagFile);

            //set the flag depending on the results of the check
            _isRebootAfterUpdateOrInstall = isUpdateRequired || isUiFirstLaunch;

            // The flag files are deleted only when one of them predates the boot, so a flag
            // written during the current session survives until the next reboot.
            if (!_isRebootAfterUpdateOrInstall)
                return;

            Logger.Info(@"Service.Program.Main. Is reboot after-update: {0}, is reboot after-install: {1}", isUpdateRequired, isUiFirstLaunch);

            //clear flag files
            FileUtils.DeleteQuietly(Locations.UpdateFlagFile);
            FileUtils.DeleteQuietly(Locations.UiShownFlagFile);
        }

        /// <summary>
        /// Starts agent process with retries, because we don't know whether it would
        /// actually start.
        /// 
        /// In order of that, we are using TaskScheduler and <see cref="IsAgentRunning"/> to check.
        /// </summary>
        private static void StartAgentWithRetries(RunCallSettings args)
        {
            Logger.Info(@"Service.Program.Initialize(). Trying to start UI process");

            // Each attempt schedules a start and then checks for the process immediately. The wait
            // between attempts is skipped after the final attempt.
            for (var i = 1; i <= RetryProcessStartCount; i++)
            {
                ProcessRunner.StartProcessFromTaskScheduler(args);
                if (IsAgentRunning())
                {
                    Logger.Info(@"Service.Program.Initialize(). Successfully called start of the UI from TaskScheduler");
                    return;
                }

                if (i < RetryProcessStartCount)
                    Thread.Sleep(DelayBetweenProcessStartsMs);

                Logger.Warn(@"Service.Program.Initialize(). Start of the UI from task scheduler hasn't succeed, number of tries: {0}", i);
            }

            Logger.Error(@"Service.Program.Initialize(). Number of tries has been exceeded. Trying to start UI process.");
        }

        private static bool IsAgentRunning()
        {
            // Matches the process either by its name without the extension or by its full file
            // name.
            return ProcessUtils.IsProcessRunning(Path.GetFileNameWithoutExtension(Constants.SOLLENIX_EXECUTABLE_NAME), true)
                   || ProcessUtils.IsProcessRunning(Constants.SOLLENIX_EXECUTABLE_NAME, true);
        }
    }
}

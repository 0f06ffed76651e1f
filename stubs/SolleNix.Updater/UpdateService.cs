// Stand-in for SolleNix.Updater (the maker's updater library): checks for an update through the host's
// IUpdateConfigurationService, downloads the installer into UpdateConfiguration.TempDirectory and starts it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using SolleNix.Updater.Events;
using SolleNix.Utils.Dev;

namespace SolleNix.Updater
{
    public interface IUpdateService
    {
        UpdateInfo CurrentUpdateInfo { get; }
        UpdateInfo CheckForUpdate(bool force);
        void BeginDownloadUpdate(UpdateInfo updateInfo, bool isManual);
        bool CheckForAutoUpdate();
        void StartUpdate();
        void StartUpdateCheckLoop();
        void CleanupUpdateData();
    }

    public class UpdateService : IUpdateService
    {
        private const string InstallerFileName = "update_installer.exe";
        private readonly IUpdateConfigurationService configurationService;
        private readonly UpdateConfiguration configuration;
        private Timer checkLoop;

        public UpdateService(IUpdateConfigurationService configurationService, UpdateConfiguration configuration,
            BaseDeveloperConfigUtils devUtilsClass = null)
        {
            this.configurationService = configurationService;
            this.configuration = configuration;
            CurrentUpdateInfo = configurationService.GetUpdateInfo();
        }

        public UpdateInfo CurrentUpdateInfo { get; private set; }

        private string InstallerPath
        {
            get { return Path.Combine(configuration.TempDirectory ?? Path.GetTempPath(), InstallerFileName); }
        }

        public UpdateInfo CheckForUpdate(bool force)
        {
            if (!configurationService.IsCheckUpdatesAllowed())
            {
                return null;
            }

            SetState(UpdateState.CheckUpdateStarted);
            UpdateInfo info = configurationService.CheckForUpdate(force);
            if (info == null || string.IsNullOrEmpty(info.Version) || string.IsNullOrEmpty(info.UpdateUrl))
            {
                SetState(UpdateState.NoUpdates);
                return null;
            }

            info.State = UpdateState.UpdateReady;
            CurrentUpdateInfo = info;
            configurationService.SaveUpdateInfo(info);
            SetState(UpdateState.UpdateReady);
            if (info.Forced || configurationService.IsAutoUpdateEnabled())
            {
                BeginDownloadUpdate(info, false);
            }

            return info;
        }

        public void BeginDownloadUpdate(UpdateInfo updateInfo, bool isManual)
        {
            var client = new WebClient();
            client.DownloadProgressChanged += (s, e) => configurationService.OnDownloadPercentChanged(
                new ServiceUpdateDownloadingProgressChangedMessage(e.ProgressPercentage));
            client.DownloadFileCompleted += (s, e) =>
            {
                client.Dispose();
                bool success = e.Error == null && !e.Cancelled;
                if (success)
                {
                    OnDownloadInstaller();
                }

                updateInfo.State = success ? UpdateState.UpdateDownloadingCompleted : UpdateState.UpdateDownloadFailed;
                configurationService.SaveUpdateInfo(updateInfo);
                configurationService.OnDownloadCompleted(new ServiceUpdateDownloadingCompletedMessage(success));
                SetState(updateInfo.State);
            };
            Directory.CreateDirectory(Path.GetDirectoryName(InstallerPath));
            client.DownloadFileAsync(new Uri(updateInfo.UpdateUrl), InstallerPath);
        }

        /// <summary>
        /// Runs once the installer file is downloaded, before the state is saved and published.
        /// </summary>
        protected virtual void OnDownloadInstaller()
        {
        }

        /// <summary>
        /// True when a downloaded installer waits and auto update is on: the installer is started.
        /// </summary>
        public bool CheckForAutoUpdate()
        {
            UpdateInfo info = configurationService.GetUpdateInfo();
            if (info == null || info.State != UpdateState.UpdateDownloadingCompleted || !File.Exists(InstallerPath)
                || !configurationService.IsAutoUpdateEnabled())
            {
                return false;
            }

            StartUpdate();
            return true;
        }

        public void StartUpdate()
        {
            Process.Start(new ProcessStartInfo(InstallerPath) { UseShellExecute = false });
        }

        public void StartUpdateCheckLoop()
        {
            TimeSpan interval = configuration.CheckUpdateInterval;
            checkLoop = new Timer(_ => CheckForUpdate(false), null, interval, interval);
        }

        public void CleanupUpdateData()
        {
            if (File.Exists(InstallerPath))
            {
                File.Delete(InstallerPath);
            }

            configurationService.DeleteUpdateInfo();
            CurrentUpdateInfo = null;
        }

        private void SetState(UpdateState state)
        {
            configurationService.OnServiceUpdateStateChanged(new ServiceUpdateStateChangedMessage(state));
        }
    }
}

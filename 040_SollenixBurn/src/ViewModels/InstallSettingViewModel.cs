/*
 * Drives the installation-settings page of the installer: the user picks an install folder,
 * chooses whether to get a desktop shortcut, and chooses whether running Firefox, Opera or
 * Microsoft Edge processes are closed. The constructor pre-ticks each close option from live
 * process detection. OnShowView seeds the folder from SollenixBootstrap and may skip the page at
 * once. ApplyChangesAndNext closes the selected browsers, writes the shortcut flag as a Burn
 * variable, stores the folder back on SollenixBootstrap and then asks the Navigator for the next
 * page. InstallLocation raises property change so the bound view and the folder dialog stay in
 * sync.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using Sollenix.Burn;
using Sollenix.Burn.Command;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sollenix.Burn.Commons;
using Sollenix.Burn.Models;
using Sollenix.Burn.Properties;

namespace Sollenix.Burn.ViewModels {

    public class InstallSettingViewModel : ViewModelBase {
        private const string OPERA_PROCESS_NAME = "opera";
        private const string FIREFOX_PROCESS_NAME = "firefox";
        /// <summary>
        /// Shared with the commands; ApplyChangesAndNext and the Cancel command both hand control
        /// back to it.
        /// </summary>
        private readonly Navigator m_Navigator;
        private string m_InstallLocation;

        /// <summary>
        /// Edge counts as running if any one of these names is found, and CloseEdge ends processes
        /// under every name.
        /// </summary>
        private readonly List<String> m_MicrosoftEdgeProcessNames = new List<string>
                                                                    {
                                                                        "MicrosoftEdge",
                                                                        "MicrosoftEdgeCP"
                                                                    };

        /// <summary>
        /// The close checkboxes start ticked only when the matching browser is detected at
        /// construction time, and the shortcut option starts ticked.
        /// </summary>
        public InstallSettingViewModel(Navigator navigator) {
            this.m_Navigator = navigator;
            this.IsCloseFirefox = this.IsNeedCloseFirefox;
            this.IsCloseOpera = this.IsNeedCloseOpera;
            this.IsCloseEdge = this.IsNeedToCloseEdge;
            this.IsCreateShortcut = true;
        }

        public override void OnShowView() {
            base.OnShowView();
            // An empty or null stored location falls back to "Sollenix" under Program Files.
            String location = SollenixBootstrap.Instance.InstallLocation;
            this.InstallLocation = string.IsNullOrEmpty(location)
                                       ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                                      "Sollenix")
                                       : location;
            // An unset variable reads as "YES", so the page skips itself unless the variable is
            // set to something else; a quiet run always skips it.
            String value = SollenixBootstrap.Instance.BurnUtils.GetStringBurnVariable("SKIP_INSTALL_SETTINGS_VIEW") ??
                           "YES";
            if (StartupFlags.Quiet || value == "YES") {
                this.ApplyChangesAndNext();
            }
        }

        public override String DisplayName {
            get { return Resources.SlideInstallationSettingsName; }
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand.
        /// </summary>
        public ICommand Next {
            get { return new DelegateCommand(this.ApplyChangesAndNext); }
        }

        public ICommand Cancel {
            get { return new DelegateCommand(this.m_Navigator.Cancel); }
        }

        public ICommand SelectInstallLocation {
            get { return new DelegateCommand(this.SelectInstallLocationPath); }
        }

        public Boolean IsCloseOpera { get; set; }
        public Boolean IsCreateShortcut { get; set; }
        public Boolean IsCloseFirefox { get; set; }

        public Boolean IsCloseEdge { get; set; }

        /// <summary>
        /// True only when an Edge process is running and WindowsTools.IsFastOpenEnabled also
        /// returns true; a running Edge alone yields false.
        /// </summary>
        public Boolean IsNeedToCloseEdge {
            get {
                Boolean edgeDetected = false;
                foreach (String processName in this.m_MicrosoftEdgeProcessNames) {
                    if (ProcessUtils.FindProcess(processName) != null) {
                        edgeDetected = true;
                        break;
                    }
                }
                Boolean fastOpenEnabled = WindowsTools.IsFastOpenEnabled();
                return edgeDetected && fastOpenEnabled;
            }
        }

        /// <summary>
        /// A running Opera with file major version 12 or lower needs closing, for example 12.x
        /// gives true and 60.x gives false. If the version can't be read, the error is logged and
        /// true is returned, so closing is suggested.
        /// </summary>
        public Boolean IsNeedCloseOpera {
            get {
                Process process = ProcessUtils.FindProcess(OPERA_PROCESS_NAME);
                if (process == null) {
                    return false;
                }
                try {
                    FileVersionInfo versionInfo = process.MainModule.FileVersionInfo;
                    return versionInfo.FileMajorPart <= 12;
                } catch (Exception ex) {
                    SollenixBootstrap.Instance.Logger.Message("Error on check for Opera process: {0}.", ex);
                    return true;
                }
            }
        }

        /// <summary>
        /// Any non-null process found under the name counts as running.
        /// </summary>
        public Boolean IsNeedCloseFirefox {
            get { return ProcessUtils.FindProcess(FIREFOX_PROCESS_NAME) != null; }
        }

        private void ApplyChangesAndNext() {
            SollenixBootstrap.Instance.Logger.Message("Apply user settings.");
            // In a quiet run no browser is closed, whatever the checkboxes hold.
            if (!StartupFlags.Quiet) {
                if (this.IsCloseFirefox) {
                    this.CloseFirefox();
                }
                if (this.IsCloseOpera) {
                    CloseOpera();
                }
                if (this.IsCloseEdge) {
                    this.CloseEdge();
                }
            }
            // The shortcut flag is written either way: "YES" when wanted, an empty string when
            // not.
            if (!this.IsCreateShortcut) {
                SollenixBootstrap.Instance.Logger.Message("Don't create shortcut on desktop.");
                SollenixBootstrap.Instance.BurnUtils.SetBurnStringVariable("INSTALLDESKTOPSHORTCUT", String.Empty);
            } else {
                SollenixBootstrap.Instance.Logger.Message("Set flag for create shortcut on desktop.");
                SollenixBootstrap.Instance.BurnUtils.SetBurnStringVariable("INSTALLDESKTOPSHORTCUT", "YES");
            }
            // The chosen folder must be stored on SollenixBootstrap before Next, so later pages
            // see it.
            SollenixBootstrap.Instance.InstallLocation = this.InstallLocation;
            SollenixBootstrap.Instance.Logger.Message("Set install location to {0}.", this.InstallLocation);
            this.m_Navigator.Next();
        }

        /// <summary>
        /// Opens a folder picker starting at the current location. Only OK or Yes updates
        /// InstallLocation; any other result leaves it unchanged. Errors are logged and swallowed.
        /// </summary>
        private void SelectInstallLocationPath() {
            try {
                SollenixBootstrap.Instance.Logger.Message("Select install location.");
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog {
                                                                                      SelectedPath = this.InstallLocation
                                                                                  };
                DialogResult result = folderBrowserDialog.ShowDialog();
                SollenixBootstrap.Instance.Logger.Message("Dialog result is: {0}.", result);
                switch (result) {
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        String location = folderBrowserDialog.SelectedPath;
                        SollenixBootstrap.Instance.Logger.Message("Selected location is: {0}.", folderBrowserDialog.SelectedPath);

                        if (string.IsNullOrEmpty(this.InstallLocation)) {
                            return;
                        }

                        // Trailing separators are trimmed first so that "C:\Apps\Sollenix\" still
                        // yields "Sollenix" as the folder name.
                        String directoryName = Path.GetFileName(location.TrimEnd(Path.DirectorySeparatorChar));
                        SollenixBootstrap.Instance.Logger.Message("Directory = {0}", directoryName);
                        // "Sollenix" is appended unless the picked folder already has that name, in
                        // any case; "C:\Apps" becomes "C:\Apps\Sollenix".
                        if (!string.Equals(directoryName, @"Sollenix", StringComparison.InvariantCultureIgnoreCase)) {
                            location = Path.Combine(location, @"Sollenix");
                            if (location.EndsWith(@"\")) {
                                location = location.Remove(location.Length - 1, 1);
                            }
                        }
                        SollenixBootstrap.Instance.Logger.Message("Final install location = {0}.", location);
                        this.InstallLocation = location;
                        break;
                    default:
                        break;
                }
            } catch (Exception ex) {
                SollenixBootstrap.Instance.Logger.Message("Error on select installlocation: {0}", ex);
            }
        }

        private void CloseFirefox() {
            SollenixBootstrap.Instance.Logger.Message("Trying to close Firefox.");
            // Every process with the Firefox name is killed; a failure on one is logged and the
            // loop moves on to the rest.
            List<Process> firefoxProcesses = ProcessUtils.FindAllProcesses(FIREFOX_PROCESS_NAME);
            if (!firefoxProcesses.Any()) {
                SollenixBootstrap.Instance.Logger.Message("Can't get any Firefox process by name.");
                return;
            }
            SollenixBootstrap.Instance.Logger.Message("Found {0} running Firefox processes.", firefoxProcesses.Count);
            foreach (Process process in firefoxProcesses) {
                try {
                    process.Kill();
                    process.Close();
                } catch (Exception ex) {
                    SollenixBootstrap.Instance.Logger.Message("Error on close firefox {0}", ex);
                }
            }
        }

        /// <summary>
        /// A single Opera process is killed outright. With several, only those that own a main
        /// window get a close request, and those without one are skipped.
        /// </summary>
        private static void CloseOpera() {
            SollenixBootstrap.Instance.Logger.Message("Trying to close Opera.");
            List<Process> processes = ProcessUtils.FindAllProcesses(OPERA_PROCESS_NAME);
            if (processes.Count == 0) {
                SollenixBootstrap.Instance.Logger.Message("Can't get any Opera process by name.");
                return;
            }

            if (processes.Count == 1) {
                Process process = processes.FirstOrDefault();
                if (process != null) {
                    process.Kill();
                    process.Close();
                }
                return;
            }

            foreach (Process process in processes) {
                try {
                    if (process.MainWindowHandle == IntPtr.Zero) {
                        continue;
                    }
                    process.CloseMainWindow();
                    process.Close();
                } catch (Exception ex) {
                    SollenixBootstrap.Instance.Logger.Message("Error on close opera: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Public, unlike the other close helpers, and walks each Edge process name in turn,
        /// killing every process found under it.
        /// </summary>
        public void CloseEdge() {
            SollenixBootstrap.Instance.Logger.Message("Close Microsoft Edge.");
            foreach (String processName in this.m_MicrosoftEdgeProcessNames) {
                List<Process> processes = ProcessUtils.FindAllProcesses(processName);
                foreach (Process process in processes) {
                    if (process == null) {
                        return;
                    }
                    try {
                        process.Kill();
                        process.Close();
                    } catch (Exception ex) {
                        SollenixBootstrap.Instance.Logger.Message("Error while trying to close Microsoft Edge: {0}", ex);
                    }
                }
            }
        }

        public String InstallLocation {
            get { return this.m_InstallLocation; }
            set {
                this.m_InstallLocation = value;
                OnPropertyChanged("InstallLocation");
            }
        }
    }
}

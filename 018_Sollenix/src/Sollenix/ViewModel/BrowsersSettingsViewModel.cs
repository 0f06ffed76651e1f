/*
 * Shows the browser list held by the shared configuration controller to a settings view and turns
 * user actions into calls on that controller. Each command is created on first read and kept in a
 * backing field, so later bindings get the same instance. Toggling, removing, adding and restoring
 * all go through ServiceController.Instance.ConfigurationController, and the view model keeps no
 * browser state of its own. Adding builds an entry from the chosen executable's file name and
 * version resource, and skips a path that is already listed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;
using Microsoft.Win32;

namespace Sollenix.ViewModel
{
    public class BrowsersSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Each backing field stays null until its command property is first read, and then holds
        /// that one command instance.
        /// </summary>
        private ICommand _cmdrestoreDefaults;
        private ICommand _switchBrowserStatus;
        private ICommand _cmdremoveBrowser;
        private ICommand _cmdaddBrowser;

        /// <summary>
        ///     Settings category display name
        /// </summary>
        public override string DisplayName => @"Browsers";

        /// <summary>
        ///     User browsers collection
        /// </summary>
        public ObservableCollection<BrowserUI> Browsers => ServiceController.Instance.ConfigurationController.Browsers;

        /// <summary>
        ///     Command for browser status changing
        /// </summary>
        public ICommand SwitchBrowserStatusCommand => _switchBrowserStatus ?? (_switchBrowserStatus = new DelegateCommand<BrowserUI>(browser =>
                                                                                                {
                                                                                                    // Flips the flag on the passed entry itself before
                                                                                                    // calling UpdateBrowser, so the controller receives
                                                                                                    // the already changed value.
                                                                                                    browser.IsEnabled = !browser.IsEnabled;
                                                                                                    ServiceController.Instance.ConfigurationController.UpdateBrowser(browser);
                                                                                                }));

        /// <summary>
        ///     Command for removing browser from list
        /// </summary>
        public ICommand RemoveBrowserCommand => _cmdremoveBrowser ?? (_cmdremoveBrowser = new DelegateCommand<BrowserUI>(browser =>
                                                                                        {
                                                                                            // The entry comes straight from the command
                                                                                            // parameter and is passed on without any check.
                                                                                            ServiceController.Instance.ConfigurationController.RemoveBrowser(browser);
                                                                                        }));

        /// <summary>
        /// Lets the user pick an executable, builds a new enabled entry from it and adds it unless
        /// an entry with the same path already exists.
        /// </summary>
        public ICommand AddBrowserCommand => _cmdaddBrowser ?? (_cmdaddBrowser = new DelegateCommand(() =>
                                                                                {
                                                                                    var openFileDialog = new OpenFileDialog
                                                                                    {
                                                                                        Filter = @"Executable files (*.exe)|*.exe",
                                                                                        DefaultExt = ".exe",
                                                                                        FileName = @"Not selected"
                                                                                    };

                                                                                    // ShowDialog returns a nullable bool, and only true
                                                                                    // counts as a selection, so closing or cancelling
                                                                                    // the dialog leaves the list unchanged.
                                                                                    bool? result = openFileDialog.ShowDialog();

                                                                                    if (result == true)
                                                                                    {
                                                                                        string path = openFileDialog.FileName;

                                                                                        // FileInfo supplies the file name with its
                                                                                        // extension, which is lowercased. For example, a
                                                                                        // picked path ending in Apps\Foo.EXE gives the
                                                                                        // ExecutableName foo.exe.
                                                                                        var fileInfo = new FileInfo(path);

                                                                                        var browser = new BrowserUI
                                                                                        {
																							ExecutableName = fileInfo.Name.ToLowerInvariant(),
																							Path = path,
																							IsEnabled = true
                                                                                        };

                                                                                        // Reads the version resource of the chosen file. If
                                                                                        // ProductName is null or empty, the display name
                                                                                        // falls back to the lowercased executable name.
                                                                                        var fileVersion = (FileVersionInfo)FileVersionInfo.GetVersionInfo(path);

                                                                                        browser.Name = string.IsNullOrEmpty(fileVersion.ProductName)
                                                                                                        ? browser.ExecutableName
                                                                                                        : fileVersion.ProductName;

                                                                                        // The duplicate check uses exact, case-sensitive
                                                                                        // string equality on Path. A path that differs only
                                                                                        // in letter case therefore counts as a new entry.
                                                                                        var addedBrowser = (from bro in Browsers where bro.Path == browser.Path select bro).FirstOrDefault();

                                                                                        // If the path is already listed, the command returns
                                                                                        // without adding anything or telling the user.
                                                                                        if(addedBrowser != null) return;

                                                                                        ServiceController.Instance.ConfigurationController.AddBrowser(browser);
                                                                                    }
                                                                                }));

        /// <summary>
        ///     Command for restoring default browser list
        /// </summary>
        public ICommand RestoreDefaultsCommand => _cmdrestoreDefaults ?? (_cmdrestoreDefaults = new DelegateCommand(() =>
                                                                                                {
                                                                                                    // Restoring happens only after the user confirms,
                                                                                                    // and any result other than OK leaves the list as it
                                                                                                    // is.
                                                                                                    MessageBoxResult result = App.ShowResteToDefaultsDialog();

                                                                                                    if (result == MessageBoxResult.OK)
                                                                                                    {
                                                                                                        ServiceController.Instance.ConfigurationController.RestoreDefaultBrowsers();
                                                                                                        // Raises a change notification for Browsers after
                                                                                                        // the restore, so bound views read the property
                                                                                                        // again and show the collection the controller now
                                                                                                        // holds.
                                                                                                        OnPropertyChanged("Browsers");
                                                                                                    }
                                                                                                }));
    }
}

/*
 * View model for a dialog that lists the filtered applications held by the settings service and
 * lets the user add programs by drag and drop, by a file browser or through an
 * installed-applications picker, remove removable entries, toggle HTTPS filtering and search by
 * name. The constructor builds a CollectionViewSource over the shared FilteredApplications
 * collection and subscribes to its CollectionChanged event. Every change to that collection queues
 * a refresh that reapplies the visibility filter. Additions go through
 * AddApplicationsToCollection, which merges executable names into an equal existing entry instead
 * of adding it twice. OnDispose removes the subscription and drops the cached view.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using SolleNix.Utils.Common;
using SolleNix.Utils.Commands;
using SolleNix.Utils.Files;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Workaround;
using SolleNix.Utils.Windows;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Settings;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using DelegateCommand = Sollenix.UI.Command.DelegateCommand;

#endregion

namespace Sollenix.ViewModel.Dialogs
{
    public class ApplicationListDialogViewModel : DialogViewModel
    {
        #region Fields

        private readonly IClientSettingsService _settingsService;
        private readonly IClientWindowsManagementService _windowsManagementService;

        private ICommand _addApplicationByDropCommand;

        private ICommand _browseExecutableCommand;
        private ICommand _switchFilterHttpsCommand;
        private ICommand _addBrowserCommand;

        private string _searchText;
        /// <summary>
        /// Cached view over the settings collection; it is null until
        /// InitializeFilteredAppsCollectionView runs, and null again after OnDispose.
        /// </summary>
        private CollectionViewSource _filteredAppsCollectionView;
        private FilteredApplicationUI _selectedFilteredApplication;
        /// <summary>
        /// Registry key and value name read by IsLegacyEdgeVisible.
        /// </summary>
        private const string KeyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Microsoft\\EdgeUpdate";
        private const string KeyName = "Allowsxs";
        private ICommand _removeBrowserCommand;

        #endregion

        public ApplicationListDialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain,
            IClientSettingsService settingsService, IClientWindowsManagementService windowsManagementService)
            : base(parentViewModel, dialogChain)
        {
            _settingsService = settingsService;
            _windowsManagementService = windowsManagementService;
            InitializeFilteredAppsCollectionView();
        }

        #region Public properties

        public override string DisplayName => "SettingsBrowsers";
        public NetworkSettingsUI NetworkSettingsUI => _settingsService.NetworkSettingsUI;

        public ICommand AddApplicationByDropCommand
        {
            // Created on first read and reused after that; the parameter holds the dropped file
            // paths.
            get { return _addApplicationByDropCommand ?? (_addApplicationByDropCommand = new DelegateCommand<string[]>(r =>
            {
                Logger.Verbose("Add application to filtered by drop.");
                if (r.Length.Equals(0))
                {
                    Logger.Verbose("There are nothing to add.");
                    return;
                }
                Logger.Verbose("Add {0} applications by drop.", r.Length);
                var list = new List<FilteredApplicationUI>();

                foreach (string applicationFile in r)
                {
                    // The extension check below applies to the path that
                    // FileUtils.GetOriginFilePath returns, not to the raw dropped path.
                    string fileName = FileUtils.GetOriginFilePath(applicationFile);
                    // Case-insensitive, so "App.EXE" passes; every non-.exe file is skipped
                    // without a log entry.
                    if (!StringUtils.EqualsIgnoreCase(Path.GetExtension(fileName), ".exe"))
                    {
                        continue;
                    }

                    ProcessMeta fileMeta = FileUtils.GetFileMeta(fileName);

                    // Lowercased and trimmed so the name matches the normalized comparison in
                    // AddApplicationsToCollection.
                    var executableName = fileMeta.Executable.ToLower().Trim();
                    var filteredApplicationUi = new FilteredApplicationUI
                    {
                        Name = fileMeta.FileName,
                        FileDescription = fileMeta.FileDescription,
                        ExecutableNames = new List<string>()
                        {
                            executableName
                        },
                        AbsolutePath = fileMeta.FullPath,
                        ApplicationType = FilteredApplicationType.Program,
                        IsEnabled = true,
                        FilterHttps = true
                    };
                    // Overrides the Program type set in the initializer.
                    if (fileMeta.IsModernApp)
                        filteredApplicationUi.ApplicationType = FilteredApplicationType.ModernApp;

                    list.Add(filteredApplicationUi);
                }

                // If no dropped file was an .exe, the list is empty and nothing changes.
                AddApplicationsToCollection(list);
            })); }
        }

        /// <summary>
        /// Filters https traffic command
        /// </summary>
        public ICommand SwitchFilterHttpsCommand
        {
            get
                {
                    // A null parameter is ignored; otherwise the application's FilterHttps flag is
                    // flipped in place.
                    return _switchFilterHttpsCommand ?? (_switchFilterHttpsCommand =
                           new DelegateCommand<FilteredApplicationUI>(a =>
                           {
                               if (a == null)
                                   return;

                               a.FilterHttps = !a.FilterHttps;
                            }));
                
            }
        }

        public ICommand BrowseExecutableCommand
        {
            get { return _browseExecutableCommand ?? (_browseExecutableCommand = new DelegateCommand(() =>
            {
                try
                {
                    string fileName = null;
                    var dialog = new Microsoft.Win32.OpenFileDialog
                    {
                        Title = Resources.AddBrowserDialogTitle,
                        DefaultExt = ".exe",
                        Filter = Resources.AddBrowserDialogExecutables
                    };

                    // ShowDialog returns a nullable bool, and only true counts; cancelling leaves
                    // fileName null, so the method returns below.
                    if (dialog.ShowDialog() == true)
                    {
                        fileName = dialog.FileName;
                    }

                    if (string.IsNullOrEmpty(fileName))
                    {
                        return;
                    }

                    var fileInfo = new FileInfo(fileName);
                    var fileVersionInfo = FileVersionInfo.GetVersionInfo(fileName);
                    // FileInfo.Name drops the directory, so "C:\Apps\Foo.EXE" becomes "foo.exe".
                    var fileFullName = fileInfo.Name.ToLower().Trim();

                    // When the file has no ProductName, the lowercased file name is used as the
                    // display name.
                    var filteredApp = new FilteredApplicationUI
                    {
                        IsEnabled = true,
                        FilterHttps = true,
                        Name = string.IsNullOrEmpty(fileVersionInfo.ProductName) ? fileFullName: fileVersionInfo.ProductName.Trim(),
                        FileDescription = fileVersionInfo.FileDescription,
                        ExecutableNames = new List<string>
                        {
                            fileFullName
                        },
                        AbsolutePath = fileName,
                        ApplicationType = FilteredApplicationType.Program
                    };

                    AddApplicationsToCollection(new List<FilteredApplicationUI> { filteredApp });
                }
                catch (Exception ex)
                {
                    // Any failure while reading the file or building the entry is logged and not
                    // rethrown, so the command never throws.
                    Logger.Error("Error while adding executable. Error:{0}", ex);
                }
            })); }
        }

        protected override void Preferred()
        {
            Close();
        }

        /// <summary>
        /// Unsubscribing keeps the shared collection from calling back into this disposed view
        /// model; the view is cleared only when the collection is non-null.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_settingsService.NetworkSettingsUI.FilteredApplications != null)
            {
                _settingsService.NetworkSettingsUI.FilteredApplications.CollectionChanged -=
                    OnCollectionChanged;

                _filteredAppsCollectionView = null;
            }
        }

        public ICommand AddBrowserCommand
        {
            get { return _addBrowserCommand ?? (_addBrowserCommand = new DelegateCommand(AddBrowserDialog)); }
        }

        public ICommand RemoveBrowserCommand
        {
            get
            {
                // Removal is allowed only when an item is selected and that item is removable.
                return _removeBrowserCommand ?? (_removeBrowserCommand = new DelegateCommand(RemoveSelectedBrowser,
                           () => SelectedFilteredApplication != null && SelectedFilteredApplication.IsRemovable));
            }
        }

        /// <summary>
        /// After OnDispose nulls the field, reading this property builds a new view and subscribes
        /// again.
        /// </summary>
        public CollectionViewSource FilteredAppsCollectionView
        {
            get
            {
                if (_filteredAppsCollectionView != null)
                    return _filteredAppsCollectionView;

                InitializeFilteredAppsCollectionView();
                return _filteredAppsCollectionView;
            }
        }

        /// <summary>
        /// Runs on every add or remove in the settings collection, including those made by this
        /// dialog's own commands.
        /// </summary>
        private void OnCollectionChanged(object s, NotifyCollectionChangedEventArgs args)
        {
            RefreshFilteredApps();
        }

        #endregion

        #region Public binding properties

        public FilteredApplicationUI SelectedFilteredApplication
        {
            get { return _selectedFilteredApplication; }

            set
            {
                _selectedFilteredApplication = value;
                OnPropertyChanged("SelectedFilteredApplication");
                RemoveBrowserCommand.CanExecute(null);
            }
        }

        /// <summary>
        /// Matches by Name alone, so if two entries share a name the first one found is the one
        /// removed. It assumes a selection exists, which the RemoveBrowserCommand guard ensures.
        /// </summary>
        private bool IsAppInCollection(FilteredApplicationUI a)
        {
            return a.Name == SelectedFilteredApplication.Name;
        }

        #region Search

        public string SearchText
        {
            get { return _searchText; }

            set
            {
                // Setting the same text again raises no notification and does not reassign the
                // filter.
                if (_searchText == value) return;

                _searchText = value;
                OnPropertyChanged("SearchText");
                // This replaces the visibility filter. The next collection change puts
                // IsApplicationVisible back through RefreshFilteredAppsView.
                FilteredAppsCollectionView.View.Filter = Filter;
            }
        }

        private bool Filter(object o)
        {
            // An empty or null search shows every item.
            if (string.IsNullOrEmpty(SearchText)) return true;
            var a = o as FilteredApplicationUI;
            // Case-insensitive substring match, so "fox" matches "Firefox".
            return a != null && (a.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) > -1);
        }

        #endregion //Search

        #endregion //Binding poperties

        #region Private Methods

        private void InitializeFilteredAppsCollectionView()
        {
            // A second call only refreshes, so the handler is never subscribed twice by this path.
            if (_filteredAppsCollectionView != null)
            {
                RefreshFilteredApps();
                return;
            }

            // The source is a deferred Where query with no change notifications of its own; each
            // Refresh enumerates it again against the current collection.
            _filteredAppsCollectionView = new CollectionViewSource
            {
                Source = _settingsService.NetworkSettingsUI.FilteredApplications.Where(IsApplicationVisible)
            };

            _settingsService.NetworkSettingsUI.FilteredApplications.CollectionChanged += OnCollectionChanged;
            // Items are listed in ascending order by their Name property.
            _filteredAppsCollectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            RefreshFilteredApps();
        }

        private void RefreshFilteredApps()
        {
            // Hands RefreshFilteredAppsView to WpfUtils.RunOnUiThread at Normal dispatcher
            // priority; the two false flags are passed as they stand.
            WpfUtils.RunOnUiThread(RefreshFilteredAppsView, false, false, DispatcherPriority.Normal);
        }

        private void RefreshFilteredAppsView()
        {
            _filteredAppsCollectionView.View.Refresh();
            // In WPF, assigning a CollectionView's Filter also triggers a refresh, so items are
            // re-tested with IsApplicationVisible.
            _filteredAppsCollectionView.View.Filter = IsApplicationVisible;
        }

        /// <summary>
        /// Any object that is not a FilteredApplicationUI is hidden. The "Microsoft Edge Legacy"
        /// entry has its own rule. A non-removable entry shows only if
        /// ApplicationInstalledConditionChecker reports it as installed, and every removable entry
        /// shows.
        /// </summary>
        private bool IsApplicationVisible(object a)
        {
            var filteredApplication = a as FilteredApplicationUI;
            if (filteredApplication == null)
                return false;

            if (filteredApplication.Name == "Microsoft Edge Legacy")
                return IsLegacyEdgeVisible(filteredApplication);

            if (!filteredApplication.IsRemovable)
                return ApplicationInstalledConditionChecker.IsInstalled(filteredApplication);

            return true;
        }

        [TempWorkaround("We should delete the legacy edge from the view")]
        private bool IsLegacyEdgeVisible(FilteredApplicationUI filteredApplication)
        {
            // Legacy Edge is shown whenever no "Microsoft Edge" entry exists. Otherwise it is
            // shown only when the registry value reads 1, with 0 passed as the fallback.
            if (_settingsService.NetworkSettingsUI.FilteredApplications.FirstOrDefault(app => app.Name == "Microsoft Edge") == null)
                return true;

            return RegistryUtils.GetValue<int>(KeyPath, KeyName, 0) == 1;
        }

        private void AddBrowserDialog()
        {
            List<FilteredApplicationUI> installedApplications = null;
            // Runs inside the progress dialog; it fills the captured installedApplications
            // variable and returns null as its required object result.
            var wrapper = new Func<object>(() =>
            {
                installedApplications = _windowsManagementService.GetInstalledApplications();
                return null;
            });

            // The size passed to the constructor, 640 by 548, is then overwritten with 630 by 435.
            var progressDialog = new ProgressDialogViewModel(wrapper, this, null, 640, 548);
            progressDialog.Title = Resources.ProgressDialogApplications;
            progressDialog.Width = 630;
            progressDialog.Height = 435;
            progressDialog.InvokeButtonText = Resources.ProgressDialogGetInstalledApplications;
            progressDialog.ProgressText = Resources.ProgressDialogGettingInstalledApps;
            // Reads installedApplications, which the wrapper has set, and opens the picker with
            // that list.
            progressDialog.SuccessAction = () =>
            {
                App.ShowInnerDialogView(new AddBrowserDialogViewModel(this, null, _settingsService, installedApplications), true);
            };
            progressDialog.AutoInvokeSuccess = true;
            App.ShowInnerDialogView(progressDialog, true);
        }

        private void RemoveSelectedBrowser()
        {
            var collection = _settingsService.NetworkSettingsUI.FilteredApplications;
            // The match is by name against the current selection, not by reference.
            var file = collection.FirstOrDefault(_ => IsAppInCollection(_));
            if (file == null)
                return;

            // Removing from the shared collection raises CollectionChanged, which refreshes the
            // view.
            collection.Remove(file);

            // remove icon
            IconUtils.RemoveItemFromStore(file.IconIdentifier, Locations.ApplicationIconsDirectory);
        }

        /// <summary>
        /// Each incoming entry is compared with the existing entries using
        /// FilteredApplicationUI.Equals. A new entry is appended; for a match, only the executable
        /// names it lacks are added.
        /// </summary>
        private void AddApplicationsToCollection(IList<FilteredApplicationUI> toAdd)
        {
            var collection = _settingsService.NetworkSettingsUI.FilteredApplications;

            foreach (FilteredApplicationUI filteredApplicationUi in toAdd)
            {
                FilteredApplicationUI app = null;

                foreach (var item in collection)
                {
                    if (item.Equals(filteredApplicationUi))
                    {
                        app = item;
                        break;
                    }
                }

                if (app == null)
                {
                    collection.Add(filteredApplicationUi);
                    continue;
                }

                // Existing names are lowercased and trimmed before the check, and both add paths
                // supply names that are already lowercase. So existing ["Foo.exe"] plus incoming
                // ["foo.exe"] adds nothing, while existing ["a.exe"] plus ["b.exe"] gives
                // ["a.exe", "b.exe"].
                var executables = filteredApplicationUi
                    .ExecutableNames
                    .Where(executableName => !app.ExecutableNames
                        .Select(exeName => exeName.ToLower().Trim()).Contains(executableName))
                    .ToList();

                // The list is replaced only when something new was found; Union also drops exact
                // duplicates.
                if (executables.Count != 0)
                    app.ExecutableNames = app.ExecutableNames.Union(executables).ToList();
            }
        }

        #endregion //Private methods
    }
}

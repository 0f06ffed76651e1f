/*
 * Shows the antibanner filters that are not yet installed, sorted and grouped, and installs the
 * ones the user flags. AntibannerFilters builds the list once, on first read, and sets
 * ShowFiltersWarning when that list is empty. Install works on that same list, so
 * AntibannerFilters must be read before InstallCommand runs. Installation runs off the UI thread
 * behind a progress dialog. End then switches views on the dispatcher thread, whether or not
 * installation succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using Sollenix.Command;
using Sollenix.UI;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using YmooAZhRoRdX7flRPG;

using ICSharpCode.AvalonEdit.Utils;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class AntibannerFilterInstallViewModel : ViewModelBase
    {
        #region Public properties

        public override string DisplayName
        {
            get { return asBIMyPo764TEYg5Ry.mwaSrS0oXQ(6922); }
        }

        /// <summary>
        /// Gets antibanner filters list.
        /// </summary>
        public ListCollectionView AntibannerFilters
        {
            get
            {
                // The view is built once, lazily; later reads return the same instance, so filters
                // installed or added afterwards are not reflected until a new view model is
                // created.
                if (_antibannerFilters == null)
                {
                    var antibannerFilters = ServiceController.Instance.AntibannerController.GetAllAntibannerFilters();
                    antibannerFilters = antibannerFilters.Where(e => !e.IsInstalled).ToList(); // Only non-installed filters
                    AntibannerFilterUI.Sort(antibannerFilters);
                    _antibannerFilters = new ListCollectionView(antibannerFilters);
                    AntibannerFilterUI.GroupBy(_antibannerFilters);
                    // True only when every filter is already installed, so the filtered list has
                    // no items.
                    ShowFiltersWarning = !antibannerFilters.Any();
                }

                return _antibannerFilters;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicates if the empty filters warning must be shown.
        /// </summary>
        public bool ShowFiltersWarning
        {
            get { return _showFiltersWarning; }
            set
            {
                // Raises the change notification only when the value actually differs.
                if (_showFiltersWarning != value)
                {
                    _showFiltersWarning = value;
                    OnPropertyChanged(asBIMyPo764TEYg5Ry.mwaSrS0oXQ(6834));
                }
            }
        }

        /// <summary>
        /// Gets CancelCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel)); }
        }

        /// <summary>
        /// Gets InstallCommand.
        /// </summary>
        public ICommand InstallCommand
        {
            get { return _installCommand ?? (_installCommand = new DelegateCommand(Install)); }
        }

        #endregion

        #region Private fields

        private ICommand _cancelCommand;
        private ICommand _installCommand;
        private ListCollectionView _antibannerFilters;
        private bool _showFiltersWarning;

        #endregion

        #region Private methods

        private void Cancel()
        {
            App.ShowView(asBIMyPo764TEYg5Ry.mwaSrS0oXQ(6874));
        }

        private void Install()
        {
            // The cast holds because AntibannerFilters passes the List produced by ToList to the
            // view.
            var antibannerFilters = (List<AntibannerFilterUI>)_antibannerFilters.SourceCollection;
            // Every filter in this list had IsInstalled false when it was loaded, so a true value
            // here marks one changed since then, and only those get installed.
            var antibannerTagsToInstall = antibannerFilters.Where(e => e.IsInstalled).ToList();
            // When nothing is flagged, no progress dialog is shown and the current view stays
            // open.
            if (antibannerTagsToInstall.Count == 0)
            {
                return;
            }

            App.ShowInnerDialogView(new ProgressViewModel(Resources.AntibannerFilterInstallHeader, Resources.AntibannerFilterInstallProgress), true);

            // Runs on a thread-pool thread through BeginInvoke. Each filter is checked again
            // before installing. An exception ends the loop early but still reaches End, so the
            // progress dialog is always replaced.
            var r = new Action<IEnumerable<AntibannerFilterUI>>(delegate(IEnumerable<AntibannerFilterUI> antibannerFiltersToInstall)
            {
                try
                {
                    foreach (var antibannerFilter in antibannerFiltersToInstall)
                    {
                        if (antibannerFilter.IsInstalled)
                        {
                            ServiceController.Instance.AntibannerController.InstallFilter(antibannerFilter);
                        }
                    }

                    End();
                }
                catch
                {
                    End();
                }
            });

            r.BeginInvoke(antibannerTagsToInstall, null, null);
        }

        private void End()
        {
            // End can be called from the worker thread; in that case it re-queues itself on the UI
            // dispatcher so the view switch happens on that thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                App.ShowView(asBIMyPo764TEYg5Ry.mwaSrS0oXQ(6898));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(End));
            }
        }

        #endregion
    }
}

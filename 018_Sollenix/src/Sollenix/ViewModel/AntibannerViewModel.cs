namespace Sollenix.ViewModel
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using Sollenix.Command;
    using Sollenix.UI.Controllers;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.ViewModel.InnerDialogs;

    /// <summary>
    /// Antibanner view model
    /// </summary>
    public partial class AntibannerViewModel : ViewModelBase
    {
        /// <summary>
        /// Number of enabled filters from which many filters are considered installed
        /// </summary>
        private const int ManyFiltersCount = 9;

        /// <summary>
        /// ICommand for installing antibanner filter
        /// </summary>
        private ICommand installAntibannerFilterCommand;

        /// <summary>
        /// ICommand for removing antibanner filter
        /// </summary>
        private ICommand uninstallAntibannerFilterCommand;

        /// <summary>
        /// Gets SolleNix antibanner display name
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.AntibannerDisplayName; }
        }

        /// <summary>
        /// Connects this view model to view
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            // Handlers are added on every connect and removed in OnDisconnected; connecting twice
            // without disconnecting would raise the notifications twice.
            ServiceController.Instance.ProtectionController.AntibannerFiltersCollectionChanged += this.OnFiltersChanged;
            ServiceController.Instance.ProtectionController.AntibannerFilterChanged += this.OnFiltersChanged;
        }

        /// <summary>
        /// Disconnects this view model from view
        /// </summary>
        protected override void OnDisconnected()
        {
            base.OnDisconnected();

            // Guards against disconnecting after the controller has been torn down, for example
            // during application shutdown.
            if (ServiceController.Instance != null && ServiceController.Instance.ProtectionController != null)
            {
                ServiceController.Instance.ProtectionController.AntibannerFiltersCollectionChanged -= this.OnFiltersChanged;
                ServiceController.Instance.ProtectionController.AntibannerFilterChanged -= this.OnFiltersChanged;
            }
        }

        /// <summary>
        /// On filters changed event handler
        /// </summary>
        private void OnFiltersChanged()
        {
            // Both properties derive from the same filter list, so any collection or single-filter
            // change raises both.
            this.OnPropertyChanged("AntibannerFilters");
            this.OnPropertyChanged("IsManyFiltersInstalled");
        }

        /// <summary>
        /// Gets a value indicating whether many antibanner filters installed
        /// </summary>
        public bool IsManyFiltersInstalled
        {
            get
            {
                // The list is read fresh on each get, so the flag follows the latest enable or
                // disable once OnFiltersChanged raises it; with no enabled filters it is false.
                var antibannerFilters = ServiceController.Instance.ProtectionController.AntibannerFilters;
                var enabledFilters = antibannerFilters.Where(_ => _.IsEnabled).ToList();
                // With ManyFiltersCount at 9, nine enabled filters give true and eight give false.
                return enabledFilters.Count >= ManyFiltersCount;
            }
        }

        /// <summary>
        /// Gets antibanner filters
        /// </summary>
        public ListCollectionView AntibannerFilters
        {
            get
            {
                var antibannerFilters = ServiceController.Instance.ProtectionController.AntibannerFilters;
                // Sorts the controller's list in place before wrapping it, so the view shows the
                // sorted order and the shared list itself is reordered.
                AntibannerFilterUI.Sort(antibannerFilters);
                // Each get builds a new view, so raising AntibannerFilters after a change makes
                // the binding take a freshly sorted and grouped view.
                ListCollectionView result = new ListCollectionView(antibannerFilters);

                AntibannerFilterUI.GroupBy(result);
                return result;
            }
        }

        /// <summary>
        /// Gets ICommand for installing antibanner filter
        /// </summary>
        public ICommand InstallAntibannerFilterCommand
        {
            get
            {
                return installAntibannerFilterCommand ?? (installAntibannerFilterCommand = new DelegateCommand(this.InstallAntibannerFilter));
            }
        }

        /// <summary>
        /// Gets ICommand for removing antibanner filter
        /// </summary>
        public ICommand UninstallAntibannerFilterCommand
        {
            get
            {
                return uninstallAntibannerFilterCommand ?? (uninstallAntibannerFilterCommand = new DelegateCommand<AntibannerFilterUI>(antibannerFilter =>
                {
                    // antibannerFilter comes from the command parameter; a null parameter would
                    // throw here.
                    ServiceController.Instance.ProtectionController.UninstallAntibannerFilter(antibannerFilter.FilterId);
                }));
            }
        }

        /// <summary>
        /// Shows the filter install dialog once the filter groups are downloaded
        /// </summary>
        /// <param name="ar">Async result of the download</param>
        private void OnFilterGroupsDownloaded(IAsyncResult ar)
        {
            // The dialog must be created on the UI thread; the download callback may arrive on
            // another thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                App.ShowInnerDialogView(new AntibannerFilterInstallViewModel(), true);
            }
            else
            {
                // Re-enters this method through the dispatcher, where CheckAccess is then true and
                // the dialog is shown.
                Application.Current.Dispatcher.BeginInvoke(new Action<IAsyncResult>(this.OnFilterGroupsDownloaded), new object[] { ar });
            }
        }
    }
}

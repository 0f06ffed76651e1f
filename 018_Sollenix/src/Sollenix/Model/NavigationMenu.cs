namespace Sollenix.Model
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Sollenix.UI;
    using Sollenix.ViewModel;
    using SolleNix.Utils.Wpf;

    public class NavigationMenu : AbstractNotifyPropertyChanged
    {
        #region Fields

        private readonly List<NavigationMenuItem> menuItems;
        private NavigationMenuItem activeItem;
        private NavigationMenuItem defaultMenuItem;
        private bool isExpandable;
        private bool locked;

        #region syncRoot

        private readonly object syncRoot;

        #endregion

        #endregion

        #region Constructors


        #endregion

        #region Properties

        public List<NavigationMenuItem> MenuItems
        {
            get
            {
                return this.menuItems;
            }
        }

        public bool IsExpandable
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.isExpandable;
                }
            }
            set
            {
                lock (this.syncRoot)
                {
                    if (this.isExpandable != value)
                    {
                        this.isExpandable = value;
                        foreach (var menuItem in this.menuItems)
                        {
                            // Only entries with sub-entries receive the flag.
                            if (menuItem.HasSubItems)
                            {
                                menuItem.IsExpandable = value;
                            }
                        }

                        // When sub-entries can no longer be expanded, the parent of an active
                        // sub-entry is checked so a visible entry still shows the selection.
                        if (!this.isExpandable && this.ActiveMenuItem != null && this.ActiveMenuItem.ParentMenuItem != null)
                        {
                            this.ActiveMenuItem.ParentMenuItem.IsChecked = true;
                        }
                        this.OnPropertyChanged("IsExpanded");
                    }
                }
            }

        }

        public NavigationMenuItem ActiveMenuItem
        {
            get
            {
                lock (this.syncRoot)
                {
                    // A lock only takes effect once a locked item exists; otherwise the normal
                    // selection is returned.
                    if (this.locked && this.activeItem != null)
                    {
                        return this.activeItem;
                    }

                    return this.defaultMenuItem;
                }
            }
            private set
            {
                lock (this.syncRoot)
                {
                    // While locked, a selection change is refused, but the change is still raised
                    // so bound controls re-read the getter and snap back to the locked item.
                    if (this.locked && this.activeItem != null)
                    {
                        this.OnPropertyChanged("ActiveMenuItem");
                        return;
                    }

                    if (this.defaultMenuItem == value)
                    {
                        return;
                    }

                    // The outgoing view model is released before the new one is shown, so at most
                    // one view is in the shown state at a time.
                    this.defaultMenuItem.ViewModel.Release();
                    this.defaultMenuItem = value;
                    this.defaultMenuItem.ViewModel.Showed();
                    this.OnPropertyChanged("ActiveMenuItem");
                }
            }
        }

        public IEnumerable<ViewModelBase> ViewModels
        {
            get
            {
                // Flattened one level deep, each parent followed by its sub-entries.
                var viewModels = new List<ViewModelBase>();
                foreach (var menuItem in this.menuItems)
                {
                    viewModels.Add(menuItem.ViewModel);
                    if (menuItem.HasSubItems)
                    {
                        viewModels.AddRange(menuItem.SubItems.Select(subItem => subItem.ViewModel));
                    }
                }

                return viewModels;
            }
        }

        #endregion

        #region Public methods

        public void Lock(ViewModelBase viewModelBase)
        {
            // Only top-level entries are matched by display name; if none matches, a standalone
            // item outside the menu is created to hold the lock.
            var menuItem = this.MenuItems.FirstOrDefault(item => item.ViewModel.DisplayName == viewModelBase.DisplayName) ?? new NavigationMenuItem(viewModelBase.DisplayName,viewModelBase);
            this.activeItem = menuItem;
            this.locked = true;
            this.OnPropertyChanged("Locked");
        }

        public void Unlock()
        {
            // The locked item is kept, but the getter ignores it once the flag is cleared.
            this.locked = false;
            this.OnPropertyChanged("Locked");
        }

        public void Navigate(string viewName)
        {
            // Navigation is ignored while locked, so the locked view stays in front.
            if (this.locked)
            {
                return;
            }

            foreach (var menuItem in this.MenuItems)
            {
                // A top-level match wins over sub-entries of the same entry; the first match in
                // menu order ends the search.
                if (menuItem.ViewModel.DisplayName == viewName)
                {
                    menuItem.IsExpanded = true;
                    menuItem.IsChecked = true;
                    return;
                }

                if (menuItem.HasSubItems)
                {
                    foreach (var subItem in menuItem.SubItems.Where(subItem => subItem.ViewModel.DisplayName == viewName))
                    {
                        // Sub-entries must be expandable before one is checked, or the chosen
                        // entry could not be shown.
                        if (!this.IsExpandable)
                        {
                            this.IsExpandable = true;
                        }

                        subItem.IsChecked = true;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Private methods


        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var selectedItem = sender as NavigationMenuItem;
            if (selectedItem == null)
            {
                return;
            }
            if (e.PropertyName != "IsChecked")
            {
                return;
            }

            // Unchecks are ignored, so clearing the other entries below does not re-enter this
            // handler's selection logic.
            if (!selectedItem.IsChecked)
            {
                return;
            }

            if (selectedItem.ParentMenuItem != null)
            {
                // Opens the parent when a sub-entry is picked.
                selectedItem.ParentMenuItem.IsExpandedOnly = true;
            }

            foreach (var item in this.menuItems)
            {
                if (item != selectedItem)
                {
                    item.IsChecked = false;
                    // The parent of a selected sub-entry stays expanded so the selection remains
                    // visible.
                    if (selectedItem.ParentMenuItem == null || selectedItem.ParentMenuItem != item)
                    {
                        item.IsExpanded = false;
                    }
                }
                if (item.HasSubItems)
                {
                    foreach (var subItem in item.SubItems.Where(subItem => subItem != selectedItem))
                    {
                        subItem.IsChecked = false;
                    }
                }

            }

            // Runs after the other entries are cleared, so only the selected one stays checked.
            this.ActiveMenuItem = selectedItem;
        }


        #endregion



    }
}

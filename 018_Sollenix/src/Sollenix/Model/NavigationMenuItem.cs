/*
 * Models one node of a navigation menu tree that a WPF view can bind to. Each node holds a fixed
 * header, a view model and, optionally, a list of child nodes. Building a node with children links
 * each child back to it through Parent, so children are created first and then wired up by their
 * parent's constructor. The expandable, expanded and checked flags raise change notifications only
 * when their value actually changes, and expanding a node also checks it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollenix.UI;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using Sollenix.ViewModel;

namespace Sollenix.Model
{
    public class NavigationMenuItem : AbstractNotifyPropertyChanged
    {
        private readonly string header;
        /// <summary>
        /// Null when the two-argument constructor is used. Otherwise it is the caller's list
        /// itself, so items added to it later show in SubItems but never get their Parent set.
        /// </summary>
        private readonly List<NavigationMenuItem> subMenu;
        private readonly ViewModelBase viewModelBase;
        private bool isChecked;
        private bool isExpandable;
        private bool isExpanded;

        /// <summary>
        /// Set by the parent's constructor; it stays null for top-level items.
        /// </summary>
        private NavigationMenuItem parent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationMenuItem(string header, ViewModelBase viewModelBase)
        {
            this.header = header;
            this.viewModelBase = viewModelBase;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationMenuItem(string header, ViewModelBase viewModelBase, List<NavigationMenuItem> subItems)
            : this(header, viewModelBase)
        {
            subMenu = subItems;

            foreach (var item in subItems)
            {
                // Each child points back to this node, so a child can reach its parent through
                // Parent.
                item.Parent = this;
            }
        }

        internal NavigationMenuItem Parent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return parent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { parent = value; }
        }

        /// <summary>
        /// Gets sub-menu items
        /// </summary>
        public IEnumerable<NavigationMenuItem> SubItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return subMenu; }
        }

        /// <summary>
        /// Has sub-menu items
        /// </summary>
        public bool HasSubItems
        {
            // False both when no list was given and when the given list is empty.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return subMenu != null && subMenu.Count > 0; }
        }

        /// <summary>
        /// Gets header
        /// </summary>
        public string Header
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return header; }
        }

        /// <summary>
        /// Gets view model
        /// </summary>
        public ViewModelBase ViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return viewModelBase; }
        }

        /// <summary>
        /// Gets view name
        /// </summary>
        public string ViewName
        {
            // Read from the view model on every call rather than stored, so it follows any change
            // to DisplayName.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return viewModelBase.DisplayName; }
        }

        /// <summary>
        /// Indicates whether the item is expandable
        /// </summary>
        public bool IsExpandable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isExpandable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Comparing first keeps repeated sets of the same value from raising
                // PropertyChanged again.
                if (isExpandable != value)
                {
                    isExpandable = value;

                    OnPropertyChanged("IsExpandable");
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is expanded
        /// </summary>
        public bool IsExpanded
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isExpanded; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;

                    // Collapsing leaves IsChecked as it is. Only a change from false to true goes
                    // on to check the item, and it does so through IsChecked so that its
                    // notification is raised too.
                    OnPropertyChanged("IsExpanded");

                    // Expanding the item will also select it
                    if (value) IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is selected
        /// </summary>
        public bool IsChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;

                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is expanded and only expanded
        /// </summary>
        public bool IsExpandedOnly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return IsExpanded; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Shares the isExpanded field with IsExpanded but raises only the IsExpandedOnly
                // notification and does not check the item, so binding to this opens or closes a
                // node without selecting it.
                if (isExpanded != value)
                {
                    isExpanded = value;

                    OnPropertyChanged("IsExpandedOnly");
                }
            }
        }
    }
}

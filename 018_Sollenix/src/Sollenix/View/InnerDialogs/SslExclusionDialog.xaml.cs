/*
 * Code-behind for a user control listing SSL exclusions in a grid. The constructor builds the
 * XAML, and a context-menu click handler deletes the grid's current entry through its collection
 * view. That edit goes straight to the list bound as ItemsSource.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

namespace Sollenix.View.InnerDialogs
{
    /// <summary>
    /// Interaction logic for SslExclusionDialog.xaml
    /// </summary>
    public partial class SslExclusionDialog : UserControl, IComponentConnector
    {
        public SslExclusionDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Removes an entry only when the grid is bound to a ListCollectionView and is editable;
        /// otherwise it returns quietly.
        /// </summary>
        private void RemoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as-cast yields null for any other source type, such as a plain list, and the
                // early return that follows skips removal.
                ListCollectionView view = ExclusionGrid.ItemsSource as ListCollectionView;
                if (view == null)
                    return;
                if (ExclusionGrid.IsReadOnly)
                    return;
                // Removes whichever item the view marks as current. This may differ from a
                // multi-row selection in the grid.
                view.Remove(view.CurrentItem);
            }
            catch (Exception ex)
            {
                // Any exception from the removal is logged rather than rethrown, so a failed
                // delete leaves the list as it was without crashing the UI.
                global::Sollenix.Commons.Lang.Logger.Error(YmooAZhRoRdX7flRPG.asBIMyPo764TEYg5Ry.mwaSrS0oXQ(10314), ex);
            }
        }
    }
}

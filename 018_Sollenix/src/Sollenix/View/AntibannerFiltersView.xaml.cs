/*
 * Handles three routed events from a filters grid, each acting on the current item of the grid's
 * ListCollectionView: one removes it, and two set its IsEnabled flag inside a BeginEdit/EndEdit
 * pair. Every handler returns quietly when the items source is not a ListCollectionView, and logs
 * rather than rethrows any exception.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sollenix.Commons.Lang;
using Sollenix.ViewModel;
namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for AntibannerFiltersView.xaml
    /// </summary>
    public partial class AntibannerFiltersView
    {
        public AntibannerFiltersView()
        {
            InitializeComponent();
        }


        private void DeleteFilter(object o, RoutedEventArgs args)
        {
            try
            {
                var collection = filtersGrid.ItemsSource as ListCollectionView;

                // Removal is skipped when the grid is read-only, a check the two flag handlers do
                // not make.
                if (collection == null || filtersGrid.IsReadOnly) return;

                // Removes whichever item the collection view reports as current.
                collection.Remove(collection.CurrentItem);
            }
            catch (Exception ex)
            {
                Logger.Error("[AntibannerFiltersView.DeleteFilter] Error delete fitler. Error: {0}", ex);
            }
        }


        private void DeleteAnnoyanceListener(object o, RoutedEventArgs e)
        {
            try
            {
                var collection = filtersGrid.ItemsSource as ListCollectionView;
                if (collection == null) return;

                // Items of another type give null and end the handler without change.
                var item = collection.CurrentItem as UI.Model.AdFilterRuleUI;

                if (item == null) return;

                // The edit bracket lets the item treat the flag change as one edit.
                item.BeginEdit();
                // This sets the flag to true, while YesAction sets the same flag to false.
                item.IsEnabled = true;
                item.EndEdit();
            }
            catch (Exception ex)
            {
                Logger.Error("[AntibannerFiltersView.DeleteAnnoyanceListener] Error delete annoyance listener. Error: {0}", ex);
            }
        }


        private void YesAction(object o, RoutedEventArgs e)
        {
            try
            {
                var collection = filtersGrid.ItemsSource as ListCollectionView;
                if (collection == null) return;

                var item = collection.CurrentItem as UI.Model.AdFilterRuleUI;

                if (item == null) return;

                item.BeginEdit();
                item.IsEnabled = false;
                item.EndEdit();
            }
            catch (Exception ex)
            {
                Logger.Error("[AntibannerFiltersView.YesAction] Error yes annoyance listener. Error: {0}", ex);
            }
        }
    }
}

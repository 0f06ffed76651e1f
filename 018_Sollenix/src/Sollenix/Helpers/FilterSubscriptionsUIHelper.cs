/*
 * Produces a grouped, ordered view of the filter subscriptions of one type that are not yet
 * installed. Entries that share a FilterId with an installed entry of that type are dropped, and
 * so is the user-rules entry. The rest are sorted by group display number, then by item display
 * number. They are copied into FilterInstallationInfoUI objects with IsEnabled false, wrapped in a
 * ListCollectionView and grouped by GroupId.
 */
using Sollenix.UI.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Utils;

namespace Sollenix.Helpers
{
    using Sollenix.Commons;
    using System.Collections;
    using System.ComponentModel;

    public static class FilterSubscriptionsUIHelper
    {
        /// <summary>
        /// The view is empty when every entry of the type is installed. The source list is only
        /// read, never changed.
        /// </summary>
        public static ListCollectionView GetAvailableToInstallSubscriptions(this List<FilterSubscriptionUI> filtersSourceList, FilterSubscriptionType type)
        {
            // Installed ids are collected first, so an uninstalled entry that shares its FilterId
            // with an installed one is also excluded.
            var alreadyInstalledFilterIds = filtersSourceList.Where(it => it.Type == type && it.IsInstalled).Select(it => it.FilterId).ToArray();

            var destinations = Sort(filtersSourceList
                .Where(it => it.FilterId != RustConstants.FilterListManagerConstants.UserRulesId && it.Type == type && !alreadyInstalledFilterIds.Contains(it.FilterId)))
                .Select(it => new FilterInstallationInfoUI
                {
                    FilterId = it.FilterId,
                    Name = it.Name,
                    DisplayNumber = it.DisplayNumber,

                    IsEnabled = false,

                    IsRecommended = it.IsRecommended,
                    Homepage = it.Homepage,
                    Description = it.Description,

                    FilterSubscriptionGroup = it.FilterSubscriptionGroup,
                    Type = it.Type
                }).ToList();
            
            var view = new ListCollectionView(destinations);
            GroupBy(view);
            return view;
        }

        /// <summary>
        /// Adds a grouping by the filter group's GroupId when the view supports grouping. Each call adds another
        /// description, so calling twice nests a duplicate grouping level.
        /// </summary>
        public static ListCollectionView GroupBy(this ListCollectionView collectionView)
        {
            if (collectionView.GroupDescriptions != null)
            {
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(FilterSubscriptionUI.FilterSubscriptionGroup) + "." + nameof(FilterSubscriptionGroupUI.GroupId)));
            }
            return collectionView;
        }

        public static ObservableCollection<FilterSubscriptionUI> Sort(this IEnumerable<FilterSubscriptionUI> filters)
        {
            // Every entry needs a non-null FilterSubscriptionGroup. OrderBy is stable, so ties
            // keep their input order. For example, (group 2, item 1), (group 1, item 5), (group 1,
            // item 3) become (1,3), (1,5), (2,1).
            return new ObservableCollection<FilterSubscriptionUI>(filters.ToList().OrderBy(it => it.FilterSubscriptionGroup.DisplayNumber).ThenBy(item => item.DisplayNumber));
        }
    }
}

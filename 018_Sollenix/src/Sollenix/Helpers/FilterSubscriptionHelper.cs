/*
 * Builds grouped WPF list views of filter subscriptions offered for installation. Entries pass a
 * stealth predicate and a hidden-ID check, are ordered by group then filter display number, and
 * are copied into disabled install entries. The view is then grouped by each entry's group display
 * number.
 */
using Sollenix.Global.Model.AdBlocker;
using Sollenix.UI.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Sollenix.Helpers
{
    public static partial class FilterSubscriptionHelper
    {
        /// <summary>
        /// Hidden IDs are always dropped from the offer; stealth IDs decide which list a non-custom
        /// filter belongs to.
        /// </summary>
        private static readonly int[] HiddenFilterIds;
        private static readonly int[] StealthFilterIds;

        public static ListCollectionView GroupBy(this ListCollectionView collectionView)
        {
            if (collectionView.GroupDescriptions != null)
            {
                // Grouping on the nested group number puts entries that share it in one section.
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(FilterInstallationInfoUI.FilterSubscriptionGroup) + "." + nameof(FilterSubscriptionGroupUI.DisplayNumber)));
            }
            return collectionView;
        }

        /// <summary>
        /// Gets a filters subscriptions available to install.
        /// </summary>
        public static ListCollectionView GetAvailableToInstallSubscriptions(List<FilterSubscriptionUI> filtersSourceList, FilterSubscriptionType type)
        {
            // Any source entry whose ID appears among entries of the requested type is left out,
            // even if it passes the other checks.
            var filterIdsToShow = filtersSourceList.Where(it => it.Type == type).Select(i => i.FilterId).ToArray();

            var collectionView = new ListCollectionView(((IEnumerable<FilterSubscriptionUI>)filtersSourceList)
                .Where(it => predicate(it, type) && !HiddenFilterIds.Contains(it.FilterId) && !filterIdsToShow.Contains(it.FilterId))
                .Sort()
                .Select(it => new FilterInstallationInfoUI
                {
                    FilterId = it.FilterId,
                    Name = it.Name,
                    DisplayNumber = it.DisplayNumber,
                    IsEnabled = false,
                    IsRecommended = it.IsRecommended,
                    Homepage = it.Homepage,
                    Description = it.Description,
                    FilterSubscriptionGroup = it.FilterSubscriptionGroup
                }).ToList());

            collectionView.GroupBy();

            return collectionView;
        }

        private static bool predicate(FilterSubscriptionUI filter, FilterSubscriptionType type)
        {
            if (filter.IsCustom)
            {
                return true;
            }

            // Non-custom stealth IDs go only to the Stealth list. For example, such an ID yields
            // true for type Stealth and false for any other type.
            bool isStealthFilter = StealthFilterIds.Contains(filter.FilterId);
            return type == FilterSubscriptionType.Stealth ? isStealthFilter : !isStealthFilter;
        }


        /// <summary>
        /// Sorts the specified filters.
        /// </summary>
        /// <returns>Sorted filters.</returns>
        public static IEnumerable<FilterSubscriptionUI> Sort(this IEnumerable<FilterSubscriptionUI> filters)
        {
            // For example, group 1 with filters 5 and 3, plus group 2, orders as group 1 filter 3,
            // group 1 filter 5, then group 2.
            return new ObservableCollection<FilterSubscriptionUI>(
                filters
                    .OrderBy(item => item.FilterSubscriptionGroup.DisplayNumber)
                    .ThenBy(item => item.DisplayNumber).ToList());
        }
    }
}

/*
 * Checks that Sort orders filter subscriptions by their group's DisplayNumber first and by their
 * own DisplayNumber within a group.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Helpers;
using Sollenix.UI.Model;

namespace Sollenix.Tests.UiViewModels
{
    /// <summary>
    /// The filter editor's list of filter subscriptions (FilterEditorViewModel sorts the installed
    /// ones of its type through FilterSubscriptionsUIHelper.Sort).
    /// </summary>
    [TestFixture]
    public class FilterEditorListTests
    {
        [Test]
        public void FiltersStandInTheirGroupsOrderThenTheirOwn()
        {
            // Group ids run against display numbers here, so a sort by GroupId would give a
            // different order.
            var first = new FilterSubscriptionGroupUI { GroupId = 7, DisplayNumber = 1 };
            var second = new FilterSubscriptionGroupUI { GroupId = 2, DisplayNumber = 2 };
            var filters = new[]
            {
                new FilterSubscriptionUI { FilterId = 1, DisplayNumber = 1, FilterSubscriptionGroup = second },
                new FilterSubscriptionUI { FilterId = 2, DisplayNumber = 9, FilterSubscriptionGroup = first },
                new FilterSubscriptionUI { FilterId = 3, DisplayNumber = 3, FilterSubscriptionGroup = first }
            };

            // Group first (display 1) holds filters 3 (display 3) and 2 (display 9), and group
            // second holds filter 1, giving 3, 2, 1.
            Assert.That(filters.Sort().Select(filter => filter.FilterId), Is.EqualTo(new[] { 3, 2, 1 }));
        }
    }
}

/*
 * Plain UI record of a filter group's id, display number, name and subscription type, plus one
 * shared fallback group whose id and display number are both int.MaxValue.
 */
namespace Sollenix.UI.Model
{
    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.UI.Properties;

    public class FilterSubscriptionGroupUI
    {
        private static readonly FilterSubscriptionGroupUI EMPTY = new FilterSubscriptionGroupUI { GroupId = int.MaxValue, DisplayNumber = int.MaxValue };

        public int GroupId { get; set; }

        public int DisplayNumber { get; set; }

        public string GroupName { get; set; }

        public FilterSubscriptionType FilterType { get; set; }

        public static FilterSubscriptionGroupUI EmptyGroup()
        {
            // The name is rewritten from resources on each call, and every caller receives the
            // same shared instance.
            EMPTY.GroupName = Resources.UserFiltersGroupName;
            return EMPTY;
        }
    }
}

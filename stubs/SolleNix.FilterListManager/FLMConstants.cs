// Plain stand-in for the filter-list-manager library: the constants it hands out (038's RustConstants reads them).
namespace SolleNix.FilterListManager.RustInterface
{
    public class FLMConstants
    {
        public int UserRulesId { get; set; }
        public int CustomGroupId { get; set; }
        public int SmallestFilterId { get; set; }
        public string SingleCommentRuleMarker { get; set; }
    }
}

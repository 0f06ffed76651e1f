using System.Collections.Generic;

namespace Sollenix.Core.Api.FilteringLogAction
{
    using AGApi;

    /// <summary>
    /// Class FilteringLogAction is used to provide the filtering log with information about the
    /// filtering action performed on a generated network event.
    /// </summary>
    public class FilteringLogAction
    {
        /// <summary>
        /// Gets or sets list of rule templates
        /// A rule template is a tree representation of a network rule.
        /// Each node is a component of a network rule.
        /// To generate a network rule from a rule template,
        /// you must select options from the rule generation options set
        /// using the SetOptions method and then you should call the GetNext() method repeatedly.
        /// </summary>
        public List<RuleTemplate> RuleTemplates { get; set; }

        /// <summary>
        /// Gets or sets set of allowed rule generation options
        /// </summary>
        public AGCApi.AGRuleGenerationOptions AllowedOptions { get; set; }

        /// <summary>
        /// Gets or sets set of required rule generation options
        /// </summary>
        public AGCApi.AGRuleGenerationOptions RequiredOptions { get; set; }

        /// <summary>
        /// Gets or sets set of suggested rule generation options to select for a better rule.
        /// </summary>
        public AGCApi.AGRuleGenerationOptions SuggestedOptions { get; set; }

        /// <summary>
        /// Gets or sets refers to an action that the filter can perform on an generated network event.
        /// </summary>
        public AGCApi.AGFilteringLogActionCode Code { get; set; }
    }
}

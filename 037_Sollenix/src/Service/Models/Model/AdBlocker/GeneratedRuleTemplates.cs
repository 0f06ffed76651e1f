/*
 * Holds rule template strings together with the rule generation options that are allowed, required
 * and suggested for them, plus a filtering log action code, all serialized as data members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Model.Enums;

namespace Sollenix.Service.Models.Model.AdBlocker
{
    [DataContract]
    public class GeneratedRuleTemplates
    {
        [DataMember]
        public List<string> Templates { get; set; }
        [DataMember]
        public RuleGenerationOptions AllowedOptions { get; set; }
        [DataMember]
        public RuleGenerationOptions RequiredOptions { get; set; }
        [DataMember]
        public RuleGenerationOptions SuggestedOptions { get; set; }
        [DataMember]
        public FilteringLogActionCode Code { get; set; }
    }
}

using System;
using Sollenix.Commons.Model.Enums;
using Sollenix.Service.Models.Model.AdBlocker;

namespace Sollenix.Service.FilteringLog
{
    /// <summary>
    /// Rule generation service Interface
    /// </summary>
    public interface IRuleGenerationFacade : IDisposable
    {
        /// <summary>
        /// Get generated rule based on tempaltes
        /// </summary>
        /// <param name="ruleTemplateString">Rule template string</param>
        /// <param name="ruleGenerationOptions">Rule generation options</param>
        /// <returns>Raw adblock rule</returns>
        string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions);

        /// <summary>
        /// Gets generated rule templates by core
        /// </summary>
        /// <param name="requestId">Request identifier</param>
        /// <param name="requestArgId">Request arg identifier</param>
        /// <returns>Generetaed rule templates</returns>
        GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId);
    }
}

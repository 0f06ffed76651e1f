namespace Sollenix.Core.Api.FilteringLogAction
{
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using Sollenix.Core.Common;
    using System;

    /// <summary>
    /// Filtering log rule generator interface
    /// </summary>
    public interface IFilteringLogRuleGenerator: IDisposable
    {
        #region Methods

        /// <summary>
        /// Gets filtering log action
        /// </summary>
        /// <returns>FilteringLogAction</returns>
        FilteringLogAction GetFilteringLogAction();

        /// <summary>
        /// Gets filtering log action for cookie filtering
        /// </summary>
        /// <param name="cookieEventArgs">Cookie modified event arguments</param>
        /// <returns>FilteringLogAction</returns>
        FilteringLogAction GetFilteringLogAction(CookieModifiedEventArgs cookieEventArgs);

        /// <summary>
        /// Gets filtering log action for element hiding
        /// </summary>
        /// <param name="htmlEventArgs">Html element removed event arguments</param>
        /// <returns>FilteringLogAction</returns>
        FilteringLogAction GetFilteringLogAction(HtmlElementRemovedEventArgs htmlEventArgs);

        /// <summary>
        /// Gets filtering log action speculatively
        /// </summary>
        /// <param name="rule">Rule text</param>
        /// <returns>FilterLogAction</returns>
        FilteringLogAction GetFilteringLogAction(string rule);

        /// <summary>
        /// Generates rule using passed rule template and generation options
        /// </summary>
        /// <param name="ruleTemplate">Passed rule template</param>
        /// <param name="generationOptions">Passed rule generation options</param>
        /// <returns>Generated rule</returns>
        string GenerateRuleFromTemplate(RuleTemplate ruleTemplate, AGRuleGenerationOptions generationOptions);

        #endregion
    }
}

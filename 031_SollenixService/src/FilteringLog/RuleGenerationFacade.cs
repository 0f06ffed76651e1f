/*
 * Turns a cached filtered request into rule templates, and then into concrete rules, in two steps
 * that must be called in order. GetGeneratedRuleTemplates looks up the request in the shared cache
 * and builds a fresh rule generator from it. It then chooses the filtering-log action for the
 * selected event args, stores that action and returns its templates and options. GetGeneratedRule
 * finds one of those templates by its text and has the same generator build the rule. Both steps
 * and Dispose run under one lock, and Dispose clears the stored state, so a later GetGeneratedRule
 * returns null.
 */
namespace Sollenix.Service.FilteringLog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Commons.Model.Enums;
    using Sollenix.Core.AGApi;
    using Sollenix.Core.Api.FilteringLogAction;
    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using Sollenix.Service.Core;
    using Sollenix.Service.Models.Model.AdBlocker;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Collections;

    using TinyIoC;

    /// <inheritdoc />
    /// <summary>
    /// Generates rules (see <see cref="M:Sollenix.Service.FilteringLog.RuleGenerationFacade.GetGeneratedRule(System.String,Sollenix.Commons.Model.Enums.RuleGenerationOptions)"/>) 
    /// and sends template list (see <see cref="M:Sollenix.Service.FilteringLog.RuleGenerationFacade.GetGeneratedRuleTemplates(System.UInt64,System.Guid)"/>)
    /// </summary>
    public class RuleGenerationFacade : IRuleGenerationFacade
    {
        /// <summary>
        /// Name of the rule generator's constructor parameter
        /// </summary>
        private const string EventArgsParameterName = "eventArgs";

        /// <summary>
        /// Holds the action chosen by the last template request, and GetGeneratedRule reads its
        /// templates. It starts as an empty action, so before any template request the null
        /// generator is what makes GetGeneratedRule stop.
        /// </summary>
        private FilteringLogAction? _filteringLogAction = new FilteringLogAction();

        /// <summary>
        /// Collection that contains EventArgs objects
        /// </summary>
        private readonly Cache<ulong, RequestFilteredInfo> _cache;

        /// <summary>
        /// Method <see cref="RuleGenerationFacade.GetGeneratedRule"/> will use this object 
        /// </summary>
        private IFilteringLogRuleGenerator? _filteringLogRuleGenerator;

        /// <summary>
        /// Locker object
        /// </summary>
        private readonly object _lockObject = new object();

        /// <inheritdoc />
        public RuleGenerationFacade(Cache<ulong, RequestFilteredInfo> cache)
        {
            // Later template requests look up requests by id in this cache.
            _cache = cache;
        }

        /// <summary>
        /// Creates a rule generator. That instance will process the latest request
        /// </summary>
        private void CreateNewRuleGenerator(RequestProcessedEventArgs eventArgs)
        {
            // Each template request replaces the previous generator, so the old one is disposed
            // first.
            _filteringLogRuleGenerator?.Dispose();

            // The event args are passed as a named constructor parameter, so the container builds
            // the generator around this one request.
            var parameters = 
                NamedParameterOverloads.FromIDictionary(
                    new Dictionary<string, object>
                        {
                            { EventArgsParameterName, eventArgs }
                        });

            _filteringLogRuleGenerator =
                ServerServiceLocator.IoC.Resolve<IFilteringLogRuleGenerator>(parameters);
        }

        /// <inheritdoc />
        public string? GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            lock (_lockObject)
            {
                // Filtering Log Action object can be null only when method GetGeneratedRuleTemplates was not called before
                if (_filteringLogAction == null || _filteringLogRuleGenerator == null)
                {
                    Logger.Warn("[RuleGenerationState.GetGeneratedRule]: FilteringLogAction is null so the method GetGeneratedRule" +
                                " will not be executed. First you have to call method 'GetGeneratedRuleTemplates'");
                    return null;
                }

                // First throws if no stored template has exactly this text, so the caller must
                // pass a string taken from the latest template list.
                var template = _filteringLogAction
                   .RuleTemplates.First(x => x.TemplateStr == ruleTemplateString);

                // The cast keeps the numeric flag values unchanged from one enum to the other.
                var mode = (AGCApi.AGRuleGenerationOptions)ruleGenerationOptions;

                Logger.Verbose($"[RuleGenerationState.GetGeneratedRule]: Try to generate rule for Template [{template.TemplateStr}] with Mode [{mode}].");

                return _filteringLogRuleGenerator.GenerateRuleFromTemplate(template, mode);
            }
        }

        /// <inheritdoc />
        public GeneratedRuleTemplates? GetGeneratedRuleTemplates(UInt64 requestId, Guid requestArgId)
        {
            lock (_lockObject)
            {
                // An id that is not in the cache ends the call with null, before any generator is
                // created and with the stored action left as it was.
                var cacheDictionary = _cache.TryGetValue(requestId);
                if (cacheDictionary == null)
                {
                    Logger.Warn("[RuleGenerationState.GetGeneratedRuleTemplates] Cannot obtain RequestProcessedEventArgs from cache. RequestId:[{0},{1}].", requestId, requestArgId);
                    return null;
                }

                // The generator is always built from the request's main event args, even when a
                // cookie entry or a removed-element entry is selected below.
                CreateNewRuleGenerator(cacheDictionary.RequestProcessedEventArgs);

                // Get an object that was passed from JavaScript
                var eventArgsExists =
                    cacheDictionary.TryGetValue(requestArgId, out var eventArgs);

                // An unknown requestArgId, or the id of the main request itself, gives the
                // request-level action.
                if (!eventArgsExists || eventArgs is RequestProcessedEventArgs)
                {
                    _filteringLogAction = _filteringLogRuleGenerator.GetFilteringLogAction();
                    return GetGeneratedRuleTemplates(_filteringLogAction);
                }

                // Cookie entries and removed-element entries get their own actions. Any other type
                // stored under this id returns null and leaves the previous action in place.
                switch (eventArgs)
                {
                    case CookieModifiedEventArgs cookieModifiedEventArgs:
                        _filteringLogAction = _filteringLogRuleGenerator.GetFilteringLogAction(cookieModifiedEventArgs);
                        break;
                    case HtmlElementRemovedEventArgs htmlElementRemovedEventArgs:
                        _filteringLogAction = _filteringLogRuleGenerator.GetFilteringLogAction(htmlElementRemovedEventArgs);
                        break;
                    default:
                        Logger.Warn(
                            "[RuleGenerationState.GetGeneratedRuleTemplates] EventArgs type {0} not satisfy condition of {1}",
                            eventArgs?.GetType(),
                            typeof(FilteringLogRuleGenerator).FullName);
                        return null;
                }
                return GetGeneratedRuleTemplates(_filteringLogAction);
            }
        }

        /// <summary>
        /// Creates instance of <see cref="GeneratedRuleTemplates"/> from <see cref="FilteringLogAction"/> object
        /// </summary>
        private static GeneratedRuleTemplates? GetGeneratedRuleTemplates(FilteringLogAction? filteringLogAction)
        {
            // The generator may return no action; that case is passed on as null instead of an
            // empty template list.
            if (filteringLogAction == null)
            {
                Logger.Verbose("[RuleGenerationState.GetGeneratedRuleTemplates]: filteringLogAction == null");
                return null;
            }

            return ConstructGeneratedRuleTemplates(filteringLogAction);
        }

        /// <summary>
        /// Creates instance of <see cref="GeneratedRuleTemplates"/> from <see cref="FilteringLogAction"/> object
        /// </summary>
        private static GeneratedRuleTemplates ConstructGeneratedRuleTemplates(FilteringLogAction filteringLogAction)
        {
            // Option flags are cast to the service enum unchanged. Templates are reduced to their
            // text, which is also the key that GetGeneratedRule uses to find them. Every code
            // other than AG_FLA_UNBLOCK maps to Block.
            return new GeneratedRuleTemplates
            {
                Templates = filteringLogAction.RuleTemplates.Select(x => x.TemplateStr).ToList(),
                AllowedOptions = (RuleGenerationOptions)filteringLogAction.AllowedOptions,
                RequiredOptions = (RuleGenerationOptions)filteringLogAction.RequiredOptions,
                SuggestedOptions = (RuleGenerationOptions)filteringLogAction.SuggestedOptions,
                // The core's codes count from AG_FLA_NONE, so they are matched by name, not cast.
                Code = filteringLogAction.Code == AGCApi.AGFilteringLogActionCode.AG_FLA_UNBLOCK ? FilteringLogActionCode.Unblock : FilteringLogActionCode.Block
            };
        }

        /// <inheritdoc />
        public void Dispose()
        {
            lock (_lockObject)
            {
                // Clearing both fields makes a later GetGeneratedRule log a warning and return
                // null until templates are requested again.
                _filteringLogAction = null;
                _filteringLogRuleGenerator?.Dispose();
                _filteringLogRuleGenerator = null;
            }
        }
    }
}

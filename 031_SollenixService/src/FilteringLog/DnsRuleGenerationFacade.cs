namespace Sollenix.Service.FilteringLog
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Commons.Model.Enums;
    using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
    using Sollenix.Dns.Api.FilteringLogAction;
    using Sollenix.Dns.AGDnsApi;
    using Sollenix.Service.Models.Model.AdBlocker;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Collections;

    using TinyIoC;

    /// <inheritdoc cref="IRuleGenerationFacade"/>
    public class DnsRuleGenerationFacade : IRuleGenerationFacade
    {
        /// <summary>
        /// TinyIoC matches named parameter overloads by constructor parameter name. Renaming this
        /// string or the generator's constructor parameter breaks resolution.
        /// </summary>
        private const string EventArgs = "eventArgs";

        /// <summary>
        /// Maps <see cref="ag_rule_generation_options"/> to the appropriate <see cref="RuleGenerationOptions"/>.
        /// </summary>
        private static readonly Dictionary<ag_rule_generation_options, RuleGenerationOptions> Options = new Dictionary<ag_rule_generation_options, RuleGenerationOptions>
            {
                { ag_rule_generation_options.AG_RGO_SOURCE_IP, RuleGenerationOptions.ClientIpAddress },
                { ag_rule_generation_options.AG_RGO_SIMILAR_OPTIONS, RuleGenerationOptions.SimilarOptions },
            };

        /// <summary>
        /// Contains <see cref="DnsRequestProcessedEventArgs"/> instances by their unique ids.
        /// </summary>
        private readonly Cache<Guid, DnsRequestProcessedEventArgs> cache;

        /// <summary>
        /// Guards generator and actionCache. Building templates replaces both, and that must not
        /// overlap with rule generation or Dispose.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Starts as an empty action, but the generator starts null, so GetGeneratedRule returns
        /// null until GetGeneratedRuleTemplates has run once.
        /// </summary>
        private FilteringLogAction actionCache = new FilteringLogAction();

        private IFilteringLogRuleGenerator generator;

        public DnsRuleGenerationFacade(Cache<Guid, DnsRequestProcessedEventArgs> cache)
        {
            this.cache = cache;
        }

        /// <summary>
        /// Callers must hold sync. This builds one generator per logged request, so a later
        /// template call replaces the generator that earlier rules were made from.
        /// </summary>
        private void InitializeGenerator(DnsRequestProcessedEventArgs eventArgs)
        {
            // The previous generator should be disposed before its reassignment.
            this.generator?.Dispose();

            var namedParameters = NamedParameterOverloads.FromIDictionary(
                new Dictionary<string, object>
                    {
                        { EventArgs, eventArgs },
                    });

            // A new generator comes from the container on every call instead of being reused,
            // because it is built around one specific request.
            this.generator = ServerServiceLocator.IoC.Resolve<IFilteringLogRuleGenerator>(namedParameters);
        }

        /// <inheritdoc />
        public string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            // Rules are generated from the request last passed to GetGeneratedRuleTemplates, not
            // from any request id given here.
            lock (this.sync)
            {
                // Both are null after Dispose. actionCache is also null when the generator
                // returned no action, so rule generation stays off until templates are built
                // again.
                if (this.generator == null || this.actionCache == null)
                {
                    Logger.Warn("Tried to generate a rule when either the generator or filtering log action is null");
                    return null;
                }

                var options = MapOptions(ruleGenerationOptions);
                return this.generator.GenerateRuleFromTemplate(ruleTemplateString, options);
            }
        }

        /// <inheritdoc />
        public GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong dnsRequestTime, Guid requestArgId)
        {
            lock (this.sync)
            {
                // Ids that are unknown or no longer in the cache give null. The current generator
                // and action are left untouched in that case.
                var requestArgs = this.cache.TryGetValue(requestArgId);
                if (requestArgs == null)
                {
                    Logger.Warn($"{nameof(DnsRequestProcessedEventArgs)} with such id doesn't exist: {requestArgId}");
                    return null;
                }

                this.InitializeGenerator(requestArgs);

                // The action is stored so that later GetGeneratedRule calls know that templates
                // were built successfully.
                this.actionCache = this.generator.GetFilteringLogAction();

                return MapGeneratedRuleTemps(this.actionCache);
            }
        }

        /// <summary>
        /// Maps <see cref="RuleGenerationOptions"/> to the appropriate flags of <see cref="ag_rule_generation_options"/>.
        /// </summary>
        /// <param name="options"><see cref="RuleGenerationOptions"/> to map.</param>
        /// <returns>Flags of <see cref="ag_rule_generation_options"/>.</returns>
        private static ag_rule_generation_options MapOptions(RuleGenerationOptions options)
        {
            // Start with no flags, and add one native flag for each managed flag set in options.
            var mappedOptions = (ag_rule_generation_options)0;
            foreach (var option in Enum.GetValues(typeof(RuleGenerationOptions)))
            {
                // Bitwise operation between all defined options and a variable options.
                // It's like "If (allOptions & currentOptions == currentOptions)"
                if (options.HasFlag((RuleGenerationOptions)option))
                {
                    // For example, ClientIpAddress | SimilarOptions maps to AG_RGO_SOURCE_IP |
                    // AG_RGO_SIMILAR_OPTIONS.
                    mappedOptions |= MapOption((RuleGenerationOptions)option);
                }
            }

            return mappedOptions;
        }

        /// <summary>
        /// Maps a single <see cref="RuleGenerationOptions"/> value to the appropriate <see cref="ag_rule_generation_options"/> value.
        /// </summary>
        /// <param name="option">Value to map.</param>
        /// <returns>Mapped option value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <paramref name="option"/> contains an unexpected value.
        /// </exception>
        private static ag_rule_generation_options MapOption(RuleGenerationOptions option)
        {
            switch (option)
            {
                case RuleGenerationOptions.ClientIpAddress:
                    return ag_rule_generation_options.AG_RGO_SOURCE_IP;
                case RuleGenerationOptions.SimilarOptions:
                    return ag_rule_generation_options.AG_RGO_SIMILAR_OPTIONS;
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(option),
                        $"Cannot convert value {option} to the appropriate {typeof(ag_rule_generation_options).FullName}");
            }
        }

        /// <summary>
        /// Maps the specified filtering log action by calling another method.
        /// </summary>
        /// <param name="actionCache">Value to map.</param>
        /// <returns>An input value mapped.</returns>
        private static GeneratedRuleTemplates MapGeneratedRuleTemps(FilteringLogAction actionCache)
        {
            // A null action from the generator gives null templates, and it also clears
            // actionCache in the caller, which turns off GetGeneratedRule.
            if (actionCache == null)
            {
                Logger.Verbose("Provided filtering log action is null. Can't map it to generated rules");
                return null;
            }

            return CreateGeneratedRuleTemplates(actionCache);
        }

        /// <summary>
        /// Maps the specified filtering log action and creates a new object with its templates and options.
        /// </summary>
        /// <param name="actionCache">Value to map.</param>
        /// <returns>An input value mapped.</returns>
        private static GeneratedRuleTemplates CreateGeneratedRuleTemplates(FilteringLogAction actionCache)
        {
            return new GeneratedRuleTemplates
                       {
                          Templates = actionCache.RuleTemplates,
                          AllowedOptions = MapAllowedOptions(actionCache.AllowedOptions),
                          RequiredOptions = MapAllowedOptions(actionCache.RequiredOptions),
                          Code = actionCache.IsBlocking ? FilteringLogActionCode.DnsBlockedRequest : FilteringLogActionCode.DnsAllowedRequest,
                       };
        }

        /// <summary>
        /// Maps <see cref="ag_rule_generation_options"/> to the appropriate <see cref="RuleGenerationOptions"/>.
        /// </summary>
        /// <param name="options"><see cref="ag_rule_generation_options"/> to map.</param>
        /// <returns>Flags of <see cref="RuleGenerationOptions"/>.</returns>
        private static RuleGenerationOptions MapAllowedOptions(ag_rule_generation_options options)
        {
            var mappedOptions = (RuleGenerationOptions)0;
            // Every value of the native enum is checked against options. Each one found must have
            // an entry in Options, otherwise the call throws.
            foreach (var option in Enum.GetValues(typeof(ag_rule_generation_options)))
            {
                // Bitwise operation between all defined options and a variable options.
                // It's like "If (allOptions & currentOptions == currentOptions)"
                if (options.HasFlag((ag_rule_generation_options)option))
                {
                    mappedOptions |= MapAllowedOption((ag_rule_generation_options)option);
                }
            }

            return mappedOptions;
        }

        /// <summary>
        /// Maps a single <see cref="ag_rule_generation_options"/> value to the appropriate <see cref="RuleGenerationOptions"/> value.
        /// It's needed because it's additional allowed or required options in DNS library.
        /// </summary>
        /// <param name="option">Value to map.</param>
        /// <returns>Mapped option value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <see cref="ag_rule_generation_options"/> contains an unexpected value.
        /// </exception>
        private static RuleGenerationOptions MapAllowedOption(ag_rule_generation_options option)
        {
            if (!Options.TryGetValue(option, out var ruleGenerationOption))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(option),
                    $"Cannot convert value {option} to the appropriate {typeof(RuleGenerationOptions).FullName}");
            }

            return ruleGenerationOption;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Takes the same lock as generation, so Dispose cannot dispose a generator while a
            // rule is being built. After Dispose, a new template request builds a fresh generator
            // again.
            lock (this.sync)
            {
                this.actionCache = null;
                this.generator?.Dispose();
                this.generator = null;
            }
        }
    }
}

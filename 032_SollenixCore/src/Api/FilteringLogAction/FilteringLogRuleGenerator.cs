using System;
using System.Collections.Generic;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.Api.Common;
using Sollenix.Core.Api.ProxyServer.EventArgs;

namespace Sollenix.Core.Api.FilteringLogAction
{
    using AGApi;

    /// <summary>
    /// Class FilteringLogRuleGenerator constructs network rule from rule templates.
    /// To generate a network rule from a rule template,
    /// you must select options from the rule generation options set
    /// using the SetOptions method and then you should call the GetNext() method repeatedly.
    /// </summary>
    public class FilteringLogRuleGenerator : IFilteringLogRuleGenerator, IDisposable
    {
        // Map contains constructors for each type derived from BaseRequestProcessedEvent
        // Each item is the pair where key is the type and value is the constructor for it.
        private static readonly Dictionary<Type, Func<IntPtr, IntPtr, IntPtr>> EventConstructors = new Dictionary<Type, Func<IntPtr, IntPtr, IntPtr>>
        {
            { typeof(CookieModifiedEventArgs), AGCApi.agc_get_filtering_log_action_for_modified_cookie },
            { typeof(HtmlElementRemovedEventArgs), AGCApi.agc_get_filtering_log_action_on_html_element_removed }
        };

        private readonly RequestProcessedEventArgs _request;
        private readonly IntPtr _eventPtr;
        /// <summary>
        /// Every unmanaged block allocated while marshalling events goes into this queue and is
        /// freed together in Dispose. Pointers built from it, including _eventPtr, stay valid until
        /// then.
        /// </summary>
        private readonly Queue<IntPtr> _disposingRoutines;
        /// <summary>
        /// Holds the native rule-template copies handed out through RuleTemplate. They are freed
        /// only in Dispose, so a RuleTemplate.NativePointer must not be used after the generator is
        /// disposed.
        /// </summary>
        private readonly List<IntPtr> _responseProcessings; 

        /// <summary>
        /// Constructor for FilteringLogRuleGenerator
        /// </summary>
        /// <param name="eventArgs"></param>
        public FilteringLogRuleGenerator(RequestProcessedEventArgs eventArgs)
        {
            _disposingRoutines = new Queue<IntPtr>();
            _responseProcessings = new List<IntPtr>();

            // The native copy of the request is built once here, and _eventPtr is reused by every
            // GetFilteringLogAction and GenerateRuleFromTemplate call.
            var nativeEvent = Helpers.ToAGRequestProcessedEvent(eventArgs, _disposingRoutines);
            this._eventPtr = MarshalUtils.StructureToPtr(nativeEvent, _disposingRoutines);
            this._request = eventArgs;
        }

        /// <summary>
        /// Function that performs filtering checking for the request.
        /// In case when request is not blocked, error is returned.
        /// Note that the returned object should be disposed.
        /// </summary>
        /// <returns>FilteringLogAction</returns>
        public FilteringLogAction GetFilteringLogAction()
        {
            var actionPtr = IntPtr.Zero;
            try
            {
                actionPtr = AGCApi.agc_get_filtering_log_action(_eventPtr);
                if (actionPtr == IntPtr.Zero)
                {
                    Logger.Verbose("FilteringLogRuleGenerator: could not generate a filtering log rule template for the request: requestId = {0}, requestUrl = {1}, host = {2}", _request.RequestId, _request.RequestUrl, _request.Host);
                    
                    // The extra message is logged only for non-IQUIC requests whose status is
                    // neither allowed nor unset, meaning they were blocked at some stage.
                    if (_request.Protocol != AGApi.AGCApi.ag_protocol_t.AGPROTO_IQUIC && (_request.RequestStatus != AGApi.AGCApi.AGRequestStatus.RS_ALLOWED && _request.RequestStatus != AGApi.AGCApi.AGRequestStatus.RS_NOT_SET))
                    {
                        Logger.Verbose("FilteringLogRuleGenerator: filtering log rule template generator does not generate rule templates for requests from protocol '{0}', blocked on a stage '{1}'", _request.Protocol, _request.RequestStatus);
                    }

                    return null;
                }
                
                var result = ParseFilteringLogAction(actionPtr);
                return result;
            }
            finally
            {
                // Freeing the native action here is possible because ParseFilteringLogAction has
                // already copied each template and the strings it needs.
                if (actionPtr != IntPtr.Zero) AGCApi.agc_free_filtering_log_action(actionPtr);
            }
        }

        /// <summary>
        /// Function uses filtering actions generation for modified cookies
        /// </summary>
        /// <param name="cookieEventArgs"></param>
        /// <returns>FilteringLogAction</returns>
        public FilteringLogAction GetFilteringLogAction(CookieModifiedEventArgs cookieEventArgs)
        {
            var @event = Helpers.ToAGCookieModifiedEvent(cookieEventArgs, _disposingRoutines);
            var result = GetFilteringLogActionFromEvent<CookieModifiedEventArgs, AGCApi.AGCookieModifiedEvent>(@event);
            return result;
        }

        /// <summary>
        /// Function uses filtering actions generation for removed html elements
        /// </summary>
        /// <param name="htmlEventArgs"></param>
        /// <returns>FilteringLogAction</returns>
        public FilteringLogAction GetFilteringLogAction(HtmlElementRemovedEventArgs htmlEventArgs)
        {
            var @event = Helpers.ToAGHtmlElementRemovedEvent(htmlEventArgs, _disposingRoutines);
            var result = GetFilteringLogActionFromEvent<HtmlElementRemovedEventArgs, AGCApi.AGHtmlElementRemovedEvent>(@event);
            return result;
        }

        /// <summary>
        /// Function generates network rule text from rule template with selected properties specified by generationOptions
        /// Properties order is ignored yet - template property is attempted to be inserted if appears in rule.
        /// </summary>
        /// <param name="ruleTemplate"></param>
        /// <param name="generationOptions">generation options</param>
        /// <returns>generated rule text</returns>
        public string GenerateRuleFromTemplate(RuleTemplate ruleTemplate, AGCApi.AGRuleGenerationOptions generationOptions)
        {
            if (ruleTemplate == null)
            {
                throw new ArgumentNullException("ruleTemplate");
            }

            var ruleTemplatePtr = ruleTemplate.NativePointer;

            var ruleStrPtr = IntPtr.Zero;

            try
            {
                // The options enum is passed to native code as a raw uint bitmask.
                ruleStrPtr = AGCApi.agc_generate_rule_with_options(ruleTemplatePtr, _eventPtr, (uint)generationOptions);
                if (ruleStrPtr == IntPtr.Zero)
                {
                    throw new InvalidOperationException("Failed to generate a rule from the rule template");
                }

                // The text is copied into a managed string before the finally block frees the
                // native buffer.
                var ruleString = MarshalUtils.PtrToString(ruleStrPtr);
                
                return ruleString;
            }
            finally
            {
                if (ruleStrPtr != IntPtr.Zero) AGCApi.agc_free_string(ruleStrPtr);
            }
        }

        private FilteringLogAction ParseFilteringLogAction(IntPtr actionPtr)
        {
            var action = MarshalUtils.PtrToStructure<AGCApi.AGFilteringLogAction>(actionPtr);

            var templatePtrList = MarshalUtils.PtrPtrToPtrList(action.ppTemplates, (int)action.NumTemplates);
            var list = new List<RuleTemplate>();
            foreach (var templatePtr in templatePtrList)
            {
                var templateStrPtr = IntPtr.Zero;

                try
                {
                    // The template is copied because the original belongs to the action, which is
                    // freed once parsing returns. The original is still readable here, so it is
                    // used to produce the string form.
                    var nativePtr = AGCApi.agc_copy_rule_template(templatePtr);
                    templateStrPtr = AGCApi.agc_rule_template_to_string(templatePtr);
                    var templateStr = MarshalUtils.PtrToString(templateStrPtr);
                    list.Add(new RuleTemplate(templateStr, nativePtr));
                    _responseProcessings.Add(nativePtr);
                }
                finally
                {
                    AGCApi.agc_free_string(templateStrPtr);
                }
            }

            var result = new FilteringLogAction
            {
                RuleTemplates = list
            };

            // Fills the remaining properties, such as the options sets and Code, from the native
            // structure's fields.
            MarshalUtils.CopyFieldsToProperties(action, result);

            return result;
        }

        /// <summary>
        /// Function computes filtering actions of provided rule as if it was received the network event 
        /// </summary>
        /// <param name="rule">rule to process</param>
        /// <returns>FilteringLogAction for provided rule</returns>
        public FilteringLogAction GetFilteringLogAction(string rule)
        {
            var actionPtr = IntPtr.Zero;

            try
            {
                actionPtr = AGCApi.agc_get_filtering_log_action_for_rule(_eventPtr, rule);
                var result = ParseFilteringLogAction(actionPtr);
                return result;
            }
            finally
            {
                if (actionPtr != IntPtr.Zero) AGCApi.agc_free_filtering_log_action(actionPtr);
            }
        }

        /// <summary>
        /// Function resolves filtering action for pased <typeparamref name="TEvent"/> as event after request has been processed.
        /// </summary>
        /// <typeparam name="TEvent">type of the event from </typeparam>
        /// <typeparam name="TStruct">structure equivalent of <typeparamref name="TEvent"/> where all fields are marshalable and no object links are carried</typeparam>
        /// <param name="event">managed version of event that should be resolved</param>
        /// <returns>Managed <see cref="FilteringLogAction"/></returns>
        private FilteringLogAction GetFilteringLogActionFromEvent<TEvent, TStruct>(TStruct @event) where TEvent : class where TStruct : struct
        {
            var nativeAction = IntPtr.Zero;

            try
            {
                var ptrEvent = MarshalUtils.StructureToPtr(@event, _disposingRoutines);

                Func<IntPtr, IntPtr, IntPtr> constructor;
                // Only event types listed in EventConstructors are supported. A new event type
                // needs an entry there with its native constructor.
                if (!EventConstructors.TryGetValue(typeof(TEvent), out constructor))
                {
                    Logger.Verbose("Error: casting {0} is not defiend for filteringLog rule generation", nameof(TEvent));
                    return null;
                }

                // The native constructor takes the original request event first, then the
                // secondary event it refers to.
                nativeAction = constructor(_eventPtr, ptrEvent);
                var filteringLogAction = ParseFilteringLogAction(nativeAction);
                return filteringLogAction;
            }
            finally
            {
                if (nativeAction != IntPtr.Zero) AGCApi.agc_free_filtering_log_action(nativeAction);
            }
        }

        #region IDisposable

        /// <summary>
        /// Releases the native resources
        /// </summary>
        public void Dispose()
        {
            // Marshalled blocks are freed first, then every template copy handed out by this
            // instance.
            MarshalUtils.SafeFreeHGlobal(_disposingRoutines);
            foreach (var responseProcessing in _responseProcessings)
            {
                AGCApi.agc_free_rule_template(responseProcessing);
            }
        }

        #endregion
    }
}

/*
 * Receives processed browser API requests from the message hub and routes each successful one to a
 * handler chosen by request type. Rule handlers check the rule text and that the active console
 * user passes the access check, then republish the request as a
 * BrowserApiFilterRuleChangedMessage. Userscript value requests go straight to the GM storage, and
 * website reports are republished as a report message. Start must be called to subscribe to the
 * hub, and Dispose removes that subscription. The active user is read from the console session
 * through the Windows Terminal Services API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Ipc.Events;
using Sollenix.Network.Messages;
using Sollenix.Service.Access;
using Sollenix.Service.Filtering;
using Sollenix.Service.Userscripts;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using TinyMessenger;

namespace Sollenix.Service.BrowserApi
{
    public class BrowserApi : IBrowserApi, IDisposable
    {
        #region Fields

        private readonly ITinyMessengerHub _hub;

        private readonly IAccessService _accessService;

        private readonly ICommunicationService _communicationService;

        private readonly IGmStorage _gmStorage;

        /// <summary>
        /// Filled once in the constructor with six request types; the dispatcher ignores requests
        /// of any other type.
        /// </summary>
        private readonly Dictionary<BrowserApiRequestType, Action<BrowserApiRequestEventArgs>> _handlers = new Dictionary<BrowserApiRequestType, Action<BrowserApiRequestEventArgs>>();

        /// <summary>
        /// Null until Start runs.
        /// </summary>
        private TinyMessageSubscriptionToken _requestProcessedToken;

        /// <summary>
        /// Parameter names that Get looks up in a request's Parameters dictionary.
        /// </summary>
        private const string BrowserApiStateKey = "state";

        private const string DomainKey = "domain";

        private const string UrlKey = "url";

        private const string ReferrerKey = "referrer";

        private const string UserAgentKey = "user_agent";

        private const string UniqueNameKey = "unique_name";

        private const string VariableKeyKey = "variable_key";

        private const string VariableValueKey = "variable_value";

        #endregion

        #region Native

        /// <summary>
        /// Writes into buffer unmanaged memory that must be released with WtsFreeMemory.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation")]
        private static extern bool WtsQuerySessionInformation(IntPtr serverHandle, int sessionId, WtsInfoClass infoClass, out IntPtr buffer, out int bytesReturned);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSFreeMemory")]
        private static extern void WtsFreeMemory(IntPtr memory);

        [DllImport("kernel32.dll", EntryPoint = "WTSGetActiveConsoleSessionId")]
        private static extern uint WtsGetActiveConsoleSessionId();

        /// <summary>
        /// The values must match the Windows WTS_INFO_CLASS numbering, because they are passed
        /// straight to WTSQuerySessionInformation.
        /// </summary>
        private enum WtsInfoClass
        {
            WTSUserName = 5,
            WTSDomainName = 7
        }

        #endregion
        
        #region .ctor

        public BrowserApi(ITinyMessengerHub hub, IAccessService accessService, ICommunicationService communicationService, IGmStorage gmStorage)
        {
            Logger.InfoStartCreating(this);

            _hub = hub;
            _accessService = accessService;
            _communicationService = communicationService;
            _gmStorage = gmStorage;

            // Each request type maps to one handler; Dictionary.Add throws on a duplicate key, so
            // a type can appear only once.
            _handlers.Add(BrowserApiRequestType.AddRule, OnChangeFilteringRulesStatus);
            _handlers.Add(BrowserApiRequestType.RemoveRule, OnChangeUserProtectionStatus);
            _handlers.Add(BrowserApiRequestType.ChangeFilteringState, OnChangeFilteringRuleDisableForCurrentSite);
            _handlers.Add(BrowserApiRequestType.SetGmValue, OnUpdateUserscriptSetting);
            _handlers.Add(BrowserApiRequestType.DeleteGmValue, OnDeleteUserscriptSetting);
            _handlers.Add(BrowserApiRequestType.SendAbuse, OnSendWebsiteReport);

            Logger.InfoCompleteCreating(this);
        }

        #endregion

        #region Public methods

        public void Start()
        {
            // Until this runs, no request reaches the handlers; the token is kept for Dispose.
            _requestProcessedToken = _hub.Subscribe<BrowserApiRequestProcessedMessage>(HandleBrowserApiRequestProcessedMessage);
        }

        #endregion

        #region Handlers

        private bool IsUserAuthorized()
        {
            var user = GetActiveUserName();

            Logger.Verbose(@"Service.UserApi.HandleBrowserApiRequestProcessedMessage, user: {0}", user);

            // No console user (null or empty) counts as authorized, and so does any user the
            // access service accepts. A failed check publishes a not-authorized notice to clients
            // and requests a forced filtering reload before returning false.
            if (string.IsNullOrEmpty(user) || _accessService.CheckUserAccess(user, null))
                return true;

            _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
            _hub.PublishAsync(new ForcedFilteringReloadNeededMessage());
            return false;
        }

        private static string GetActiveUserName()
        {
            var activeSessionId = WtsGetActiveConsoleSessionId();

            // Windows returns uint.MaxValue when no session is attached to the physical console,
            // so there is no user to name.
            if (activeSessionId == uint.MaxValue)
            {
                Logger.Verbose(@"Service.UserApi.GetUserName: Active session not found");
                return null;
            }

            // Fallback name used when the query fails or returns no characters. It is non-empty,
            // so it still goes through the access check.
            var accountName = @"anonym";
            IntPtr userName;
            int cbReturned;
            // bytesReturned counts the terminating null, so a value of 1 means an empty name and
            // keeps the fallback.
            if (WtsQuerySessionInformation(IntPtr.Zero, (int)activeSessionId, WtsInfoClass.WTSUserName, out userName, out cbReturned) && cbReturned > 1)
            {
                // Copied into a managed string before the native buffer is freed.
                accountName = Marshal.PtrToStringAnsi(userName);
                WtsFreeMemory(userName);
            }

            return accountName;
        }

        private void HandleBrowserApiRequestProcessedMessage(BrowserApiRequestProcessedMessage message)
        {
            try
            {
                // Requests without event args or with a non-success result are dropped silently.
                if (message.BrowserApiRequestEventArgs == null || message.BrowserApiRequestEventArgs.Result != AGBrowserApiRequestResult.Success)
                    return;

                if (!_handlers.TryGetValue(message.BrowserApiRequestEventArgs.Type, out var handler))
                    return;

                // Any exception from a handler, including a bool.Parse failure on a state
                // parameter, is caught below and logged, so it never reaches the hub.
                handler?.Invoke(message.BrowserApiRequestEventArgs);
            }
            catch (Exception ex)
            {
                Logger.Error(@"Service.UserApi.HandleBrowserApiRequestProcessedMessage: could not invoke handler. Type: {0}, {1}", message.BrowserApiRequestEventArgs.Type, ex);
            }
        }

        private void OnChangeFilteringRulesStatus(BrowserApiRequestEventArgs eventArgs)
        {
            var ruleText = eventArgs.RuleText;
            if (string.IsNullOrEmpty(ruleText))
            {
                Logger.Verbose(@"BrowserApi.OnChangeFilteringRulesStatusAsync. Parameter 'RuleText' is null or empty");
                return;
            }

            if (!IsUserAuthorized())
            {
                Logger.Info(@"BrowserApi.OnChangeFilteringRulesStatusAsync. User HomeAssistantAccess error happened for application on user. RuleText: {0}", ruleText);
                return;
            }

            // The rule text goes in the first text slot of the message; the RemoveRule handler
            // below puts it in the second.
            var changedMessage = new BrowserApiFilterRuleChangedMessage(this, ruleText, null, null);
            _hub.PublishAsync(changedMessage);
        }

        private void OnChangeUserProtectionStatus(BrowserApiRequestEventArgs eventArgs)
        {
            var ruleText = eventArgs.RuleText;
            if (string.IsNullOrEmpty(ruleText))
            {
                Logger.Verbose(@"BrowserApi.OnChangeUserProtectionStatusAsync. Parameter 'RuleText' is null or empty");
                return;
            }

            if (!IsUserAuthorized())
            {
                Logger.Info(@"BrowserApi.OnChangeUserProtectionStatusAsync. User HomeAssistantAccess error happened for application on user. RuleText: {0}", ruleText);
                return;
            }

            var changedMessage = new BrowserApiFilterRuleChangedMessage(this, null, ruleText, null);
            _hub.PublishAsync(changedMessage);
        }

        private void OnChangeFilteringRuleDisableForCurrentSite(BrowserApiRequestEventArgs eventArgs)
        {
            var ruleText = eventArgs.RuleText;
            if (string.IsNullOrEmpty(ruleText))
            {
                Logger.Verbose(@"BrowserApi.OnChangeFilteringRuleDisableForCurrentSite. Parameter 'RuleText' is null or empty");
                return;
            }

            if (!IsUserAuthorized())
            {
                Logger.Info(@"BrowserApi.OnChangeFilteringRuleDisableForCurrentSite. User HomeAssistantAccess error happened for application on user. RuleText: {0}", ruleText);
                return;
            }

            // A missing state parameter drops the request after authorization has already been
            // checked.
            var state = Get(eventArgs.Parameters, BrowserApiStateKey);
            if (string.IsNullOrEmpty(state))
            {
                Logger.Verbose(@"BrowserApi.OnChangeFilteringRuleDisableForCurrentSite. Could not get state from parameters. RuleText: {0}", ruleText);
                return;
            }

            // Accepts only true or false, ignoring case and surrounding whitespace; anything else
            // throws, and the dispatcher logs the exception.
            var isEnabled = bool.Parse(state);
            var url = Get(eventArgs.Parameters, UrlKey);

            // An enabled state puts the rule in the second slot and a disabled state puts it in
            // the first, each with the page url, which is null when that parameter is missing.
            var changedMessage = isEnabled
                ? new BrowserApiFilterRuleChangedMessage(this, null, ruleText, url)
                : new BrowserApiFilterRuleChangedMessage(this, ruleText, null, url);

            _hub.PublishAsync(changedMessage);
        }

        private void OnUpdateUserscriptSetting(BrowserApiRequestEventArgs eventArgs)
        {
            // No authorization or emptiness checks here: missing parameters reach the GM storage
            // as null.
            var name = Get(eventArgs.Parameters, UniqueNameKey);
            var key = Get(eventArgs.Parameters, VariableKeyKey);
            var value = Get(eventArgs.Parameters, VariableValueKey);

            _gmStorage.SetValue(name, key, value);
        }

        private void OnDeleteUserscriptSetting(BrowserApiRequestEventArgs eventArgs)
        {
            var name = Get(eventArgs.Parameters, UniqueNameKey);
            var key = Get(eventArgs.Parameters, VariableKeyKey);

            // As with setting a value, this runs without an authorization check, and absent
            // parameters are passed on as null.
            _gmStorage.DeleteValue(name, key);
        }

        private void OnSendWebsiteReport(BrowserApiRequestEventArgs eventArgs)
        {
            // These fields read camelCase literal keys; a missing key leaves its field null.
            var message = new BrowserApiSendWebsiteReportMessage(this)
            {
                PageUrl = Get(eventArgs.Parameters, @"pageUrl"),
                Referrer = Get(eventArgs.Parameters, @"referrer"),
                UserAgent = Get(eventArgs.Parameters, @"userAgent"),
            };

            _hub.PublishAsync(message);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Returns only the first value for the key, or null when the key is absent or its list is
        /// empty; parameters itself must not be null.
        /// </summary>
        private string Get(Dictionary<string, List<string>> parameters, string key)
        {
            parameters.TryGetValue(key, out var value);
            return value?.FirstOrDefault();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Logger.Info(@"BrowserApi.Dispose: unsubscribing from browser API requests");
            // Removes the subscription made in Start, so no further requests reach the handlers.
            _hub.Unsubscribe<BrowserApiRequestProcessedMessage>(_requestProcessedToken);
        }

        #endregion
    }
}

/*
 * Dispatches each extension request by its command type. Most commands forward their string
 * parameters to the IPC client and place the client's result in the response's Parameters. State
 * queries are answered from the state cache plus process and installation checks. Parameters are
 * read leniently: an absent key gives null, an unparsable number 0 and an unparsable boolean
 * false, so a malformed request still reaches the client with defaults. GetApplicationState is
 * shared with FeedbackService, so requested and pushed state are built the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SolleNix.Utils.Base.Logging;
using Sollenix.BrowserExtensionHost.Helpers;
using Sollenix.BrowserExtensionHost.Messages;
using Sollenix.Ipc.Client;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    public interface ICommandHandlers
    {
        /// <summary>
        /// The response to one request of the extension.
        /// </summary>
        ResponseMessage Handle(RequestMessage requestMessage);
    }

    /// <summary>
    /// Handles the extension's commands, relaying to the application through the IPC client.
    /// </summary>
    public class CommandHandlers : ICommandHandlers
    {
        private readonly IHostApplicationApiClient client;

        private readonly IAppStateCacheService appStateCache;

        public CommandHandlers(IHostApplicationApiClient client, IAppStateCacheService appStateCache)
        {
            this.client = client;
            this.appStateCache = appStateCache;
        }

        public ResponseMessage Handle(RequestMessage requestMessage)
        {
            // The response carries the request's id so the extension can match the answer to its
            // request.
            var response = new ResponseMessage(requestMessage.Id);
            // Null parameters become an empty dictionary, so each lookup below returns its default
            // instead of throwing.
            var p = requestMessage.Parameters ?? new Dictionary<string, string>();
            switch (requestMessage.CommandType)
            {
                case CommandType.init:
                    response.Parameters = new InitDto { Version = typeof(CommandHandlers).Assembly.GetName().Version.ToString(), Platform = PlatformType.windows };
                    break;
                case CommandType.getCurrentAppState:
                    response.ApplicationStateDto = GetApplicationState(this.appStateCache);
                    break;
                case CommandType.getCurrentFilteringState:
                    response.Parameters = this.client.GetCurrentFilteringState(Get(p, "url"), GetInt(p, "port"), Get(p, "browser"));
                    break;
                case CommandType.setProtectionStatus:
                    // Goes through the cache rather than the client, so the cached protection flag
                    // follows a successful change.
                    response.Parameters = this.appStateCache.SetProtectionStatus(GetBool(p, "isEnabled"));
                    break;
                case CommandType.setFilteringStatus:
                    response.Parameters = this.client.SetFilteringStatus(Get(p, "url"), Get(p, "browser"), GetBool(p, "isEnabled"), GetBool(p, "isHttpsEnabled"));
                    break;
                case CommandType.pauseFiltering:
                    response.Parameters = this.client.PauseFiltering(Get(p, "url"), GetInt(p, "timeout"));
                    break;
                case CommandType.addRule:
                    response.Parameters = this.client.AddRule(Get(p, "ruleText"));
                    break;
                case CommandType.removeRule:
                    response.Parameters = this.client.RemoveRule(Get(p, "ruleText"));
                    break;
                case CommandType.removeCustomRules:
                    response.Parameters = this.client.RemoveCustomRules(Get(p, "url"));
                    break;
                case CommandType.reportSite:
                    response.Parameters = this.client.ReportSite(Get(p, "url"), Get(p, "referrer"), Get(p, "userAgent"), GetInt(p, "browserPid"));
                    break;
                case CommandType.openFilteringLog:
                    response.Parameters = this.client.OpenFilteringLog();
                    break;
                case CommandType.openSettings:
                    response.Parameters = this.client.OpenSettings();
                    break;
                case CommandType.updateApp:
                    response.Parameters = this.client.UpdateApp();
                    break;
                // Unmatched types get an error result with Parameters left unset.
                default:
                    Logger.Warn(BrowserExtensionHostConstants.UNKNOWN_COMMAND, requestMessage.CommandType);
                    response.CommandResult = CommandResult.error;
                    break;
            }

            return response;
        }

        /// <summary>
        /// The application's state from the cache and the installation checks.
        /// </summary>
        internal static ApplicationStateDto GetApplicationState(IAppStateCacheService appStateCache)
        {
            // isRunning is read once so all fields agree. When it is false, the && and ?:
            // short-circuit and no cache property is read, so no IPC call is made.
            var isRunning = ApplicationStateUtils.IsSollenixRunning();
            return new ApplicationStateDto
            {
                LastCheckTime = DateTime.Now,
                IsInstalled = ApplicationStateUtils.IsSollenixInstalled(),
                IsRunning = isRunning,
                IsAuthorized = isRunning && appStateCache.IsAuthorized,
                IsProtectionEnabled = isRunning && appStateCache.IsProtectionEnabled,
                IsLicenseExpired = isRunning && appStateCache.IsStoredLicenseExpired,
                Locale = isRunning ? appStateCache.AppLocale : null
            };
        }

        private static string Get(Dictionary<string, string> parameters, string name)
        {
            string value;
            // A key present with a null value also yields null.
            return parameters.TryGetValue(name, out value) ? value : null;
        }

        private static int GetInt(Dictionary<string, string> parameters, string name)
        {
            int value;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " -5 "
            // gives -5. Values such as "4.2", "99999999999" (overflow) or a missing key give 0.
            return int.TryParse(Get(parameters, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static bool GetBool(Dictionary<string, string> parameters, string name)
        {
            bool value;
            // bool.TryParse accepts "true" in any letter case. "1", "yes" or a missing key all
            // give false.
            return bool.TryParse(Get(parameters, name), out value) && value;
        }
    }
}

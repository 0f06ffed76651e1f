/*
 * Routes custom-protocol command strings to per-command handlers that open dialogs, pass detected
 * items to the protocol callback service, or publish hub messages. The constructor builds a fixed
 * map from scheme constants to handler objects. HandleCustomProtocolCommand checks the raw message
 * against a regex, looks up a handler, may ask for the main window to be raised, and invokes the
 * handler with the message and the current license status. Handling is gated by a static
 * ManualResetEventSlim shared by all instances. Every dispatched command blocks until
 * StartHandling has been called, so callers must invoke StartHandling before any command can
 * proceed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Model.License;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Events;
using Sollenix.UI.Sciter;
using TinyMessenger;
using SolleNix.Utils.Base;
using Sollenix.Global.Model.Userscripts;
using static Sollenix.UI.Service.ClientCommonResourcesProvider;
using Exception = System.Exception;

namespace Sollenix.UI.Service.Impl
{
    public class ClientCustomProtocolCommandService : IClientCustomProtocolCommandService
    {
        /// <summary>
        /// Query parameter names that OnDnsDetected reads from the DNS server URL.
        /// </summary>
        private const string DNS_SERVER_ADDRESS = "address";
        private const string DNS_SERVER_NAME = "name";
        /// <summary>
        /// Static, so a single StartHandling call opens the gate for every instance; nothing in
        /// this class resets it.
        /// </summary>
        private static readonly ManualResetEventSlim ENABLE_HANDLING_EVENT = new ManualResetEventSlim();
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        private readonly IClientExtensionService m_ClientExtensionService;
        private readonly IClientLicenseService m_ClientLicenseService;
        private readonly ICustomProtocolCallbackService m_CustomProtocolCallbackService;
        private readonly IClientUiWindowsService m_ClientUiWindowsService;
        private readonly IClientAuthenticationStateService m_ClientAuthenticationStateService;
        private readonly Dictionary<string, StringCustomProtocolCommandHandler> m_CustomProtocolCommandHandlers;
        private readonly ITinyMessengerHub m_Hub;

        public ClientCustomProtocolCommandService(IClientFilterSubscriptionService clientFilterSubscriptionService,
            IClientExtensionService clientExtensionService, IClientLicenseService clientLicenseService,
            ICustomProtocolCallbackService customProtocolCallbackService, IClientUiWindowsService clientUiWindowsService,
            IClientAuthenticationStateService clientAuthenticationStateService, ITinyMessengerHub hub)
        {
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_ClientExtensionService = clientExtensionService;
            m_ClientLicenseService = clientLicenseService;
            m_CustomProtocolCallbackService = customProtocolCallbackService;
            m_ClientUiWindowsService = clientUiWindowsService;
            m_ClientAuthenticationStateService = clientAuthenticationStateService;
            m_Hub = hub;

            // The map is fixed at construction. The license entry is the only one built with a
            // third argument, false.
            m_CustomProtocolCommandHandlers = new Dictionary<string, StringCustomProtocolCommandHandler>
            {
                {
                    SCHEME_FILTER,
                    new StringCustomProtocolCommandHandler(SCHEME_FILTER, OnFilterSubscriptionDetected)
                },
                {
                    SCHEME_USERSCRIPTS,
                    new StringCustomProtocolCommandHandler(SCHEME_USERSCRIPTS, OnUserscriptDetected)
                },
                {
                    SCHEME_LICENSE, new StringCustomProtocolCommandHandler(SCHEME_LICENSE,
                    OnLicenseDetected,
                    false)
                },
                {
                    SCHEME_DNS_STAMP, new StringCustomProtocolCommandHandler(SCHEME_DNS_STAMP,
                    OnDnsStampDetected)
                },
                {
                    SCHEME_DNS_SERVER,
                    new StringCustomProtocolCommandHandler(SCHEME_DNS_SERVER, OnDnsDetected)
                },
                {
                    SCHEME_SETTINGS,
                    new StringCustomProtocolCommandHandler(SCHEME_SETTINGS, OnImportUserConfiguration)
                }
            };
        }

        public void Dispose()
        {
            ENABLE_HANDLING_EVENT.Dispose();
        }

        public void HandleCustomProtocolCommand(string message)
        {
            Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Received a customProtocol command: {0}", message);

            // Null and empty messages are dropped before the regex runs.
            if (string.IsNullOrEmpty(message))
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Message is empty, skip processing.");
                return;
            }

            Match match = Regex.Match(message, @"^([\w-]+):\/\/(\S*)($|\s)");

            if (!match.Success)
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Command doesn't match the regex, skip processing.");
                return;
            }

            string scheme = match.Groups[0].Value;

            // Blocks the calling thread with no timeout until StartHandling sets the event. The
            // empty check and regex check above still run before this wait.
            ENABLE_HANDLING_EVENT.Wait();

            if (m_CustomProtocolCommandHandlers.TryGetValue(scheme, out StringCustomProtocolCommandHandler handler))
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Handling command: {0}", handler.CustomProtocolKey);

                // The window request is published asynchronously and is not awaited before the
                // handler runs.
                if (handler.BringMainWindowToTheTop)
                {
                    Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Command {0} will bring the Main window to the top",
                        handler.CustomProtocolKey);
                    m_Hub.PublishAsync(new ClientBringMainWindowToTopMessage());
                }

                // LicenseInfo.Status is read at dispatch time and handed to the handler together
                // with the full original message.
                handler.Invoke(message, m_ClientLicenseService.LicenseInfo.Status);
            }
            else
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.HandleCustomProtocolCommand] Unknown command {0}, skip processing.", message);
            }
        }

        public void StartHandling()
        {
            ENABLE_HANDLING_EVENT.Set();
        }

        private void OnFilterSubscriptionDetected(string url)
        {
            // The metadata is fetched synchronously, and the dialog opens only after that call
            // returns.
            FilterSubscriptionMetaSet metaSet = m_ClientFilterSubscriptionService.GetSubscriptionMetaSet(url);
            m_ClientUiWindowsService.OpenAddingFilterDialog(metaSet);
        }

        private void OnUserscriptDetected(string url)
        {
            UserscriptMeta userscriptMeta = m_ClientExtensionService.GetUserscriptMeta(url);
            var extensionMeta = new ExtensionMeta();
            // The userscript metadata is copied into a Sciter-side ExtensionMeta, which is the
            // type the callback service receives.
            SciterConversionHelper.MapToSciter(userscriptMeta, extensionMeta);
            m_CustomProtocolCallbackService.OnExtensionDetected(extensionMeta);
        }

        private void OnLicenseDetected(string url)
        {
            // This handler requests the main window on top itself, independently of the
            // dispatcher's BringMainWindowToTheTop check.
            m_Hub.PublishAsync(new ClientBringMainWindowToTopMessage());

            string[] keyValue = url.Split('=');
            string licenseKey = null;
            if (keyValue.Length > 1)
            {
                licenseKey = keyValue[1];
            }
            // When there is no key, the existing license state is rechecked instead of a key being
            // passed to the UI.
            if (string.IsNullOrEmpty(licenseKey))
            {
                UpdateLicenseIfNeeded();
            }
            else
            {
                StringValue sciterLicenceKey = StringValue.Wrap(licenseKey);
                m_CustomProtocolCallbackService.OnLicenseDetected(sciterLicenceKey);
            }
        }

        private void UpdateLicenseIfNeeded()
        {
            try
            {
                // The order matters: authentication state is reloaded only after the license check
                // returns, and a throw from either call skips whatever follows it.
                m_ClientLicenseService.CheckLicenseStatus();
                m_ClientAuthenticationStateService.Reload();
            }
            catch (Exception ex)
            {
                Logger.Error("[ClientCustomProtocolCommandService.UpdateLicenseIfNeeded] error on triggering CheckLicenseStatus: {0}",
                             ex);

                // Any failure is reported with the synchronous Publish, unlike the PublishAsync
                // calls elsewhere in this class.
                var message = new ClientAuthSessionFailedMessage();
                m_Hub.Publish(message);
            }
        }

        /// <summary>
        /// Handles sollenix dns servers info
        /// </summary>
        /// <param name="dnsAddingRequestUrl">Url with sollenix dns information that should be parsed</param>
        private void OnDnsDetected(string dnsAddingRequestUrl)
        {
            Logger.Info("[ClientCustomProtocolCommandService.OnDnsDetected] Handling dns protocol: {0}.", dnsAddingRequestUrl);
            // Example: a query of name=N&address=A yields both values. If either is missing or
            // empty, handling stops after the verbose log.
            Dictionary<string, string> dictionary = UrlUtils.GetQueryParameters(dnsAddingRequestUrl);


            dictionary.TryGetValue(DNS_SERVER_NAME, out string serverName);
            dictionary.TryGetValue(DNS_SERVER_ADDRESS, out string address);

            if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(serverName))
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.OnDnsDetected] Dns server info empty or wrong. Name - {1}, adress - {0}.", address, serverName);
                return;
            }
            var result = new DnsServerDetectedResult(address, serverName);
            m_CustomProtocolCallbackService.OnDnsDetected(result);
        }

        private void OnImportUserConfiguration(string userConfigurationUrl)
        {
            Logger.Info("[ClientCustomProtocolCommandService.OnImportUserConfiguration] Handling import user configuration protocol");

            // The service is resolved from the service locator at call time rather than injected
            // through the constructor.
            var userConfigurationService = ClientServiceLocator.IoC.Resolve<IClientUserConfigurationService>();
            EntireConfiguration entireConfiguration = userConfigurationService.ParseSettingUrl(userConfigurationUrl);
            var importSettingsClickedMessage = new UserImportSettingsClickedMessage
            {
                EntireConfiguration = entireConfiguration,
                UserConfigurationUrl = userConfigurationUrl
            };
            // The parsed configuration and the raw URL both travel in the message; this method
            // only publishes it and applies nothing itself.
            m_Hub.PublishAsync(importSettingsClickedMessage);
        }

        private void OnDnsStampDetected(string dnsStamp)
        {
            Logger.Info("[ClientCustomProtocolCommandService.OnDnsStampDetected] Handling dns stamp: {0}.", dnsStamp);
            // An empty stamp is logged and ignored, and the callback service is not called.
            if (string.IsNullOrEmpty(dnsStamp))
            {
                Logger.Verbose("[ClientCustomProtocolCommandService.OnDnsStampDetected] Dns stamp was empty, skip processing.");
                return;
            }

            StringValue wrappedDnsStamp = StringValue.Wrap(SanitizeDnsStamp(dnsStamp));
            m_CustomProtocolCallbackService.OnDnsStampDetected(wrappedDnsStamp);
        }

        private static string SanitizeDnsStamp(string dnsStamp)
        {
            return dnsStamp.TrimEnd('/');
        }
    }
}

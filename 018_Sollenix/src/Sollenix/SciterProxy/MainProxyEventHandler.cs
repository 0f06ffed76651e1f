/*
 * Hosts the main Sciter UI: a static constructor picks the UI folder from developer configuration,
 * and the instance constructor passes the API services, the callback types plus
 * ClientAdapterCrashService, the serializer, the exception wrapper and the embedded resources to
 * the base handler. CallSciterMethodQuietly is the path for calls from .NET into the script side.
 * It drops calls while the client is exiting or the engine is gone, and it swallows adapter
 * failures. Those failures are logged and published on the messenger hub as
 * ClientSciterExceptionMessage.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollenix.Commons;
using Sollenix.UI;
using Sollenix.UI.Commons;
using Sollenix.UI.Events;
using Sollenix.UI.Models;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.Utils;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.BaseApi.Host;
using SolleNix.Sciter.BaseApi.Serializer;
using SciterAppResource;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;

using AssemblyCommons = Sollenix.UI.Commons;
using TinyMessenger;

namespace Sollenix.SciterProxy
{
    /// <inheritdoc />
    public class MainProxyEventHandler : BaseHostSciterEventHandler
    {
        /// <summary>
        /// The sciter UI folder.
        /// </summary>
        public const string DEFAULT_SCITER_UI_FOLDER = @"SciterOutput\UI";

        /// <summary>
        /// Set once by the static constructor and passed to the base constructor together with the
        /// flag below.
        /// </summary>
        private static readonly string m_SciterUiFolder;
        private static readonly bool m_UseSciterUiFolder;

        private readonly ITinyMessengerHub m_Hub;

        /// <summary>
        /// The truncated domain list
        /// </summary>
        private static readonly List<string> TRUNCATED_SUBSTRING_LIST = new List<string>
        {
            AssemblyCommons.DomainHelper.LICENSE_BUTTON_COVER_URL,
            AssemblyCommons.DomainHelper.CONTACT_US_POPUP_COVER_URL
        };

        private const string DROPPED_REVERSE_EVENT_MESSAGE = "Sciter runtime is not available, dropping reverse-event: {0}";

        /// <summary>
        /// The replaced domain dictionary
        /// </summary>
        private readonly Dictionary<string, string> REPLACED_SUBSTRING_DICTIONARY = new Dictionary<string, string>()
        {
            { AssemblyCommons.DomainHelper.CONTACT_US_POPUP_URL, AssemblyCommons.DomainHelper.CONTACT_US_POPUP_COVER_URL },
        };

        /// <summary>
        /// Runs once, before the first instance is built, so both static fields are ready when the
        /// base constructor gets them. A null or empty developer folder falls back to
        /// DEFAULT_SCITER_UI_FOLDER with the flag false. Any other value is used as given, with the
        /// flag true.
        /// </summary>
        static MainProxyEventHandler()
        {
            string sciterDevFolder = DeveloperConfigUtils.Config.GetSciterFolder();

            if (string.IsNullOrEmpty(sciterDevFolder))
            {
                m_SciterUiFolder = DEFAULT_SCITER_UI_FOLDER;
                m_UseSciterUiFolder = false;
            }
            else
            {
                m_SciterUiFolder = sciterDevFolder;
                m_UseSciterUiFolder = true;
            }
        }

        /// <summary>
        /// Calls the sciter method quietly.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The arguments.</param>
        public void CallSciterMethodQuietly([CallerMemberName]string methodName = null, params object[] args)
        {
            // Because of CallerMemberName, a caller that leaves methodName out sends its own
            // member name as the script method to call.
            try
            {
                // Checked first, so that during shutdown or after the engine is gone the call ends
                // with a warning and no exception reaches the caller.
                if (ClientServiceLocator.IsExiting || !IsEngineAlive)
                {
                    Logger.Warn("Sciter runtime is not available, dropping reverse-event: {0}", methodName);
                    return;
                }

                CallSciterMethod(methodName, args);
            }
            catch (SciterEngineDestroyedException ex)
            {
                // if engine is destroyed then we don't need to do anything
                // because client is closing itself
                Logger.QuietWarn(ex, "Sciter runtime is not available, dropping reverse-event: {0}", methodName);
            }
            catch (SciterAdapterException ex)
            {
                // The first log keeps the full exception quietly. The second gives a short line
                // with the inner exception's type name, or "null" when there is none, and the
                // inner message, or the adapter exception's own message.
                Logger.QuietWarn(ex, "Unable to execute Sciter method through adapter: {0}", ex.MethodName);
                Logger.Warn("Sciter method '{0}' is occured an exception ({1}: {2})", ex.MethodName, ex.InnerException?.GetType().Name ?? "null", ex.InnerException?.Message ?? ex.Message);

                // The published message carries the name the caller asked for, which may differ
                // from ex.MethodName reported by the adapter.
                SendSciterExceptionMessage(methodName, ex);
            }
        }

        protected override string SciterApiMethodsPrefix => "api.";

        /// <summary>
        /// Initializes a new instance of the <see cref="MainProxyEventHandler"/> class.
        /// </summary>
        /// <param name="sciterValueSerializer">The value serializer.</param>
        /// <param name="exceptionWrapper">The exception compatibleWrapper.</param>
        /// <param name="sciterCallbacksProvider">The provider of sciter callbacks.</param>
        /// <param name="sciterServicesProvider">The provider of sciter services.</param>
        /// <param name="hub">The hub.</param>
        public MainProxyEventHandler(ISciterValueSerializer sciterValueSerializer,
            IExceptionWrapper exceptionWrapper,
            SciterServicesProvider sciterServicesProvider,
            SciterCallbacksProvider sciterCallbacksProvider,
            ITinyMessengerHub hub)
            : base(
                sciterServicesProvider.ApiServices,
                sciterCallbacksProvider.ApiCallbackTypes.UnionCollections(new List<Type>
                    {
                        typeof(ClientAdapterCrashService),
                    }),
                sciterValueSerializer,
                exceptionWrapper,
                ArchiveResource.resources,
                m_UseSciterUiFolder,
                m_SciterUiFolder)
        {
            // Kept only so SendSciterExceptionMessage can publish adapter failures after
            // construction.
            m_Hub = hub;

            // The truncated list is a static shared by all instances, while the replacement
            // dictionary is a per-instance field. The dictionary maps the contact-us popup URL to
            // its cover URL.
            TruncatedSubstringList = TRUNCATED_SUBSTRING_LIST;
            ReplaceSubstringDictionary = REPLACED_SUBSTRING_DICTIONARY;
        }

        public override void OnScriptCalled(string elementName, string methodName, string[] arguments)
        {
            // Logs the method name and argument count, then hands the call to the base class
            // unchanged.
            Logger.Verbose("Sciter js side invokes a script native function: {0} with {1} args", methodName, arguments.Length);
            base.OnScriptCalled(elementName, methodName, arguments);
        }

        private void SendSciterExceptionMessage(string methodName, SciterAdapterException ex)
        {
            // Any subscriber to ClientSciterExceptionMessage on the hub receives the method name
            // together with the adapter exception.
            var message = new ClientSciterExceptionMessage(methodName, ex);
            m_Hub.Publish(message);
        }
    }
}

/*
 * Client-side facade over the service's userscript and userstyle API, keeping an observable
 * ExtensionUI list for the UI. Reload fetches the list, converts it and swaps it into m_Extensions
 * under m_SyncRoot, moving PropertyChanged handlers from the old items to the new ones. Remove,
 * reinstall, reset, update and install-from-meta call Reload after their API call, and hub
 * messages for service userscript changes and language changes trigger it as well. Most other
 * methods pass straight through to m_ApiClient, log before and after, and either rethrow or wrap
 * failures in exceptions with localized messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Collections.ExpiringCache;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Json;
using Sollenix.Commons.Exceptions;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.Events;
using FaultExceptionHelper = Sollenix.UI.Exceptions.FaultExceptionHelper;
using Sollenix.UI.Exceptions;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

namespace Sollenix.UI.Service.Impl
{
    ///<inheritdoc cref="IClientExtensionService"/>
    public partial class ClientExtensionService : AbstractNotifyPropertyChanged, IClientExtensionService
    
    {
        #region Private fields

        /// <summary>
        /// Every read and write of userscripts in this class goes through this client.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Extensions returns this same instance, and Reload clears and refills it instead of
        /// replacing it, so bindings to the collection stay attached.
        /// </summary>
        private readonly ObservableCollection<ExtensionUI> m_Extensions = new ObservableCollection<ExtensionUI>();

        /// <summary>
        /// Read and written under m_SyncRoot, and only through IsUpdateInProcess so change
        /// notification fires.
        /// </summary>
        private bool m_IsUpdateInProcess;

        /// <summary>
        /// Lifetime of each entry in m_UserscriptMetaCache.
        /// </summary>
        private readonly TimeSpan m_UserscriptMetaTtl = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Keyed by userscript path and filled only by GetUserscriptMetaCached.
        /// </summary>
        private readonly Cache<string, ExpiringCacheValue<UserscriptMeta>> m_UserscriptMetaCache = 
            new Cache<string, ExpiringCacheValue<UserscriptMeta>>();

        /// <summary>
        /// Guards the list swap in Reload and the m_IsUpdateInProcess flag.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        private const string DEFAULT_USERSTYLE_SOURCE = "/*==UserStyle==\n@name         New userstyle\n@version      1.0.0\n==/UserStyle== */";

        private const string DEFAULT_USERSCRIPT_SOURCE = "/*==UserScript==\n@name         New userscript\n@version      1.0.0\n==/UserScript== */";

        private const string DEFAULT_USER_SCRIPT_NAME = "New userscript";

        private const string DEFAULT_USER_STYLE_NAME = "New userstyle";

        /// <summary>
        /// Version assigned to items built by CreateDefaultExtension.
        /// </summary>
        private const string USERSCRIPT_VERSION = "1.0";

        #endregion

        /// <summary>Creates new client extension manager</summary>
        public ClientExtensionService(IUiApplicationApiClient apiClient)
        {
            // The constructor does not load the list, so m_Extensions stays empty until the first
            // Reload, whether it is called directly or triggered by one of the two hub messages
            // below.
            m_ApiClient = apiClient;

            // Subscribe to userscripts changes
            ClientServiceLocator.Hub.Subscribe<ServiceUserscriptsChangedMessage>(message => Reload());

            // Subscribe to language changes
            ClientServiceLocator.Hub.Subscribe<ClientLanguageChangedMessage>(message => Reload());
        }

        #region Anchor AssistantFeature

        /// <inheritdoc />
        public ObservableCollection<ExtensionUI> Extensions
        {
            get
            {
                // The lock only covers reading the reference, and callers enumerate the collection
                // outside it.
                lock (m_SyncRoot)
                {
                    return m_Extensions;
                }
            }
        }

        /// <inheritdoc />
        public ExtensionUI LegacyAssistantExtension
        {
            // Matches two fixed display names exactly and returns null when neither is present,
            // for example before the first Reload.
            get { return Extensions.FirstOrDefault(a => a.Name == "Sollenix Browser Assistant" || a.Name == "Sollenix Browser Assistant for Edge"); }
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public void Reload()
        {
            try
            {
                Logger.InfoBeforeCall();

                // The API list is converted to ExtensionUI items before the lock is taken, so the
                // network call does not hold m_SyncRoot.
                var extensions = ModelConverter.ToExtensionUI(m_ApiClient.GetUserscripts(true));
                // A null conversion result leaves the current items and their handlers untouched.
                if (extensions == null)
                {
                    Logger.Error("#Reload Unable to get the userscripts list");
                    return;
                }

                lock (m_SyncRoot)
                {
                    // Handlers are detached before Clear so discarded items no longer call
                    // OnExtensionUiChanged.
                    foreach (var extension in m_Extensions)
                    {
                        extension.PropertyChanged -= OnExtensionUiChanged;
                    }

                    m_Extensions.Clear();

                    foreach (var extension in extensions)
                    {
                        m_Extensions.Add(extension);
                        // Each new item now routes its edits to OnExtensionUiChanged, which calls
                        // back into Reload when Content changes.
                        extension.PropertyChanged += OnExtensionUiChanged;
                    }
                }

                // Raised after the lock is released.
                OnPropertyChanged(nameof(Extensions));

                Logger.InfoAfterCall();
            }
            catch (Exception ex)
            {
                Logger.Error("#Reload failed with exception: {0}", ex);
                // Rethrows the original exception after logging, so callers and hub handlers see
                // the failure.
                throw;
            }
        }

        /// <inheritdoc />
        public ExtensionUI CreateDefaultExtension(bool isStyle)
        {
            // Builds an item in memory only. Nothing is sent to the service, and the item is not
            // added to Extensions.
            return new ExtensionUI
            {
                LastUpdateTime = DateTime.Now,
                Name = isStyle ? DEFAULT_USER_STYLE_NAME : DEFAULT_USER_SCRIPT_NAME,
                Version = USERSCRIPT_VERSION,
                LocalizedDescriptions = new List<UserscriptLocalizationItem>(),
                LocalizedNames = new List<UserscriptLocalizationItem>(),
                IsStyle = isStyle,
                IsCustom = true
            };
        }

        /// <inheritdoc />
        public string GetDefaultExtensionSource(bool isStyle)
        {
            if (isStyle)
            {
                return DEFAULT_USERSTYLE_SOURCE;
            }

            return DEFAULT_USERSCRIPT_SOURCE;
        }

        /// <inheritdoc />
        public List<UserscriptBaseInfo> GetExtensions()
        {
            // Returns the raw API list unconverted and leaves m_Extensions untouched.
            return m_ApiClient.GetUserscripts(false);
        }

        /// <inheritdoc />
        public void InstallExtensionFromMeta(UserscriptMeta extensionMeta)
        {
            try
            {
                Logger.Info("#InstallExtensionFromMeta Installing the extension from {0}", extensionMeta.DownloadUrl);

                // A null result counts as failure. The exception thrown here is caught below and
                // wrapped in the general install error, which it keeps as its inner exception. A
                // failing Reload is wrapped the same way.
                if (m_ApiClient.InstallUserscriptFromMeta(extensionMeta) == null)
                {
                    throw new ExtensionInstallException(Resources.InstallUserscriptDialogEmptyContentError);
                }

                Reload();

                Logger.Info("#InstallExtensionFromMeta Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#InstallExtensionFromMeta failed with exception: {0}", ex);
                throw new ExtensionInstallException(string.Format(Resources.InstallUserscriptDialogGeneralError, extensionMeta.DownloadUrl), ex);
            }
        }

        /// <inheritdoc />
        public UserscriptMeta GetUserscriptMeta(string path)
        {
            try
            {
                Logger.Info("#GetUserscriptMeta Getting the userscript meta from {0}", path);

                // Served from the cache while the entry for this path is under 15 seconds old.
                var userscriptMeta = GetUserscriptMetaCached(path);

                Logger.Info("#GetUserscriptMeta Finished");
                return userscriptMeta;
            }
            catch (Exception ex)
            {
                Logger.Error("#GetUserscriptMeta failed with exception: {0}", ex);
                // Any failure, whether or not it comes from the network, is reported as
                // NoInternetException carrying the original message.
                throw new NoInternetException(ex.Message, ex);
            }
        }

        /// <inheritdoc />
        public UserscriptMeta GetUserscriptMetaFromContent(string content, bool downloadResources = false, string path = null)
        {
            // Bypasses the meta cache. Note that path comes first in the API call's argument
            // order.
            return m_ApiClient.GetUserscriptMetaFromSource(path, content, downloadResources);
        }

        /// <inheritdoc />
        public void RemoveExtension(ExtensionUI extension)
        {
            try
            {
                Logger.Info("#RemoveExtension Removing the extension {0}", extension.Name);

                m_ApiClient.RemoveUserscript(extension.Name);
                // If this Reload throws, the caller sees an exception even though the removal
                // already succeeded.
                Reload();

                Logger.Info("#RemoveExtension Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#RemoveExtension failed with exception: {0}", ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void ReinstallExtension(ExtensionUI extension)
        {
            try
            {
                Logger.Info("#ReinstallExtension Reinstalling the extension {0}", extension.Name);

                m_ApiClient.ReinstallUserscript(extension.Name);
                Reload();

                Logger.Info("#ReinstallExtension Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#ReinstallExtension failed with exception: {0}", ex);

                // The original exception is not kept. The message is built from the innermost
                // fault message when there is one, or from "Unknown error".
                var innerMessage = FaultExceptionHelper.GetLastInnerMessage(ex);
                if (innerMessage != null)
                {
                    throw new Exception(string.Format(Resources.InstallUserscriptDialogCantReinstall, innerMessage));
                }

                throw new Exception(string.Format(Resources.InstallUserscriptDialogCantReinstall, "Unknown error"));
            }
        }

        /// <inheritdoc />
        public void ResetExtensionsToDefaults()
        {
            try
            {
                Logger.Info("#ResetExtensionsToDefaults Starting");

                m_ApiClient.ResetUserscriptsToDefaults();
                // The list is rebuilt so the UI shows the restored defaults.
                Reload();

                Logger.Info("#ResetExtensionsToDefaults Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#ResetExtensionsToDefaults failed with exception: {0}", ex);
                throw;
            }
        }

        /// <inheritdoc />
        public bool IsUpdateInProcess
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_IsUpdateInProcess;
                }
            }
            set
            {
                // OnPropertyChanged is raised inside the lock, so subscribers run while m_SyncRoot
                // is held.
                lock (m_SyncRoot)
                {
                    m_IsUpdateInProcess = value;
                    OnPropertyChanged(nameof(IsUpdateInProcess));
                }
            }
        }

        /// <inheritdoc />
        public List<UserscriptInfo> CheckForExtensionsUpdates()
        {
            try
            {
                Logger.InfoBeforeCall();

                var userscriptInfos = m_ApiClient.CheckForUserscriptsUpdates();

                Logger.InfoAfterCall();
                return userscriptInfos;
            }
            catch (Exception ex)
            {
                Logger.Error("#CheckForExtensionsUpdates failed with exception: {0}", ex);
                throw;
            }
        }

        /// <inheritdoc />
        public List<UpdateResult<UserscriptInfo>> UpdateExtensions()
        {
            try
            {
                Logger.Info("#UpdateExtensions Starting");

                // Set before the API call and cleared in the finally block, so the flag resets on
                // both success and failure. Reload still runs while it is true.
                IsUpdateInProcess = true;
                var updateResults = m_ApiClient.UpdateUserscripts();
                Reload();

                Logger.Info("#UpdateExtensions Finished");
                return updateResults;
            }
            catch (Exception ex)
            {
                Logger.Error("#UpdateExtensions failed with exception: {0}", ex);
                throw;
            }
            finally
            {
                IsUpdateInProcess = false;
            }
        }

        /// <inheritdoc />
        public void UpdateExtensionCode(string extensionName, string newContent)
        {
            try
            {
                Logger.Info("#UpdateExtensionCode Starting");

                // No Reload here. OnExtensionUiChanged reloads after calling this, and other
                // callers must reload themselves to see the change.
                m_ApiClient.UpdateUserscriptCode(extensionName, newContent);

                Logger.Info("#UpdateExtensionCode Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#UpdateExtensionCode failed with exception: {0}", ex);
                // Only the message text of the failure survives in the localized exception, which
                // has no inner exception.
                throw new Exception(string.Format(Resources.UserscriptUpdateError, ex.Message));
            }
        }

        /// <inheritdoc />
        public string GetExtensionCode(string extensionName, bool thrownIfNotExist = true)
        {
            try
            {
                Logger.Info("#GetExtensionCode Starting");

                // thrownIfNotExist is passed through unchanged, and the API decides what a missing
                // script yields.
                var code = m_ApiClient.GetUserscriptCode(extensionName, thrownIfNotExist);

                Logger.Info("#GetExtensionCode Finished");
                return code;
            }
            catch (Exception ex)
            {
                Logger.Error("#GetExtensionCode failed with exception: {0}", ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void UpdateExtensionGmProperties(string extensionName, string sGmProperties)
        {
            try
            {
                Logger.Info("#UpdateExtensionGmProperties Starting");

                // The string must deserialize to a string-to-string JSON object. For example,
                // {"a":"1"} passes, while the literal null deserializes to null and is rejected.
                // It is sent on unchanged once it passes.
                if (JsonUtilsExt.Deserialize<Dictionary<string, string>>(sGmProperties) == null)
                {
                    throw new ArgumentException("GM properties are not valid");
                }

                m_ApiClient.UpdateUserscriptGmProperties(extensionName, sGmProperties);

                Logger.Info("#UpdateExtensionGmProperties Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#UpdateExtensionGmProperties failed with exception: {0}", ex);
                // The ArgumentException above also ends up here, so callers only see the wrapped
                // localized message.
                throw new Exception(string.Format(Resources.UsescriptUpdateGmPropertiesError, ex.Message));
            }
        }

        /// <inheritdoc />
        public string GetExtensionGmProperties(string extensionName)
        {
            try
            {
                Logger.Info("#GetExtensionGmProperties Starting");

                var gmProperties = m_ApiClient.GetUserscriptGmProperties(extensionName);

                Logger.Info("#GetExtensionGmProperties Finished");
                return gmProperties;
            }
            catch (Exception ex)
            {
                Logger.Error("#GetExtensionGmProperties failed with exception: {0}", ex);
                throw;
            }
        }

        /// <inheritdoc />
        public List<UserscriptInfo> GetNonDefaultExtensions()
        {
            try
            {
                Logger.InfoBeforeCall();

                var userscriptInfos = m_ApiClient.GetNonDefaultUserscripts();

                Logger.InfoAfterCall();
                return userscriptInfos;
            }
            catch (Exception ex)
            {
                Logger.Error("#GetNonDefaultExtensions failed with exception: {0}", ex);
                throw;
            }
        }

        #endregion
    }
}

/*
 * Handles edits made to single extension items in the list this service keeps, and sends status
 * changes and cached metadata lookups to the service API. Reload attaches OnExtensionUiChanged to
 * every ExtensionUI. A content edit saves the new code through the API and then rebuilds the whole
 * list. An enable toggle sends the new status on a pool thread. Any change other than content only
 * raises Extensions again. GetUserscriptMetaCached keeps one cache entry per path, and each entry
 * lives for m_UserscriptMetaTtl.
 */
using System;
using SolleNix.Utils.Wpf;
using TinyMessenger;
using System.ComponentModel;
using System.Linq;
using Sollenix.Global.Model;
using Sollenix.Global.Model.Userscripts;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Collections.ExpiringCache;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Json;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Ipc;
using Sollenix.Commons;
using Sollenix.Commons.Exceptions;
using Sollenix.Ipc;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.Exceptions;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using SolleNix.Utils.Base.Threading;

namespace Sollenix.UI.Service.Impl
{
    public partial class ClientExtensionService
    {
        #region Private methods

        private void OnExtensionUiChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ExtensionUI senders are handled, and events from any other sender are ignored.
            var extensionUi = sender as ExtensionUI;

            // ReSharper disable once JoinNullCheckWithUsage
            if (extensionUi == null)
                return;

            if (e.PropertyName == nameof(ExtensionUI.Content))
            {
                // The code is saved before Reload so the rebuilt list reads back the new content.
                // If UpdateExtensionCode throws, Reload is skipped and the exception leaves the
                // handler. The early return skips the notification below because Reload raises
                // Extensions itself.
                UpdateExtensionCode(extensionUi.Name, extensionUi.Content);
                Reload();
                return;
            }

            if (e.PropertyName == nameof(ExtensionUI.IsEnabled))
            {
                // The status request is only queued here, and the notification below still fires
                // for this change.
                SetUserscriptStatus(extensionUi.Name, extensionUi.IsEnabled);
            }

            // Raised for every property change other than Content, including ones this method does
            // not act on.
            OnPropertyChanged(nameof(Extensions));
        }

        /// <summary>
        /// Set userscript status
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <param name="isEnabled"></param>
        private void SetUserscriptStatus(string userscriptName, bool isEnabled)
        {
            // Runs on a pool thread, so the handler returns before the service applies the status,
            // and failures are only logged and never reach the caller.
            FastThreadPool.SubmitTask(() =>
            {
                try
                {
                    Logger.Info("#SetUserscriptStatus Setting the status of {0} to {1}", userscriptName, isEnabled);

                    m_ApiClient.SetUserscriptStatus(userscriptName, isEnabled);

                    Logger.Info("#SetUserscriptStatus Finished");
                }
                catch (Exception ex)
                {
                    Logger.Error("{0}.Failed", ex);
                }
            });
        }

        /// <summary>
        /// Gets the userscript meta from the cache or, if it is missing or expired, from the service
        /// </summary>
        /// <param name="path">Userscript path</param>
        /// <returns>Userscript meta</returns>
        private UserscriptMeta GetUserscriptMetaCached(string path)
        {
            var cachedValue = m_UserscriptMetaCache.TryGetValue(path);
            // An entry is fetched again when it is missing, past its expiry or holds a null
            // payload. For example, with the 15-second TTL, a path first read at 10:00:00 is
            // served from the cache until 10:00:15. A null result from the API is therefore
            // fetched again on every call.
            if (cachedValue == null || cachedValue.Expired < DateTime.Now || cachedValue.CachedPayload == null)
            {
                // If the API throws, the exception propagates and the cache is left as it was.
                cachedValue = new ExpiringCacheValue<UserscriptMeta>(m_ApiClient.GetUserscriptMeta(path), m_UserscriptMetaTtl);
                m_UserscriptMetaCache.Add(path, cachedValue);
            }

            return cachedValue.CachedPayload;
        }

        #endregion
    }
}

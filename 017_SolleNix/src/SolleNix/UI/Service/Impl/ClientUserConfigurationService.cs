/*
 * Thin client wrapper that asks the service API to parse a settings URL into an
 * EntireConfiguration. It holds only the API client and does no parsing itself. It logs around the
 * call, and on failure it logs a quiet warning and rethrows the exception.
 */
using System;
using SolleNix.Utils.Wpf;
using TinyMessenger;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons;
using Sollenix.Commons.Model.Settings;
using Sollenix.Ipc;
using Sollenix.Ipc.Client;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;

namespace Sollenix.UI.Service.Impl
{
    /// <inheritdoc cref="IClientUserConfigurationService"/>
    public class ClientUserConfigurationService : IClientUserConfigurationService
    {
        #region Private fields

        private readonly IUiApplicationApiClient m_ApiClient;

        #endregion

        /// <summary>Creates client user configuration manager class</summary>
        public ClientUserConfigurationService(IUiApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;
        }

        /// <summary>Parses user configuration url and returns UserConfiguration</summary>
        /// <param name="userConfigurationUrl">User configuration url</param>
        /// <returns>User configuration</returns>
        public EntireConfiguration ParseSettingUrl(string userConfigurationUrl)
        {
            try
            {
                Logger.InfoBeforeCall();

                // The full URL is written at verbose level before the request.
                Logger.Verbose("Parsing User configuration url {0}", userConfigurationUrl);
                // All parsing happens in the service, and this method returns its result
                // unchanged.
                var entireConfiguration = m_ApiClient.ParseSettingUrl(userConfigurationUrl);

                Logger.InfoAfterCall();
                return entireConfiguration;
            }
            catch (Exception ex)
            {
                // Rethrown unchanged after the warning, so the caller receives the original
                // exception type.
                Logger.QuietWarn(ex, "ParseSettingUrl has failed");
                throw;
            }
        }
    }
}

using SolleNix.Updater;
using SolleNix.Utils.Client;
using Sollenix.Service.Models.Model.Update;
using System;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Local update service: reads update info together with its status.
    /// </summary>
    public interface IClientUpdateServiceLocal : IClientUpdateService, SolleNix.Utils.Client.IReloadable, IDisposable
    {
        /// <summary>
        /// Returns UpdateInfo and update status.
        /// </summary>
        /// <returns> UpdateInfo. </returns>
        UpdateResult<UpdateInfo> GetUpdateWithStatus();

        /// <summary>
        /// Refreshes UpdateInfo using Local Endpoint. Should improve behaviour to use signals or directly dependencies.
        /// </summary>
        void RefreshUpdateInfo();

        /// <summary>
        /// The update info last read from the service (null until read), as the tray and the app info read it
        /// </summary>
        UpdateInfo CurrentUpdateInfo { get; }
    }
}

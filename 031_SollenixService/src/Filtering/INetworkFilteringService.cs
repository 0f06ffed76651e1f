using System;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.GeneralInterfaces;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// NetworkFilteringService interface
    /// </summary>
    public interface INetworkFilteringService : IDisposable, IStateful
    {
        /// <summary>
        /// Starts filtering
        /// </summary>
        void Start();

        /// <summary>
        /// Stops filtering
        /// </summary>
        /// <param name="ignoreClients">Defines if we should notify clients about status stopped or not</param>
        void Stop(bool ignoreClients);

        /// <summary>
        /// Gets filtering status
        /// </summary>
        FilteringStatus Status { get; }

        /// <summary>
        /// Gets restart reason
        /// </summary>
        RestartReason RestartReason { get; }

        /// <summary>
        /// Reinstall ssl certificate
        /// </summary>
        void ReinstallSslCertificate();

        /// <summary>
        /// Performs safebrowsing update
        /// </summary>
        /// <returns></returns>
        EntityUpdateStatus PerformSafebrowsingUpdate();
        /// <summary>
        /// Performs the CRLite update. Returns its outcome as an EntityUpdateStatus, in the same
        /// way as PerformSafebrowsingUpdate, so callers can handle both updates alike.
        /// </summary>
        EntityUpdateStatus PerformCrliteUpdate();
    }
}

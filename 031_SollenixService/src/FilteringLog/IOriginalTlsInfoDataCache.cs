using Sollenix.Core.Api.ProxyServer.EventArgs;
using System;

namespace Sollenix.Service.FilteringLog
{
    /// <summary>
    /// OriginalTlsInfoDataCache Interface
    /// </summary>
    public interface IOriginalTlsInfoDataCache : IDisposable
    {
        /// <summary>
        /// Get original certificate data
        /// </summary>
        /// <param name="connectionId">Connection identifier</param>
        /// <returns>Certificate data</returns>
        byte[] GetOriginalCertificateData(ulong connectionId);

        /// <summary>
        /// Get TLS information
        /// </summary>
        /// <param name="connectionId">Connection identifier</param>
        /// <returns>Original TLS information</returns>
        TlsInfoEventArgs GetTlsInfo(ulong connectionId);

        /// <summary>
        /// Clears cache
        /// </summary>
        void ClearCache();
    }
}

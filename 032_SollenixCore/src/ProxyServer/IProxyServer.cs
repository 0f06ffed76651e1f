namespace Sollenix.Core.ProxyServer
{
    using static AGApi.AGCApi;
    using Sollenix.Core.Api.ProxyServer.Configs;

    /// <summary>
    /// IProxyServer
    /// </summary>
    public interface IProxyServer
    {
        /// <summary>
        /// Indicates whether proxy server was started.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// StartProxyServer
        /// </summary>
        /// <returns></returns>
        void Start();

        /// <summary>
        /// GetServerProperties
        /// </summary>
        /// <returns></returns>
        AGProxyServerProperties? GetProxyServerProperties();
        
        /// <summary>
        /// Stop the proxy server
        /// </summary>
        void Close();

        /// <summary>
        /// PrepareForReconfig
        /// </summary>
        void PrepareForReconfig();

        /// <summary>
        /// ReconfigFiltering
        /// </summary>
        void ReconfigFiltering(FilteringConfiguration filteringConfiguration);

        /// <summary>
        /// Handles DNS traffic going through DNS proxy in on-the-fly driver's mode.
        /// </summary>
        /// <param name="sessionId">sessionId of message</param>
        /// <param name="dnsRequestId">dnsRequestId of message</param>
        /// <param name="data">Array with message</param>
        void HandleDnsMessage(ulong sessionId, ushort dnsRequestId, byte[] data);
    }
}

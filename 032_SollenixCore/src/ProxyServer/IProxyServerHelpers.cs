namespace Sollenix.Core.ProxyServer
{
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Core.Api.ProxyServer.EventArgs;

    /// <summary>
    /// IProxyServerHelpers
    /// </summary>
    public interface IProxyServerHelpers
    {
        /// <summary>
        /// GetSpeculativeRequestStatus calls IsFiltered method that checks whether request with passed url will be filtered 
        /// </summary>
        /// <param name="eventArgs">RequestInfo structure passed to us from proxy core</param>
        /// <param name="rule">possibly applied rule for generating request status (speculative request status is processed in dialogs)</param>
        /// <returns>request status(blacklisted, whitelisted and so on)</returns>
        AGRequestStatus GetSpeculativeRequestStatus(RequestProcessedEventArgs eventArgs, string rule);
    }
}

namespace Sollenix.Core.Api.ProxyServer
{
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Core.Api.ProxyServer.EventArgs;

    /// <summary>
    /// IProxyServerCallbackConfiguration
    /// </summary>
    public interface IProxyServerCallbackConfiguration
    {
        /// <summary>
        /// OnNewConnection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        /// <returns>AGFilterAction</returns>
        AGFilterAction OnNewConnection(object sender, NewConnectionEventArgs args);
       
        /// <summary>
        /// OnBeforeRequest
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnBeforeRequest(object sender, BeforeRequestEventArgs args);

        /// <summary>
        /// OnRequestProcessed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnRequestProcessed(object sender, RequestProcessedEventArgs args);
       
        /// <summary>
        /// OnHtmlElementRemoved
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnHtmlElementRemoved(object sender, HtmlElementRemovedEventArgs args);

        /// <summary>
        /// OnCookieModified
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnCookieModified(object sender, CookieModifiedEventArgs args);

        /// <summary>
        /// OnCertificate
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        /// <returns>action</returns>
        AGCertificateEventAction OnCertificate(object sender, CertificateEventArgs args);

        /// <summary>
        /// OnTlsInfo
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnTlsInfo(object sender, TlsInfoEventArgs args);
        
        /// <summary>
        /// OnBrowserApiRequest callback
        /// It will be used for extensions and userscripts to handle api calls
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        void OnBrowserApiRequest(object sender, BrowserApiRequestEventArgs args);

        /// <summary>
        /// Host address for a specific traffic stream were updated
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">arguments</param>
        void OnHostAddressUpdated(object sender, HostAddressUpdatedEventArgs args);

        /// <summary>
        /// OnSessionClosed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnSessionClosed(object sender, SessionClosedEventArgs args);

        /// <summary>
        /// OnDnsMessage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnDnsMessage(object sender, DnsMessageEventArgs args);        
    }
}

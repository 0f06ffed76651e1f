namespace Sollenix.Network.Messages
{
    using Sollenix.Core.Api.ProxyServer.EventArgs;

    using TinyMessenger;

    /// <summary>
    /// A browser-extension API request the proxy processed (published by the proxy callback handler).
    /// </summary>
    public class BrowserApiRequestProcessedMessage : TinyMessageBase
    {
        public BrowserApiRequestProcessedMessage(object sender, BrowserApiRequestEventArgs args) : base(sender)
        {
            BrowserApiRequestEventArgs = args;
        }

        public BrowserApiRequestEventArgs BrowserApiRequestEventArgs { get; }
    }

    /// <summary>
    /// The TLS details of a connection, with the path of the application that opened it (null when unknown).
    /// </summary>
    public class TlsInfoMessage : TinyMessageBase
    {
        public TlsInfoMessage(object sender, string appPath, TlsInfoEventArgs args) : base(sender)
        {
            AppPath = appPath;
            TlsInfoEventArgs = args;
        }

        public string AppPath { get; }

        public TlsInfoEventArgs TlsInfoEventArgs { get; }
    }

    /// <summary>
    /// A certificate event of a connection, with the path of the application that opened it (null when unknown).
    /// </summary>
    public class CertificateMessage : TinyMessageBase
    {
        public CertificateMessage(object sender, string appPath, CertificateEventArgs args) : base(sender)
        {
            AppPath = appPath;
            CertificateEventArgs = args;
        }

        public string AppPath { get; }

        public CertificateEventArgs CertificateEventArgs { get; }
    }

    /// <summary>
    /// A page the user reports from the browser extension.
    /// </summary>
    public class BrowserApiSendWebsiteReportMessage : TinyMessageBase
    {
        public BrowserApiSendWebsiteReportMessage(object sender) : base(sender)
        {
        }

        public string PageUrl { get; set; }

        public string Referrer { get; set; }

        public string UserAgent { get; set; }
    }

    /// <summary>
    /// Network filtering has started.
    /// </summary>
    public class NetworkFilteringStartedMessage : ITinyMessage
    {
        public object Sender => null;
    }

    /// <summary>
    /// Network filtering has been restarted with a new configuration.
    /// </summary>
    public class NetworkFilteringReloadedMessage : ITinyMessage
    {
        public object Sender => null;
    }

    /// <summary>
    /// The filtering configuration changed while running, so network filtering must reload it.
    /// </summary>
    public class FilteringConfigurationRuntimeChangedMessage : ITinyMessage
    {
        public object Sender => null;
    }
}

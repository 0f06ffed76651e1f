using System;

namespace SolleNix.Utils.Network.SocksProxy
{
    // Written from its caller (031 NetworkConfigurationService): the SOCKS request's failure
    // notice, its event arguments, exception and error kinds. No SOCKS client came with the
    // first commit, so nothing raises the event here.

    /// <summary>
    /// SOCKS proxy failure kinds.
    /// </summary>
    public enum SocksProxyError
    {
        ProxyHostunreachable,
        AddressHostUnreachable,
        ConnectTimeout,
        PingTimeout
    }

    /// <summary>
    /// A SOCKS proxy failure.
    /// </summary>
    public class SocksProxyException : Exception
    {
        public SocksProxyException(SocksProxyError error, string message = null) : base(message ?? error.ToString())
        {
            Error = error;
        }

        public SocksProxyError Error { get; }
    }

    /// <summary>
    /// Arguments of <see cref="SocksProxyHttpRequest.SocksProxyExceptionOccurred"/>.
    /// </summary>
    public class SocksProxyExceptionEventArgs : EventArgs
    {
        public SocksProxyExceptionEventArgs(SocksProxyException exception)
        {
            Exception = exception;
        }

        public SocksProxyException Exception { get; }
    }

    /// <summary>
    /// HTTP requests through a SOCKS proxy.
    /// </summary>
    public static class SocksProxyHttpRequest
    {
        /// <summary>
        /// Raised when a request through the SOCKS proxy fails.
        /// </summary>
#pragma warning disable 67
        public static event EventHandler<SocksProxyExceptionEventArgs> SocksProxyExceptionOccurred;
#pragma warning restore 67
    }
}

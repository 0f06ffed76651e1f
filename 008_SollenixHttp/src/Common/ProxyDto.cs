/*
 * Enumerates the proxy protocols and the proxy authorization schemes, Basic or NTLM, used in proxy
 * settings.
 */
using System.Diagnostics.CodeAnalysis;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Windows;

namespace Sollenix.Http.Common
{
    /// <summary>
    ///  Proxy settings
    /// </summary>
    public enum ProxyType
    {
        Http,
        Socks4,
        Socks5
    }

    public enum ProxyAuthorizationType
    {
        Basic,
        Ntlm
    }
}

/*
 * Declares the proxy kinds a proxy socket can use and the callback signature reported when a
 * handshake finishes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Sollenix.Http.Client.ProxySocket
{
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public enum ProxyTypes
    {
        /// <summary>
        /// None is zero, so a default-initialized value of this type means no proxy.
        /// </summary>
        None = 0,
        Socks4 = 1,
        Socks5 = 2
    }

    internal delegate void HandShakeComplete(Exception error);
}

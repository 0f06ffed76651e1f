/*
 * Protobuf enum of proxy protocols.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum ProxyType {
      /// <summary>
      /// There is no Unknown member: Http is zero, so an unset field reads as Http.
      /// </summary>
      [pbr::OriginalName("ProxyType_http")] Http = 0,
      [pbr::OriginalName("ProxyType_https")] Https = 1,
      [pbr::OriginalName("ProxyType_socks5")] Socks5 = 2,
      [pbr::OriginalName("ProxyType_socks4")] Socks4 = 3,
    }
}

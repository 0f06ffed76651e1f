/*
 * A single header as a name and value pair, both null until set.
 */
namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class HttpHeader
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}

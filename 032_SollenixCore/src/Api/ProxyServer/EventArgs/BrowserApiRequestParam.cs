namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>
    /// Representing browser request
    /// </summary>
    internal class BrowserApiRequestParam
    {
        /// <summary>
        /// Name and value of one parameter in a browser request.
        /// </summary>
        internal string Name { get; set; }

        internal string Value { get; set; }
    }
}

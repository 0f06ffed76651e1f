namespace Sollenix.Core.AGApi
{
    /// <summary>
    /// Message pieces the bindings' helpers (ProxyUtils) put into argument exceptions.
    /// </summary>
    internal static class Constants
    {
        internal const string IsNullOrEmpty = " is null or empty";
    }
}

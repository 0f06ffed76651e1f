namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// The URL encoding of SolleNix.Utils.Network.UrlUtils in the extension form the REST client calls.
    /// </summary>
    public static class UrlEncodingExtensions
    {
        public static string UrlEncode(this string value) => SolleNix.Utils.Network.UrlUtils.UrlEncode(value);
    }
}

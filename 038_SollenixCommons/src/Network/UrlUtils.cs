namespace Sollenix.Commons.Network
{
    /// <summary>
    /// The URL helpers of SolleNix.Utils.Network, under the namespace the filter's files import.
    /// </summary>
    public abstract class UrlUtils : SolleNix.Utils.Network.UrlUtils
    {
    }
}

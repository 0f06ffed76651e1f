namespace Sollenix.Commons.Network
{
    /// <summary>
    /// The process-wide proxy of SolleNix.Utils.Network (GlobalProxy.Instance), under the namespace
    /// the filter, proxy and safe-browsing parts import.
    /// </summary>
    public class GlobalProxy : SolleNix.Utils.Network.GlobalProxy
    {
        private GlobalProxy()
        {
        }
    }
}

/*
 * Holds one registry monitor together with the NameServer key it watches and the last value seen.
 */
using SolleNix.Utils.Windows;

namespace Sollenix.CoreApi.Utils
{
    public class RegMonItem
    {
        public RegistryMonitor Monitor { get; set; }

        public string NameServerKey { get; set; }

        public string NameServerValue { get; set; }
    }
}

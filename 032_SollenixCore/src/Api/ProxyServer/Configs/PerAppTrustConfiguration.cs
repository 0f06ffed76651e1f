/*
 * Pairs an application name with a list of entries to trust for it; HttpsFilteringConfiguration
 * keeps a list of these.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class PerAppTrustConfiguration
    {
        [ManualMarshalStringToPtr]
        public string AppName { get; set; }

        public List<string> AddTrusted { get; set; }
    }
}

/*
 * Keep-alive settings: an on/off flag plus idle time and timeout, both in unsigned whole seconds.
 */
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class KeepAliveSettings
    {
        public bool Enabled { get; set; }
        public uint IdleTimeSeconds { get; set; }
        public uint TimeoutSeconds { get; set; }
    }
}

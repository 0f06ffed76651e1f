/*
 * Holds an on/off flag and a listening port, neither validated.
 */
namespace Sollenix.Core.Api.ProxyServer.Configs;

public class FakeDnsSettings
{
    public bool Enabled { get; set; }

    public uint ListenPort { get; set; }
}

/*
 * Holds a HAR writing toggle and its output path, marked for manual marshalling.
 */
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs;

public class HarConfiguration
{
    public bool HarWriterEnabled { get; set; }

    [ManualMarshalStringToPtr]
    public string? HarLocation { get; set; }
}

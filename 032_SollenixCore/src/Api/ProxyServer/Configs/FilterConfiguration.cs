/*
 * Describes one filter list: numeric id, optional name, rule text and two flags.
 */
namespace Sollenix.Core.Api.ProxyServer.Configs;

public class FilterConfiguration
{
    public int FilterId { get; set; }

    public string? FilterName { get; set; }

    public string? Rules { get; set; }

    public bool IsTrusted { get; set; }

    public bool IsStrictBlocked { get; set; }
}

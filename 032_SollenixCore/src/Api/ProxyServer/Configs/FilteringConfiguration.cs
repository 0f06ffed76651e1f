/*
 * Aggregates per-session filtering options and nests sub-configurations for HAR capture, link
 * interception, filters, userscripts, safe browsing, stealth mode and parental control. Every
 * nested object and list may be null, so consumers must treat null as absent rather than empty.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs;

public class FilteringConfiguration
{
    public bool AdBlockingEnabled { get; set; }

    /// <summary>
    /// Flagged for manual string marshalling, as HarLocation is.
    /// </summary>
    [ManualMarshalStringToPtr]
    public string? Locale { get; set; }

    public bool SollenixHeadersEnabled { get; set; }

    public bool CompressHttpBody { get; set; }

    public HarConfiguration? HarConfiguration { get; set; }

    public ClickedLinksInterceptionConfiguration? ClickedLinksInterceptionConfiguration { get; set; }

    public List<FilterConfiguration>? FiltersConfigurations { get; set; }

    public List<UserscriptConfiguration>? UserscriptsConfigurations { get; set; }

    public SafeBrowsingConfiguration? SafeBrowsingConfiguration { get; set; }

    public StealthModeConfiguration? StealthModeConfiguration { get; set; }

    public ParentalControlConfiguration? ParentalControlConfiguration { get; set; }

    public int UserFilterListId { get; set; }
}

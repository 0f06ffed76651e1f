using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using SolleNix.Utils.HashUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.UI.SciterMapping.Mapping;

/// <summary>
/// Builds the read-only summary shown before an import; only the configuration-to-summary direction
/// does anything.
/// </summary>
[CreatesMappingFor(typeof(SettingsFromImportUrl))]
[SupportedVersionHash(359948817)]
public class EntireConfigurationToSettingsFromImportUrlMapper : MapperBase<EntireConfiguration, SettingsFromImportUrl>
{
    #region fields
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettings> m_TrackingProtectionMapper;
    private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;
    #endregion

    #region .ctor
    public EntireConfigurationToSettingsFromImportUrlMapper(
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettings> trackingProtectionMapper,
        IClientFilterSubscriptionService filterSubscriptionService)
    {
        m_TrackingProtectionMapper = trackingProtectionMapper;
        m_FilterSubscriptionService = filterSubscriptionService;
    }
    #endregion

    protected override void MapInternal(EntireConfiguration source, SettingsFromImportUrl target)
    {
        if (source.RegularFilterList != null)
        {
            // Regular filter IDs are looked up as Standard (ad-blocking) subscriptions; IDs with no matching
            // subscription are dropped rather than shown as numbers.
            var regularFilterNames = GetFilterNames(source.RegularFilterList, FilterSubscriptionType.Standard);
            target.FiltersNames.AddRange(regularFilterNames);
        }
    
        if (source.CustomFilterList != null)
        {
            // Custom filters are stored by name already, so they are copied without any lookup.
            target.CustomFiltersNames.AddRange(source.CustomFilterList);
        }
    
        if (source.Applications != null)
        {
            target.AppsCount = source.Applications.Count;
        }   
    
        // A DNS settings object with no selected server leaves DnsServerName at its default.
        if (source.DnsSettings?.SelectedDnsServer != null)
        {
            target.DnsServerName = GetDnsServerName(source.DnsSettings.SelectedDnsServer);
        }
    
        if (source.DnsRegularFilterList != null)
        {
            // DNS filter IDs are resolved against Dns subscriptions, not Standard ones, so
            // the same ID can map to a different name here.
            var dnsFilterNames = GetFilterNames(source.DnsRegularFilterList, FilterSubscriptionType.Dns);
            target.DnsFilters.AddRange(dnsFilterNames);
        }
    
        if (source.DnsCustomFilterList != null)
        {
            // Custom DNS filters go into the same list as the resolved DNS filter names, after
            // them.
            target.DnsFilters.AddRange(source.DnsCustomFilterList);
        }
    
        if (source.TrackingProtectionSettingsPreset != null)
        {
            target.TrackingProtectionSettings = m_TrackingProtectionMapper.Map(source.TrackingProtectionSettingsPreset);
        }
    
        // User script names are listed only when extensions are enabled; unnamed scripts are
        // skipped.
        if (source.ProtectionSettings?.IsExtensionsEnabled == true && source.UserscriptsMeta != null)
        {
            var userscriptsNames = source.UserscriptsMeta
                .Where(meta => !string.IsNullOrEmpty(meta.Name))
                .Select(meta => meta.Name)
                .ToList();
            target.UserScriptsNames.AddRange(userscriptsNames);
        }
    
        // The summary never carries the import URL back; it is always reset to empty.
        target.ImportUrl = string.Empty;
    }

    /// <summary>
    /// Empty on purpose: an import summary is never turned back into a configuration.
    /// </summary>
    protected override void MapInternal(SettingsFromImportUrl source, EntireConfiguration target)
    {
        //don't need for import mapper
    }

    /// <summary>
    /// Converts a list of filter IDs to their corresponding names using the provided filter service
    /// </summary>
    /// <param name="filterIds">Array of filter IDs</param>
    /// <param name="filterType">Type of filter subscriptions (Normal or Application)</param>
    /// <returns>List of filter names</returns>
    private List<string> GetFilterNames(int[] filterIds, FilterSubscriptionType filterType)
    {
        var names = new List<string>();

        if (filterIds == null || filterIds.Length == 0)
            return names;

        // The dictionary is rebuilt on every call. ToDictionary throws if two subscriptions share
        // the same ID and type.
        var filterDictionary = m_FilterSubscriptionService.GetAllFilterSubscriptions()
            .ToDictionary(f => Tuple.Create(f.FilterId, f.Type), f => f.Name);

        foreach (var filterId in filterIds)
        {
            // The key pairs ID with type, so ID 5 as Normal and ID 5 as Application are separate
            // entries.
            var key = Tuple.Create(filterId, filterType);
            if (filterDictionary.TryGetValue(key, out var filterName))
                names.Add(filterName);
        }
        return names;
    }

    /// <summary>
    /// Gets the DNS server name from DnsServer object, preferring Name over Uid
    /// </summary>
    /// <param name="dnsServer">DNS server object</param>
    /// <returns>DNS server name or empty string if not available</returns>
    private string GetDnsServerName(DnsServerExt dnsServer)
    {
        // Falls back from Name to Uid, then to an empty string when neither is set.
        if (dnsServer == null)
            return string.Empty;

        if (!string.IsNullOrEmpty(dnsServer.Name))
            return dnsServer.Name;

        if (!string.IsNullOrEmpty(dnsServer.Uid))
            return dnsServer.Uid;
        return string.Empty;
    }
}

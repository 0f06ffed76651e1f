/*
 * Turns an EntireConfiguration into the schema-1 settings link text. The ad-blocking flag and
 * three filter lists each become a key plus value string, in a fixed order. Lists that are null or
 * empty add nothing, and the pieces left are joined with Settings.UrlParameterSeparator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Sollenix.Commons.Model.Settings;
using Sollenix.Service.Configuration.Strategies.Interfaces;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy;

/// <summary>
/// Settings URL generator class for schema 1.
/// </summary>
public class SettingsUrlSchema1Generator : ISettingsUrlGenerator
{
    /// <inheritdoc />
    public string SchemaVersion => Settings.UrlSchema1;

    /// <inheritdoc />
    public string GetUrl(EntireConfiguration entireConfiguration)
    {
        // A null configuration gives the same empty string as one with ad blocking off and no
        // filter lists.
        if (entireConfiguration == null)
        {
            return string.Empty;
        }

        var parameters = new List<string>();

        // A missing ProtectionSettings counts as ad blocking off, which leaves the flag out of the
        // link.
        var filtersEnabled = entireConfiguration.ProtectionSettings?.IsAdBlockerEnabled ?? false;

        // Add enabled filters
        AddBooleanParameter(parameters, SettingsKey.USE_AG_DNS_FILTER, filtersEnabled);
        // Integer ids are dot-joined: {1, 2, 3} becomes key + UrlValueSeparator + "1.2.3".
        AddIntParameter(parameters, SettingsKey.FILTER_IDS, entireConfiguration.RegularFilterList);
        // Custom filter entries are comma-joined instead of dot-joined.
        AddStringParameter(parameters, SettingsKey.USER_FILTER, entireConfiguration.CustomFilterList);
        AddIntParameter(parameters, SettingsKey.DNS_FILTER_IDS, entireConfiguration.DnsRegularFilterList);

        return string.Join(Settings.UrlParameterSeparator, parameters.Where(s => !string.IsNullOrEmpty(s)));
    }

    private static void AddBooleanParameter(List<string> parameters, string key, bool value)
    {
        // Only true is written; false is expressed by the key being absent.
        if (value)
        {
            parameters.Add(key + Settings.UrlParameterTrue);
        }
    }

    private static void AddIntParameter(List<string> parameters, string key, int[] value)
    {
        if (value == null || value.Length == 0)
        {
            return;
        }

        var elements = string.Join('.'.ToString(), value);
        parameters.Add(key + Settings.UrlValueSeparator + elements);
    }

    private static void AddStringParameter(List<string> parameters, string key, List<string> value)
    {
        if (value == null || value.Count == 0)
        {
            return;
        }

        var elements = string.Join(','.ToString(), value);
        parameters.Add(key + Settings.UrlValueSeparator + elements);
    }
}

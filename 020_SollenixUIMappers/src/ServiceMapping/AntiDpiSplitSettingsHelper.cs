/*
 * Extension helpers that give the fragment size to send for a split setting, with 0 meaning off.
 * Overloads cover the split settings types in the Sciter namespace and in the UI models namespace.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Mappers.ServiceMapping;

public static class AntiDpiSplitSettingsHelper
{
    /// <summary>
    /// A null settings object and a disabled one both give 0, whatever size is stored, so a stale
    /// size is never sent while the split is off.
    /// </summary>
    public static uint GetFragmentSize(this ClientHelloSplitSettings? settings)
    {
        if(settings == null ||
           !settings.Enabled)
            return 0u;

        return settings.FragmentSize;
    }

    public static uint GetFragmentSize(this HttpSplitSettings? settings)
    {
        if(settings == null ||
           !settings.Enabled)
            return 0u;

        return settings.FragmentSize;
    }

    public static uint GetFragmentSize(this Sollenix.UI.Models.ClientHelloSplitSettings? settings)
    {
        if(settings == null ||
           !settings.Enabled)
            return 0u;

        return settings.FragmentSize;
    }

    public static uint GetFragmentSize(this Sollenix.UI.Models.HttpSplitSettings? settings)
    {
        if(settings == null ||
           !settings.Enabled)
            return 0u;

        return settings.FragmentSize;
    }
}

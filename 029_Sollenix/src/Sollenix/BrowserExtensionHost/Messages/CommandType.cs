namespace Sollenix.BrowserExtensionHost.Messages
{
    /// <summary>
    /// Commands the extension sends; the member names are the wire values.
    /// </summary>
    public enum CommandType
    {
        init,
        getCurrentAppState,
        getCurrentFilteringState,
        setProtectionStatus,
        setFilteringStatus,
        pauseFiltering,
        addRule,
        removeRule,
        removeCustomRules,
        reportSite,
        openFilteringLog,
        openSettings,
        updateApp
    }
}

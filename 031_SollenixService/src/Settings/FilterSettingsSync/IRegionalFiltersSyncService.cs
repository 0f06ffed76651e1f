namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Synchronizes regional filter settings to service's filters (written for the build: registered
    /// and resolved, declared nowhere)
    /// </summary>
    public interface IRegionalFiltersSyncService
    {
    }
}

namespace Sollenix.UI.Service
{
    /// <summary>
    /// A service that reloads its data once the Sciter UI has started (ClientApplicationStartupService).
    /// </summary>
    public interface ISciterInitReloadable
    {
        void Reload();
    }
}

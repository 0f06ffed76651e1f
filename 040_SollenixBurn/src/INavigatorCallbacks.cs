namespace Sollenix.Burn
{
    /// <summary>
    /// What a wizard step may ask of the navigator: go on, cancel the operation, or close the installer.
    /// </summary>
    public interface INavigatorCallbacks
    {
        void Next();

        void Cancel();

        void CloseApp();
    }
}

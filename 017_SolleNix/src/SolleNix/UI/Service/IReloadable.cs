namespace Sollenix.UI.Service
{
    /// <summary>
    /// IReloadable interface
    /// This interface allow to components to reload data
    /// </summary>
    public interface IReloadable
    {
        /// <summary>
        /// This method should reload data in component
        /// </summary>
        void Reload();
    }
}

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// General FilterManager state service for Not Cached FilterManagers
    /// </summary>
    public interface IFilterManagerStateNotCachedService : IFilterManagerStateService
    {
        /// <summary>
        /// Signs all filterManager data
        /// </summary>
        void SignAllData();
    }
}

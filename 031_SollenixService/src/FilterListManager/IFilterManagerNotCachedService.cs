namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// The filter manager that goes to the filter list manager on every call (FilterManagerNotCachedService);
    /// FilterManagerService puts its caches in front of it.
    /// </summary>
    public interface IFilterManagerNotCachedService : IFilterManagerService
    {
    }
}

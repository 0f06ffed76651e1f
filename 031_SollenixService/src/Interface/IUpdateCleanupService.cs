/*
 * Declares one operation that performs update cleanup and returns its result.
 */
namespace Sollenix.Service.Interface {
    public interface IUpdateCleanupService
    {
        UpdateCleanupResult PerformUpdateCleanup();
    }
}

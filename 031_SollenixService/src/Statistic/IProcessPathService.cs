namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// Process path service interface.
    /// </summary>
    public interface IProcessPathService
    {
        /// <summary>
        /// Gets process path.
        /// </summary>
        /// <param name="processId">Process id.</param>
        /// <returns>Process path.</returns>
        string GetPathByPid(int processId);
    }
}

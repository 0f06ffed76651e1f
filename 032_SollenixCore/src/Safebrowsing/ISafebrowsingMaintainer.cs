namespace Sollenix.Core.Safebrowsing
{
    /// <summary>
    /// Safebrowsing service maintainer
    /// </summary>
    public interface ISafebrowsingMaintainer
    {
        /// <summary>
        /// Perform safebrowsing update
        /// </summary>
        /// <returns>0 - success / -1 - failure</returns>
        int PerformSafebrowsingUpdate();
    }
}

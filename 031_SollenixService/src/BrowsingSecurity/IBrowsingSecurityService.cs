namespace Sollenix.Service.BrowsingSecurity
{
    /// <summary>
    /// Safebrowsing-related actions (BrowsingSecurityService): once resolved at the service's start it tells the
    /// clients about unsafe requests that were blocked.
    /// </summary>
    public interface IBrowsingSecurityService
    {
    }
}

namespace SolleNix.Utils.Network
{
    using System;

    /// <summary>
    /// Runs a network call only when the internet is reachable (InternetUtils.CheckInternetAvailability);
    /// otherwise gives the caller's fallback value.
    /// </summary>
    public static class InternetCheckingHelper
    {
        public static T TryIfInternetAvailableWrapper<T>(Func<T> action, T fallback)
        {
            return InternetUtils.CheckInternetAvailability() ? action() : fallback;
        }

        public static bool CheckInternetAvailability()
        {
            return InternetUtils.CheckInternetAvailability();
        }
    }
}

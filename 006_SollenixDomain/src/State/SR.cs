namespace Sollenix.Domain.State
{
    /// <summary>
    /// The licence status and edition codes that <see cref="LicenseInfo"/> reads from the server's answer.
    /// The server's codes are not in the first commit: each code is its own name (as for ApplicationKeyStatusDto),
    /// so a real answer maps to BlockedAppId and Standard.
    /// </summary>
    internal static class SR
    {
        internal const string activeStatus = "activeStatus";
        internal const string expiredStatus = "expiredStatus";
        internal const string trialStatus = "trialStatus";
        internal const string blockedStatus = "blockedStatus";
        internal const string wrongKeyStatus = "wrongKeyStatus";
        internal const string alreadyActivatedStatus = "alreadyActivatedStatus";
        internal const string blockedAppIdStatus = "blockedAppIdStatus";
        internal const string beta = "beta";
        internal const string premium = "premium";
        internal const string bonus = "bonus";
    }
}

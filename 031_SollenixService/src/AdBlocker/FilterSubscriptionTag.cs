namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Tag ids of the filter subscriptions (written for the build: LanguageFilterDetectorService reads it, no file
    /// declared it); 10 is the tag FilterLanguageGroupsService takes language filters by.
    /// </summary>
    public enum FilterSubscriptionTag
    {
        Language = 10
    }
}

namespace SolleNix.Utils.Base.Localization
{
    /// <summary>
    /// Localized texts that Sollenix.Commons.InstanceDeveloperConfigUtils reads; the resource is absent from the first
    /// commit, so each member is null.
    /// </summary>
    public static class Strings
    {
        public static string DevelopmentExceptionMessage => null;
    }
}

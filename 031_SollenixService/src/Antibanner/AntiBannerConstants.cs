namespace Sollenix.Service.Antibanner
{
    /// <summary>
    /// Constants of the antibanner filters (written for the build: CoreFiltersProvider reads them, no file declared
    /// them); a local filter's uri carries the file scheme of Commons' Constants.FileSchema.
    /// </summary>
    internal static class AntiBannerConstants
    {
        public const string UriFilePrefix = Sollenix.Commons.Constants.FileSchema;
    }
}

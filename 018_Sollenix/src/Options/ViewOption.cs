/*
 * Uint-backed view values; both members are obsolete, so any reference draws a compiler warning.
 */
namespace Options
{
    internal enum ViewOption : uint
    {
        [System.Obsolete]
        LegacyViewOne = 68u,
        [System.Obsolete]
        LegacyViewTwo = 72u,
    }
}

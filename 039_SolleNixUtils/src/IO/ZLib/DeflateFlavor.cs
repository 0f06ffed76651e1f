/*
 * Int-backed enum of three deflate variants: Store 0, Fast 1, Slow 2.
 */
namespace SolleNix.Utils.IO.ZLib
{
    internal enum DeflateFlavor : int
    {
        Store,
        Fast,
        Slow
    }
}

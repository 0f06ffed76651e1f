/*
 * Internal enum naming three stream formats, with explicit values 1950, 1951 and 1952.
 */
namespace SolleNix.Utils.IO.ZLib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}

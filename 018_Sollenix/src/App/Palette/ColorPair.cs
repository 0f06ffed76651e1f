/*
 * Holds begin and end color values with byte-sized Mode and Kind fields.
 */
namespace App.Palette
{
    internal struct ColorPair
    {
        public ColorValue Begin;
        public byte Mode;
        public byte Kind;
        public ColorValue End;
    }
}

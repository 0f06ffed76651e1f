/*
 * Holds two 32-bit unsigned values, Low and High, as plain fields.
 */
namespace App.Interop.Counters
{
    internal struct UIntPair
    {
        public uint Low;
        public uint High;
    }
}

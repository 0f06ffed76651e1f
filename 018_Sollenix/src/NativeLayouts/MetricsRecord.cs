/*
 * Defines a sequential native layout packed to two-byte boundaries: three ints, two shorts, an
 * Extent of type Podqa9JUjTaOFgOF6v, then five ints.
 */
namespace NativeLayouts
{
    using System.Runtime.InteropServices;
    using u7waoJzydVdSHNOKE9;

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct MetricsRecord
    {
        public int FirstValue;

        public int SecondValue;

        public int ThirdValue;

        public short FirstShort;

        public short SecondShort;

        /// <summary>
        /// Extent starts at byte 16, after three ints (12 bytes) and two shorts (4 bytes).
        /// </summary>
        public Podqa9JUjTaOFgOF6v Extent;

        public int FourthValue;

        public int FifthValue;

        public int SixthValue;

        public int SeventhValue;

        public int EighthValue;
    }
}

using System.Runtime.InteropServices;

namespace SolleNix.Utils.Drawing
{
    /// <summary>
    /// Pack = 2 lets the uint fields follow the two ushorts without padding, giving the 16-byte
    /// on-disk entry layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct ICONDIRENTRY
    {
        /// <summary>
        /// A byte cannot hold 256, so icon files store 0 here for a 256-pixel dimension.
        /// </summary>
        public byte bWidth;          // Width, in pixels, of the image
        public byte bHeight;         // Height, in pixels, of the image
        public byte bColorCount;     // Number of colors in image (0 if >=8bpp)
        public byte bReserved;       // Reserved ( must be 0)
        public ushort wPlanes;         // Color Planes
        public ushort wBitCount;       // Bits per pixel
        public uint dwBytesInRes;    // How many bytes in this resource?
        public uint dwImageOffset;   // Where in the file is this image?
    }
}

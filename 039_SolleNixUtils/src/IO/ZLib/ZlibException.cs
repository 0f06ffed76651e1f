namespace SolleNix.Utils.IO.ZLib
{
    using System;

    /// <summary>
    /// Raised when compressed data (a settings archive) cannot be read. Written from its callers (031's settings
    /// import), which throw it with a message; the first commit holds the rest of this namespace but not the class.
    /// </summary>
    public class ZlibException : Exception
    {
        public ZlibException(string message) : base(message)
        {
        }
    }
}

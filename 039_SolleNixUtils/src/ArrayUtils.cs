namespace SolleNix.Utils
{
    /// <summary>
    /// Shared empty arrays, for out buffers that must never be null.
    /// </summary>
    public static class ArrayUtils
    {
        public static readonly byte[] EmptyByteArray = new byte[0];
    }
}

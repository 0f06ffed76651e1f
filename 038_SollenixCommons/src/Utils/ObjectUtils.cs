namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Null test in extension form, as the localization models' Equals use it.
    /// </summary>
    public static class ObjectUtils
    {
        public static bool IsNull(this object obj)
        {
            return obj == null;
        }
    }
}

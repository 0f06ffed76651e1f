namespace SolleNix.Utils.Orm
{
    /// <summary>
    /// Enumeration of possible preference changes
    /// </summary>
    public enum PreferenceChangeType
    {
        /// <summary>
        /// Value was added.
        /// </summary>
        Added,

        /// <summary>
        /// Value was updated.
        /// </summary>
        Updated,

        /// <summary>
        /// Value was removed.
        /// </summary>
        Removed
    }
}

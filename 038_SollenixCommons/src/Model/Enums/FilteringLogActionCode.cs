namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Block is 0, the value of an uninitialized field of this type.
    /// </summary>
    public enum FilteringLogActionCode
    {
        /// <summary>
        /// Request was blocked
        /// </summary>
        Block,

        /// <summary>
        /// Request was unblocked
        /// </summary>
        Unblock
    }
}

namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Protection status
    /// </summary>
    public enum ProtectionStatus
    {
        /// <summary>
        /// Protection is enabled
        /// </summary>
        Enabled = 1,

        /// <summary>
        /// Protection is disabled
        /// </summary>
        Disabled = 2,

        /// <summary>
        /// Generic error (e.g. it can't be started)
        /// </summary>
        Error = 4,
    }
}

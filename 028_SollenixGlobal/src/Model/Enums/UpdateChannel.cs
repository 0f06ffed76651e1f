namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Application build type
    /// </summary>
    public enum UpdateChannel
    {
        /// <summary>
        /// Stable version for all.
        /// </summary>
        Release,

        /// <summary>
        /// Beta version for testing.
        /// </summary>
        Beta,
    }
}

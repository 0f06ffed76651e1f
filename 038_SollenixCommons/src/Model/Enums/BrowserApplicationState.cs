namespace Sollenix.Commons.Model.Enums
{
    /// <remarks>
    /// Do not change enum values. They are used on windows platform only for now.
    /// </remarks>
    public enum BrowserApplicationState
    {
        /// <summary>
        /// Implicit values run from NotInstalled = 0 to NotSupported = 2; reordering changes them.
        /// </summary>
        NotInstalled,
        Installed,
        NotSupported
    }
}

namespace Sollenix.TrafInsp.Plugin
{
    /// <summary>
    /// Plugin's activization state.
    /// </summary>
    internal enum ActivateMode
    {        
        /// <summary>
        /// The first member is zero, so an unset ActivateMode field reads as None.
        /// </summary>
        None,
        
        Trial,

        Demo,

        Full
    }
}

namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// None is 0, so an unset value drops the request rather than falling back.
    /// </summary>
    public enum DnsFallbackMode
    {
        /// <summary>
        /// Drop the user request.
        /// </summary>
        None,
        /// <summary>
        /// Use the system resolver.
        /// </summary>
        System,
        /// <summary>
        /// Use custom upstreams.
        /// </summary>
        Custom
    }
}

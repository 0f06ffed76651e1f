namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Enum for proxy settings type
    /// </summary>
    public enum ProxySettingsType
    {
        /// <summary>
        /// No proxy. Do not check proxy settings during automatic proxy settings detection
        /// </summary>
        NoProxy = 1,

        /// <summary>
        /// Use system default proxy
        /// </summary>
        SystemDefault = 2,

        /// <summary>
        /// Proxy settings is configured manually
        /// </summary>
        Manual = 3,

        /// <summary>
        /// Proxy settings are defined by the user
        /// </summary>
        UserDefined
    }
}

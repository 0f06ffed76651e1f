namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    using System;

    /// <summary>
    /// Api request types
    /// </summary>
    public enum BrowserApiRequestType
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Request for adding user rule
        /// </summary>
        AddRule,

        /// <summary>
        /// Request for removing user rule
        /// </summary>
        RemoveRule,
        
        /// <summary>
        /// Request for domain filtering state changing
        /// !!! CallbackFunction of BrowserApiRequestEventArgs can be NULL !!!
        /// </summary>
        ChangeFilteringState,

        /// <summary>
        /// Request for setting global userscript value
        /// </summary>
        SetGmValue,

        /// <summary>
        /// Request for deleting global userscript value
        /// </summary>
        DeleteGmValue,

        /// <summary>
        /// Request for sending page to SolleNix abuse endpoint
        /// </summary>
        SendAbuse
    }
}

namespace Sollenix.Commons.Platform
{
    /// <summary>
    /// Values are implicit from UNKNOWN = 0 to START_DRIVER_FAILED = 9, and UNKNOWN is also the
    /// value of an unset field. Appending keeps existing numbers; inserting shifts every later
    /// code.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Unknown error
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// Filtering process initialization error
        /// </summary>
        FILTERING_PROCESS_INIT,
        /// <summary>
        /// Resource access error
        /// </summary>
        FILTERING_RESOURCE_ACCESS,
        /// <summary>
        /// Permission denied error
        /// </summary>
        FILTERING_PERMISSION_DENIED,
        /// <summary>
        /// Timeout error
        /// </summary>
        FILTERING_TIMEOUT_ERROR,
        /// <summary>
        /// Socket exception
        /// </summary>
        SOCKET_EXCEPTION,
        /// <summary>
        /// Error in event loop
        /// </summary>
        EVENT_LOOP,
        /// <summary>
        /// Invalid certificate
        /// </summary>
        INVALID_CERT,
        /// <summary>
        /// Listen access denied
        /// </summary>
        LISTEN_ACCESS_DENIED,
        /// <summary>
        /// Start filtering driver failed
        /// </summary>
        START_DRIVER_FAILED
    }
}

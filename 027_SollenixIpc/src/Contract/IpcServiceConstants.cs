namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Names of the kernel objects the service and its clients share: the service's singleton
    /// mutex, and per client ({0} = client id) its mutex and the handle the service sets when it
    /// queued messages for it.
    /// </summary>
    public static class IpcServiceConstants
    {
        /// <summary>Singleton mutex the service holds while its API is published</summary>
        public const string MutexName = @"Global\SollenixServiceApiMutex";

        /// <summary>Template of a client's mutex name</summary>
        public const string ClientMutexNameTemplate = @"Global\SollenixServiceApiClientMutex_{0}";

        /// <summary>Template of a client's message exchange wait handle name</summary>
        public const string ClientMessageExchangeWaitHandleNameTemplate = @"Global\SollenixServiceApiClientMessageExchange_{0}";
    }
}

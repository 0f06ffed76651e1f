namespace Sollenix.Service.Core
{
    /// <summary>
    /// Log texts DevCrashService and ProxyServerCallbackHandler read by name from a StubStrings resource the first
    /// commit does not hold; written in plain form from the names and the arguments the callers pass.
    /// </summary>
    internal static class StubStrings
    {
        internal const string DevCrashReportingServiceClient_Disabled = "Developer crash reporting is disabled";
        internal const string DevCrashReportingServiceClient_NoCrashForPort = "No developer crash for proxy port {0}";
        internal const string DevCrashService_NativeCrashRequested = "Developer native crash requested";
        internal const string DevCrashService_NativeInService = "native crash in the service";
        internal const string DevCrashService_NativeInClient = "native crash in the client";
        internal const string DevCrashService_ExceptionInService = "exception in the service";
        internal const string NativeCrashWasRequested = "native crash was requested";
        internal const string ExceptionCrashWasRequested = "exception crash was requested";
        internal const string ProxyServerCallbackHandler_IgnoreProxy = "Connection of the proxy itself: allowed";
        internal const string ProxyServerCallbackHandler_AppSelectedInSettings = "Application {0} is selected in the settings: passed";
        internal const string ProxyServerCallbackHandler_IgnoreTorBrowser = "Tor browser {0}: ignored";
        internal const string ProxyServerCallbackHandler_IgnoreHttpsFilteringDisabled = "HTTPS filtering is disabled for application {0}";
        internal const string ProxyServerCallbackHandler_ProcessIdIsZero = "Process id is 0 (session {0}), path {1} is used";
        internal const string ProxyServerCallbackHandler_ProcessIdNotFoundInCache = "Process {0} is not in the cache (session {1}), path {2} is used";
        internal const string ProxyServerCallbackHandler_DnsMessageSenderIsNull = "DNS message sender is null";
        internal const string ProxyServerCallbackHandler_DnsMessage = "DNS message of session {0}";
    }

    /// <summary>
    /// Developer config keys DevCrashService reads by name; the key's text is not in the first commit, so it
    /// stands as its own name.
    /// </summary>
    internal static class DeveloperSettingKeys
    {
        internal const string DevCrashReportingServiceClient = "DevCrashReportingServiceClient";
    }
}

// The resource strings of Sollenix.Core (log messages and parse errors), in their plain form.

namespace Sollenix.Core
{
    /// <summary>
    /// Log templates for the maintainer callbacks. The numbered placeholders are filled in order,
    /// so {0}, {1} and {2} must match the order of the arguments the logging call passes.
    /// </summary>
    internal static class LogResources
    {
        internal const string BaseMaintainer_PerformUpdateInner_Updater_completed_with_result___0_ = "Updater completed with result {0}";
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Null_or_empty_url_argument_in_OnRequest_method_ = "Null or empty url argument in OnRequest method";
        /// <summary>
        /// {0} takes the maintainer and {1} takes the callback's result.
        /// </summary>
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Maintainer___0___callback_completed_with_result_____1_ = "Maintainer {0} callback completed with result: {1}";
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___completed_without_result__resultStr_is_null_or_empty___URL___1_ = "Http method {0} completed without result (resultStr is null or empty), URL: {1}";
        /// <summary>
        /// {0} is the HTTP method, {1} is the returned size in bytes and {2} is the URL.
        /// </summary>
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___completed_successfully__return_size___1__bytes__URL___2_ = "Http method {0} completed successfully, return size {1} bytes, URL: {2}";
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Callback_result_code_is___0____required___1_ = "Callback result code is {0}, required {1}";
        internal const string BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___Url___1___completed_with_error_ = "Http method {0}, Url {1} completed with error";
    }

    /// <summary>
    /// Fixed labels and the update log template used for safebrowsing logging. {0} in
    /// LogMessage_Updated is the update result.
    /// </summary>
    internal static class SafebrowsingStrings
    {
        internal const string LogMessage_CallObject = "SafebrowsingMaintainer";
        internal const string LogMessage_CallMethod = "Init";
        internal const string LogMessage_Updated = "Safebrowsing update completed with result {0}";
    }

    /// <summary>
    /// RequestCallback_TaskName holds the HTTP method string, not a task name.
    /// </summary>
    internal static class SafebrowsingMaintainerStrings
    {
        /// <summary>The HTTP method of the safebrowsing requests.</summary>
        internal const string RequestCallback_TaskName = "POST";
    }

    /// <summary>
    /// Messages used when userscript metadata is rejected: one for metadata that cannot be parsed,
    /// and one for each required name or URL that is missing.
    /// </summary>
    internal static class UserscriptsApiStrings
    {
        internal const string ParseError_CantParse = "Can't parse the userscript metadata";
        internal const string ParseError_NameRequired = "The userscript name is required";
        internal const string ParseError_RequireUrlRequired = "The @require url is required";
        internal const string ParseError_ResourceNameRequired = "The @resource name is required";
        internal const string ParseError_ResourceUrlRequired = "The @resource url is required";
    }
}

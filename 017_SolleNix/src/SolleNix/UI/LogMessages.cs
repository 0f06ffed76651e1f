namespace Sollenix.UI
{
    /// <summary>
    /// Log texts of the UI's service calls. The texts are not in the first commit: each is written from its name.
    /// </summary>
    internal static class LogMessages
    {
        public const string CALLING_METHOD = "Calling method";

        public const string EXCEPTION_CATCHED_ON_CALL = "Exception caught on call";
    }

    /// <summary>
    /// Log texts of the licence service's calls, written from their names (not in the first commit)
    /// </summary>
    internal static class LoggerMessages
    {
        public const string FnShouldBeExecuted = "Function should be executed";
    }

    /// <summary>
    /// Log texts of the domain-list operations, written from their names (not in the first commit)
    /// </summary>
    internal static class DomainsConst
    {
        public const string NOTHING_TO_ADD_OR_UPDATE = "Nothing to add or update";

        public const string NOTHING_TO_DELETE = "Nothing to delete";

        public const string DOMAIN_EMPTY_OR_WHITESPACE = "Domain is empty or whitespace";

        public const string EMPTY_PATH = "Path is empty";
    }
}

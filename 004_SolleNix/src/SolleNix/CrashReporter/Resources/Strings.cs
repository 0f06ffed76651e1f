namespace SolleNix.CrashReporter.Resources
{
    /// <summary>
    /// Support messages of the crash report, per language.
    /// </summary>
    public static class Strings
    {
        public static string SupportMessageEn => "Something went wrong. The crash report helps us to fix it.";

        public static string SupportMessageRu => "Что-то пошло не так. Отчёт об ошибке поможет нам её исправить.";
    }

    /// <summary>
    /// Texts of the crash handling: the refused crash type and the report window's placeholder.
    /// </summary>
    public static class AbortOnDemandMessage
    {
        public static string UndefinedCrashType => "The crash type must not be Undefined.";

        public static string UserMessagePlaceholder => "Describe what you were doing when the error occurred";
    }
}

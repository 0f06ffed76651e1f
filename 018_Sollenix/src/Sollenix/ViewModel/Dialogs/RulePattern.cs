namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Pattern for new filtering rule
    /// </summary>
    public class RulePattern
    {
        /// <summary>
        /// Plain settable properties; each stays null until assigned.
        /// </summary>
        public string PatternId { get; set; }
        public string Pattern { get; set; }
        public string BasePattern { get; set; }
    }
}

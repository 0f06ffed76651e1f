namespace Sollenix.UI.Model
{
    using Sollenix.UI.Annotations;

    /// <summary>
    /// Class that describes one rule template
    /// </summary>
    public class RuleTemplate
    {
        /// <summary>
        /// Rule template identifier 
        /// </summary>
        [UsedImplicitly]
        public string TemplateId { get; set; }

        /// <summary>
        /// Rule template
        /// </summary>
        public string Template { get; set; }
    }
}
